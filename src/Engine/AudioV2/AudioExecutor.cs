/*
 * Lazily creates one persistent GameObject that hosts AudioSource components, with one child
 * object per AudioKind, and hands out idle sources from a static pool per kind. The instance
 * getter creates the holder on first use and keeps it across scene loads, and Awake destroys any
 * extra copy. GetAudioSource reuses a source of that kind that is neither playing nor advanced
 * past time 0, and otherwise adds a new one. Sources are never removed from the pool here, so each
 * kind's pool only grows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Engine.AudioV2 {
    class AudioExecutor : MonoBehaviour {
        private const string MANAGER_NAME = "AudioManagerV2";

        private static AudioExecutor _instance = null;
        internal static AudioExecutor instance {
            get {
                if(_instance == null) {
                    var type = typeof(AudioExecutor);
                    var holder = new GameObject(MANAGER_NAME, type);
                    DontDestroyOnLoad(holder);
                    // Awake already ran during the GameObject constructor while _instance was
                    // still null, so this first holder is not destroyed.
                    _instance = holder.GetComponent<AudioExecutor>();
                }
                return _instance;
            }
        }
        private static Dictionary<AudioKind, List<AudioSource>> _sources = new Dictionary<AudioKind, List<AudioSource>>();

        private void Awake() {
            if(_instance != null) {
                Destroy(gameObject);
                return;
            }
        }

        /// <summary>
        /// 取得空閒的AudioSource 若沒有會自動生成
        /// </summary>
        public AudioSource GetAudioSource(AudioKind kind) {
            List<AudioSource> sources;
            if(!_sources.TryGetValue(kind, out sources)) {
                sources = new List<AudioSource>();
                _sources.Add(kind, sources);
            }

            // A paused source has time above 0, so it is not handed out again.
            var emptySource = sources.FirstOrDefault(s => !s.isPlaying && s.time == 0);
            if(emptySource == null) {
                GameObject server = null;
                for(int i = 0; i < gameObject.transform.childCount; ++i) {
                    GameObject child = gameObject.transform.GetChild(i).gameObject;
                    // Children are matched by name against the kind's ToString value.
                    if(child.name == kind.ToString()) {
                        server = child;
                        break;
                    }
                }
                if(server == null) {
                    server = new GameObject(kind.ToString());
                    server.transform.SetParent(gameObject.transform);
                }
                emptySource = server.AddComponent<AudioSource>();
                emptySource.playOnAwake = false;
                // A spatialBlend of 0 plays the source as fully 2D.
                emptySource.spatialBlend = 0;
                sources.Add(emptySource);
            }
            return emptySource;
        }
    }
}
