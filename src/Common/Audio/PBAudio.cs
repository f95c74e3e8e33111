/*
 * Plays sounds from PBSettingsV3.Sound indexed by AudioID, but only while NetManager reports a
 * server connection. Play resolves the path and kind and plays at once, while DelayPlaySound
 * gathers paths in a shared static list and plays them together at frame end.
 */
using Common.Settings;
using Engine.AudioV2;
using Engine.Net;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Common.Audio
{
    public class PBAudio : AudioManagerV2
    {
        public PBAudio() : base()
        {

        }

        /// <summary>
        /// Shared by every DelayPlaySound run, it holds each distinct path once until it is
        /// flushed.
        /// </summary>
        private static IList<string> _delayQueue = new List<string>();

        public static void Play(AudioID id)
        {
            if (NetManager.IsConnectToServer()) {
                var path = PBSettingsV3.Sound[(int)id].Path;
                if (path.ExIsNullOrEmpty()) {
                    return;
                }
                var audioType = (AudioKind)PBSettingsV3.Sound[(int)id].Type;
                AudioManagerV2.Play(path, audioType);
            }
        }

        public static void PlayDelay(AudioID id)
        {
            CoroutineV2.Single(DelayPlaySound(id)).Start();
        }

        public static void StopMusic()
        {
            AudioManagerV2._musicPlayer.Stop();
        }

        public static IEnumerator DelayPlaySound(AudioID id)
        {
            if (NetManager.IsConnectToServer()) {
                var path = PBSettingsV3.Sound[(int)id].Path;
                if (!_delayQueue.Contains(path)) {
                    _delayQueue.Add(path);
                }
                // Requests from the same frame collect here. Whichever run resumes first plays
                // them all and clears the list, so later runs find it empty.
                yield return new WaitForEndOfFrame();
                if (_delayQueue.Count > 0) {
                    for (var i = 0; i < _delayQueue.Count; i++) {
                        // Every queued path plays as AudioKind.Sound, whatever Type its entry has.
                        AudioManagerV2.Play(_delayQueue[i], AudioKind.Sound);
                    }
                    _delayQueue.Clear();
                }
            }
        }

        public static IEnumerator EnumeratorPlay(AudioID id)
        {
            Play(id);

            yield break;
        }

    }
}
