/*
 * Turns one log entry into a single line of Base64 text and back, using Rijndael with a key and IV
 * fixed in the instance. Decrypt reverses Encrypt because both use the same pair.
 */
namespace Symenex.UsageTracking.Logging
{
    #region Using Directives

using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    #endregion

    public class OneLineEncryption
    {
        private readonly byte[] _iv = new byte[] { 0x78, 0xD0, 5, 0x7C, 0x42, 0x58, 10, 0x29, 0xDE, 130, 12, 0xA9, 0xF1, 0x1B, 4, 0x94 };
        private readonly byte[] _key = Encoding.ASCII.GetBytes("ENCRYPTION-KEY-PLACEHOLDER-32B!!");

        /// <summary>
        /// Base64-decodes the text and streams it through the decryptor into a UTF-8 reader. Input
        /// that is not valid Base64 makes Convert throw.
        /// </summary>
        public string Decrypt(string text)
        {
            using (var memoryStream = new MemoryStream(Convert.FromBase64String(text)))
            {
                // An empty string decodes to no bytes, which is what Encrypt returns for empty
                // input, so it maps back to an empty string.
                if (memoryStream.Length == 0)
                {
                    return string.Empty;
                }

                using (var aesManaged = new RijndaelManaged())
                {
                    using (var cs = new CryptoStream(memoryStream, aesManaged.CreateDecryptor(_key, _iv), CryptoStreamMode.Read))
                    {
                        using (var sr = new StreamReader(cs, Encoding.UTF8))
                        {
                            return sr.ReadToEnd();
                        }
                    }
                }
            }
        }

        public string Encrypt(string message)
        {
            // Null and empty both give an empty string. The listener still writes this as a bare
            // separator, which LineRoller's split discards.
            if (string.IsNullOrEmpty(message))
            {
                return string.Empty;
            }

            using (var memoryStream = new MemoryStream())
            {
                using (var aesManaged = new RijndaelManaged())
                {
                    using (var cs = new CryptoStream(memoryStream, aesManaged.CreateEncryptor(_key, _iv), CryptoStreamMode.Write))
                    {
                        using (var sw = new StreamWriter(cs, Encoding.UTF8))
                        {
                            sw.Write(message);
                        }
                    }
                }

                // Read only after the writer and CryptoStream are disposed, because disposing them
                // flushes the final padded block. MemoryStream.ToArray still works once the
                // CryptoStream has closed it.
                return Convert.ToBase64String(memoryStream.ToArray());
            }            
        }
    }
}
