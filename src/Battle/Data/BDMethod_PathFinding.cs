/*
 * Grows a connected group of map indices by depth-first flood fill. From a start index, each
 * neighbour that the condition accepts and the list does not yet hold is appended to the caller's
 * list and then expanded in turn.
 */
using System;
using System.Collections.Generic;

namespace Battle.Data
{
	public class BDMethod_PathFinding
	{
		public delegate bool RoutingCondition(int indexA, int indexB);

		/// <summary>
		/// Static and reset by each Run, so it only reflects the most recent call.
		/// </summary>
		private static int RecursiveCount;

		public static void Run(int index, IList<int> indexGroup, RoutingCondition method)
		{
			RecursiveCount = 0;

			PathFindingAlgorithm(index, indexGroup, method);

			if (RecursiveCount > 50)
			{
				// Any run that performs more than 50 neighbour checks is logged with the group
				// size.
				DebugEx.LogWarning(string.Format("Routing演算法跑了幾個for迴圈 : {0}, 幾個點 : {1}", RecursiveCount, indexGroup.Count));
			}
		}

		private static void PathFindingAlgorithm(int index, IList<int> indexGroup, RoutingCondition method)
		{
			var around = MapMethod.GetAroundLocation(index);

			for (var i = 0; i < around.Length; i++)
			{
				RecursiveCount++;

				// The Contains check expands each index at most once, which ends the recursion.
				// The start index is only added if some accepted neighbour leads back to it.
				if (method(index, around[i]) == true &&
				    indexGroup.Contains(around[i]) == false)
				{
					indexGroup.Add(around[i]);

					PathFindingAlgorithm(around[i], indexGroup, method);
				}
			}
		}
	}
}
