/*
 * Represents one jigsaw piece from the map settings as a resource item. The config-ID constructor
 * loads the settings row and builds a list of foothold entries from the foothold table, one per
 * info slot. Ladder selects which entry FHData returns, and that entry's type picks the usage
 * description. Count is fixed at 1 and AddToResource throws here, so storing pieces is left to
 * subclasses. Tip text and usage text share one template filled with the map name and the piece
 * index, once without color and once with it.
 */
using System.Collections.Generic;
using Common.Settings;
using Common.Settings.TablesV3;
using UnityEngine;

namespace Common.MaterialItem
{
    public class JigSawItemBase : IResourceItem
    {
        private List<FootholdData> _footholdList;

        public JigSawItemBase(int configID)
        {
            SettingsData = PBSettingsV3.Map.Jigsaw[configID];
            if (SettingsData == null)
            {
                DebugEx.LogError("JigSawItem Error : 出現未知的拼圖編號 <" + configID + ">");
                // On an unknown ID the constructor stops here, leaving the foothold list unset and
                // Pass false.
                return;
            }
            Ladder = 0;
            initFoothold(configID);
            // Pass becomes true only after the foothold list has been built.
            Pass = true;
        }


        public JigSawItemBase(MapTable.JigsawTable.Row data)
        {
            // This constructor sets only the row, so Ladder is 0, Pass is false and the foothold
            // list is not built; FHData needs an instance from the config-ID constructor.
            SettingsData = data;
        }

        public int Count
        {
            get { return 1; }
            // Every piece counts as one, and assignments are ignored.
            set { }
        }

        public MapTable.JigsawTable.Row SettingsData { get; protected set; }

        public FootholdData FHData
        {
            // Ladder must lie between 0 and the foothold count minus one.
            get { return _footholdList[Ladder]; }
        }

        public int Ladder { get; set; }
        public bool Pass { get; set; }

        protected void initFoothold(int configID)
        {
            var map = PBSettingsV3.Map.Foothold[configID];
            var footholdNum = map.FootholdInfoNum;
            _footholdList = new List<FootholdData>();
            for (var i = 0; i < footholdNum; ++i)
            {
                // Foothold info IDs are 1-based: with three footholds the list holds info 1, 2 and
                // 3 at indexes 0, 1 and 2.
                var infoId = i + 1;
                var data = new FootholdData();
                data.JigsawId = configID;
                data.Type = map.GetType(infoId);
                data.Id = map.GetId(infoId);
                data.Name = map.GetName(infoId);
                data.Kind = map.GetKind(infoId);
                _footholdList.Add(data);
            }
        }

        public int Id
        {
            get { return SettingsData.Id; }
        }

        public JigsawType type
        {
            get { return SettingsData.Type; }
        }

        public int MapId
        {
            get { return SettingsData.MapId; }
        }

        public int JigsawIndex
        {
            get { return SettingsData.Index; }
        }

        public virtual ResourceItemType ResourceType
        {
            get { return ResourceItemType.JIGSAW; }
        }

        public virtual void AddToResource()
        {
            throw new System.NotSupportedException("拼圖基礎資料無法加入結構中!");
        }

        public virtual string ResourceName
        {
            get { return Settings.PBSettingsV3.String[3013].Msg; }
        }

        public GameObject addFootholdObj(GameObject parent, bool play = false, System.Action callback = null)
        {
            // Passes this piece and a fixed 0 to FootholdBase.addObject, forwarding the play flag
            // and the completion callback.
            return FootholdBase.addObject(parent, this, 0, play, callback);
        }

        public void ShowTip(GameObject parent)
        {
            // Tips use the map name without color.
            TipManager.ShowTip(Tip.TipID.ItemTip, TipMsgWithoutColor,
                new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0));
        }

        private string TipMsgWithoutColor
        {
            get
            {
                return Settings.PBSettingsV3.String[1592].Msg.ExCombineString(
                    PBSettingsV3.Map.MapNameWithoutColor(SettingsData.MapId, false), SettingsData.Index
                    );
            }
        }

        /// <summary>
        /// Uses the same template and arguments as TipMsgWithoutColor but with the colored map
        /// name; the usage description uses this version.
        /// </summary>
        private string TipMsg
        {
            get
            {
                return Settings.PBSettingsV3.String[1592].Msg.ExCombineString(
                    PBSettingsV3.Map.MapName(SettingsData.MapId, false), SettingsData.Index
                    );
            }
        }

        public virtual GameObject AddIconObj(GameObject parent, object[] param = null)
        {
            BaseResourceObj obj = ResourcePool.Instance.Load(
                parent,
                "prefabs/ResourceItem/Icon/JigsawItemIconPf",
                this, param
                );
            return obj.gameObject;
        }

        public virtual GameObject AddSmallCardObj(GameObject parent, object[] param = null)
        {
            DebugEx.LogError("[" + ResourceType + "]資源沒有對應的小卡!");
            return null;
        }

        public virtual GameObject AddBigCardObj(GameObject parent, object[] param = null)
        {
            var obj = ResourcePool.Instance.Load(parent, "prefabs/ResourceItem/BigCard/ItemBigCard", this, param);
            return obj.gameObject;
        }

        public string UsingTypeName
        {
            get { return Settings.PBSettingsV3.Basic.StringBasic[(int) ResourceType].CnName; }
        }

        public string UsingTypeMsg
        {
            get { return Settings.PBSettingsV3.Basic.StringBasic[(int) 3011].CnName; }
        }

        public string UsingDescriptionMsg
        {
            get
            {
                var ft = FHData.Type;
                // These three foothold types have no description, so they yield an empty string.
                if (ft == FootholdType.None || ft == FootholdType.Nil || ft == FootholdType.ActivityBattle)
                    return string.Empty;
                // The entry is found by adding 1100 to the foothold type's value, e.g. a type with
                // value 2 reads entry 1102, and it is then filled with the colored tip text.
                return Settings.PBSettingsV3.Basic.StringBasic[(int) FHData.Type + 1100].CnName.ExCombineString(TipMsg);
            }
        }
    }
}
