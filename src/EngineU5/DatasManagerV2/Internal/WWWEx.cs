/*
 * Wraps a WWW download with queueing, a stall timeout and retries, driven through MoveNext by
 * whoever yields it. WWWMgr creates it, counts its references and sets isWaiting while the
 * download limit is reached; a waiting instance reports not done and starts nothing. Each finished
 * or failed download calls WWWMgr.NextDownload to promote a waiting instance. Dispose tears the
 * download down only when the last reference is released.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using EngineU5.DatasManagerV2.Settings;
using EngineU5.DatasManagerV2.Core;

using UnityEngine;

namespace EngineU5.DatasManagerV2.Internal
{
	internal class WWWEx : IEnumerator, IDisposable, IDownload, IWWW
	{
		private WWW _www;
		/// <summary>
		/// Starts at -1 because the first StartWWW call also counts: with WWWMaxRetry 3, starts are
		/// allowed at -1, 0, 1 and 2, so four requests in all.
		/// </summary>
		private int _retry = -1;
		private bool _cacheOrDownload;
		private float _lastIdleTime;
		private float _lastProgress;

		public WWWEx( string url, int version, bool cacheOrDownload )
		{
			// WWWMgr keys its tables on the url without this prefix.
			this.url = string.Format( "{0}{1}" , LoginController.PatchPath, url);
			this.version = version;
			_cacheOrDownload = cacheOrDownload;

			creationTime = Time.realtimeSinceStartup;
		}

		object IEnumerator.Current { get { return null; } }

		bool IEnumerator.MoveNext()
		{
			// While queued, iteration continues without touching the network.
			if( isWaiting ) {
				return true;
			}

			// Each call after completion runs NextDownload again and ends iteration.
			if( isDone ) {
				WWWMgr.NextDownload();
				return false;
			}

			if( _www == null ) {
				StartWWW();
			}

			progress = _www.progress;
			error = _www.error;
			isDone = _www.isDone;

			if( !isDone ) {
				// StartWWW sets _lastProgress to -1, so the first reading of a new request always
				// restarts the idle clock.
				if( progress != _lastProgress ) {
					_lastProgress = progress;
					_lastIdleTime = Time.realtimeSinceStartup;
				}

				// With WWWTimeout 10, a download whose progress stays the same for more than 10
				// real seconds is restarted; once retries run out it ends with a timeout error.
				if( Time.realtimeSinceStartup - _lastIdleTime > DMV2Settings.WWWTimeout ) {
					if( !StartWWW() ) {
						isDone = true;
						error = "下載逾時";
						progress = 1;
						WWWMgr.NextDownload();
						return false;
					}
				}

				return true;
			}

			// A failed download is retried while retries remain; after that it ends and keeps the
			// WWW's error.
			if( error != null ) {
				if( StartWWW() ) {
					isDone = false;
					return true;
				}
			}

			progress = 1;
			WWWMgr.NextDownload();
			return false;
		}

		void IEnumerator.Reset() { throw new NotSupportedException(); }

		/// <summary>
		/// Each accessor returns the type's default before the first request starts and after
		/// Dispose.
		/// </summary>
		public AssetBundle assetBundle { get { return _www.GetAssetOrDefault( w => w.assetBundle ); } }
		public AudioClip audioClip { get { return _www.GetAssetOrDefault( w => w.audioClip ); } }
		public byte[] bytes { get { return _www.GetAssetOrDefault( w => w.bytes ); } }
		public int bytesDownloaded { get { return _www.GetAssetOrDefault( w => w.bytesDownloaded ); } }
		public Dictionary<string, string> responseHeaders { get { return _www.GetAssetOrDefault( w => w.responseHeaders ); } }
		public int size { get { return _www.GetAssetOrDefault( w => w.size ); } }
		public string text { get { return _www.GetAssetOrDefault( w => w.text ); } }
		public Texture2D texture { get { return _www.GetAssetOrDefault( w => w.texture ); } }
		public Texture2D textureNonReadable { get { return _www.GetAssetOrDefault( w => w.textureNonReadable ); } }


		// DMV2
		public string url { get; private set; }
		public int version { get; private set; }
		public float progress { get; private set; }
		public string error { get; private set; }
		public bool isDone { get; private set; }

		/// <summary>
		/// Raised by WWWMgr on each LoadFromUrl call for this url and version.
		/// </summary>
		internal int refCount { get; set; }
		internal bool isWaiting { get; set; }
		internal float creationTime { get; private set; }

		private bool StartWWW()
		{
			if( _retry >= DMV2Settings.WWWMaxRetry ) {
				return false;
			}

			if( _www != null ) {
				_www.Dispose();
				_www = null;
			}

			var v = version;
			// Uncached loads without a version get the number of seconds since a fixed time, so
			// each start uses a new query value; cached loads pass the version on as the cache
			// version.
			if( !_cacheOrDownload && v < 0 ) {
				var time = DateTime.Now - new DateTime( 2016, 9, 1 );
				v = (int)time.TotalSeconds;
			}

			// For example, "patch/ui/icons" with version 5 becomes "patch/ui/icons?v=5".
			var real = string.Format( "{0}?v={1}", url, v );

			if( _cacheOrDownload ) {
				_www = WWW.LoadFromCacheOrDownload( real, v );
			} else {
				_www = new WWW( real );
			}

			_retry++;
			_lastProgress = -1;

			return true;
		}


		// IDisposable
		public void Dispose()
		{
			// Teardown happens only when the count reaches exactly 0.
			refCount--;

			if( refCount == 0 ) {
				if( _www != null ) { _www.Dispose(); }

				_www = null;
				isDone = true;
				error = "物件已呼叫Dispose()銷燬";
				progress = 1;

				// This url already carries the patch prefix.
				WWWMgr.RemoveDownloading( url );
				WWWMgr.NextDownload();
			}
		}
	}
}
