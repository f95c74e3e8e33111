/*
 * One drag-shape step for factory 0 at indices 25, 26, 27, 32 and 39.
 */
namespace Battle
{
	namespace View
	{
		public class BVTeachMsg2_3 : BVBaseTeachMsg
		{
			protected override void SetStep()
			{
				_nextStep.Enqueue(() =>
					{
						ShowDragShapeMsg(0, 25, 26, 27, 32, 39);
					});
			}
		}
	}
}
