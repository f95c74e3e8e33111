/*
 * Static facade over pooled AudioPlayer objects. MusicOn and SoundOn live in PlayerPrefs (1 means
 * on and is the default) and push mute to the in-use players of their kind. Two shared players
 * handle the requests: music fades, replaces its current track and loops, while sounds overlap
 * without fading. Each AudioPlayer keeps its own list of sources, and the last one counts as
 * current for paused, time and Stop. A Play by path checks DatasManager storage first and
 * otherwise loads the clip in a coroutine. Dispose stops everything and frees the player for reuse
 * by GetAudioPlayer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Engine.Datas;
using UnityEngine;

namespace Engine.AudioV2 {
    /// <summary>
    /// 音源管理
    /// </summary>
    public abstract class AudioManagerV2 {
        private const string PlayerPrefs_MusicOn = "AudioManagerV2_MusicOn";
        private const string PlayerPrefs_SoundOn = "AudioManagerV2_SoundOn";

        /// <summary>
        /// 背景音樂開關
        /// </summary>
        public static bool MusicOn {
            get { return PlayerPrefs.GetInt(PlayerPrefs_MusicOn, 1) == 1; }
            set {
                int pv = value ? 1 : 0;
                PlayerPrefs.SetInt(PlayerPrefs_MusicOn, pv);
                //刷新靜音
                foreach(var p in _players.Where(p => p.type == AudioKind.Music)) {
                    p.mute = !value;
                }
            }
        }

        /// <summary>
        /// 效果音效開關
        /// </summary>
        public static bool SoundOn {
            get { return PlayerPrefs.GetInt(PlayerPrefs_SoundOn, 1) == 1; }
            set {
                int pv = value ? 1 : 0;
                PlayerPrefs.SetInt(PlayerPrefs_SoundOn, pv);
                //刷新靜音
                foreach(var p in _players.Where(p => p.type == AudioKind.Sound)) {
                    p.mute = !value;
                }
            }
        }

        /// <summary>
        /// Static initializers run in text order, so this list must stay above the two players
        /// built from it, or GetAudioPlayer would hit a null list.
        /// </summary>
        protected static List<AudioPlayer> _players = new List<AudioPlayer>();  //所有正在使用中的播放器
        protected static IAudioPlayer _musicPlayer = GetAudioPlayer(AudioKind.Music, true);
        protected static IAudioPlayer _soundPlayer = GetAudioPlayer(AudioKind.Sound, false);

        /// <summary>
        /// 取得播放器
        /// </summary>
        public static IAudioPlayer GetAudioPlayer(AudioKind type, bool fadeInOut) {
            // Players freed by Dispose (isUsed false) are reused before a new one is created.
            var player = _players.FirstOrDefault(p => !p.isUsed);
            if(player == null) {
                player = new AudioPlayer();
                _players.Add(player);
            }
            player.type = type;
            player.fadeInOut = fadeInOut;
            player.isUsed = true;
            return player;
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        public static void Play(AudioClip audio, AudioKind type) {
            switch(type) {
                case AudioKind.Sound:
                    _soundPlayer.Play(audio, false, false);
                    break;
                case AudioKind.Music:
                    _musicPlayer.Play(audio, true, true);
                    break;
            }
        }

        /// <summary>
        /// 播放音效
        /// </summary>
        public static void Play(string audioPath, AudioKind type) {
            // Version 1 lets the loader try Resources first.
            Play(audioPath, 1, type);
        }
        public static void Play(string audioPath, int version, AudioKind type) {
            switch(type) {
                case AudioKind.Sound:
                    _soundPlayer.Play(audioPath, version, false, false);
                    break;
                case AudioKind.Music:
                    _musicPlayer.Play(audioPath, version, true, true);
                    break;
            }
        }
    }

    /// <summary>
    /// 一組播放器內含多個AudioSource 用來同時播放或逐一播放
    /// </summary>
    public class AudioPlayer : IAudioPlayer, IDisposable {
        private List<AudioSource> _sources = new List<AudioSource>();
        private HashSet<AudioSource> _fadingOut = new HashSet<AudioSource>();

        internal AudioPlayer() { }

        #region public property
        /// <summary>
        /// 播放類型 Sound : 效果音效 , Music : 背景音樂
        /// </summary>
        public AudioKind type { get; set; }

        /// <summary>
        /// 播放器是否使用中
        /// </summary>
        public bool isUsed { get; set; }

        /// <summary>
        /// 是否以淡入淡出方式播放
        /// </summary>
        public bool fadeInOut { get; set; }

        /// <summary>
        /// 是否暫停 若影響是該音軌的全部播放器
        /// </summary>
        public bool paused {
            get {
                //若沒有任何播放器 的預設狀態應該為非暫停狀態
                return _sources.Count <= 0 || !_sources[_sources.Count - 1].isPlaying;
            }
            set {
                if(_sources.Count > 0) {
                    var source = _sources[_sources.Count - 1];
                    if(value) {
                        if(source.isPlaying) {
                            source.Pause();
                        }
                    }
                    else {
                        // A time above 0 means the clip stopped mid-way and is resumed, while 0
                        // means it never started or was reset, so it plays from the start.
                        if(source.time > 0) {
                            if(!source.isPlaying) {
                                source.UnPause();
                            }
                        }
                        else {
                            if(!source.isPlaying) {
                                source.Play();
                            }
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// 目前播放的秒數(若影響是該音軌的全部播放器)
        /// </summary>
        public float time {
            get { return _sources.Count <= 0 ? 0 : _sources[_sources.Count - 1].time; }
            set {
                if(_sources.Count > 0) {
                    _sources[_sources.Count - 1].time = value;
                }
            }
        }

        /// <summary>
        /// 是否靜音
        /// </summary>
        public bool mute {
            get {
                // The getter reads the global setting for the player's kind, not the sources.
                return type == AudioKind.Music ? !AudioManagerV2.MusicOn : !AudioManagerV2.SoundOn;
            }
            set {
                // Only playing or paused sources are changed, and a new source gets its mute in
                // Play(AudioClip, ...).
                foreach(var source in _sources.Where(s => s.isPlaying || s.time > 0)) {
                    source.mute = value;
                }
            }
        }
        #endregion public property

        #region public function

        #region play

        public void Play(AudioClip sound, bool replace = false, bool loop = false) {
            if(sound == null) {
                return;
            }

            //停止上一條播放中與舊的音軌相同的音源
            if(replace && _sources.Count > 0) {
                var old = _sources[_sources.Count - 1];
                // If the same clip name is already playing and not fading out, nothing restarts. A
                // source that is fading out doesn't count, so the clip starts again on a new
                // source.
                if(old.isPlaying && old.clip.name == sound.name && !_fadingOut.Contains(old)) {
                    return;
                }
                // With fadeInOut the old source fades out while the new one fades in, so tracks
                // crossfade.
                Stop(old);
            }

            // When replace is false, earlier sources keep playing, so sound effects overlap.
            var source = AudioExecutor.instance.GetAudioSource(type);
            source.clip = sound;
            source.loop = loop;
            source.mute = type == AudioKind.Music ? !AudioManagerV2.MusicOn : !AudioManagerV2.SoundOn;

            Play(source);
        }

        public void Play(string audioPath, int version, bool replace = false, bool loop = false) {
            if(string.IsNullOrEmpty(audioPath)) {
                return;
            }
            // The path is used without its extension, as the storage and loader lookups below
            // expect.
            audioPath = audioPath.ExRemoveExtension();
            var audioData = DatasManager.GetFromDataStorage(audioPath, version);
            if(audioData != null) {
                Play((AudioClip)audioData, replace, loop);
            }
            else {
                // Loading goes on asynchronously under this player as owner, so Dispose can stop
                // it.
                CoroutineV2.Single(LoadAudioClip(audioPath, version, replace, loop)).Start(this);
            }
        }

        IEnumerator LoadAudioClip(string audioPath, int version, bool replace, bool loop) {
            object audioData = null;
            // Versions above 1 skip Resources and go straight to the bundle.
            if(version <= 1) {
                var req = Resources.LoadAsync<AudioClip>(audioPath);
                yield return req;
                audioData = req.asset;
            }
            if(audioData == null) {
                string[] files = audioPath.Split('/');
                if(files.Length > 0) {
                    // The last path segment is the asset name asked for inside the bundle.
                    string audioName = files[files.Length - 1];
                    var req = new BundleDataRequest(audioPath, version, new string[] {audioName});
                    req.StorageType = StorageType.Not;
                    yield return CoroutineV2.Single(DatasManager.Load(req)).Start(this);
                    audioData = req.MainData;
                }
            }
            if(audioData == null) {
                DebugEx.LogWarning("讀取不到音源檔 : ", audioPath);
            }
            else {
                Play((AudioClip)audioData, replace, loop);
            }
        }
        #endregion play

        public void Stop() {
            if(_sources.Count > 0) {
                Stop(_sources[_sources.Count - 1]);
            }
        }
        #endregion public function

        #region private function
        //播放
        private void Play(AudioSource source) {
            // Idle sources (stopped, time 0) are dropped first, so the list holds only playing or
            // paused sources plus the new one.
            _sources.RemoveAll(s => !s.isPlaying && s.time == 0);
            if(fadeInOut) {
                // Volume rises from 0 to 1 over PlayFadeInTime.
                source.volume = 0;
                source.Play();
                source.DOFade(1, AudioConfig.instance.PlayFadeInTime);
            }
            else {
                source.volume = 1;
                source.Play();
            }
            _sources.Add(source);
        }

        //停止
        private void Stop(AudioSource source) {
            if(source.isPlaying && fadeInOut) {
                // Marking the source lets Play(AudioClip, ...) know it is leaving and not treat it
                // as the current track.
                _fadingOut.Add(source);
                source.DOFade(0, AudioConfig.instance.StopFadeOutTime).OnComplete(() => {
                    _fadingOut.Remove(source);
                    source.Stop();
                    // Resetting time to 0 makes the source idle under the pool's test, so
                    // AudioExecutor can hand it out again.
                    source.time = 0;
                    _sources.RemoveAll(s => !s.isPlaying && s.time == 0);
                });
            }
            else {
                source.Stop();
                source.time = 0;
                _sources.RemoveAll(s => !s.isPlaying && s.time == 0);
            }
        }
        #endregion private funcion

        public void Dispose() {
            // Pending load coroutines are stopped so no clip starts after disposal.
            CoroutineV2.StopCoroutinesBy(this, true);
            // A copy is iterated because Stop removes entries from _sources.
            foreach(var source in _sources.ToArray()) {
                Stop(source);
            }
            // Fade-outs started above still finish after the player is marked free.
            isUsed = false;
        }
    }
}
