/*
 * Shows a locked jigsaw in a panel placed under the JigsawController UI. The base AchievLockPanel
 * gets the row's achievement id, and the update callback is stored. Text, type background and
 * description are then filled from the table row and the package resource. Last, a coroutine loads
 * the jigsaw shape from its bundle, puts it into the container and gives each direct child cell
 * the GrideSp sprite.
 */
using Common.Settings;
using TablesV3 = Common.Settings.TablesV3;
using HeavyDutyInspector;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class JigsawLockPanel : AchievLockPanel
{
    [Comment("標題文字", CommentType.Info, 0)]
    public Text TitleTxt;

    [Comment("拼圖資訊文字", CommentType.Info, 0)]
    public Text PuzzleInfoTxt;

    [Comment("主/支 線文字", CommentType.Info, 0)]
    public Text TypeTxt;

    [Comment("拼圖編號", CommentType.Info, 0)]
    public Text JigsawNum;

    [Comment("拼圖顯示容器", CommentType.Info, 0)]
    public GameObject JigsawContrainer;

    [Comment("拼圖圖片更換", CommentType.Info, 0)]
    public Sprite GrideSp;

    [Comment("主線/支線", CommentType.Info, 0)]
    public Image TypeBg;

    public static GameObject addObject(TablesV3.MapTable.JigsawTable.Row data, Action jigsawUpdate)
    {
        GameObject    parent   = GameObject.Find("Canvas/SubUI/JigsawController/");
        GameObject original = Resources.Load("Jigsaw/Prefab/JigsawLockPanel", typeof(GameObject)) as GameObject;
        GameObject    obj      = parent.ExAddChild(original, null, true);
        JigsawLockPanel component = obj.transform.GetComponent<JigsawLockPanel>();
        component.init(data, jigsawUpdate);
        return obj;
    }

    private void init(TablesV3.MapTable.JigsawTable.Row data, Action jigsawUpdate)
    {
        base.SetInfo(data.AchieveId, null);
        // The callback goes into the base class's _callback field.
        this._callback = jigsawUpdate;
        this.SetUIInfo(data);
    }

    private void SetUIInfo(TablesV3.MapTable.JigsawTable.Row data)
    {
        this.TitleTxt.text = data.Name;
        // MAIN rows use string 1564, and every other type uses 1565.
        this.TypeTxt.text = ((data.Type != JigsawType.MAIN) ? PBSettingsV3.String[1565].Msg : PBSettingsV3.String[1564].Msg);
        JigsawController.Instance.SourceManager.JgBgSetting.Set(this.TypeBg, data.Type, false);
        // String 1568 is a format that gets the row's Index.
        this.JigsawNum.text = PBSettingsV3.String[1568].Msg.ExCombineString(new object[]
        {
            data.Index
        });
        IResourceItem resoureItemFromPackage = Common.Resource.PBResource.GetResoureItemFromPackage(ResourceItemType.JIGSAW, 0, data.Id);
        this.PuzzleInfoTxt.text = resoureItemFromPackage.UsingDescriptionMsg;
        // The container is cleared first, so a repeated setup doesn't stack a second jigsaw shape.
        this.JigsawContrainer.ExRemoveAllChildren();
        base.StartCoroutine(this.InitialJigsaw(data));
    }

    private IEnumerator InitialJigsaw(TablesV3.MapTable.JigsawTable.Row data)
    {
        JigsawBundleRequest req = new JigsawBundleRequest(data.BundlePath, data.BundleVer, data.JigsawName, new string[]
        {
            data.BundleName
        });
        // This waits until GetJigsaw has filled req.Jigsaw, which the next line instantiates.
        yield return base.StartCoroutine(data.GetJigsaw(req));
        GameObject jigsawObj = this.JigsawContrainer.ExAddChild(req.Jigsaw, null, true);
        int length = jigsawObj.transform.childCount;
        // Only direct children are changed, and each one must have an Image component.
        for (int i = 0; i < length; i++)
        {
            Transform gride = jigsawObj.transform.GetChild(i);
            UnityEngine.UI.Image img = gride.GetComponent<UnityEngine.UI.Image>();
            img.sprite = this.GrideSp;
        }
        yield break;
    }

    public void OnClose()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
