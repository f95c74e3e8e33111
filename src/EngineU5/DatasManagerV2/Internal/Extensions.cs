/*
 * Null-guards reads from a WWW: a null handle gives the result type's default, such as null or 0,
 * and the selector is not called.
 */
using System;
using UnityEngine;

namespace EngineU5.DatasManagerV2.Internal
{
	internal static class Extensions
	{
		public static T GetAssetOrDefault<T>( this WWW www, Func<WWW, T> fn )
		{
			if( www == null ) {
				return default( T );
			}

			return fn( www );
		}
	}
}
