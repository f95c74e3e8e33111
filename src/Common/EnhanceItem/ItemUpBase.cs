/*
 * Wraps one row of the ItemUp settings table and exposes its fields, including a display label for
 * the stat the item raises. It can be built from a config id looked up in the table or from a row
 * passed in directly, and every getter reads SettingsData.
 */
using Common.Data;
using Common.Settings.TablesV3;

namespace Common.EnhanceItem {
    /// <summary>
    /// 大宗師寶物道具 - 基本
    /// </summary>
    public class ItemUpBase {
        /// <summary>
        /// An unknown id only logs an error; the object is still created with SettingsData left as
        /// the table returned it.
        /// </summary>
        public ItemUpBase(int configID) {
            SettingsData = Settings.PBSettingsV3.ItemUp[configID];
            if (SettingsData == null) {
                DebugEx.LogError("EnhanceItem Error : 出現未知的寶物道具編號 <" + configID + ">");
            }
        }
        public ItemUpBase(ItemUpTable.Row data) {
            SettingsData = data;
        }

        public ItemUpTable.Row SettingsData {
            get;
            protected set;
        }

        public int Id {
            get { return SettingsData.Id; }
        }

        public string Name {
            get { return SettingsData.Name; }
        }

        public int AbilityId {
            get { return SettingsData.AbilityId; }
        }

        public ItemUpAbility Ability {
            // The raw AbilityId cast to the enum; any value outside HP, DEF and ATK matches no
            // case in GetMeteStr.
            get { return (ItemUpAbility)AbilityId; }
        }

        public int Mete {
            get { return SettingsData.Mete; }
        }

        public string Path {
            get { return "images/items/item_9_{1}.png".ExCombineString(Id); }
        }

        /// <summary>
        /// The base value is 0; ItemUpDB overrides it with its stored quantity.
        /// </summary>
        public virtual int Number {
            get {
                return 0;
            }
        }

        /// <summary>
        /// HP, ATK and DEF read rows 1, 2 and 3 of the attribute table. Any other ability gives an
        /// empty string.
        /// </summary>
        public string GetMeteStr {
            get {
                string str = string.Empty;
                switch (Ability) {
                    case ItemUpAbility.HP:
                    str = Common.Settings.PBSettingsV3.AttributeItemUp[1].Name;
                    break;
                    case ItemUpAbility.DEF:
                    str = Common.Settings.PBSettingsV3.AttributeItemUp[3].Name;
                    break;
                    case ItemUpAbility.ATK:
                    str = Common.Settings.PBSettingsV3.AttributeItemUp[2].Name;
                    break;
                }
                return str;
            }
        }
    }
}
