/*
 * Groups a name, a prefab, a size and a fixed-size flag as serializable Unity fields.
 */
using System;
using UnityEngine;

namespace DrabeNex
{
	[Serializable]
	public class PoolInfo
    {
		public string poolName;
		public GameObject prefab;
		public int poolSize;
		public bool fixedSize;
	}
}
