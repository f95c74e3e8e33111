/*
 * Holds the state of the team-edit screen: the edit page, current and active group, the changed
 * slot, a temporary team and sort filters, plus an army catalogue. InitialArmyData builds the
 * catalogue from player data into a flat list and a per-attribute ArmySortData, which splits
 * armies again by PlayerSep1. clear rebuilds the event object and filters through init.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Event;
using Assets.Common.Scripts.Event.EditDataEvent;
using Common.Players;
using UnityEngine;

namespace Assets.Common.Scripts.Datas.UIData
{
    public class EditUIData : BaseUIData
    {
        private List<PlayerNewArmy> _tecArmyList;
        /// <summary>
        /// Only an empty placeholder until InitialArmyData replaces it with one entry per
        /// attribute.
        /// </summary>
        private Dictionary<PlayerAttribute, ArmySortData> _armySort = new Dictionary<PlayerAttribute, ArmySortData>();

        public EditUIData()
        {
            init();
        }

        /// <summary>
        /// 編輯裝備還是隊長？
        /// </summary>
        public int EditPage { get; set; }

        /// <summary>
        /// EditData EventSystem
        /// </summary>
        public EditDataEvent EditEvent { get; private set; }

        /// <summary>
        /// 初始化
        /// </summary>
        private void init()
        {
            // EditEvent is created before the filters; clear calls init again, so subscribers to
            // the previous EditDataEvent object are no longer reached.
            this.EditEvent = new EditDataEvent();              //先初始化EventSystem
            this.FilterData = new SortData(SelectSort.STAR, false);
            this.FilterArmyData = new SortData(SelectSort.ARMY_RACIAL, false);
        }

        /// <summary>
        /// 目前的組別
        /// </summary>
        public int NowGroup { get; set; }

        /// <summary>
        /// 上陣的組別
        /// </summary>
        public int InGroup { get; set; }

        /// <summary>
        /// 清除資料
        /// </summary>
        public override void clear()
        {
            this.init();
        }

        /// <summary>
        /// 目前換裝的部隊位置
        /// </summary>
        public int ChangeIndex { get; set; }

        /// <summary>
        /// 目前編隊暫存資料
        /// </summary>
        public EditTempTeamData TempTeamDats { get; set; }

        /// <summary>
        /// 是否有編隊更動
        /// </summary>
        public bool ChangeFlag { get; set; }

        /// <summary>
        /// 刷新暫存編隊資訊
        /// </summary>
        public void ResetTempData()
        {
            // Dropping the temporary team also clears ChangeFlag, so the screen reports no pending
            // edits.
            TempTeamDats = null;
            ChangeFlag = false;
        }

        public SortData FilterData { get; set; }

        public SortData FilterArmyData { get; set; }

        public Dictionary<PlayerAttribute, ArmySortData> ArmySort
        {
            get
            {
                return _armySort;
            }
        }

        public List<PlayerNewArmy> TecArmyList
        {
            get
            {
                return _tecArmyList;
            }
        }

        /// <summary>
        /// Builds a fresh catalogue: one ArmySortData for each attribute from FIRE to DARK in enum
        /// order, then one PlayerNewArmy for each tec id, with its step (second argument 0) and
        /// level. Both collections are replaced, so earlier references go stale, and TecArmyList
        /// stays null until this runs.
        /// </summary>
        public void InitialArmyData()
        {
            _tecArmyList = new List<PlayerNewArmy>();
            _armySort = new Dictionary<PlayerAttribute, ArmySortData>();

            for (int i = (int)PlayerAttribute.ATTRIBUTE_FIRE; i <= (int)PlayerAttribute.ATTRIBUTE_DARK; i++)
            {
                _armySort[(PlayerAttribute)i] = new ArmySortData((PlayerAttribute)i);
            }

            int[] array = global::Common.Data.PBDatas.PlayerData.AllTecID;
            foreach (var id in array)
            {
                int step = global::Common.Data.PBDatas.PlayerData.GetStepByTecID(id, 0);
                PlayerNewArmy data = new PlayerNewArmy(id, step);
                data.SetLevel(global::Common.Data.PBDatas.PlayerData.GetLvByTecID(id));

                PlayerAttribute attribute = data.Attribute;
                // The indexer throws if an army's attribute lies outside the FIRE..DARK range
                // created above; a TableId already present in that Sep list is skipped by
                // AddStruct but still added to the flat list.
                _armySort[attribute].AddStruct(data);
                _tecArmyList.Add(data);
            }
        }
    }

    /// <summary>
    /// Armies of one attribute, grouped into one list per PlayerSep1 value from TYPE_SWORD to
    /// TYPE_SPEAR inclusive.
    /// </summary>
    public class ArmySortData
    {
        private Dictionary<PlayerSep1, List<PlayerNewArmy>> _sortListBySep;

        public ArmySortData(PlayerAttribute attribute)
        {
            Attribute = attribute;
            Initial();
        }

        public PlayerAttribute Attribute { get; private set; }

        public Dictionary<PlayerSep1, List<PlayerNewArmy>> SortListBySep
        {
            get { return _sortListBySep; }
        }

        /// <summary>
        /// Sum of all Sep list sizes, iterating the same enum range that Initial creates.
        /// </summary>
        public int TotalArmy
        {
            get
            {
                int num = 0;
                for (PlayerSep1 i = PlayerSep1.TYPE_SWORD; i <= PlayerSep1.TYPE_SPEAR; i++)
                {
                    num += GetSortBySep(i).Count;
                }
                return num;
            }
        }

        public List<PlayerNewArmy> GetSortBySep(PlayerSep1 type)
        {
            return _sortListBySep[type];
        }

        /// <summary>
        /// Adds only if no army with the same TableId is already in that Sep list; a Sep outside
        /// the created range throws KeyNotFoundException.
        /// </summary>
        public void AddStruct(PlayerNewArmy tecStruct)
        {
            var sortList = SortListBySep[tecStruct.Sep];
            var result = sortList.Where(x => x.TableId == tecStruct.TableId).ToList().Count;
            if (result == 0)
            {
                SortListBySep[tecStruct.Sep].Add(tecStruct);
            }
        }

        private void Initial()
        {
            _sortListBySep = new Dictionary<PlayerSep1, List<PlayerNewArmy>>();
            for (PlayerSep1 i = PlayerSep1.TYPE_SWORD; i <= PlayerSep1.TYPE_SPEAR; i++)
            {
                SortListBySep[i] = new List<PlayerNewArmy>();
            }
        }
    }
}
