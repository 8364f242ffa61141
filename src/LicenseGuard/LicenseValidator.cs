using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;

namespace LicenseGuard
{
	internal class LicenseValidator
	{
		public static string BuildKey(bool isDev, bool option2,
				bool option3, bool option4,
				bool option5, bool option6) {
			lock (Licensing.ActivationLicenseProvider.Cmc2zXstgb) {
				Licensing.ActivationLicenseProvider.EVce7hSGmF(false);
				return Licensing.ActivationLicenseProvider.fVr2f4aM4C(isDev, option3, option4, option2, option5, option6, false);
			}
		}

		public static void ParseFeatures(string releaseKey, out bool feature1,
				out bool feature2, out bool feature3,
				out bool feature4, out bool feature5,
				out bool feature6) {
			Licensing.ActivationLicenseProvider.LicenseSettings settings = new Licensing.ActivationLicenseProvider.LicenseSettings();
			settings.AllowNotifications = true;
			settings.AllowPlugins = true;
			settings.AllowBackup = true;
			settings.AllowRemoteCheck = true;
			settings.AllowUpdates = true;
			settings.AllowMultiUser = true;
			settings.DefaultTheme = releaseKey;

			bool result1 = false, result2 = false, result3 = false, result4 = false, result5 = false, result6 = false;
			Licensing.ActivationLicenseProvider.ValidateLicenseKey(0, settings, ref result1, ref result2, ref result3, ref result4, ref result5, ref result6);
			feature1 = result1;
			feature2 = result4;
			feature3 = result2;
			feature4 = result3;
			feature5 = result5;
			feature6 = result6;
		}

		public LicenseValidator() {
			Bootstrap.InitializationHelper.SLV0fFIsptsZtjvFft17();
		}
	}
}
namespace Licensing {
	internal partial class ActivationLicenseProvider : System.ComponentModel.LicenseProvider {
		[StructLayout(LayoutKind.Sequential)]
		internal struct ValidityPeriod {
			public IntPtr Handle;
			public ShortName PrimaryLabel;
			public ShortName SecondaryLabel;
			public Int32 Level;
		}

		[GeneratedCode("wsdl", "2.0.50727.42")]
		internal delegate void ProcessingCompletedHandler(object sender, ProcessingCompletedEventArgs e);

		[StructLayout(LayoutKind.Sequential)]
		internal struct ShortName {
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
			public string Label;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct LicenseDetails {
			public IntPtr InstanceHandle;
			public Int32 ErrorCode;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string FileName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 132)]
			public string AlternateName;
			public UInt32 FileAttributes;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
			public Byte[] Signature;
			public int Version;
			public UInt32 SizeHigh;
			public UInt32 SizeLow;
			public IntPtr Context;
			public ValidityPeriod CreationTime;
			public ValidityPeriod AccessTime;
			public ValidityPeriod WriteTime;
			public bool IsValid;
			public ValidityPeriod ExpiryTime;
			public ValidityPeriod IssueTime;
			public Int32 Width;
			public Int32 Height;
		}

		[System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
		[System.ServiceModel.ServiceContract(Name = "hKbV0NIkrxmjDtgaD7cJbeLP")]
		public interface ICipherService {
			[System.ServiceModel.OperationContract(Name = "EIGwTGOrLkVIf0FnPhJw9iR")]
			[System.Reflection.Obfuscation(Exclude = true, StripAfterObfuscation = false)]
			byte[] Transform(byte[] payload);
		}
	}
}
namespace Ciphers {
	internal class CipherFacade {
		public static byte[] EncryptBytes(string key, byte[] data) {
			Licensing.ActivationLicenseProvider.PayloadCipher cipher = new Licensing.ActivationLicenseProvider.PayloadCipher(key);
			return cipher.Encrypt(data);
		}

		public CipherFacade() {
			Bootstrap.InitializationHelper.SLV0fFIsptsZtjvFft17();
		}
	}
}
namespace CryptoTracker.Entities {

	public enum EventType {
		Other,
		PurchasedCryptoWithFiat,
		ReceivedMiningPayout,
		ReceivedCryptoIncome,
		MadePurchaseUsingCrypto,
		SoldCryptoForFiat,
		ExchangedOneCryptoForAnother,
		TransferredBetweenWallets
	}

	public enum TaxableEvent {
		None,
		CryptoBuy,
		CryptoSell,
		CryptoExchange,
		CryptoIncome,
		CryptoSpend
	}
}
namespace ClassMarkers {
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
	internal sealed class SingleInstanceAttribute : System.Attribute {
		public SingleInstanceAttribute() {
			Bootstrap.InitializationHelper.SLV0fFIsptsZtjvFft17();
		}
	}
}
