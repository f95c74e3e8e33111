/*
 * Represents one typed asset request that is either complete when created or completes by driving
 * a collection's enumerator. The first constructor wraps an asset that was already found. The
 * second fails at once if the collection has an error, and otherwise keeps the collection. Each
 * MoveNext then advances the collection and copies its progress until it is done, then looks up
 * the asset by name and type.
 */
using System;
using System.Collections;

using EngineU5.DatasManagerV2.Core;

using UnityEngine;

namespace EngineU5.DatasManagerV2.Internal
{
	internal class AssetRequest<TUnityAsset> : IEnumerator, IDownload, IAssetRequest<TUnityAsset> where TUnityAsset : UnityEngine.Object
	{
		private IInternalAssetCollection _req;

		/// <summary>
		/// A null name is replaced with the asset's own name, so callers see which asset was
		/// picked.
		/// </summary>
		public AssetRequest( string url, string name, int version, TUnityAsset asset )
		{
			this.url = url;
			this.name = name;
			this.version = version;
			this.asset = asset;

			isDone = true;
			progress = 1;

			if( name == null && asset != null ) {
				this.name = asset.name;
			}
		}

		/// <summary>
		/// A collection that already has an error is never driven; the request is finished and
		/// failed on creation.
		/// </summary>
		public AssetRequest( string name, IInternalAssetCollection req )
		{
			url = req.url;
			this.name = name;
			version = req.version;

			if( req.error != null ) {
				isDone = true;
				progress = 1;
				error = string.Format( "載入{0}資源失敗: ({1}){2}@{3}", req.From, typeof( TUnityAsset ).Name, name, url );
			} else {
				_req = req;
			}
		}

		object IEnumerator.Current { get { return null; } }

		bool IEnumerator.MoveNext()
		{
			// A finished or failed request never advances the collection again.
			if( isDone || _req == null ) {
				return false;
			}

			( (IEnumerator)_req ).MoveNext();

			progress = _req.progress;
			isDone = _req.isDone;

			if( !isDone ) {
				return true;
			}

			// This lookup can return null if the asset is missing, has another type or has already
			// been collected.
			asset = _req.GetAsset<TUnityAsset>( name );

			if( asset == null ) {
				// The message names the source, type, name and url, ending for example in
				// "(Sprite)icon@ui/icons".
				error = string.Format( "載入{0}資源失敗: ({1}){2}@{3}", _req.From, typeof( TUnityAsset ).Name, name, url );
			} else if( name == null ) {
				name = asset.name;
			}

			progress = 1;
			_req = null;

			return false;
		}
		void IEnumerator.Reset() { throw new NotSupportedException(); }


		// DMV2
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get; private set; }
		public string url { get; private set; }
		public int version { get; private set; }

		public string name { get; private set; }
		public TUnityAsset asset { get; private set; }
		public bool hasAsset { get { return asset != null; } }

		// IDisposable
		public void Dispose()
		{
			_req = null;
			asset = null;

			isDone = true;
			progress = 1;
			error = "物件已呼叫Dispose()銷燬";
		}
	}
}
