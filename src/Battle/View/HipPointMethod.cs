/*
 * Maps a HipPointType to a hurt offset and to a tip name, with a fallback for any type not listed.
 */
namespace Battle.View
{
	using UnityEngine;

	public class HipPointMethod
	{
		public static Vector3 GetHurtPosition(HipPointType type)
		{
			switch (type) 
			{
			case HipPointType.Out01:
				// The two-argument Vector3 leaves z at 0, so each offset lies in the x–y plane.
				return new Vector3(-50, -50);
			case HipPointType.Out02:
				// Out02 and Out05 both give the origin, like an unlisted type.
				return new Vector3( 0, 0);
			case HipPointType.Out03:
				return new Vector3(-50, 50);
			case HipPointType.Out04:
				return new Vector3(50, -50);
			case HipPointType.Out05:
				return new Vector3(0, 0);
			case HipPointType.Out06:
				return new Vector3(50, 50);
				
			}
			// Center lands here too, so it gets no offset.
			return Vector3.zero;
		}

		public static string GetHurtTipName(HipPointType type)
		{
			switch (type) 
			{
			case HipPointType.Out01:
				return BVTip.MoveOut01;
			case HipPointType.Out02:
				return BVTip.MoveOut02;
			case HipPointType.Out03:
				return BVTip.MoveOut03;
			case HipPointType.Out04:
				return BVTip.MoveOut04;
			case HipPointType.Out05:
				return BVTip.MoveOut05;
			case HipPointType.Out06:
				return BVTip.MoveOut06;
			case HipPointType.Center:
				return BVTip.MoveUp01;
				
			}
			// Unlisted types get the same tip as Center.
			return BVTip.MoveUp01;
		}
	}


}
