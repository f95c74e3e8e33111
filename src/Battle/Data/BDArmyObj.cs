/*
 * Wraps a battle model as a player object and exposes that model typed as an army.
 */
using Common;

using Common.Settings.TablesV3;
using Common.Settings;


namespace Battle.Data
{
    public class BDArmyObj : BDPlayerObj
    {
        /// <summary>
        /// The model must actually be a BDArmy, or the BDArmy property's cast throws.
        /// </summary>
        public BDArmyObj(BDModel modelData) : base(modelData) { }

        /// <summary> 군대 모델 데이터 </summary>
        public BDArmy BDArmy { get { return (BDArmy)this.BDModel; } }
    }
}
