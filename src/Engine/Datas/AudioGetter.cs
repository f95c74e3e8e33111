/*
 * Wraps an audio resource: it builds a download-type load request for the key and, once the
 * request holds data, returns that data's audio clip, reporting AudioClip as its data type.
 */
using UnityEngine;
using System;
using Engine.Loader;

namespace Engine.Datas
{
    public class AudioGetter : BaseGetter
    {
        public AudioGetter(string key, int ver) : base(key, ver) { }

        /// <summary>
        /// The resource key is the request key with its extension removed, so it can differ from
        /// the key used for downloading.
        /// </summary>
        public override string ResKey { get { return Key.ExRemoveExtension(); } }

        protected override void CreateRequest(string key, int ver)
        {
            Request = new LoadRequest(LoadType.Download, key, ver);
        }

        public override object GetData()
        {
            // With no data on the request, an error is logged and null is returned instead of a
            // clip.
            if (Request.Data == null)
            {
                DebugEx.LogError("[Error] the AudioGetter data is null.");
                return null;
            }

            return Request.Data.audioClip;
        }

        public override Type GetDataType() { return typeof(AudioClip); }
    }
}
