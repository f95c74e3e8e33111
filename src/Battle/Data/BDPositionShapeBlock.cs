/*
 * Position-kind variant of the normal block that also records a target index, set once in the
 * constructor and read-only elsewhere.
 */
namespace Battle.Data
{
    public class BDPositionShapeBlock : BDNormalShapeBlock
    {
        public
            BDPositionShapeBlock(int factoryIndex, int index, BDMapAttributeObj mapAttributeObj, BDMapPlayerObj mapPlayerObj,
                int targetIndex) : base(factoryIndex, index, mapAttributeObj, mapPlayerObj)
        {
            TargetIndex = targetIndex;
        }

        public override ShapeKind ShapeKind => ShapeKind.Position;
        public int TargetIndex { get; private set; }
    }
}
