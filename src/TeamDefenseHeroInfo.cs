/*
 * A card showing one hero's defense stats, loaded from a prefab by addObject. SetHero fills the
 * texts from an ExtraAttributeStruct and sets the break, star, sep and attribute icons through
 * SourceManager. SetShowCapability switches between the detail and capability containers.
 */
using Engine.Net;
using UnityEngine;
using UnityEngine.UI;

public class TeamDefenseHeroInfo : MonoBehaviour
{
    public Text Gtxt;
    public Text LvTxt;
    public Text AtkTxt;
    public Text DefTxt;
    public Text HpTxt;

    public Text AbilityTxt;
    public Image StarImg;
    public Image SepImg;
    public Image AttributeImg;

    public GameObject DetailContainer;
    public GameObject CapabilityContainer;
    public GameObject BreakContainer;
    bool ShowCapability;

    public static GameObject addObject(GameObject parent)
    {
        GameObject prefab = Resources.Load("team/Prefab/TeamDefenseHeroInfo", typeof(GameObject)) as GameObject;
        GameObject go = parent.ExAddChild(prefab);
        go.transform.GetComponent<TeamDefenseHeroInfo>().init();
        return go;
    }

    void init()
    {
        // Without a server connection, init leaves the containers as the prefab set them.
        // TeamDefenseHeroObj calls SetShowCapability after every SetHero, so the shown container
        // is set either way.
        if (!NetManager.IsConnectToServer())
        {
            return;
        }

        SetShowCapability(false);
    }

    public void SetShowCapability(bool showCapability)
    {
        ShowCapability = showCapability;
        // Exactly one of the two containers is active at any time.
        DetailContainer.SetActive(!showCapability);
        CapabilityContainer.SetActive(showCapability);
    }

    public void SetHero(ExtraAttributeStruct extraStruct)
    {
        // Texts take a G prefix on Born and an Lv prefix on Level.
        Gtxt.text = "G" + extraStruct.Player.Born.ToString();
        LvTxt.text = "Lv" + extraStruct.Player.Level.ToString();

        // The three stat values come from the struct, not from the player record.
        AtkTxt.text = extraStruct.AtkCitadel.ToString();
        DefTxt.text = extraStruct.DefCitadel.ToString();
        HpTxt.text = extraStruct.HpCitadel.ToString();
        AbilityTxt.text = extraStruct.Player.TotalAbility.ToString();

        MainControl.Instance.SourceManager.SetIconBreak(BreakContainer, extraStruct.Player.Break, extraStruct.Player.AwakeStep);
        MainControl.Instance.SourceManager.StarIconSetting.Set(StarImg, extraStruct.Player.Star, false);
        MainControl.Instance.SourceManager.SepIconSetting.Set(SepImg, extraStruct.Player.Sep, false);
        MainControl.Instance.SourceManager.AttributeIconSetting.Set(AttributeImg, extraStruct.Player.Attribute, false);
    }
}
