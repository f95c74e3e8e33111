/*
 * Sets the date and info labels from two fixed entries of the shared string table when the
 * component wakes.
 */
using Assets.Common.Scripts.Datas.UIData;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;


public class PromotionDateInfo : MonoBehaviour
{
    public Text DateTxt;
    public Text InfoTxt;

    public void Awake()
    {
        DateTxt.text = PBSettingsV3.String[7301].Msg;
        InfoTxt.text = PBSettingsV3.String[7302].Msg;
    }
}
