/*
 * One guide step at y 170 points at the UISepIcon of info object 18 with an LD finger.
 */
namespace Battle
{
	namespace View
	{
		public class BVTeachMsg2_5 : BVBaseTeachMsg
		{
			protected override void SetStep()
			{
				_nextStep.Enqueue(() =>
					{
						ShowGuideMsg(1106, new UnityEngine.Vector3(0, 170f), AddTeachSepIcon(new int[]{18}, UnityEngine.Vector3.zero, LookHereFinger.Direction.LD));
					});
			}
		}
	}
}
