/*
 * Holds the enhance screen's state: selected player, exp exchange result, filter, current step and
 * page, and scroll position. GetMaxEnhance derives a per-ability cap from fixed settings and the
 * player's stats.
 */
using Common.Players;
using Common.Settings;

namespace Assets.Common.Scripts.Datas.UIData
{
    public class EnhanceUIData : BaseUIData
    {
        public EnhanceUIData()
        {
            this.FilterData = new SortData(SelectSort.STAR, false);
        }

        public Json ExpExchangeResult { get; set; }

        public PlayerDB SelectPlayer { get; set; }

        public SortData FilterData { get; set; }

        /// <summary>
        /// Adds the fixed upgrade point (both queries use argument 1) to the player's config value
        /// for the ability, scales by the grant ratio for player.Born and truncates. Example: point
        /// 100, ConfigAtk 50, ratio 1.2 gives 180. Other abilities give 0.
        /// </summary>
        public int GetMaxEnhance(PlayerDB player, PlayerAbility type)
        {
            double value = PBSettingsV3.Fixed.GetUpgradePoint(1, PBSettingsV3.Fixed.GetMaxBornLevel(1));
            double configValue = 0;
            switch (type)
            {
                case PlayerAbility.Hp:
                    configValue = value + player.ConfigHp;
                    break;
                case PlayerAbility.Atk:
                    configValue = value + player.ConfigAtk;
                    break;
                case PlayerAbility.Def:
                    configValue = value + player.ConfigDef;
                    break;
            }
            int grantValue = (int)(configValue * PBSettingsV3.Fixed.GetGrantRatio(player.Born));
            return grantValue;
        }

        private EnhanceUpStepType _enhanceUpStep;
        public EnhanceUpStepType CurrentStep
        {
            get { return _enhanceUpStep; }
        }

        public void SetEnhanceUpStep(EnhanceUpStepType type)
        {
            _enhanceUpStep = type;
        }

        /// <summary>
        /// Starts on the Enhance page until SetCurrentPage changes it.
        /// </summary>
        private EnhanceUpPageType _currentPage = EnhanceUpPageType.Enhance;

        public EnhanceUpPageType CurrentPage
        {
            get { return _currentPage; }
        }

        public void SetCurrentPage(EnhanceUpPageType type)
        {
            _currentPage = type;
        }

        public void Clear()
        {
        }

        public int ScrollIndex { get; set; }

        public int ItemIndexOffset { get; set; }
    }
}
