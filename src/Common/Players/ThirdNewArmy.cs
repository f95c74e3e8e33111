/*
 * An army unit that takes its buffs from a list supplied at construction, instead of from
 * BuffData.
 */
using static Common.Data.PBDatas;
using Common.MaterialItem;
using Common.Settings.TablesV3;

namespace Common.Players
{
    public class ThirdNewArmy : PlayerNewArmy
    {
        private IResourceItem[] _buffs;

        public ThirdNewArmy(int tecID, int step, int level, IResourceItem[] buffs)
            : base(tecID, step)
        {
            _tecArmyID = tecID;
            this._buffs = buffs;
        }

        /// <summary>
        /// Each entry must be a BuffItemDB or the cast throws. With pointBase 100 and buffs adding
        /// 10 and 5, the result is 115; a null list leaves pointBase unchanged.
        /// </summary>
        protected override int GetBuff(PlayerArmyBase hero, PlayerAbility type, int pointBase)
        {
            int buffValue = 0;
            if (_buffs != null)
            {
                for (int i = 0; i < _buffs.Length; i++)
                {
                    BuffItemDB buff = (BuffItemDB)_buffs[i];

                    buffValue = buffValue + buff.GetArmyBuff(hero, type, pointBase);
                }
            }

            return pointBase + buffValue;
        }
    }
}
