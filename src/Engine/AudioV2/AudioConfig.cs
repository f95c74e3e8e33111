/*
 * Holds audio fade times in a ScriptableObject with a lazily cached instance, loaded from a
 * Resources asset named after the type.
 */
using UnityEngine;

namespace Engine.AudioV2
{
    public class AudioConfig : ScriptableObject
    {
        private static AudioConfig _instance;

        public static AudioConfig instance
        {
            get
            {
                
                // If no such asset exists, a new object is created, so the 0.5 field defaults
                // apply.
                var instance = _instance ?? Resources.Load<AudioConfig>(typeof (AudioConfig).Name) ?? new AudioConfig();
                _instance = instance;
                return instance;
            }
       }

        public float PlayFadeInTime = 0.5f;

        public float StopFadeOutTime = 0.5f;
    }
}
