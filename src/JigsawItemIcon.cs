/*
 * Builds a jigsaw preview inside JsContrainer from an asset bundle and labels it with the piece
 * index. The work runs in the InitialJigsaw coroutine, which InitialUIInfo starts when the object
 * is active and OnEnable starts when the object becomes active. ClearUIInfo removes the built
 * preview.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

/// <summary>
/// 拼圖圖示
/// </summary>  
public class JigsawItemIcon : BaseResourceObj
{
    [HeavyDutyInspector.Comment("拼圖圖片更換", HeavyDutyInspector.CommentType.Info)]
    public Sprite GrideSp;
    [HeavyDutyInspector.Comment("裝拼圖容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject JsContrainer;
    [HeavyDutyInspector.Comment("拼圖編號", HeavyDutyInspector.CommentType.Info)]
    public Text JsIndexTxt;

    /// <summary>
    ///  初始化UI資訊
    /// </summary>   
    protected override void InitialUIInfo()
    {
        base.InitialUIInfo();

        //激活才執行OnEnable
        if (gameObject.activeInHierarchy)
        {
            // Unity cannot start a coroutine on an inactive object, so inactive icons leave this
            // step to OnEnable.
            StartCoroutine(InitialJigsaw());
        }        
    }

    public void OnEnable()
    {
        StartCoroutine(InitialJigsaw());
    }

    System.Collections.IEnumerator InitialJigsaw()
    {
        // OnEnable may fire before an item is assigned; the coroutine then exits without building
        // anything.
        if (Item == null) {
            yield break;
        }

        Common.MaterialItem.JigSawItemBase info = Item as Common.MaterialItem.JigSawItemBase;
        // Old children are removed first so that a rerun does not stack a second preview.
        JsContrainer.ExRemoveAllChildren();

        JigsawBundleRequest req = new JigsawBundleRequest(info.SettingsData.BundlePath
            , info.SettingsData.BundleVer
            , info.SettingsData.JigsawName
            , new string[] { info.SettingsData.BundleName });
        req.StorageType = Engine.Datas.StorageType.Not;

        yield return StartCoroutine(info.SettingsData.GetJigsaw(req));

        GameObject jigsawObj = JsContrainer.ExAddChild(req.Jigsaw);
        int length = jigsawObj.transform.childCount;
        for (int i = 0; i < length; i++)
        {
            // Every grid cell under the loaded jigsaw must carry an Image, and each cell's sprite
            // is replaced with GrideSp.
            Transform gride = jigsawObj.transform.GetChild(i);
            Image img = gride.GetComponent<Image>();
            img.sprite = GrideSp;
        }

        SetTextContent(JsIndexTxt, Common.Settings.PBSettingsV3.String[1568].Msg.ExCombineString(info.JigsawIndex));
    }

    /// <summary>
    ///  清空UI資訊
    /// </summary>   
    protected override void ClearUIInfo()
    {
        base.ClearUIInfo();
        JsContrainer.ExRemoveAllChildren();
    }
}
