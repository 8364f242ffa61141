/*
 * Builds two machine-bound strings under shared static state. fVr2f4aM4C holds the lock on
 * Cmc2zXstgb and may first pass the stored value oj2uY4GKD3 to Ids2jdYv2v. It then joins six
 * groups, one per component flag, each made from two formatted bytes of a q6Vs4OCreF hash.
 * mnx2mb10MA encrypts a base string with LJq2ID2Acx, formats bytes from the Base64 text into
 * groups and, on refresh, stores the result in NiLuXxiJ5u.
 */
#pragma warning disable 1591

using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Licensing
{
    internal partial class ActivationLicenseProvider : LicenseProvider
    {
        internal static string fVr2f4aM4C(bool includeComponent1, bool includeComponent2, bool includeComponent3, bool includeComponent4, bool includeComponent5, bool includeComponent6, bool checkStoredValue)
        {
            // The lock on Cmc2zXstgb serializes every call, including the read of oj2uY4GKD3 and
            // the Ids2jdYv2v call, across threads.
            lock (Cmc2zXstgb)
            {
                
                // Ids2jdYv2v runs only when checkStoredValue is set and the stored value is
                // non-null with at least 29 characters. Otherwise the string is built without it.
                if (checkStoredValue && oj2uY4GKD3 != null && oj2uY4GKD3.Length >= 29)
                {
                    Ids2jdYv2v(oj2uY4GKD3, includeComponent1, includeComponent2, includeComponent3, includeComponent4, includeComponent5, includeComponent6);
                }

                string result = "";
                // Component 5 opens the string. When it is off, a fixed string from
                // jkSsom7i9x(26468) opens it instead, so later fallback hashes still have input.
                if (includeComponent5)
                {
                    byte[] hash = ResourceStrings.FeatureSwitches.q6Vs4OCreF(Encoding.Unicode.GetBytes(jme2pNBBUK()));
                    result = hash[3].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460));
                    result += hash[11].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460)) + ResourceStrings.FeatureSwitches.jkSsom7i9x(24800);
                }
                else
                    result = ResourceStrings.FeatureSwitches.jkSsom7i9x(26468);
                    
                // An enabled component adds bytes 3 and 11 of its own value's hash, then the
                // jkSsom7i9x(24800) separator. A disabled one hashes the string built so far and
                // takes other byte positions. Either way the group count stays at six. For
                // example, with components 5 and 1 both off, this group is bytes 6 and 7 of the
                // hash of the jkSsom7i9x(26468) text.
                if (includeComponent1)
                {
                    byte[] hash = ResourceStrings.FeatureSwitches.q6Vs4OCreF(Encoding.Unicode.GetBytes(qCI2UCXABL()));
                    result += hash[3].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460));
                    result += hash[11].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460)) + ResourceStrings.FeatureSwitches.jkSsom7i9x(24800);
                }
                else
                {
                    byte[] hash = ResourceStrings.FeatureSwitches.q6Vs4OCreF(Encoding.Unicode.GetBytes(result));
                    result += hash[6].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460));
                    result += hash[7].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460)) + ResourceStrings.FeatureSwitches.jkSsom7i9x(24800);
                }

                if (includeComponent2)
                {
                    byte[] hash = ResourceStrings.FeatureSwitches.q6Vs4OCreF(Encoding.Unicode.GetBytes(yt12iVaDyM()));
                    result += hash[3].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460));
                    result += hash[11].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460)) + ResourceStrings.FeatureSwitches.jkSsom7i9x(24800);
                }
                else
                {
                    // Later fallbacks read positions up to 15, so q6Vs4OCreF must return at least
                    // 16 bytes or indexing throws.
                    byte[] hash = ResourceStrings.FeatureSwitches.q6Vs4OCreF(Encoding.Unicode.GetBytes(result));
                    result += hash[15].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460));
                    result += hash[7].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460)) + ResourceStrings.FeatureSwitches.jkSsom7i9x(24800);
                }

                if (includeComponent3)
                {
                    byte[] hash = ResourceStrings.FeatureSwitches.q6Vs4OCreF(Encoding.Unicode.GetBytes(LnS23fVPPp()));
                    result += hash[3].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460));
                    result += hash[11].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460)) + ResourceStrings.FeatureSwitches.jkSsom7i9x(24800);
                }
                else
                {
                    byte[] hash = ResourceStrings.FeatureSwitches.q6Vs4OCreF(Encoding.Unicode.GetBytes(result));
                    result += hash[2].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460));
                    result += hash[14].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460)) + ResourceStrings.FeatureSwitches.jkSsom7i9x(24800);
                }

                if (includeComponent4)
                {
                    byte[] hash = ResourceStrings.FeatureSwitches.q6Vs4OCreF(Encoding.Unicode.GetBytes(OtR2oR51qF()));
                    result += hash[3].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460));
                    result += hash[11].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460)) + ResourceStrings.FeatureSwitches.jkSsom7i9x(24800);
                }
                else
                {
                    byte[] hash = ResourceStrings.FeatureSwitches.q6Vs4OCreF(Encoding.Unicode.GetBytes(result));
                    result += hash[1].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460));
                    result += hash[9].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460)) + ResourceStrings.FeatureSwitches.jkSsom7i9x(24800);
                }

                // The last group gets no trailing separator, so the string ends with two formatted
                // bytes.
                if (includeComponent6)
                {
                    byte[] hash = ResourceStrings.FeatureSwitches.q6Vs4OCreF(Encoding.Unicode.GetBytes(qLG24Iqltc()));
                    result += hash[3].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460));
                    result += hash[11].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460));
                }
                else
                {
                    byte[] hash = ResourceStrings.FeatureSwitches.q6Vs4OCreF(Encoding.Unicode.GetBytes(result));
                    result += hash[6].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460));
                    result += hash[8].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460));
                }

                return result;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string LJq2ID2Acx(string text)
        {
            // CreateEncryptor throws unless the key length is a size the algorithm accepts and the
            // IV length equals its block size.
            byte[] key = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_32_BYTES________");
            byte[] iv = Encoding.ASCII.GetBytes("IV_PLACEHOLDER__");

            SymmetricAlgorithm algorithm = ResourceStrings.FeatureSwitches.yVmspwU2uW();
            algorithm.Mode = CipherMode.CBC;

            // The key and IV are fixed and the mode is CBC, so the same text always encrypts to
            // the same Base64 output. mnx2mb10MA relies on this to give repeatable keys.
            ICryptoTransform encryptor = algorithm.CreateEncryptor(key, iv);
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
            byte[] data = Encoding.Unicode.GetBytes(text);
            cryptoStream.Write(data, 0, data.Length);
            // FlushFinalBlock writes the last padded block. Without it, ToArray would miss the
            // tail of the ciphertext.
            cryptoStream.FlushFinalBlock();
            byte[] encrypted = memoryStream.ToArray();
            memoryStream.Close();
            cryptoStream.Close();
            return Convert.ToBase64String(encrypted);
        }

        #region === mnx2mb10MA ===
        internal static string mnx2mb10MA(bool refresh)
        {
            if (refresh)
            {
                // A refresh runs rxP29rDf6W before H8Pu2gCikA is read, so the prefix check below
                // sees its outcome.
                rxP29rDf6W();
            }

            string key = ResourceStrings.FeatureSwitches.jkSsom7i9x(26490);

            // The H8Pu2gCikA prefix applies only on refresh and only when non-empty. Otherwise the
            // base string from jkSsom7i9x(26490) is encrypted alone.
            if (refresh && H8Pu2gCikA.Length > 0)
                key = H8Pu2gCikA + key;

            key = LJq2ID2Acx(key);

            // The Base64 text is ASCII, so in these UTF-16 bytes every odd position is a zero high
            // byte. Only the first eight Base64 characters shape the sixteen formatted bytes.
            byte[] bytes = Encoding.Unicode.GetBytes(key);
            key = "";
            for (int i = 0; i < 16; i++)
                key += bytes[i].ToString(ResourceStrings.FeatureSwitches.jkSsom7i9x(26460));

            // The text is wrapped in fixed strings from jkSsom7i9x(26574) and jkSsom7i9x(26580)
            // before the separators are placed.
            key = ResourceStrings.FeatureSwitches.jkSsom7i9x(26574) + key + ResourceStrings.FeatureSwitches.jkSsom7i9x(26580);
            // Each position counts the separators inserted before it, so the four Inserts must run
            // in this order. Insert throws if the string is shorter than the index.
            key = key.Insert(9, ResourceStrings.FeatureSwitches.jkSsom7i9x(24800));
            key = key.Insert(14, ResourceStrings.FeatureSwitches.jkSsom7i9x(24800));
            key = key.Insert(19, ResourceStrings.FeatureSwitches.jkSsom7i9x(24800));
            key = key.Insert(24, ResourceStrings.FeatureSwitches.jkSsom7i9x(24800));

            // Only a refresh overwrites NiLuXxiJ5u. A plain call returns a fresh key and leaves
            // the stored one alone.
            if (refresh)
                NiLuXxiJ5u = key;

            return key;
        }
        #endregion

    }
}
