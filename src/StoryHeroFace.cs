/*
 * Hides every emotion object whenever the component is disabled, so no emotion is still showing
 * when the face is enabled again.
 */
using UnityEngine;
using Common;
using Common.Data;
using Common.Settings;
using HeavyDutyInspector;
using Engine.Utility;
using Engine.AudioV2;
using Engine;
public class StoryHeroFace : MonoBehaviour
{
    #region 容器關聯
    /// <summary>
    /// 表情符號
    /// </summary>
    [Comment("表情符號", CommentType.Info)]
    public GameObject[] Emotions;
    #endregion

    #region MONO_BEHAVIOUR

    void OnDisable()
    {
        Emotions.ForEach(x => x.SetActive(false));
    }
    #endregion

}
