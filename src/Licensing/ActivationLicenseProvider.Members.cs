global using XmlRsaAlgorithm = System.Security.Cryptography.RSACryptoServiceProvider;

using System;
using System.ComponentModel;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
namespace Licensing;
internal partial class ActivationLicenseProvider : LicenseProvider
{
	internal static object Cmc2zXstgb = new object();

	/// <summary>
	/// The stored key that fVr2f4aM4C checks when asked; this version stores none.
	/// </summary>
	internal static string oj2uY4GKD3;

	/// <summary>
	/// This machine's key for all six components, set by rxP29rDf6W.
	/// </summary>
	internal static string H8Pu2gCikA = "";

	/// <summary>
	/// The key mnx2mb10MA caches on refresh.
	/// </summary>
	internal static string NiLuXxiJ5u;

	private static string[] machineValues;

	/// <summary>
	/// Reads the six machine values once, and again when refresh is true. Index k holds component
	/// k + 1.
	/// </summary>
	internal static string[] EVce7hSGmF(bool refresh)
	{
		lock (Cmc2zXstgb)
		{
			if (refresh || machineValues == null)
			{
				DriveInfo root = new DriveInfo(Path.GetPathRoot(Environment.CurrentDirectory));
				machineValues = new string[] { Environment.MachineName, Environment.ProcessorCount.ToString(), Environment.OSVersion.ToString(), ReadAdapterAddress(), root.TotalSize.ToString(), root.DriveFormat };
			}
			return machineValues;
		}
	}

	/// <summary>
	/// The address of the first network adapter that has one, or an empty text.
	/// </summary>
	private static string ReadAdapterAddress()
	{
		foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
		{
			string address = adapter.GetPhysicalAddress().ToString();
			if (address.Length > 0)
			{
				return address;
			}
		}
		return "";
	}

	/// <summary>
	/// Component 1: the machine name.
	/// </summary>
	internal static string qCI2UCXABL()
	{
		return EVce7hSGmF(false)[0];
	}

	/// <summary>
	/// Component 2: the processor count.
	/// </summary>
	internal static string yt12iVaDyM()
	{
		return EVce7hSGmF(false)[1];
	}

	/// <summary>
	/// Component 3: the operating system's version.
	/// </summary>
	internal static string LnS23fVPPp()
	{
		return EVce7hSGmF(false)[2];
	}

	/// <summary>
	/// Component 4: a network adapter's address.
	/// </summary>
	internal static string OtR2oR51qF()
	{
		return EVce7hSGmF(false)[3];
	}

	/// <summary>
	/// Component 5: the root drive's size.
	/// </summary>
	internal static string jme2pNBBUK()
	{
		return EVce7hSGmF(false)[4];
	}

	/// <summary>
	/// Component 6: the root drive's format.
	/// </summary>
	internal static string qLG24Iqltc()
	{
		return EVce7hSGmF(false)[5];
	}

	/// <summary>
	/// Re-reads the machine values and keeps this machine's key for all six components.
	/// </summary>
	internal static void rxP29rDf6W()
	{
		EVce7hSGmF(true);
		H8Pu2gCikA = fVr2f4aM4C(true, true, true, true, true, true, false);
	}

	/// <summary>
	/// Result k, in fVr2f4aM4C's order of components, is true when its setting is on and the key
	/// text from start holds this machine's group for component k.
	/// </summary>
	internal static void ValidateLicenseKey(int start, LicenseSettings settings, ref bool component1, ref bool component2, ref bool component3, ref bool component4, ref bool component5, ref bool component6)
	{
		string key = settings.DefaultTheme.Substring(start);
		component1 = settings.AllowNotifications && Ids2jdYv2v(key, true, false, false, false, false, false);
		component2 = settings.AllowPlugins && Ids2jdYv2v(key, false, true, false, false, false, false);
		component3 = settings.AllowBackup && Ids2jdYv2v(key, false, false, true, false, false, false);
		component4 = settings.AllowRemoteCheck && Ids2jdYv2v(key, false, false, false, true, false, false);
		component5 = settings.AllowUpdates && Ids2jdYv2v(key, false, false, false, false, true, false);
		component6 = settings.AllowMultiUser && Ids2jdYv2v(key, false, false, false, false, false, true);
	}

