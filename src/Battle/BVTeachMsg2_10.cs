/*
 * One guide step at y 50 highlights the UIChText parent and UIChIcon of info object 25, with the
 * finger turned LU.
 */
namespace Battle
{
	namespace View
	{
		public class BVTeachMsg2_10 : BVBaseTeachMsg
		{
			protected override void SetStep()
			{
				_nextStep.Enqueue(() =>
					{
						ShowGuideMsg(1108, new UnityEngine.Vector3(0, 50f), AddTeachCh(new int[]{ 25}, UnityEngine.Vector3.zero, LookHereFinger.Direction.LU));
					});
			}
		}
	}
}
