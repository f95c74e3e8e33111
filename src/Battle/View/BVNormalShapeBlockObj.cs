/*
 * Binds a normal shape block's data to its view, creating its attribute square and player objects.
 */
using Battle.Data;

namespace Battle.View
{
    public class BVNormalShapeBlockObj : BVShapeBlockObj
    {
        public void SetData(BDNormalShapeBlock shapeBlockData)
        {
            base.SetData(shapeBlockData);
            CreateAttributeSquare(shapeBlockData.GetMapObj<BDMapAttributeObj>());
            CreatePlayer(shapeBlockData.GetMapObj<BDMapPlayerObj>());
        }
        public override bool IsCanPut()
        {
            // Placement needs both the base check and the map accepting the linked index.
            return base.IsCanPut() && BData.Map.IsCanPutDown(LinkIndex);
        }
    }
}
