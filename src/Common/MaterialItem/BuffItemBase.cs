/*
 * Describes a foothold buff from the FootholdGeneral buff table, at a level that defaults to 1 and
 * is read from data only by the Json constructor. The level drives Number through the row's
 * GetNumber, and Number in turn fills the Show template that forms Name and ResourceName. The buff
 * renders through buff-icon and big-card prefabs, but AddToResource throws here and is overridden
 * in BuffItemDB. When the row names a map, the usage text ties the buff to that map and a jigsaw
 * piece.
 */
using Common.Players;
using Common.Settings;
using Common.Settings.TablesV3;
using UnityEngine;

namespace Common.MaterialItem
{
    public class BuffItemBase : IResourceItem
    {
        /// <summary>
        /// Protected so subclasses can set the level; the int-ID and row constructors keep this
        /// default of 1.
        /// </summary>
        protected int _level = 1;


        public BuffItemBase(int configID)
        {
            SettingsData = PBSettingsV3.FootholdGeneral.Buff[configID];
            // An unknown ID is only logged; construction continues with SettingsData null.
            if (SettingsData == null)
                DebugEx.LogError("SoulItem Error : 出現未知的Buff編號 <" + configID + ">");
        }

        public BuffItemBase(Json db)
        {
            // The Json payload db[1] holds the buff ID at index 0 and the level at index 1.
            SettingsData = PBSettingsV3.FootholdGeneral.Buff[db[1][0].IntValue];
            _level = db[1][1].IntValue;
        }

        public BuffItemBase(FootholdGeneralTable.BuffTable.Row data)
        {
            SettingsData = data;
        }

        public int Count { get; set; }

        public FootholdGeneralTable.BuffTable.Row SettingsData { get; protected set; }

        public ResourceItemType ResourceType
        {
            get { return ResourceItemType.BUFF; }
        }

        public string ResourceName
        {
            get { return Name; }
        }

        public virtual void AddToResource()
        {
            // The base type has no store to add to; BuffItemDB overrides this to add the buff to
            // buff data.
            throw new System.NotSupportedException("Buff基礎資料無法加入結構中!");
        }

        public void ShowTip(GameObject parent)
        {
            TipManager.ShowTip(Tip.TipID.ItemTip, ResourceName,
                new Vector3(parent.transform.position.x, parent.transform.position.y + 50, 0));
        }

        public GameObject AddIconObj(GameObject parent, object[] param = null)
        {
            BaseResourceObj obj = ResourcePool.Instance.Load(
                parent,
                "prefabs/ResourceItem/Icon/BuffItemIconPf",
                this, param
                );
            return obj.gameObject;
        }

        public virtual GameObject AddSmallCardObj(GameObject parent, object[] param = null)
        {
            DebugEx.LogError("[" + ResourceType + "]資源沒有對應的小卡!");
            return null;
        }

        public GameObject AddBigCardObj(GameObject parent, object[] param = null)
        {
            BaseResourceObj obj = ResourcePool.Instance.Load(
                parent,
                "prefabs/ResourceItem/BigCard/ItemBigCard",
                this, param
                );
            return obj.gameObject;
        }

        public int Id
        {
            get { return SettingsData.Id; }
        }

        public virtual int Level
        {
            get { return _level; }
        }

        public int LevelMax
        {
            get { return SettingsData.LevelMax; }
        }

        public int LevelDeff
        {
            get { return SettingsData.LevelDiff; }
        }

        public int MapId
        {
            get { return SettingsData.Map; }
        }

        public int JigsawId
        {
            get { return SettingsData.JigsawId; }
        }

        public FootholdBuffUnit Unit
        {
            get { return SettingsData.Unit; }
        }

        public BuffRegionType RegionType
        {
            get { return SettingsData.RegionType; }
        }

        public virtual string Name
        {
            // Show is a template filled with Number, so a subclass that changes Number also
            // changes the displayed name.
            get { return SettingsData.Show.ExCombineString(Number); }
        }

        public FootholdBuffType BuffType
        {
            get { return SettingsData.Type; }
        }

        public virtual int Number
        {
            // This reads through the virtual Level, so a subclass that overrides Level changes the
            // value the row's GetNumber returns.
            get { return SettingsData.GetNumber(Level); }
        }

        public int ConfigBuffTime
        {
            get { return SettingsData.BuffTime; }
        }

        public string UsingTypeName
        {
            get { return Settings.PBSettingsV3.Basic.StringBasic[(int) ResourceType].CnName; }
        }

        public string UsingTypeMsg
        {
            get { return Settings.PBSettingsV3.Basic.StringBasic[(int) 3019].CnName; }
        }

        public string UsingDescriptionMsg
        {
            get
            {
                // With MapId 0 a fixed message is returned; otherwise the text names the map and
                // the jigsaw piece index.
                if (MapId == 0)
                    return Settings.PBSettingsV3.Basic.StringBasic[1200].CnName;
                // Building a JigSawItemBase by ID also reads its foothold table, although only
                // JigsawIndex is used here.
                var jigSaw = new JigSawItemBase(JigsawId);
                var j = PBSettingsV3.String[1592].Msg.ExCombineString(PBSettingsV3.Map.MapName(MapId, false),
                    jigSaw.JigsawIndex);
                return Settings.PBSettingsV3.Basic.StringBasic[1104].CnName.ExCombineString(j);
            }
        }
    }
}
