/*
 * Loads a JSON table of versions once and answers version lookups by url. Init is a coroutine that
 * must finish before GetVersion is used; until then GetVersion logs a warning and returns -1. A
 * failed download or parse still completes initialisation, with an empty table if none was loaded
 * before.
 */
using System.Collections;
using System.Collections.Generic;

using EngineU5.DatasManagerV2.Settings;

using UnityEngine;

namespace EngineU5.DatasManagerV2.Internal
{
	public static class AssetBundleVersion
	{
		private static Dictionary<string, Column> _versions;
		private static bool _hasInit;

		public static int GetVersion( string url )
		{
			// -1 is also returned for urls that are not in the table.
			int iv = -1;
			if( _hasInit ) {
				Column c;
				if( _versions.TryGetValue( url, out c ) ) {
					iv = c.version;
				}
			} else {
				Debug.LogWarning( "AssetBundleVersion尚未初始化" );
			}

			return iv;
		}

		public static IEnumerator Init()
		{
			// Cleared first so that lookups made during a reload warn instead of reading the old
			// table.
			_hasInit = false;

			var www = WWWMgr.LoadFromUrl( DMV2Settings.AssetBundleVersionFileName );

			// Yielding the handle lets the coroutine runner drive it until the download ends.
			yield return www;

			if( !string.IsNullOrEmpty( www.error ) ) {
				DebugEx.LogWarning( string.Format( "載入[{0}]失敗:{1}", DMV2Settings.AssetBundleVersionFileName, www.error ) );
			}

			// Parse errors are swallowed; a table from an earlier Init then stays in place, and
			// only a null table is replaced by an empty one.
			try {
				_versions = Json.Parse( www.text ).ConvertTo<Dictionary<string, Column>>();
			} catch {
			}

			_versions = _versions ?? new Dictionary<string, Column>();
			_hasInit = true;
		}

		[JsonArray]
		private class Column
		{
			[JsonName( 0 )]
			public int version { get; set; }
		}
	}
}
