/*
 * One drag-shape step for factory 1 at indices 26, 27, 33 and 34.
 */
namespace Battle
{
	namespace View
	{
		public class BVTeachMsg2_6 : BVBaseTeachMsg
		{
			protected override void SetStep()
			{
				_nextStep.Enqueue(() =>
					{
						ShowDragShapeMsg(1, 26, 27, 33, 34);
					});
			}
		}
	}
}
