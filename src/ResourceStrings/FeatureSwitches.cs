// The project's hidden strings and the crypto pieces the licensing code asks for by these names.
// The hidden strings are not decoded: jkSsom7i9x gives a placeholder made from the number alone,
// so every text, format, separator, tag and key that rests on them shows its placeholder.
using System.Security.Cryptography;

namespace ResourceStrings
{
	internal class FeatureSwitches
	{
		/// <summary>
		/// Placeholder for hidden string number <paramref name="id"/>; one text for each number.
		/// </summary>
		internal static string jkSsom7i9x(int id)
		{
			return "[" + id + "]";
		}

		/// <summary>
		/// The block cipher for 32-byte keys and 16-byte IVs; callers set CBC mode.
		/// </summary>
		internal static SymmetricAlgorithm yVmspwU2uW()
		{
			return Rijndael.Create();
		}

		/// <summary>
		/// A 16-byte hash of the data.
		/// </summary>
		internal static byte[] q6Vs4OCreF(byte[] data)
		{
			return MD5.Create().ComputeHash(data);
		}
	}
}
