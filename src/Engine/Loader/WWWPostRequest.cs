/*
 * A WWWRequest that POSTs to Path either a WWWForm or raw bytes with optional headers. Each
 * constructor sets one payload and nulls the other, and StartWWW picks the matching WWW
 * constructor.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Engine.Loader
{
    public class WWWPostRequest : WWWRequest
    {
        public WWWPostRequest(string path, byte[] postData, Dictionary<string, string> header = null, object[] param = null) : base(path, param)
        {
            ByteData = postData;
            Header = header;
            WWWFormData = null;
        }

        public WWWPostRequest(string path, WWWForm postData, object[] param = null) : base(path, param)
        {
            WWWFormData = postData;
            ByteData = null;
            Header = null;
        }

        public byte[] ByteData { get; private set; }
        public WWWForm WWWFormData { get; private set; }
        public Dictionary<string, string> Header { get; private set; }

        protected override void StartWWW()
        {
            // The form takes priority whenever it is set; the byte constructor always leaves it
            // null, so its bytes are what gets sent.
            if (WWWFormData != null)
            {
                Data = new WWW(Path, WWWFormData);
            }
            else if (Header == null)
            {
                Data = new WWW(Path, ByteData);
            }
            else
            {
                Data = new WWW(Path, ByteData, Header);
            }
        }

    }
}
