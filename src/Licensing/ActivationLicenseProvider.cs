/*
 * Encrypts and decrypts a license record and holds license settings with their defaults and a
 * signature check. FieldTags loads its tag strings once, in its static constructor. CheckPolicy
 * writes each field as a tag and a value in a fixed order, encodes the text as UTF-16, encrypts it
 * in CBC mode with the algorithm from ResourceStrings.FeatureSwitches.yVmspwU2uW and returns
 * Base64. DecryptAndParse reverses those steps and fills the fields it recognises. A record only
 * round-trips when the caller passes the same key and IV to both directions.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.IO;
namespace Licensing;
internal partial class ActivationLicenseProvider : LicenseProvider
{
	/// <summary>
	/// CheckPolicy finds and writes fields by exact string equality against these tags. If a tag's
	/// value changes, records written with the old value no longer match, and those fields keep
	/// their defaults when read.
	/// </summary>
	internal class FieldTags
	{
		internal static string TagHeader;

		internal static string TagSeparator;

		internal static string TagPrefix;

		internal static string TagMarker;

		internal static string TagStart;

		internal static string TagEnd;

		internal static string TagChecksum;

		internal static string TagSignature;

		internal static string TagPayload;

		internal static string TagNonce;

		internal static string TagIssuer;

		internal static string TagAudience;

		internal static string TagScope;

		internal static string DefaultThemeTag;

		internal static string TagRegion;

		internal static string TagPlatform;

		internal static string TagBuild;

		internal static string TagChannel;

		internal static string TagTier;

		internal static string TagModule;

		internal static string TagLimit;

		internal static string TagFeature;

		internal static string TagFlag;

		internal static string TagCounter;

		internal static string TagOwner;

		internal static string TagGroup;

		internal static string MajorVersionTag;

		internal static string MinorVersionTag;

		internal static string LicenseCountTag;

		internal static string RevisionTag;

		internal static string SerialNumberTag;

		internal static string IssuedOnTag;

		internal static string ValidFromTag;

		internal static string CustomerNameTag;

		internal static string ValidUntilTag;

		internal static string IsActiveTag;

		internal static string CompanyNameTag;

		internal static string ContactEmailTag;

		internal static string TagSource;

		internal static string TagCode;

		public FieldTags()
		{
			Bootstrap.InitializationHelper.SLV0fFIsptsZtjvFft17();
		}

		/// <summary>
		/// Runs once, before any FieldTags member is first read, so every tag is assigned before
		/// CheckPolicy or LicenseSettings compares against it. The numeric arguments are passed to
		/// jkSsom7i9x exactly as they stand.
		/// </summary>
		static FieldTags()
		{
			Bootstrap.InitializationHelper.SLV0fFIsptsZtjvFft17();
			TagHeader = ResourceStrings.FeatureSwitches.jkSsom7i9x(27878);
			TagSeparator = ResourceStrings.FeatureSwitches.jkSsom7i9x(27924);
			TagPrefix = ResourceStrings.FeatureSwitches.jkSsom7i9x(27940);
			TagMarker = ResourceStrings.FeatureSwitches.jkSsom7i9x(27990);
			TagStart = ResourceStrings.FeatureSwitches.jkSsom7i9x(28030);
			TagEnd = ResourceStrings.FeatureSwitches.jkSsom7i9x(28068);
			TagChecksum = ResourceStrings.FeatureSwitches.jkSsom7i9x(28100);
			TagSignature = ResourceStrings.FeatureSwitches.jkSsom7i9x(28138);
			TagPayload = ResourceStrings.FeatureSwitches.jkSsom7i9x(28180);
			TagNonce = ResourceStrings.FeatureSwitches.jkSsom7i9x(28222);
			TagIssuer = ResourceStrings.FeatureSwitches.jkSsom7i9x(28260);
			TagAudience = ResourceStrings.FeatureSwitches.jkSsom7i9x(28298);
			TagScope = ResourceStrings.FeatureSwitches.jkSsom7i9x(28344);
			DefaultThemeTag = ResourceStrings.FeatureSwitches.jkSsom7i9x(28378);
			TagRegion = ResourceStrings.FeatureSwitches.jkSsom7i9x(28440);
			TagPlatform = ResourceStrings.FeatureSwitches.jkSsom7i9x(28472);
			TagBuild = ResourceStrings.FeatureSwitches.jkSsom7i9x(28498);
			TagChannel = ResourceStrings.FeatureSwitches.jkSsom7i9x(28528);
			TagTier = ResourceStrings.FeatureSwitches.jkSsom7i9x(28552);
			TagModule = ResourceStrings.FeatureSwitches.jkSsom7i9x(28590);
			TagLimit = ResourceStrings.FeatureSwitches.jkSsom7i9x(28622);
			TagFeature = ResourceStrings.FeatureSwitches.jkSsom7i9x(28664);
			TagFlag = ResourceStrings.FeatureSwitches.jkSsom7i9x(28700);
			TagCounter = ResourceStrings.FeatureSwitches.jkSsom7i9x(28738);
			TagOwner = ResourceStrings.FeatureSwitches.jkSsom7i9x(28772);
			TagGroup = ResourceStrings.FeatureSwitches.jkSsom7i9x(28808);
			MajorVersionTag = ResourceStrings.FeatureSwitches.jkSsom7i9x(28836);
			MinorVersionTag = ResourceStrings.FeatureSwitches.jkSsom7i9x(28842);
			LicenseCountTag = ResourceStrings.FeatureSwitches.jkSsom7i9x(28848);
			RevisionTag = ResourceStrings.FeatureSwitches.jkSsom7i9x(28854);
			SerialNumberTag = ResourceStrings.FeatureSwitches.jkSsom7i9x(28860);
			IssuedOnTag = ResourceStrings.FeatureSwitches.jkSsom7i9x(28866);
			ValidFromTag = ResourceStrings.FeatureSwitches.jkSsom7i9x(28872);
			CustomerNameTag = ResourceStrings.FeatureSwitches.jkSsom7i9x(28878);
			ValidUntilTag = ResourceStrings.FeatureSwitches.jkSsom7i9x(28884);
			IsActiveTag = ResourceStrings.FeatureSwitches.jkSsom7i9x(28890);
			CompanyNameTag = ResourceStrings.FeatureSwitches.jkSsom7i9x(28896);
			ContactEmailTag = ResourceStrings.FeatureSwitches.jkSsom7i9x(28902);
			TagSource = ResourceStrings.FeatureSwitches.jkSsom7i9x(28908);
			TagCode = ResourceStrings.FeatureSwitches.jkSsom7i9x(28916);
		}
	}

	/// <summary>
	/// Holds one license record. Any field that the decoded text does not mention keeps the value
	/// set by the constructor.
	/// </summary>
	internal class CheckPolicy
	{
		internal DateTime IssuedOn;

		internal DateTime ValidFrom;

		internal DateTime ValidUntil;

		internal int MajorVersion;

		internal int MinorVersion;

		internal int LicenseCount;

		internal ulong SerialNumber;

		internal int Revision;

		internal string CustomerName;

		internal bool IsActive;

		internal string CompanyName;

		internal string ContactEmail;

		/// <summary>
		/// Working text shared by EncryptAndSerialize, AppendTag and AppendValue. After
		/// EncryptAndSerialize returns it holds the Base64 result, so calls on one instance must
		/// not overlap.
		/// </summary>
		private string serializedBuffer;

		public CheckPolicy()
		{
			Bootstrap.InitializationHelper.SLV0fFIsptsZtjvFft17();
			// Builds the date from its parts so the time of day is zero. ParseDate produces values
			// of the same form.
			IssuedOn = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
			ValidFrom = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
			ValidUntil = new DateTime(1700, 1, 1);
			LicenseCount = 1;
			CustomerName = "";
			IsActive = true;
			CompanyName = "";
			ContactEmail = "";
			serializedBuffer = "";
		}

		/// <summary>
		/// Decodes Base64, decrypts, then reads alternating tag and value parts. Base64, key, IV
		/// and padding errors are raised before the try block, so they propagate to the caller.
		/// Only parsing errors return false, and fields assigned before the failing pair keep their
		/// new values.
		/// </summary>
		internal bool DecryptAndParse(string encoded, byte[] key, byte[] iv)
		{
			byte[] cipherBytes = Convert.FromBase64String(encoded);
			SymmetricAlgorithm cipher = ResourceStrings.FeatureSwitches.yVmspwU2uW();
			cipher.Mode = CipherMode.CBC;
			ICryptoTransform transform = cipher.CreateDecryptor(key, iv);
			MemoryStream buffer = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(buffer, transform, CryptoStreamMode.Write);
			cryptoStream.Write(cipherBytes, 0, cipherBytes.Length);
			// Completes the last block and strips padding. A wrong key or IV usually surfaces here
			// as a CryptographicException.
			cryptoStream.FlushFinalBlock();
			byte[] plainBytes = buffer.ToArray();
			buffer.Close();
			cryptoStream.Close();
			// Decodes as UTF-16 to match the Encoding.Unicode call in EncryptAndSerialize.
			encoded = Encoding.Unicode.GetString(plainBytes, 0, plainBytes.Length);
			try
			{
				char[] separator = new char[1] { '|' };
				string[] parts = encoded.Split(separator);
				// Reads parts in pairs of tag then value. For example, "A|1|B|2|C" splits into
				// five parts, giving two pairs, and the trailing "C" is ignored.
				for (int i = 0; i < parts.Length / 2; i++)
				{
					string tag = parts[i * 2];
					string value = parts[i * 2 + 1];
					// A tag matching none of these checks is skipped. If a tag appears twice, the
					// later value overwrites the earlier one.
					if (tag == ActivationLicenseProvider.FieldTags.MajorVersionTag)
					{
						MajorVersion = ParseInt(value);
						continue;
					}
					if (tag == ActivationLicenseProvider.FieldTags.MinorVersionTag)
					{
						MinorVersion = ParseInt(value);
						continue;
					}
					if (tag == ActivationLicenseProvider.FieldTags.LicenseCountTag)
					{
						LicenseCount = ParseInt(value);
						continue;
					}
					if (tag == ActivationLicenseProvider.FieldTags.RevisionTag)
					{
						Revision = ParseInt(value);
						continue;
					}
					if (tag == ActivationLicenseProvider.FieldTags.SerialNumberTag)
					{
						SerialNumber = ParseULong(value);
						continue;
					}
					if (tag == ActivationLicenseProvider.FieldTags.IssuedOnTag)
					{
						IssuedOn = ParseDate(value);
						continue;
					}
					if (tag == ActivationLicenseProvider.FieldTags.ValidFromTag)
					{
						ValidFrom = ParseDate(value);
						continue;
					}
					if (tag == ActivationLicenseProvider.FieldTags.ValidUntilTag)
					{
						ValidUntil = ParseDate(value);
						continue;
					}
					if (tag == ActivationLicenseProvider.FieldTags.IsActiveTag)
					{
						// Only the exact string IsTrueText compares against gives true, and any
						// other value gives false. AppendValue writes that same string for true.
						IsActive = IsTrueText(value);
						continue;
					}
					if (tag == ActivationLicenseProvider.FieldTags.CustomerNameTag)
					{
						CustomerName = value;
						continue;
					}
					if (tag == ActivationLicenseProvider.FieldTags.CompanyNameTag)
					{
						CompanyName = value;
						continue;
					}
					if (tag == ActivationLicenseProvider.FieldTags.ContactEmailTag)
					{
						ContactEmail = value;
						continue;
					}
				}
			}
			catch
			{
				return false;
			}
			return true;
		}

		internal bool IsTrueText(string text)
		{
			// Comparison is ordinal and case-sensitive through string equality. A null text simply
			// yields false.
			if (text == ResourceStrings.FeatureSwitches.jkSsom7i9x(23518))
			{
				return true;
			}
			return false;
		}

		internal int ParseInt(string text)
		{
			// Convert.ToInt32 throws FormatException or OverflowException on bad text. Inside
			// DecryptAndParse, that turns the whole result into false.
			return Convert.ToInt32(text);
		}

		internal ulong ParseULong(string text)
		{
			return Convert.ToUInt64(text);
		}

		/// <summary>
		/// Reads fixed widths: four year digits at positions 0–3, two month digits at 4–5 and two
		/// day digits at 6–7. Characters after position 7 are ignored. Text shorter than eight
		/// characters, or an impossible month or day, throws.
		/// </summary>
		internal DateTime ParseDate(string text)
		{
			string s = text.Substring(0, 4);
			string month = text.Substring(4, 2);
			string day = text.Substring(6, 2);
			return new DateTime(Convert.ToInt32(s), Convert.ToInt32(month), Convert.ToInt32(day));
		}

		/// <summary>
		/// Clears the buffer, appends every field in a fixed order, then encrypts the UTF-16 bytes
		/// and returns Base64. The key and IV lengths must suit the algorithm that yVmspwU2uW
		/// returns.
		/// </summary>
		internal string EncryptAndSerialize(byte[] key, byte[] iv)
		{
			// Without this reset, a second call would append onto the Base64 output of the first
			// call.
			serializedBuffer = "";
			AppendTag(ActivationLicenseProvider.FieldTags.MajorVersionTag);
			AppendValue(MajorVersion);
			AppendTag(ActivationLicenseProvider.FieldTags.MinorVersionTag);
			AppendValue(MinorVersion);
			AppendTag(ActivationLicenseProvider.FieldTags.LicenseCountTag);
			AppendValue(LicenseCount);
			AppendTag(ActivationLicenseProvider.FieldTags.RevisionTag);
			AppendValue(Revision);
			AppendTag(ActivationLicenseProvider.FieldTags.SerialNumberTag);
			AppendValue(SerialNumber);
			AppendTag(ActivationLicenseProvider.FieldTags.IssuedOnTag);
			AppendValue(IssuedOn);
			AppendTag(ActivationLicenseProvider.FieldTags.ValidFromTag);
			AppendValue(ValidFrom);
			AppendTag(ActivationLicenseProvider.FieldTags.ValidUntilTag);
			AppendValue(ValidUntil);
			AppendTag(ActivationLicenseProvider.FieldTags.IsActiveTag);
			AppendValue(IsActive);
			AppendTag(ActivationLicenseProvider.FieldTags.CustomerNameTag);
			AppendValue(CustomerName);
			AppendTag(ActivationLicenseProvider.FieldTags.CompanyNameTag);
			AppendValue(CompanyName);
			AppendTag(ActivationLicenseProvider.FieldTags.ContactEmailTag);
			AppendValue(ContactEmail);
			byte[] bytes = Encoding.Unicode.GetBytes(serializedBuffer);
			SymmetricAlgorithm cipher = ResourceStrings.FeatureSwitches.yVmspwU2uW();
			cipher.Mode = CipherMode.CBC;
			ICryptoTransform transform = cipher.CreateEncryptor(key, iv);
			MemoryStream buffer = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(buffer, transform, CryptoStreamMode.Write);
			cryptoStream.Write(bytes, 0, bytes.Length);
			cryptoStream.FlushFinalBlock();
			byte[] array = buffer.ToArray();
			buffer.Close();
			cryptoStream.Close();
			// Stores the output in the shared buffer as well as returning it.
			serializedBuffer = Convert.ToBase64String(array);
			return serializedBuffer;
		}

		/// <summary>
		/// Adds the separator only when text already exists, so the record never starts with one.
		/// The resulting layout is tag, separator, value, separator, tag, and so on.
		/// </summary>
		internal void AppendTag(string tag)
		{
			if (serializedBuffer.Length > 0)
			{
				serializedBuffer += ResourceStrings.FeatureSwitches.jkSsom7i9x(28922);
			}
			serializedBuffer += tag;
		}

		/// <summary>
		/// Always writes a separator before the value, then chooses the formatting from the boxed
		/// runtime type. SerialNumber arrives as ulong and takes its own branch, while the int
		/// fields take the int branch.
		/// </summary>
		internal void AppendValue(object value)
		{
			serializedBuffer += ResourceStrings.FeatureSwitches.jkSsom7i9x(28922);
			if (value is int)
			{
				serializedBuffer += ((int)value).ToString();
			}
			else if (value is DateTime)
			{
				// Formats year, month and day separately, each with its own format string, and
				// joins them with no separator. ParseDate reads fixed widths of 4, 2 and 2
				// characters, so these formats must produce exactly those widths.
				serializedBuffer = serializedBuffer + ((DateTime)value).Year.ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(28928)) + ((DateTime)value).Month.ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(28936)) + ((DateTime)value).Day.ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(28936));
			}
			else if (value is ulong)
			{
				serializedBuffer += ((ulong)value).ToString();
			}
			else if (value is string)
			{
				// Strings are written as they are. A value containing the separator would split
				// into extra parts when read back.
				serializedBuffer += value.ToString();
			}
			else if (value is bool)
			{
				if ((bool)value)
				{
					serializedBuffer += ResourceStrings.FeatureSwitches.jkSsom7i9x(23518);
				}
				else
				{
					serializedBuffer += ResourceStrings.FeatureSwitches.jkSsom7i9x(5044);
				}
			}
			else
			{
				// Any other type stops serialization with an exception, and the buffer keeps the
				// partial text.
				Exception error = new Exception(ResourceStrings.FeatureSwitches.jkSsom7i9x(28944));
				throw error;
			}
		}
	}

	internal partial class LicenseSettings
	{
		internal string LicenseName;

		/// <summary>
		/// Starts as an empty list in the constructor.
		/// </summary>
		internal ArrayList FeatureList;

		internal bool AllowTrial;

		internal bool AllowOffline;

		internal bool AllowExport;

		internal bool AllowImport;

		internal bool AllowSharing;

		internal string ProductName;

		internal string ProductEdition;

		internal bool AllowReports;

		internal bool AllowApi;

		internal bool AllowUpdates;

		internal bool AllowPlugins;

		internal bool AllowBackup;

		internal bool AllowNotifications;

		internal bool AllowMultiUser;

		internal bool AllowScheduling;

		internal bool AllowLogging;

		internal string ActivationUrl;

		internal bool AllowRemoteCheck;

		internal bool AllowDiagnostics;

		internal bool AllowTelemetry;

		internal string PrimaryLanguage;

		internal bool AllowLocalization;

		internal int ExpiryWarningDays;

		internal string DefaultTheme;

		internal int MaxUsers;

		internal int MaxDevices;

		internal bool AllowAutoRenew;

		internal bool AllowGracePeriod;

		internal int GracePeriodDays;

		internal bool AllowDowngrade;

		/// <summary>
		/// Set to one day after construction, keeping the current time of day.
		/// </summary>
		internal DateTime NextCheckTime;

		internal bool AllowOverride;

		internal int CacheHours;

		internal bool AllowCache;

		internal int RetryCount;

		internal bool AllowRetry;

		internal int TimeoutSeconds;

		internal bool AllowTimeoutExtension;

		internal int LicenseLevel;

		internal bool AllowFeatureA;

		internal bool AllowFeatureB;

		internal bool AllowFeatureC;

		internal bool AllowFeatureD;

		internal bool AllowFeatureE;

		internal bool AllowFeatureF;

		internal bool AllowFeatureG;

		internal bool AllowFeatureH;

		internal bool AllowFeatureI;

		internal bool AllowFeatureJ;

		internal bool AllowFeatureK;

		internal bool AllowFeatureL;

		internal bool AllowFeatureM;

		internal bool AllowFeatureN;

		internal bool AllowFeatureO;

		internal bool AllowFeatureP;

		internal bool AllowFeatureQ;

		internal string SupportMessage;

		internal string TermsText;

		internal string PrivacyText;

		internal string RefundText;

		internal string WarrantyText;

		internal string SupportUrl;

		internal string HelpUrl;

		internal string UpgradeText;

		internal string RenewText;

		internal string ExpiredText;

		internal string TrialText;

		internal bool AllowRenewalReminder;

		internal int ReminderDays;

		internal string ContactNote;

		internal string DisplayName;

		/// <summary>
		/// Starts as an empty table in the constructor.
		/// </summary>
		internal Hashtable ExtraSettings;

		/// <summary>
		/// Static, so all instances share it. The constructor does not assign it.
		/// </summary>
		internal static XmlRsaAlgorithm SignatureAlgorithm;

		/// <summary>
		/// Sets defaults. Members it does not assign keep the language defaults: for example,
		/// AllowExport, AllowFeatureA and AllowFeatureN stay false, and MaxDevices stays 0.
		/// </summary>
		public LicenseSettings()
		{
			Bootstrap.InitializationHelper.SLV0fFIsptsZtjvFft17();
			LicenseName = "";
			FeatureList = new ArrayList();
			AllowTrial = true;
			AllowOffline = true;
			ProductName = "";
			ProductEdition = "";
			AllowUpdates = true;
			AllowNotifications = true;
			ActivationUrl = "";
			AllowRemoteCheck = true;
			PrimaryLanguage = ResourceStrings.FeatureSwitches.jkSsom7i9x(28980);
			ExpiryWarningDays = 28;
			// Reading FieldTags here triggers its static constructor if it has not already run.
			DefaultTheme = ActivationLicenseProvider.FieldTags.DefaultThemeTag;
			MaxUsers = 5;
			GracePeriodDays = 31;
			NextCheckTime = DateTime.Now.AddDays(1.0);
			CacheHours = 20;
			RetryCount = 10;
			TimeoutSeconds = 60;
			LicenseLevel = 1;
			AllowFeatureB = true;
			AllowFeatureC = true;
			AllowFeatureD = true;
			AllowFeatureE = true;
			AllowFeatureF = true;
			AllowFeatureG = true;
			AllowFeatureH = true;
			AllowFeatureI = true;
			AllowFeatureJ = true;
			AllowFeatureK = true;
			AllowFeatureL = true;
			AllowFeatureM = true;
			AllowFeatureO = true;
			AllowFeatureP = true;
			AllowFeatureQ = true;
			SupportMessage = ResourceStrings.FeatureSwitches.jkSsom7i9x(28998);
			TermsText = ResourceStrings.FeatureSwitches.jkSsom7i9x(29310);
			PrivacyText = ResourceStrings.FeatureSwitches.jkSsom7i9x(29532);
			RefundText = ResourceStrings.FeatureSwitches.jkSsom7i9x(29960);
			WarrantyText = ResourceStrings.FeatureSwitches.jkSsom7i9x(30230);
			SupportUrl = ResourceStrings.FeatureSwitches.jkSsom7i9x(30404);
			HelpUrl = ResourceStrings.FeatureSwitches.jkSsom7i9x(30738);
			UpgradeText = ResourceStrings.FeatureSwitches.jkSsom7i9x(30792);
			RenewText = ResourceStrings.FeatureSwitches.jkSsom7i9x(30954);
			ExpiredText = ResourceStrings.FeatureSwitches.jkSsom7i9x(31146);
			TrialText = ResourceStrings.FeatureSwitches.jkSsom7i9x(31332);
			AllowRenewalReminder = true;
			ReminderDays = 90;
			ContactNote = "";
			DisplayName = ResourceStrings.FeatureSwitches.jkSsom7i9x(31442);
			ExtraSettings = new Hashtable();
		}

		/// <summary>
		/// Splits the blob into a length-prefixed first section and the remaining bytes, then
		/// returns the result of w8g22mVMdW over them. Any exception, such as a truncated blob,
		/// negative length or bad key text, yields false.
		/// </summary>
		internal bool VerifySignature(byte[] signedBlob)
		{
			try
			{
				MemoryStream stream = new MemoryStream(signedBlob);
				BinaryReader reader = new BinaryReader(stream);
				stream.Position = 0L;
				// The first four bytes are a little-endian Int32 giving the length of the first
				// section, and exactly that many bytes follow.
				byte[] rgbKey = reader.ReadBytes(reader.ReadInt32());
				// Everything after the prefix and the first section is the data. For example, a
				// 300-byte blob with prefix 256 gives 256 bytes in rgbKey and 300 − 4 − 256 = 40
				// bytes in rgbData.
				byte[] rgbData = reader.ReadBytes((int)stream.Length - 4 - rgbKey.Length);
				reader.Close();
				if (w8g22mVMdW(K4d2eGARlR(ResourceStrings.FeatureSwitches.jkSsom7i9x(25324), 2048), rgbData, rgbKey))
				{
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Reads a one-byte length at offset, copies that many following bytes and moves offset
		/// past them. For example, with offset 0 and source[0] = 3, it copies bytes 1–3 and offset
		/// becomes 4. Lengths above 255 cannot be expressed, and a length running past the end of
		/// source makes Array.Copy throw.
		/// </summary>
		private static byte[] ReadLengthPrefixed(ref int offset, byte[] source)
		{
			byte[] array = new byte[source[offset]];
			Array.Copy(source, offset + 1, array, 0, array.Length);
			offset = offset + 1 + array.Length;
			return array;
		}
	}
}
