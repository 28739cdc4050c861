/*
 * Verifies a Base64 license string against a stored RSA signature and reads and writes per-user
 * registry settings. VerifySignature decrypts the license with an RC2 cipher whose key and IV
 * CreateCipher recovers by RSA-decrypting an XML document, takes a hash out of the decrypted bytes
 * and checks it with RSA. LoadDate builds on LoadSetting.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Microsoft.Win32;

namespace Licensing.Storage
{ 
    internal static class LicenseRegistry
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool VerifySignature(String license)
        {
            String keyXml = StringResources.StringTable.GetString(4062);
            String encryptedKey = StringResources.StringTable.GetString(5896);
            String signature = StringResources.StringTable.GetString(6244);
            Boolean isValid = false;
            try
            {
                // Any failure from here on lands in the catch and gives false, including malformed
                // Base64, a cipher that could not be built, or a short buffer.
                Byte[] data = Convert.FromBase64String(license);
                RC2CryptoServiceProvider cipher = CreateCipher(keyXml, encryptedKey);
                Byte[] decrypted = Transform(data, cipher.CreateDecryptor());

                // The hash is the decrypted data minus 12 bytes, taken in two halves. For 32
                // decrypted bytes the hash is 20 bytes, copied from bytes 4–13 and 18–27, which
                // leaves out bytes 0–3, 14–17 and 28–31. Fewer than 12 bytes gives a negative
                // length and throws.
                Byte[] hash = new Byte[decrypted.Length - 12];

                Array.Copy(decrypted, 4, hash, 0, hash.Length/2); // copy first half of hash
                // With an odd hash length both halves round down and the last hash byte stays
                // zero.
                Array.Copy(decrypted, 8 + hash.Length/2, hash, hash.Length/2, hash.Length/2); // copy second half of hash

                Byte[] signatureBytes = Convert.FromBase64String(signature);
                var rsa = new RSACryptoServiceProvider();
                rsa.FromXmlString(keyXml);
                // The algorithm is passed as the OID found for a name from the string table.
                isValid = rsa.VerifyHash(hash, CryptoConfig.MapNameToOID(StringResources.StringTable.GetString(6592)), signatureBytes);
            }
            catch
            {
                isValid = false;
            }
            return isValid;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static RC2CryptoServiceProvider CreateCipher(String keyXml, String encryptedKey)
        {
            RC2CryptoServiceProvider cipher = null;

            try
            {
                // An empty key string skips setup and returns null. Only a CryptographicException
                // is absorbed here, and other errors reach the caller.
                if (encryptedKey != String.Empty)
                {
                    cipher = new RC2CryptoServiceProvider();
                    var rsa = new RSACryptoServiceProvider();
                    rsa.FromXmlString(keyXml);
                    Byte[] encryptedBytes = Convert.FromBase64String(encryptedKey);
                    var encoding = new UnicodeEncoding();

                    // The decrypted bytes are read as UTF-16 text and loaded as XML with no
                    // resolver. The IV and key come from two Base64 attributes on the root
                    // element.
                    String keyDocument = encoding.GetString(rsa.Decrypt(encryptedBytes, false));
                    var document = new XmlDocument();
                    document.XmlResolver = null;
                    document.LoadXml(keyDocument);
                    cipher.IV = Convert.FromBase64String(document.DocumentElement.GetAttribute(StringResources.StringTable.GetString(6604)));

                    cipher.Key = Convert.FromBase64String(document.DocumentElement.GetAttribute(StringResources.StringTable.GetString(6612)));
                }
            }
            catch (CryptographicException)
            {
            }

            return cipher;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Byte[] Transform(Byte[] data, ICryptoTransform transform)
        {
            return transform.TransformFinalBlock(data, 0, data.Length);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveSetting(String name, Object value)
        {
            String keyPath = StringResources.StringTable.GetString(6622);

            // It's totally ok to not be able to write a registry value.
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath, true))
                {
                    // If the subkey is missing, key is null and the write throws; the catch
                    // absorbs that like any other failure.
                    key.SetValue(name, value);
                }
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Object LoadSetting(String name)
        {
            String keyPath = StringResources.StringTable.GetString(6714);

            try
            {
                // The key is opened writable although it is only read. A missing subkey or any
                // error returns null.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath, true))
                {
                    if (key != null)
                    {
                        return key.GetValue(name);
                    }
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DateTime LoadDate(String name)
        {
            DateTime date;

            try
            {
                Object value = LoadSetting(name);
                // A missing setting, a non-string value or unparsable text all end in
                // DateTime.MinValue.
                date = DateTime.Parse((String)value, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                date = DateTime.MinValue;
            }

            return date;
        }
    }

}
