/*
 * ScriptableObject asset holding a list of named resource item entries, reached through Instance
 * from a Resources asset named after the class.
 */
using System;
using System.Collections.Generic;
using EngineU5.RenroNex;
using UnityEngine;

public class ResourceItemSettings : ScriptableObject
{
    [Serializable]
    public class ResourceItemStruct
    {
        public string Name;
        public IResourceItem Type;

        /// <summary>
        /// Hidden from the inspector, but as public fields they are still serialized.
        /// </summary>
        [HideInInspector]
        public string ServerClassName;

        [HideInInspector]
        public string PackageClassName;
    }

    public List<ResourceItemStruct> ResourceItems;

    public static ResourceItemSettings Instance
    {
        get
        {
            // Loads on every access with no caching; returns null if no Resources asset is named
            // ResourceItemSettings.
            return Resources.Load<ResourceItemSettings>(typeof (ResourceItemSettings).Name);
        }
    }
}
