using UnityEngine;

namespace Engine.Loader
{
    /// <summary>
    /// One file for LoaderManager. Ver -1 forces a fresh download; Data stays null when the load
    /// fails.
    /// </summary>
    public class LoadRequest
    {
        public LoadRequest(LoadType type, string fileName, int ver = -1)
        {
            Type = type;
            FileName = fileName;
            Ver = ver;
        }

        public LoadType Type { get; private set; }

        public string FileName { get; private set; }

        public int Ver { get; private set; }

        public WWW Data { get; set; }
    }
}
