
/*
 * Normal-kind shape block that registers its map attribute object, then its map player object, at
 * construction.
 */
namespace Battle.Data
{
    public class BDNormalShapeBlock : BDShapeBlock
    {
        public BDNormalShapeBlock(int factoryIndex, int index, BDMapAttributeObj mapAttributeObj, BDMapPlayerObj mapPlayerObj) : base(factoryIndex, index)
        {
            AddObj(mapAttributeObj);
            AddObj(mapPlayerObj);
        }

        public override ShapeKind ShapeKind => ShapeKind.Normal;
    }
}
