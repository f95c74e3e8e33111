/*
 * Player object built from model data; its constructor does nothing further.
 */
namespace Battle.Data
{
    public class BDWeaponObj : BDPlayerObj
    {
        public BDWeaponObj(BDModel modelData,bool isCore) : base(modelData)
        {
        }
    }
}
