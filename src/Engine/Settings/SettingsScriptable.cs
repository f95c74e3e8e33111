/*
 * Asset-bundle payload that carries an encrypted settings table; every read of DecryptedJson
 * decrypts and parses the bytes again, so keep the result instead of reading it twice.
 */
namespace Engine.Settings
{
    using Cyrevio.Utils;
    using UnityEngine;

    public class SettingsScriptable : ScriptableObject
    {
        public string Version;
        [HideInInspector]
        public byte[] bytes;

        public Json DecryptedJson
        {
            get
            {
                string decryptedString = EncryptionUtils.DecryptText(this.bytes);
                return Json.Parse(decryptedString);
            }
        }
    }
}
