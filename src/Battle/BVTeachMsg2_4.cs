/*
 * One guide step at y 50 points at the UISepIcon of info object 25 with an LD finger.
 */
namespace Battle
{
	namespace View
	{
		public class BVTeachMsg2_4 : BVBaseTeachMsg
		{
			protected override void SetStep()
			{
				_nextStep.Enqueue(() =>
					{
						ShowGuideMsg(1105, new UnityEngine.Vector3(0, 50f), AddTeachSepIcon(new int[]{ 25}, UnityEngine.Vector3.zero, LookHereFinger.Direction.LD)
						);
					});
			}
		}
	}
}
