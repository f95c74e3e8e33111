/*
 * Base for view managers: it exposes the shared BVController and BattleDataV2 singletons and gives
 * virtual setup, teardown and coroutine hooks that do nothing unless overridden.
 */
namespace Battle.View
{
	using UnityEngine;
	using System.Collections;

	using Data;

	public abstract class BVBaseManager : MonoBehaviour 
	{
		public BVController BController
		{
			get
			{
				return BVController.Instance;
			}
		}
		
		public BattleDataV2 BData
		{
			get
			{
				return BattleDataV2.Instance;
			}
		}

		public virtual void Initial()
		{

		}

		public virtual void Delect()
		{

		}
		
		public virtual IEnumerator Restore()
		{
			// Ends on the first step, so callers can yield on it without waiting.
			yield break;
		}
		
		public virtual IEnumerator Preload()
		{
			yield break;
		}
		
	}
}
