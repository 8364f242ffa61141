/*
 * Exercises ActivationLicenseProvider and its helpers: refusal through LicenseManager, GetLicense
 * on made-up and non-Base64 keys, RSA checks with a fresh 1024-bit key, VerifySignature's length
 * guard, CheckPolicy's dates and cipher, and EncryptBytes' repeatability.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Licensing;
using Xunit;

namespace CryptoTracker.Tests
{
	public class LicenceCheckTests
	{
		[LicenseProvider(typeof(ActivationLicenseProvider))]
		private class LicensedFeature
		{
		}

		/// <summary>
		/// Gives the same saved key for every type, so GetLicense sees exactly the text a test
		/// supplies.
		/// </summary>
		private class SavedKeyContext : LicenseContext
		{
			private string savedKey;

			public SavedKeyContext(string savedKey)
			{
				this.savedKey = savedKey;
			}

			public override string GetSavedLicenseKey(Type type, Assembly resourceAssembly)
			{
				return savedKey;
			}
		}

		[Fact]
		public void LicenseManagerRefusesAMarkedClass()
		{
			Assert.False(LicenseManager.IsValid(typeof(LicensedFeature)));
			Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(LicensedFeature)));
			Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(LicensedFeature), new LicensedFeature()));
		}

		[Fact]
		public void GetLicenseRefusesAMadeUpKeyAndTextThatIsNotBase64()
		{
			ActivationLicenseProvider provider = new ActivationLicenseProvider();
			byte[] blob = new byte[300];
			// The first four bytes hold 256, which fits in the 300-byte blob unlike the 1000
			// below, but no real signature follows.
			BitConverter.GetBytes(256).CopyTo(blob, 0);
			SavedKeyContext madeUp = new SavedKeyContext(Convert.ToBase64String(blob));
			Assert.Null(provider.GetLicense(madeUp, typeof(LicensedFeature), null, false));
			// With allowExceptions set, the same refusal throws instead of returning null.
			Assert.Throws<LicenseException>(() => provider.GetLicense(madeUp, typeof(LicensedFeature), null, true));
			// FromBase64String fails, the provider swallows it, and the key is refused like a bad
			// signature.
			Assert.Null(provider.GetLicense(new SavedKeyContext("not base64!"), typeof(LicensedFeature), null, false));
		}

		[Fact]
		public void SignatureCheckAcceptsTheSignedDataAlone()
		{
			using (RSACryptoServiceProvider signer = new RSACryptoServiceProvider(1024))
			{
				byte[] data = Encoding.UTF8.GetBytes("licence body");
				byte[] signature = signer.SignData(data, SHA256.Create());
				RSACryptoServiceProvider algorithm = ActivationLicenseProvider.K4d2eGARlR(signer.ToXmlString(false), 1024);
				Assert.True(ActivationLicenseProvider.w8g22mVMdW(algorithm, data, signature));
				// Flipping one bit of the data makes the unchanged signature fail.
				data[0] ^= 1;
				Assert.False(ActivationLicenseProvider.w8g22mVMdW(algorithm, data, signature));
			}
		}

		[Fact]
		public void VerifySignatureRefusesALengthPrefixPastTheBlob()
		{
			byte[] blob = new byte[40];
			BitConverter.GetBytes(1000).CopyTo(blob, 0);
			Assert.False(new ActivationLicenseProvider.LicenseSettings().VerifySignature(blob));
		}

		[Fact]
		public void CheckPolicyReadsDatesByPositionAndThrowsOnBadInput()
		{
			ActivationLicenseProvider.CheckPolicy policy = new ActivationLicenseProvider.CheckPolicy();
			// The first eight characters are read as year, month and day, so 20240315 is 15 March
			// 2024 and the rest is ignored.
			Assert.Equal(new DateTime(2024, 3, 15), policy.ParseDate("20240315 and more"));
			Assert.Throws<ArgumentOutOfRangeException>(() => policy.ParseDate("202403"));
			// Assert.Throws needs exactly Exception, not a subclass.
			Assert.Throws<Exception>(() => policy.AppendValue(1L));
		}

		[Fact]
		public void DecryptAndParseThrowsOnAWrongKey()
		{
			ActivationLicenseProvider.CheckPolicy policy = new ActivationLicenseProvider.CheckPolicy();
			policy.IssuedOn = policy.ValidFrom = new DateTime(2024, 1, 1);
			byte[] key = new byte[32];
			byte[] iv = new byte[16];
			string encoded = policy.EncryptAndSerialize(key, iv);
			// One changed key byte makes decryption fail; ThrowsAny accepts any
			// CryptographicException subclass.
			key[0] = 1;
			Assert.ThrowsAny<CryptographicException>(() => policy.DecryptAndParse(encoded, key, iv));
		}

		[Fact]
		public void EncryptBytesIsRepeatableAndDependsOnTheKey()
		{
			byte[] data = Encoding.UTF8.GetBytes("payload of twenty bytes");
			byte[] encrypted = Ciphers.CipherFacade.EncryptBytes("alpha", data);
			Assert.Equal(encrypted, Ciphers.CipherFacade.EncryptBytes("alpha", data));
			Assert.NotEqual(encrypted, Ciphers.CipherFacade.EncryptBytes("beta", data));
			// The payload is 23 UTF-8 bytes, padded to two 16-byte blocks, giving 32.
			Assert.Equal(32, encrypted.Length);
		}
	}
}
