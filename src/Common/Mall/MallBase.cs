/*
 * Wraps one mall card-pack config row, identified by ID, and exposes its fields as read-only
 * properties. Every property looks the row up again in Settings.PBSettingsV3.Mall on each access,
 * so nothing is cached and values follow whatever the settings table holds at call time. A few
 * properties reach other tables: Description goes through NameID into the mall string table,
 * IconVersion reads the Token table, and GetProbabilityFormContent uses Items as its key into
 * ProbabilityForm.
 */
using System.Collections;
using System.Collections.Generic;

namespace Common.Mall
{
    public class MallBase
    {
        public MallBase(int configID)
        {
            // ID is the only state this class holds; it is set once here and is the key for every
            // lookup below.
            ID = configID;
        }

        public int ID { get; private set; }

        public string Name { get { return Settings.PBSettingsV3.Mall[ID].Name; } }

        public int NameID { get { return Settings.PBSettingsV3.Mall[ID].NameId; } }

        public int Limit { get { return Settings.PBSettingsV3.Mall[ID].Limit; } }
        
        /// <summary>
        /// 商品幣種
        /// </summary>
        public ResourceItemType Currency { get { return Settings.PBSettingsV3.Mall[ID].Currency; } }

        /// <summary>
        /// 商品子幣種
        /// </summary>
        public int SubCurrency { get { return Settings.PBSettingsV3.Mall[ID].CurrencySub; } }

        public string CurrencyName
        {
            get { return Settings.PBSettingsV3.Mall[ID].CurrencyName; }
        }

        /// <summary>
        /// 一抽價格
        /// </summary>
        public int Money { get { return Settings.PBSettingsV3.Mall[ID].Money; } }

        /// <summary>
        /// 十抽價格
        /// </summary>
        public int MoneyTen { get { return Settings.PBSettingsV3.Mall[ID].MoneyTen; } }

        public int Items { get { return Settings.PBSettingsV3.Mall[ID].Items; } }

        /// <summary>
        /// The key here is NameID, not ID, so packs that share a name entry also share a
        /// description.
        /// </summary>
        public string Description { get { return Settings.PBSettingsV3.Mall.String[NameID].Description; } }

        public string TitlePath { get { return string.Format("images/CardPack/Title/{0}", Settings.PBSettingsV3.Mall[ID].TitlePic); } }

        public string BannerPath { get { return string.Format("images/CardPack/Banner/{0}",Settings.PBSettingsV3.Mall[ID].BannerPic); } }

        public string IconPath
        {
            get
            {
                // Token currencies need SubCurrency to tell tokens apart, so their path carries
                // two numbers and a .png extension, e.g. SubCurrency 3 gives
                // item_<currency>_3.png; every other currency gets only the currency number and no
                // extension.
                if (Currency == ResourceItemType.TOKEN)
                    return string.Format("images/items/item_{0}_{1}.png", (int) Currency, SubCurrency); 
                return string.Format("images/items/item_{0}", (int) Currency);
            }
        }

        public int IconVersion
        {
            get
            {
                // Only tokens carry a per-token version from the Token table; every other currency
                // reports 1.
                if (Currency == ResourceItemType.TOKEN)
                    return Settings.PBSettingsV3.Token[SubCurrency].Ver;
                return 1;
            }
        }

        public string DiscountMsg { get { return Settings.PBSettingsV3.Mall[ID].DiscountMsg; } }

        public IList<ProbabilityFormStruct> GetProbabilityFormContent
        {
            get { return Settings.PBSettingsV3.ProbabilityForm[Items].GetProbabilityFormContent; }
        }

        public string UpTime
        {
            get { return Settings.PBSettingsV3.Mall[ID].UpTime; }
        }

        public string DownTime
        {
            get { return Settings.PBSettingsV3.Mall[ID].DownTime; }
        }

        public bool Plus { get { return Settings.PBSettingsV3.Mall[ID].Plus; } }
    }
}
