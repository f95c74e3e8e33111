/*
 * Offers Resources loading through the same collection interface as AssetBundleEx. It starts
 * finished and idle; GetAssetAsync serves a cached asset, loads sprites at once with
 * Resources.LoadAll, or starts Resources.LoadAsync and returns an AssetRequest that drives
 * MoveNext until the single loaded asset is cached. Cached assets are weak references, so they can
 * disappear and be loaded again. Version is never assigned and stays 0.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using EngineU5.DatasManagerV2.Core;

namespace EngineU5.DatasManagerV2.Internal
{
	internal class ResourcesEx : IEnumerator, IDisposable, IAssetCollection, IDownload, IInternalAssetCollection
	{
		private ResourceRequest _req;
		private WeakReference[] _assets;

		/// <summary>
		/// With no request, MoveNext returns false until GetAssetAsync starts a load.
		/// </summary>
		public ResourcesEx( string url )
		{
			this.url = url;
			isDone = true;
			progress = 1;
		}

		object IEnumerator.Current { get { return null; } }

		bool IEnumerator.MoveNext()
		{
			if( isDone || _req == null ) {
				return false;
			}

			progress = _req.progress;
			isDone = _req.isDone;

			if( !isDone ) {
				return true;
			}

			if( _req.asset != null ) {
				// Only the main asset is kept, and it replaces any earlier cache, such as the
				// sprites from LoadAll.
				_assets = new[] { new WeakReference( _req.asset ) };
			} else {
				error = "載入失敗";
			}

			progress = 1;
			_req = null;

			return false;
		}

		void IEnumerator.Reset() { throw new NotSupportedException(); }

		// 對應unity api
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get; private set; }

		// 自訂義property
		public string url { get; private set; }
		public int version { get; private set; }
		public AssetsFrom From { get { return AssetsFrom.Resources; } }

		/// <summary>
		/// Starts nothing; assets are loaded only through GetAssetAsync.
		/// </summary>
		public IEnumerator LoadAllAssetsAsync() { return this; }

		public IAssetRequest<TUnityAsset> GetAssetAsync<TUnityAsset>( string name = null ) where TUnityAsset : UnityEngine.Object
		{
			// LoadAll also returns sub-assets, such as each sprite sliced from a texture, which
			// the single main asset from LoadAsync does not include.
			if( typeof( TUnityAsset ) == typeof( Sprite ) && GetAsset<TUnityAsset>( name ) == null ) {
				var assets = Resources.LoadAll( url );
				if( assets != null && assets.Length > 0 ) {
					_assets = assets.Select( a => new WeakReference( a ) ).ToArray();
				} else {
					// The error blocks the asynchronous load below and makes the returned request
					// fail at once.
					error = "載入失敗";
				}
			}

			var asset = GetAsset<TUnityAsset>( name );

			if( asset != null ) {
				return new AssetRequest<TUnityAsset>( url, name, version, asset );
			}

			if( error == null ) {
				isDone = false;
				progress = 0;
				// Replaces any load that was still pending.
				_req = Resources.LoadAsync( url );
			}

			return new AssetRequest<TUnityAsset>( name, this );
		}

		public TUnityAsset GetAsset<TUnityAsset>( string name = null ) where TUnityAsset : UnityEngine.Object
		{
			if( _assets == null || _assets.Length == 0 ) {
				return null;
			}

			// Matching is by exact name; a null name takes the first asset of the type.
			return
				_assets
				.Where( w => w.IsAlive )
				.Select( w => w.Target )
				.OfType<TUnityAsset>()
				.FirstOrDefault( a => a != null && ( name == null || a.name == name ) );
		}

		IEnumerable<UnityEngine.Object> IInternalAssetCollection.GetAliveAssets()
		{
			if( _assets == null || _assets.Length == 0 ) {
				yield break;
			}

			foreach( var asset in _assets.Where( w => w.IsAlive && (UnityEngine.Object)w.Target != null ).Select( w => (UnityEngine.Object)w.Target ) ) {
				yield return asset;
			}
		}

		public bool TryGetAsset<TUnityAsset>( string name, out TUnityAsset asset ) where TUnityAsset : UnityEngine.Object
		{
			asset = GetAsset<TUnityAsset>( name );
			return asset != null;
		}

		/// <summary>
		/// Unloads nothing; it only drops references and marks the object as finished.
		/// </summary>
		public void Dispose()
		{
			_assets = null;
			_req = null;

			isDone = true;
			progress = 1;
			error = "物件已呼叫Dispose()銷燬";
		}
	}
}
