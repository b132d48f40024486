/*
 * Stores objects in PlayerPrefs as encrypted JSON and reads them back; loading undoes the save
 * steps in reverse order.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace HyperCasual
{
    public static class IOUtility
    {
        /// <summary>
        /// Objects kept in PlayerPrefs as base64 of a random IV followed by the AES-CBC encrypted
        /// JsonUtility text.
        /// </summary>
        public static class PlayerPrefs
        {
            /// <summary>
            /// Its UTF-8 bytes are used as the AES key, so the text's byte length must be one of
            /// the sizes Aes.Key accepts.
            /// </summary>
            static readonly byte[] Key = Encoding.UTF8.GetBytes("HyperCasual.IOUtility.PlayerPref");

            public static T LoadEncryptedObject<T>(string key)
            {
                var text = UnityEngine.PlayerPrefs.GetString(key, "");
                // A missing key reads back as the empty default, so loading a key that was never
                // saved returns default(T).
                if (text == "")
                {
                    return default(T);
                }
                var bytes = Convert.FromBase64String(text);
                using (var aes = Aes.Create())
                {
                    aes.Key = Key;
                    // The first 16 bytes, one AES block, are the IV; the rest is the ciphertext.
                    var plain = aes.DecryptCbc(bytes.Skip(16).ToArray(), bytes.Take(16).ToArray());
                    return JsonUtility.FromJson<T>(Encoding.UTF8.GetString(plain));
                }
            }

            public static void SaveEncryptedObject(string key, object obj)
            {
                using (var aes = Aes.Create())
                {
                    aes.Key = Key;
                    // Aes.Create gives a fresh random IV on each save, so saving the same object
                    // twice stores different text.
                    var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(JsonUtility.ToJson(obj)), aes.IV);
                    UnityEngine.PlayerPrefs.SetString(key, Convert.ToBase64String(aes.IV.Concat(cipher).ToArray()));
                }
            }

            public static void DeleteEncryptedKey(string key)
            {
                UnityEngine.PlayerPrefs.DeleteKey(key);
            }
        }
    }
}
