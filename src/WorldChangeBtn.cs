/*
 * Labels a world button with its name from the world table. It shows the new marker when some
 * island entry for that world is flagged.
 */
using UnityEngine;
using Common.Settings;
using UnityEngine.UI;
using HeavyDutyInspector;

/// <summary>
/// WorldChangeBtn 世界切換按鈕
/// </summary>
public class WorldChangeBtn : MonoBehaviour
{
    #region Comment
    /// <summary>
    /// 世界名
    /// </summary>
    [Comment("世界名", CommentType.Info)]
    public Text WorldNameTxt;
    /// <summary>
    /// 世界id
    /// </summary>
    [Comment("世界id(對應地圖總表_世界分頁)", CommentType.Info)]
    public int WorldId;
    /// <summary>
    /// 新事件提示
    /// </summary>
    [Comment("新事件提示", CommentType.Info)]
    public GameObject WorldNew;
    #endregion
    public void Init()
    {
        WorldNameTxt.text = PBSettingsV3.Map.World[WorldId].Name;
        WorldNew.SetActive(GetNewFlag());
    }
    private bool GetNewFlag()
    {
        foreach (var item in MapController.ThisUIData.IslandData)
        {
            // An entry counts when its key starts with the world id's digit and its value is 1.
            // With WorldId 2, a key beginning '2' with value 1 sets the flag.
            if(item.Key.Substring(0,1)== WorldId.ToString() && (int)item.Value == 1)
            {
                return true;
            }
        }
        return false;
    }
}
