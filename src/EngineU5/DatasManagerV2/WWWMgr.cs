/*
 * Shares and limits WWWEx downloads, keyed by url plus version. LoadFromUrl returns the handle
 * already held for a key or creates one, placing it in the active table, or in the waiting table
 * once WWWMaxDownload downloads are unfinished. Each call raises the handle's reference count, so
 * each caller must Dispose it once. WWWEx calls NextDownload when a download ends and
 * RemoveDownloading when its last reference is released.
 */
using System.Collections.Generic;
using System.Linq;

using EngineU5.DatasManagerV2.Internal;
using EngineU5.DatasManagerV2.Settings;

namespace EngineU5.DatasManagerV2
{
	public static class WWWMgr
	{
		private static Dictionary<string, WWWEx> _wwwCaches = new Dictionary<string, WWWEx>();
		private static Dictionary<string, WWWEx> _wwwWaitings = new Dictionary<string, WWWEx>();

		public static Core.IWWW LoadFromUrl( string url )
		{
			// Version -1 means unversioned; WWWEx then uses a time-based query value.
			return LoadFromUrl( url, -1, false );
		}

		public static Core.IWWW LoadFromUrl( string url, int version )
		{
			return LoadFromUrl( url, version, false );
		}

		public static Core.IWWW LoadFromUrl( string url, int version, bool cacheOrDownload )
		{
			// For example, "ui/icons" with version 5 gives the key "ui/icons?v=5"; each version of
			// a url is a separate download.
			var real = string.Format( "{0}?v={1}", url, version );

			WWWEx www;
			// Both tables are checked, so a queued handle is shared instead of duplicated.
			if( !_wwwCaches.TryGetValue( real, out www ) && !_wwwWaitings.TryGetValue( real, out www ) ) {
				www = new WWWEx( url, version, cacheOrDownload );

				if( CheckDownloadsIsReachMax() ) {
					www.isWaiting = true;
					_wwwWaitings[ real ] = www;
				} else {
					_wwwCaches[ real ] = www;
				}
			}

			www.refCount++;

			return www;
		}

		private static bool CheckDownloadsIsReachMax()
		{
			// Finished downloads stay in the table but do not count toward the limit.
			return _wwwCaches.Where( kv => !kv.Value.isDone ).Count() >= DMV2Settings.WWWMaxDownload;
		}

		internal static void NextDownload()
		{
			if( _wwwWaitings.Count > 0 && !CheckDownloadsIsReachMax() ) {
				// Promotes one handle per call, the one created first.
				var first = _wwwWaitings.OrderBy( kv => kv.Value.creationTime ).First();

				_wwwWaitings.Remove( first.Key );
				_wwwCaches.Add( first.Key, first.Value );
				first.Value.isWaiting = false;
			}
		}

		internal static void RemoveDownloading( string url )
		{
			// Drops every version of this url that has no references left. Waiting entries are
			// dropped too.
			var keys = _wwwCaches.Where( kv => kv.Value.url == url && kv.Value.refCount <= 0 ).Select( kv => kv.Key ).ToList();
			foreach( var key in keys ) {
				_wwwCaches.Remove( key );
			}
			var waitingKeys = _wwwWaitings.Where( kv => kv.Value.url == url && kv.Value.refCount <= 0 ).Select( kv => kv.Key ).ToList();
			foreach( var key in waitingKeys ) {
				_wwwWaitings.Remove( key );
			}
		}
	}
}
