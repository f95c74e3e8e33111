/*
 * Wraps one Soul settings row, found by config id or passed in directly, and exposes its id, name
 * and icon path. Number is 0 here; subclasses override it with a real amount.
 */
using static Common.Data.PBDatas;
using Common.Settings;
using Common.Settings.TablesV3;

namespace Common.MaterialItem
{
    public class SoulItemBase
    {
        public SoulItemBase(int configID)
        {
            // An unknown id is only logged, and the object is still built with SettingsData null.
            SettingsData = Common.Settings.PBSettingsV3.Soul [configID];


            if (SettingsData == null)
            {
                DebugEx.LogError("SoulItem Error : 出現未知的塊魂素材編號 <" + configID + ">");
            }
        }

        public SoulItemBase(SoulTable.Row data)
        {
            SettingsData = data;
        }

        public SoulTable.Row SettingsData { get; protected set; }

        public int Id
        {
            get { return SettingsData.Id; }
        }

        public string Name
        {
            // Looks the row up again by Id instead of reading SettingsData.
            get { return Common.Settings.PBSettingsV3.Soul [Id].Name; }
        }


        public string Path
        {
            get
            {
                // Builds the path from a fixed template and Id through
                // StringExtension.ExCombineString.
                return StringExtension.ExCombineString("images/items/item_14_{1}.png", Id);
            }
        }

        public virtual int Number
        {
            get
            {
                return 0;
            }

        }
    }
}
