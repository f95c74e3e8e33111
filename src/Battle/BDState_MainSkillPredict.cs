/*
 * An empty battle state that adds nothing to BDBaseState.
 */
namespace Battle
{
	using UnityEngine;
	using Battle.Data;
	public class BDState_MainSkillPredict: BDBaseState
	{
		public BDState_MainSkillPredict ()
		{
		}
	}
}
