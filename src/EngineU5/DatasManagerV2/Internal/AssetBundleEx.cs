/*
 * Wraps an asset-bundle download as an enumerator that callers drive by hand. The constructor
 * queues the download through WWWMgr, and each MoveNext call advances it, takes the AssetBundle
 * once it finishes and releases the download. When LoadAllAssetsAsync or GetAssetAsync raises the
 * load flag, later MoveNext calls run LoadAllAssetsAsync on the bundle and cache each asset as a
 * weak reference, so GetAsset only finds assets that something else keeps alive. AssetRequest
 * objects from GetAssetAsync drive this same enumerator and read the result back through GetAsset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using EngineU5.DatasManagerV2.Core;
using EngineU5.DatasManagerV2.Settings;

using UnityEngine;

namespace EngineU5.DatasManagerV2.Internal
{
	internal class AssetBundleEx : IEnumerator, IDisposable, IAssetCollection, IDownload, IInternalAssetCollection
	{
		/// <summary>
		/// Non-null only until the download finishes; after that the bundle is held in _ab and the
		/// download is disposed.
		/// </summary>
		private IWWW _www;
		private AssetBundle _ab;
		private AssetBundleRequest _abReq;
		/// <summary>
		/// Weak references, so the cache never keeps an asset alive; dead entries are filtered out
		/// by GetAsset and GetAliveAssets.
		/// </summary>
		private WeakReference[] _assets;
		/// <summary>
		/// Raised by LoadAllAssetsAsync or GetAssetAsync and cleared when the load-all pass ends;
		/// without it MoveNext stops once the bundle is downloaded.
		/// </summary>
		private bool _loadAssets;


		public AssetBundleEx( string url, int version )
		{
			this.url = url;
			this.version = version;

			// For example, url "ui/icons" becomes "ui/icons.android.unity3d" with the current
			// settings.
			var bundleUrl = string.Format( "{0}.{1}.{2}", url, DMV2Settings.PlatformExtension, DMV2Settings.AssetBundleExtension );

			// WWWMgr shares one handle per url and version and counts references, so the Dispose
			// below releases only this object's reference.
			_www = WWWMgr.LoadFromUrl( bundleUrl, version, true );
		}

		object IEnumerator.Current { get { return null; } }

		bool IEnumerator.MoveNext()
		{
			// isDone is already true after the download phase, so only the load flag lets a later
			// call start the asset pass.
			if( isDone && !_loadAssets ) {
				return false;
			}

			if( _www != null ) {
				( (IEnumerator)_www ).MoveNext();

				progress = _www.progress;

				if( !_www.isDone ) {
					return true;
				}

				// Progress is forced to 1 because the download's last reading may be below 1.
				isDone = true;
				progress = 1;
				_ab = _www.assetBundle;

				_www.Dispose();
				_www = null;
			}

			// The error stays set on later calls, which stops GetAssetAsync from asking for
			// another asset pass.
			if( _ab == null ) {
				error = "載入失敗";
				return false;
			}

			if( !_loadAssets ) {
				return false;
			}

			// The request is created once and reused by each call until it completes.
			_abReq = _abReq ?? _ab.LoadAllAssetsAsync();

			progress = _abReq.progress;

			// From here isDone and progress report the asset pass, not the download.
			isDone = _abReq.isDone;

			if( !isDone ) {
				return true;
			}

			// An empty result counts as a failure even though the bundle itself loaded.
			if( _abReq.allAssets != null && _abReq.allAssets.Length > 0 ) {
				_assets = _abReq.allAssets.Select( a => new WeakReference( a ) ).ToArray();
			} else {
				error = "載入失敗";
			}

			progress = 1;
			_abReq = null;
			// With the flag cleared, the next MoveNext returns false at the first check.
			_loadAssets = false;

			return false;
		}

		void IEnumerator.Reset() { throw new NotSupportedException(); }

		IEnumerable<UnityEngine.Object> IInternalAssetCollection.GetAliveAssets()
		{
			if( _assets == null || _assets.Length == 0 ) {
				yield break;
			}

			foreach( var asset in _assets.Where( w => w.IsAlive && (UnityEngine.Object)w.Target != null ).Select( w => (UnityEngine.Object)w.Target ) ) {
				yield return asset;
			}
		}

		// 對應unity api
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get; private set; }

		// 自訂義property
		public string url { get; private set; }
		public int version { get; private set; }
		public AssetsFrom From { get { return AssetsFrom.AssetBundle; } }

		/// <summary>
		/// Returns itself so a coroutine can yield it; the loading happens in the following
		/// MoveNext calls.
		/// </summary>
		public IEnumerator LoadAllAssetsAsync()
		{
			_loadAssets = true;
			return this;
		}

		/// <summary>
		/// A cached asset gives an already completed request. Otherwise, unless an error is
		/// recorded, progress is reset and an asset pass is requested. With an error, the request
		/// constructor fails at once.
		/// </summary>
		public IAssetRequest<TUnityAsset> GetAssetAsync<TUnityAsset>( string name = null ) where TUnityAsset : UnityEngine.Object
		{
			var asset = GetAsset<TUnityAsset>( name );

			if( asset != null ) {
				return new AssetRequest<TUnityAsset>( url, name, version, asset );
			}

			if( error == null ) {
				isDone = false;
				progress = 0;
				_loadAssets = true;
			}

			return new AssetRequest<TUnityAsset>( name, this );
		}

		public TUnityAsset GetAsset<TUnityAsset>( string name = null ) where TUnityAsset : UnityEngine.Object
		{
			if( _assets == null || _assets.Length == 0 ) {
				return null;
			}

			// A null or empty name picks the first live asset of the type.
			if( string.IsNullOrEmpty( name ) ) {
				return _assets.Where( w => w.IsAlive ).Select( w => w.Target ).OfType<TUnityAsset>().FirstOrDefault( a => a != null );
			}

			return _assets.Where( w => w.IsAlive ).Select( w => w.Target ).OfType<TUnityAsset>().FirstOrDefault( a => a != null && a.name == name );
		}

		public bool TryGetAsset<TUnityAsset>( string name, out TUnityAsset asset ) where TUnityAsset : UnityEngine.Object
		{
			asset = GetAsset<TUnityAsset>( name );
			return asset != null;
		}

		public void Dispose()
		{
			if( _www != null ) {
				_www.Dispose();
				_www = null;
			}

			if( _ab != null ) {
				// Unload(true) also destroys the assets loaded from the bundle, so references
				// callers still hold point to destroyed objects.
				_ab.Unload( true );
				_ab = null;
			}

			_abReq = null;
			_assets = null;

			isDone = true;
			progress = 1;
			error = "已呼叫Dispose()銷燬";
		}
	}
}
