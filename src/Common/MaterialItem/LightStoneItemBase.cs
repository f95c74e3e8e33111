/*
 * Wraps one Lightstone settings row, found by config id or passed in directly, and exposes its id,
 * name and icon path. Number is 0 here; subclasses override it with a real amount.
 */
using Common.Settings;
using Common.Settings.TablesV3;

namespace Common.MaterialItem
{
    public class LightStoneItemBase
    {
        public LightStoneItemBase(int configID)
        {
            // An unknown id is only logged, and the object is still built with SettingsData null.
            SettingsData = Common.Settings.PBSettingsV3.Lightstone [configID];


            if (SettingsData == null)
            {
                DebugEx.LogError("SoulItem Error : 出現未知的炬光石素材編號 <" + configID + ">");
            }
        }

        public LightStoneItemBase(LightstoneTable.Row data)
        {
            SettingsData = data;
        }

        public LightstoneTable.Row SettingsData { get; protected set; }

        public int Id
        {
            get { return SettingsData.Id; }
        }

        public string Name
        {
            // Looks the row up again by Id instead of reading SettingsData.
            get { return Common.Settings.PBSettingsV3.Lightstone [Id].Name; }
        }


        public string Path
        {
            get
            {
                // Builds the path from a fixed template and Id through
                // StringExtension.ExCombineString.
                return StringExtension.ExCombineString("images/items/item_25_{1}.png", Id);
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
