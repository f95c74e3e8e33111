/*
 * Shape box holding two main-shape factories, keyed 0 and 1, that lists the OrderIds of the hero
 * shapes they currently hold.
 */
using System.Collections.Generic;

namespace Battle.Data
{
    public class BDMainShapeBox : BDBaseShapeBox
    {
        public BDMainShapeBox()
        {
            _shapeFactorys.Add(0, new BDMainShapeFactory(0));
            _shapeFactorys.Add(1, new BDMainShapeFactory(1));
        }

        public override List<int> GetInBoxHeroOrderIDs()
        {
            List<int> ids = new List<int>();
            foreach (BDBaseShapeFactory factory in GetAllFactorys())
            {
                // Empty factories and non-hero shapes are skipped, so the result may be empty.
                if (!factory.IsEmpty && factory.Shape.ExIsFrom(typeof(BDHeroShape)))
                {
                    ids.Add(((BDHeroShape) factory.Shape).OrderId);
                }
            }

            return ids;
        }
    }
}
