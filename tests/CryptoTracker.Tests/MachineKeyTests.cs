/*
 * Checks LicenseValidator's machine keys: BuildKey is stable and depends on the choice,
 * ParseFeatures reads a choice back, and a changed group or an empty key is not taken as this
 * machine's.
 */
using LicenseGuard;
using Xunit;

namespace CryptoTracker.Tests
{
	public class MachineKeyTests
	{
		/// <summary>
		/// Collects the six out flags in feature order, so arrays can be compared whole.
		/// </summary>
		private static bool[] Parse(string key)
		{
			bool[] features = new bool[6];
			LicenseValidator.ParseFeatures(key, out features[0], out features[1], out features[2], out features[3], out features[4], out features[5]);
			return features;
		}

		[Fact]
		public void BuildKeyIsStableAndDependsOnTheChoice()
		{
			string key = LicenseValidator.BuildKey(true, false, true, false, false, true);
			Assert.Equal(key, LicenseValidator.BuildKey(true, false, true, false, false, true));
			Assert.NotEqual(key, LicenseValidator.BuildKey(true, true, true, false, false, true));
		}

		[Fact]
		public void ParseFeaturesReadsBackTheChoiceOfAKey()
		{
			Assert.Equal(new[] { true, false, true, false, false, true }, Parse(LicenseValidator.BuildKey(true, false, true, false, false, true)));
			Assert.Equal(new[] { false, true, false, true, true, false }, Parse(LicenseValidator.BuildKey(false, true, false, true, true, false)));
		}

		[Fact]
		public void AChangedGroupOrAnEmptyKeyIsNotThisMachines()
		{
			// Groups stand in the order component 5, 1, 2, 3, 4, 6; feature 1 is component 1.
			string separator = ResourceStrings.FeatureSwitches.jkSsom7i9x(24800);
			// Splits on the placeholder separator to reach single groups.
			string[] groups = LicenseValidator.BuildKey(true, true, true, true, true, true).Split(new[] { separator }, System.StringSplitOptions.None);
			// Only feature 1 turns false: the other five groups still match this machine.
			groups[1] = "changed";
			Assert.Equal(new[] { false, true, true, true, true, true }, Parse(string.Join(separator, groups)));
			// An empty key holds no group, so all six come back false.
			Assert.Equal(new bool[6], Parse(""));
		}
	}
}
