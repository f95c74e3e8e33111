/*
 * Binds one MailRow to a list row. SetData writes the title, subtitle and time, clears every item
 * slot and places each mail resource's icon in the slot with the same index. ClickMail sends
 * SendCLickSingleMailRow up the hierarchy with the bound mail, which MailController handles.
 */
using UnityEngine;
using HeavyDutyInspector;
using Assets.Common.Scripts.Datas.UIData;
using Common.GameDatas;
using UnityEngine.UI;
using Common.Audio;
using Common.Players;

public class MailItemRow : MonoBehaviour {

    #region Components
    [Comment("標題")]
    public Text _txtTItle;

    [Comment("副標題")]
    public Text _txtSubTItle;

    [Comment("Time")]
    public Text _txtTime;

    [Comment("五個共用資源置放空間")]
    public GameObject _itemContainer;

    public GameObject[] ItemCOntainer;

    #endregion
    public MailRow MailStruct { get; private set; }

    public void SetData(MailRow mailStruct)
    {
        // A null mail keeps the row's previous data and text.
        if (mailStruct == null)
        {
            DebugEx.LogWarning(" err 不存在的Mail");
            return;
        }

        MailStruct = mailStruct;
        _txtTItle.text = mailStruct.Name;
        _txtSubTItle.text = mailStruct.SubName;
        _txtTime.text = mailStruct.Time;

        ItemCOntainer.ForEach(c => c.ExRemoveAllChildren());

        var resources = mailStruct.MailItems;

        // The mail's resource count must not exceed the number of slots in ItemCOntainer, or the
        // index throws.
        for (int i = 0; i < resources.Count; i++)
        {
            var item = resources[i];
            item.AddIconObj(ItemCOntainer[i]);
        }
    }

    #region 按鈕功能
    public void ClickMail()
    {
        // DontRequireReceiver means the click is silently dropped when no parent handles the
        // message.
        SendMessageUpwards("SendCLickSingleMailRow", new object[] { MailStruct }, SendMessageOptions.DontRequireReceiver);
    }

    #endregion
}
