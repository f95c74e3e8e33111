/*
 * A trail point that, after the base update, drifts by RandomVec per second.
 */
using UnityEngine;

namespace MeltaRa.Effects.Trails
{
public class SmokeTrailPoint : PCTrailPoint
{
	public Vector3 RandomVec;

	public SmokeTrailPoint()
	{
	}

	public override void Update(float deltaTime)
	{
		base.Update(deltaTime);
		Position += RandomVec*deltaTime;
	}
}
}
