/*
 * Builds a machine key for two feature choices, reads each back with ParseFeatures and prints
 * both, then asks LicenseManager whether LicensedFeature, marked for ActivationLicenseProvider,
 * gets a licence.
 */
using System;
using System.ComponentModel;
using LicenseGuard;

namespace CryptoTracker.Example
{
	/// <summary>
	/// A class whose use needs a licence from ActivationLicenseProvider.
	/// </summary>
	[LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
	internal class LicensedFeature
	{
	}

	internal class Program
	{
		private static void Main()
		{
			ShowKey("all six features", true, true, true, true, true, true);
			ShowKey("features 1, 3 and 6", true, false, true, false, false, true);
			Console.WriteLine("licence of LicensedFeature: " + (LicenseManager.IsValid(typeof(LicensedFeature)) ? "granted" : "refused"));
		}

		private static void ShowKey(string choice, bool feature1, bool feature2, bool feature3, bool feature4, bool feature5, bool feature6)
		{
			string key = LicenseValidator.BuildKey(feature1, feature2, feature3, feature4, feature5, feature6);
			// The out arguments overwrite the requested flags, so the line printed next shows what
			// the key yields, which can differ from the choice named in the first line.
			LicenseValidator.ParseFeatures(key, out feature1, out feature2, out feature3, out feature4, out feature5, out feature6);
			Console.WriteLine("key for " + choice + ": " + key);
			Console.WriteLine("  ParseFeatures reads back: " + string.Join(", ", feature1, feature2, feature3, feature4, feature5, feature6));
		}
	}
}
