using UnityEngine;
using Cyrevio.Utils;

public static class WWWExtension
{
    /// <summary>
    /// The downloaded text read as Json.
    /// </summary>
    public static Json ExGetJson(this WWW www)
    {
        return Json.Parse(www.text);
    }

    /// <summary>
    /// The downloaded bytes decrypted by EncryptionUtils, then read as Json.
    /// </summary>
    public static Json ExGetDecryptedJson(this WWW www)
    {
        return Json.Parse(EncryptionUtils.DecryptText(www.bytes));
    }
}
