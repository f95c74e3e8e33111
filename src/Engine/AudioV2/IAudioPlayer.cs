/*
 * Contract for a disposable audio player that plays a clip, or an asset given by path and version,
 * with optional replace and loop.
 */
using System;
using UnityEngine;

namespace Engine.AudioV2
{
    public interface IAudioPlayer : IDisposable
    {
        void Play(AudioClip sound, bool replace = false, bool loop = false);

        void Play(string audioPath, int version, bool replace = false, bool loop = false);

        void Stop();

        float time { get; set; }

        bool paused { get; set; }
    }
}
