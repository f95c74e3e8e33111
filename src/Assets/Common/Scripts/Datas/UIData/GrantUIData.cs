/*
 * Keeps state for a screen about one selected player: a sort filter that starts in star order, a
 * stored exchange result, a chosen step and the scroll position. GetMaxGrant works out a cap for
 * one stat from fixed settings, and IsItemUpMax checks all three of the player's enhance values
 * against those caps.
 */
using UnityEngine;


using Common.Players;
using Common.Settings;

namespace Assets.Common.Scripts.Datas.UIData
{
    /// <summary>
    /// 主堡素材資料
    /// </summary>
    public class GrantUIData : BaseUIData
    {
        /// <summary>
        /// 快捷設定數量時,所需要使用的最小等級選項.
        /// </summary>
        private EnhanceUpStepType _grantStep;

        public GrantUIData()
        {
            FilterData = new SortData(SelectSort.STAR, false);
        }

        /// <summary>
        /// 選擇紀錄.
        /// </summary>
        public Json ExpExchangeResult { get; set; }

        public PlayerDB SelectPlayer { get; set; }

        /// <summary>
        /// 素材過濾flag
        /// </summary>
        public SortData FilterData { get; set; }

        /// <summary>
        /// The cap is (shared base upgrade point + the player's configured stat) times the grant
        /// ratio for player.Born, truncated to int. For example, a base of 100, ConfigAtk 50 and a
        /// ratio of 0.2 give (int)(150 × 0.2) = 30. Any ability other than Hp, Atk or Def leaves
        /// the base at 0, so its cap is 0.
        /// </summary>
        public int GetMaxGrant(PlayerDB player, PlayerAbility type)
        {
            double maxBornBasePower = 0f;
            // Every player and stat uses this same base, taken from GetUpgradePoint with 1 and the
            // max born level of 1.
            double level1UpPoint = PBSettingsV3.Fixed.GetUpgradePoint(1, PBSettingsV3.Fixed.GetMaxBornLevel(1));
            switch (type)
            {
                case PlayerAbility.Hp:
                    maxBornBasePower = level1UpPoint + player.ConfigHp;
                    break;
                case PlayerAbility.Atk:
                    maxBornBasePower = level1UpPoint + player.ConfigAtk;
                    break;
                case PlayerAbility.Def:
                    maxBornBasePower = level1UpPoint + player.ConfigDef;
                    break;
            }
            int maxGrant = (int)(maxBornBasePower * PBSettingsV3.Fixed.GetGrantRatio(player.Born));

            return maxGrant;
        }

        /// <summary>
        /// Returns true only when the Atk, Def and Hp enhance values have each reached their caps.
        /// The first stat still below its cap returns false.
        /// </summary>
        public bool IsItemUpMax(PlayerDB player)
        {
            if (player.EnhanceAtk < GetMaxGrant(player, PlayerAbility.Atk))
                return false;
            if (player.EnhanceDef < GetMaxGrant(player, PlayerAbility.Def))
                return false;
            if (player.EnhanceHp < GetMaxGrant(player, PlayerAbility.Hp))
                return false;
            return true;
        }

        public EnhanceUpStepType CurrentStep
        {
            get { return _grantStep; }
        }

        public void SetGrantStep(EnhanceUpStepType type)
        {
            _grantStep = type;
        }

        public void Clear()
        {
        }

        public int ScrollIndex { get; set; }
        public int ItemIndexOffset { get; set; }
    }
}