	/// <summary>
	/// True when the key holds this machine's group of every flagged component, formatted as
	/// fVr2f4aM4C formats it.
	/// </summary>
	internal static bool Ids2jdYv2v(string key, bool includeComponent1, bool includeComponent2, bool includeComponent3, bool includeComponent4, bool includeComponent5, bool includeComponent6)
	{
		bool[] included = new bool[] { includeComponent1, includeComponent2, includeComponent3, includeComponent4, includeComponent5, includeComponent6 };
		string[] values = EVce7hSGmF(false);
		for (int i = 0; i < values.Length; i++)
		{
			if (!included[i])
			{
				continue;
			}
			byte[] hash = ResourceStrings.FeatureSwitches.q6Vs4OCreF(Encoding.Unicode.GetBytes(values[i]));
			string group = hash[3].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460)) + hash[11].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460));
			if (key.IndexOf(group, StringComparison.Ordinal) < 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The saved licence key of a type is Base64 of the signed blob that VerifySignature reads. A
	/// licence is granted only when the signature holds.
	/// </summary>
	public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
	{
		string savedKey = context.GetSavedLicenseKey(type, null);
		byte[] signedBlob = null;
		try
		{
			signedBlob = Convert.FromBase64String(savedKey);
		}
		catch
		{
		}
		if (signedBlob != null && new LicenseSettings().VerifySignature(signedBlob))
		{
			return new SignedLicense(savedKey);
		}
		if (allowExceptions)
		{
			// The three-argument form: Mono's two-argument one throws on a null instance.
			throw new LicenseException(type, instance, "No valid licence for " + type.FullName + ".");
		}
		return null;
	}

	/// <summary>
	/// The RSA algorithm of an XML key.
	/// </summary>
	internal static XmlRsaAlgorithm K4d2eGARlR(string xmlKey, int keySize)
	{
		XmlRsaAlgorithm algorithm = new XmlRsaAlgorithm(keySize);
		algorithm.FromXmlString(xmlKey);
		return algorithm;
	}

	/// <summary>
	/// True when the signature is the algorithm's signature over the SHA-256 hash of the data.
	/// </summary>
	internal static bool w8g22mVMdW(XmlRsaAlgorithm algorithm, byte[] data, byte[] signature)
	{
		return algorithm.VerifyData(data, SHA256.Create(), signature);
	}

	/// <summary>
	/// A licence granted for a signed key.
	/// </summary>
	internal class SignedLicense : License
	{
		private string licenseKey;

		public SignedLicense(string licenseKey)
		{
			this.licenseKey = licenseKey;
		}

		public override string LicenseKey
		{
			get { return licenseKey; }
		}

		public override void Dispose()
		{
		}
	}

	/// <summary>
	/// Encrypts payloads under a key and IV derived from the key text alone, so the same key and
	/// data always give the same bytes.
	/// </summary>
	internal class PayloadCipher
	{
		private byte[] key;

		private byte[] iv;

		public PayloadCipher(string key)
		{
			byte[] first = ResourceStrings.FeatureSwitches.q6Vs4OCreF(Encoding.Unicode.GetBytes(key));
			this.key = new byte[32];
			Array.Copy(first, 0, this.key, 0, 16);
			Array.Copy(ResourceStrings.FeatureSwitches.q6Vs4OCreF(first), 0, this.key, 16, 16);
			iv = ResourceStrings.FeatureSwitches.q6Vs4OCreF(this.key);
		}

		internal byte[] Encrypt(byte[] data)
		{
			SymmetricAlgorithm cipher = ResourceStrings.FeatureSwitches.yVmspwU2uW();
			cipher.Mode = CipherMode.CBC;
			return cipher.CreateEncryptor(key, iv).TransformFinalBlock(data, 0, data.Length);
		}
	}

	/// <summary>
	/// Event data of ProcessingCompletedHandler; it carries no member.
	/// </summary>
	internal class ProcessingCompletedEventArgs : EventArgs
	{
	}
}
