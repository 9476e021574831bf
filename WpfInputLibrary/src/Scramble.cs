/*
 * Two pairs of reversible string transforms: ScrambleText and UnscrambleText use Base64 of UTF-8
 * bytes, while ScrambleTwo and UnscrambleTwo AES-encrypt with a key and IV copied from
 * EntryConstants and Base64 the result. Each method reverses only its own partner. Null, empty or
 * whitespace-only input, and any failure, return "", so an empty result can't be told apart from
 * an error.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    public class Scramble
    {
        /// <summary>
        /// Example: "ab" gives the bytes 61 62 and then "YWI=". Whitespace-only text such as "  "
        /// comes back as "" and doesn't survive a round trip.
        /// </summary>
        public static string ScrambleText(string StrInput)
        {
            if (string.IsNullOrWhiteSpace(StrInput))
            {
                return "";
            }
            try
            {
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(StrInput));
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Text that is not valid Base64 throws FormatException, which is caught silently and gives
        /// "".
        /// </summary>
        public static string UnscrambleText(string StrStored)
        {
            if (string.IsNullOrWhiteSpace(StrStored))
            {
                return "";
            }
            try
            {
                var storedBytes = Convert.FromBase64String(StrStored);
                return Encoding.UTF8.GetString(storedBytes);
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// The key is the first 32 bytes of CheckP2 and the IV the first 16 of CheckP1; Array.Copy
        /// throws if either is shorter. The provider's defaults are CBC with PKCS7 padding, so the
        /// output grows to whole 16-byte blocks: 5 input bytes become 16 encrypted bytes and 24
        /// Base64 characters. UnscrambleTwo uses the same bytes, which is what lets it reverse
        /// this.
        /// </summary>
        public static string ScrambleTwo(string StrInput)
        {
            if (string.IsNullOrWhiteSpace(StrInput))
            {
                return "";
            }
            try
            {
                byte[] StrStoredClear = Encoding.UTF8.GetBytes(StrInput);
                AesCryptoServiceProvider aesProvider = new AesCryptoServiceProvider();
                aesProvider.KeySize = 256;
                byte[] bKey = new byte[32];
                byte[] bIV = new byte[16];
                Array.Copy(EntryConstants.CheckP2, bKey, 32);
                Array.Copy(EntryConstants.CheckP1, bIV, 16);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aesProvider.CreateEncryptor(bKey, bIV), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(StrStoredClear, 0, StrStoredClear.Length);
                    }
                    // Read only after the inner using has closed the CryptoStream, because closing
                    // writes the final padded block; reading earlier would lose it.
                    var encryptedBytes = memoryStream.ToArray();
                    return Convert.ToBase64String(encryptedBytes);
                }
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return "";
        }
        /// <summary>
        /// Runs the ciphertext through a decryptor into memory with the same key and IV as
        /// ScrambleTwo. Bad Base64, a wrong length or bad padding throws. Unlike UnscrambleText,
        /// the error is shown in a message box before "" is returned.
        /// </summary>
        public static string UnscrambleTwo(string StrStored)
        {
            if (string.IsNullOrWhiteSpace(StrStored))
            {
                return "";
            }
            try
            {
                byte[] StrStoredEncrypted = Convert.FromBase64String(StrStored);
                AesCryptoServiceProvider aesProvider = new AesCryptoServiceProvider();
                aesProvider.KeySize = 256;
                byte[] bKey = new byte[32];
                byte[] bIV = new byte[16];
                Array.Copy(EntryConstants.CheckP2, bKey, 32);
                Array.Copy(EntryConstants.CheckP1, bIV, 16);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, aesProvider.CreateDecryptor(bKey, bIV), CryptoStreamMode.Write))
                    {
                        cryptoStream.Write(StrStoredEncrypted, 0, StrStoredEncrypted.Length);
                    }
                    // Closing the CryptoStream above finished the last block and removed the
                    // padding, so only the original UTF-8 bytes remain here.
                    var clearBytes = memoryStream.ToArray();
                    return Encoding.UTF8.GetString(clearBytes);
                }
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(exc.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return "";
        }
    }
}
