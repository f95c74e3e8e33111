/*
 * Two guide steps, both highlighting the UISepIcon of info objects 1, 2 and 3 with an LD finger;
 * the icons are looked up again when the second step runs.
 */
namespace Battle
{
    namespace View
    {
        public class BVTeachMsg2_2 : BVBaseTeachMsg
        {
            protected override void SetStep()
            {

				_nextStep.Enqueue(() =>//戰鬥時間
					{
						ShowGuideMsg(1102, new UnityEngine.Vector3(0, 170f), AddTeachSepIcon(new int[]{ 1, 2, 3}, UnityEngine.Vector3.zero, LookHereFinger.Direction.LD));
					});

				_nextStep.Enqueue(() =>//禁放區
					{
						ShowGuideMsg(1103, new UnityEngine.Vector3(0, 170f), AddTeachSepIcon(new int[]{ 1, 2, 3}, UnityEngine.Vector3.zero, LookHereFinger.Direction.LD));
					});
            }
        }
    }
}
