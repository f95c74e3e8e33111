/*
 * Sends text to the Google Translate web service as a form POST and stores the translated string
 * in result once the response arrives. Translate builds the request and returns a coroutine, and
 * callers must wait on it before reading result.
 */
using System.Collections;
using UnityEngine;

namespace Cyrevio.Utils {
    public class GoogleTranslate {
        public enum Lang { ChineseTraditional = 0, ChineseSimplified = 1, English = 2, Japanese = 3, Korean = 4, German = 5, French = 6 };

        /// <summary>
        /// Indexed by the Lang enum's numeric values, so the enum order and this array must match.
        /// </summary>
        private static string[] LANG_STR = new string[] { "zh-TW", "zh-CN", "en", "ja", "ko", "de", "fr" };

        private WWW _request;
        
        public string result { get; private set; }

        public Coroutine Translate(string text, Lang fromLang, Lang toLang) {
            WWWForm requestData = new WWWForm();
            requestData.AddField("client", "t");
            requestData.AddField("hl", "zh-TW");
            requestData.AddField("text", text);
            requestData.AddField("sl", LANG_STR[(int)fromLang]);
            requestData.AddField("tl", LANG_STR[(int)toLang]);
            requestData.AddField("ie", "UTF-8");
            requestData.AddField("oe", "UTF-8");
            _request = new WWW("http://translate.google.com/translate_a/t", requestData);
            return CoroutineV2.StartCoroutine(WaitRequest());
        }

        private IEnumerator WaitRequest() {
            while (!_request.isDone) {
                yield return null;
            }

            // The translation is the text between the first two double quotes in the response
            // body.
            result = _request.text.Split('\"')[1];
        }
    }
}
