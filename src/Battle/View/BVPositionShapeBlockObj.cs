/*
 * Binds a position shape block's data to its view, creating its attribute square and player
 * objects.
 */
using Battle.Data;

namespace Battle.View
{
    public class BVPositionShapeBlockObj : BVShapeBlockObj
    {
        public void SetData(BDPositionShapeBlock shapeBlockData)
        {
            base.SetData(shapeBlockData);
            CreateAttributeSquare(shapeBlockData.GetMapObj<BDMapAttributeObj>());
            CreatePlayer(shapeBlockData.GetMapObj<BDMapPlayerObj>());
        }
        public override bool IsCanPut()
        {
            // Besides the base and map checks, placement needs LinkIndex to equal the block's
            // TargetIndex; the checks short-circuit from left to right.
            return base.IsCanPut() && ((BDPositionShapeBlock)ShapeBlock).TargetIndex == LinkIndex && BData.Map.IsCanPutDown(LinkIndex);
        }
    }
}
