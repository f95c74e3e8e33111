/*
 * Switches between the guide pages of one topic and fills the shared title, subtitle and context
 * texts from the string table for the chosen page.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Data;

namespace GuideBook.ContextPage
{
    public class GBContextPageJigsawType : MonoBehaviour
    {
        public GameObject[] Pages;

        public Text TxTitle;

        public Text[] TxSubTitle;

        public Text[] TxContext;


        public void ChangePage(int pageNumber)
        {
            foreach (GameObject obj in Pages)
            {
                obj.SetActive(false);
            }

            // pageNumber is 1-based. Every page is hidden first, then Pages[index] is shown; an
            // index outside Pages throws.
            int index = pageNumber - 1;
            Pages[index].SetActive(true);
            switch (pageNumber)
            {
                case 1:
                    TxTitle.text = Common.Settings.PBSettingsV3.String[17567].Msg;
                    for (int i = 0; i < TxSubTitle.Length; i++)
                    {
                        
                        // Each subtitle and context pair reads consecutive ids; for i = 1 they are
                        // 17572 and 17573.
                        TxSubTitle[i].text = Common.Settings.PBSettingsV3.String[17570 + 2 * i].Msg;
                        TxContext[i].text = Common.Settings.PBSettingsV3.String[17571 + 2 * i].Msg;
                    }
                    break;
                case 2:
                    TxTitle.text = Common.Settings.PBSettingsV3.String[17567].Msg;
                    TxSubTitle[0].text = Common.Settings.PBSettingsV3.String[17576].Msg;
                    TxContext[0].text = Common.Settings.PBSettingsV3.String[17577].Msg;
                    // This page has one entry, so the second and third slots are blanked; the code
                    // assumes three slots here.
                    TxSubTitle[1].text = string.Empty;
                    TxContext[1].text = string.Empty;
                    TxSubTitle[2].text = string.Empty;
                    TxContext[2].text = string.Empty;
                    break;
                case 3:
                    TxTitle.text = Common.Settings.PBSettingsV3.String[17568].Msg;

                    for (int i = 0; i < TxSubTitle.Length; i++)
                    {
                        TxSubTitle[i].text = Common.Settings.PBSettingsV3.String[17578 + 2 * i].Msg;
                        TxContext[i].text = Common.Settings.PBSettingsV3.String[17579 + 2 * i].Msg;
                    }
                    break;
                case 4:
                    TxTitle.text = Common.Settings.PBSettingsV3.String[17569].Msg;
                    TxSubTitle[0].text = Common.Settings.PBSettingsV3.String[17584].Msg;
                    TxContext[0].text = Common.Settings.PBSettingsV3.String[17585].Msg;

                    TxSubTitle[1].text = Common.Settings.PBSettingsV3.String[17586].Msg;
                    TxContext[1].text = Common.Settings.PBSettingsV3.String[17587].Msg;

                    TxSubTitle[2].text = string.Empty;
                    TxContext[2].text = string.Empty;
                    break;
            }
        }
    }
}
