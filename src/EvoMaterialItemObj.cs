/*
 * Shows one material requirement as an icon with a held/required count. InitialItemInfo swaps the
 * icon under ItemPosition for a new one and sets Enough by comparing the required Count with what
 * the user holds. It then writes "held/required" into the icon's Text, in red when short. Clear
 * drops the stored references and empties ItemPosition through the virtual ClearCardInfo, so
 * subclasses can add their own cleanup.
 */
using Common.Data;
using static Common.Data.PBDatas;
using Engine.Resource;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using HeavyDutyInspector;

public class EvoMaterialItemObj : MonoBehaviour
{
    #region Property

    [Comment("數量不足顯示", CommentType.Info)]
    public GameObject UIItemNotEnough;
    [Comment("材料顯示位置", CommentType.Info)]
    public GameObject ItemPosition;

    private GameObject _itemObj;

    private IResourceItem _itemInfo;

    #endregion

    #region initial

    public GameObject ItemObj
    {
        get { return _itemObj; }
    }

    public bool Enough { get; set; }

    public IResourceItem ItemInfo
    {
        get { return _itemInfo; }
    }

    public void InitialItemInfo(IResourceItem itemInfo, int star)
    {
        _itemInfo = itemInfo;
        // Old children are removed first so repeated calls replace the icon instead of stacking a
        // second one.
        ItemPosition.ExRemoveAllChildren();
        _itemObj               = _itemInfo.AddIconObj(ItemPosition);
        // Enough is true when the held amount is at least Count: needing 5 with 5 held gives true
        // and shows 5/5, while holding 3 gives false and a red 3/5.
        this.Enough            = itemInfo.Count <= PBDatas.UserData.GetUserResourceNum(itemInfo);

        // 材料展示数字
        Text _txtNum           = _itemObj.GetComponentInChildren<Text>();
        // An icon without a Text child gets no label, but Enough is still set.
        if (_txtNum != null)
        {
            if (this.Enough)
            {
                _txtNum.text = PBDatas.UserData.GetUserResourceNum(itemInfo) + "/" + itemInfo.Count;
            }
            else
            {
                _txtNum.text = string.Format("<color='#ff3a3a'>{0}</color>", PBDatas.UserData.GetUserResourceNum(itemInfo)
                        + "/" + itemInfo.Count);
            }
        }
    }

    private void SetItemNumTxt()
    {
        
    }

    public void Clear()
    {
        _itemObj = null;
        Enough   = false;
        _itemInfo    = null;
        ClearCardInfo();
    }

    protected virtual void ClearCardInfo()
    {
        ItemPosition.ExRemoveAllChildren();
    }

    private void UpdateNotEnoughUI(bool status)
    {
        
    }
    #endregion
}
