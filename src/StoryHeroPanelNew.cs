/*
 * Plays one dialogue story with an optional background picture. Create stores the dialogue id in a
 * static HeroStoryStruct, creates the panel under the current canvas with the name StoryManager
 * expects, and leaves it inactive. PlayStory then preloads and positions the background, moves the
 * rest of the canvas away, hands the dialogue to DialogueManager, and waits until Close runs or
 * Struct is cleared. Close runs only once: it starts StoryManager's stop-and-callback routine and
 * destroys the panel.
 */
using System;
using System.Collections;
using Dialogue;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;
using Engine.AudioV2;
using Engine;
using Engine.Datas;
using Common;
using Common.Settings;
using Common.Settings.TablesV3;
using static Common.Settings.TablesV3.DialogueTable;

/// <summary>
/// 英雄對話介面
/// </summary>
public class StoryHeroPanelNew : MonoBehaviour, IStory
{
    #region 容器關聯

    /// <summary>
    /// 背景作圖片的
    /// </summary>
    [HeavyDutyInspector.Comment("背景", HeavyDutyInspector.CommentType.Info)]
    public RawImage Background;

    /// <summary>
    /// 對話的容器的
    /// </summary>
    [HeavyDutyInspector.Comment("對話的容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject DialogueContainer;

    #endregion

    #region 變數
    
    /// <summary>
    /// 取消劇情
    /// </summary>
    private bool _cancel;

    /// <summary>
    /// 動畫的撥放狀態位置
    /// </summary>
    Coroutine _animatCoroutine;

    /// <summary>
    /// 動畫的撥放狀態位置
    /// </summary>
    Coroutine _animatePlayerCoroutine;

    /// <summary>
    /// 要撥放的動畫
    /// </summary>
    private static HeroStoryStruct Struct;

    #endregion

    /// <summary>
    /// 最大的 BG
    /// </summary>
    private readonly int _MaxBGPosition = 5;

    /// <summary>
    /// BG 座標起點 (5 個位置)
    /// </summary>
    private readonly int _BGStartY = -108;

    /// <summary>
    /// BG 遮罩高度
    /// </summary>
    private readonly float _BGFrameHeight = 500f;

    public class HeroStoryStruct
    {
        public HeroStoryStruct(int id, bool isForceShow)
        {
            // When the id has no dialogue row, ID stays 0 and IsForceShow stays false. BG and
            // BGPosition look up ID again on every read.
            if (PBSettingsV3.Dialogue.ContainsRow(id) == false)
                return;
            ID = id;
            IsForceShow = isForceShow;
        }

        public int ID { get; private set; }

        public Common.Settings.TablesV3.DialogueTable.PicTable.Row BG
        {
            get { return PBSettingsV3.Dialogue[ID].Bg; }

        }

        /// <summary>
        /// 背景位置
        /// </summary>
        public int BGPosition
        {
            get { return PBSettingsV3.Dialogue[ID].Position; }
        }

        /// <summary>
        /// 是否強制要播放
        /// </summary>
        public bool IsForceShow { get; private set; }
    }

    #region 提供外部放置參數的

    // ReSharper disable once InconsistentNaming
    private static int _id = -1;
    public static IStory Create(int id, bool isForceShow)
    {
        _id = id;                

        // Struct is static, so each call to Create replaces the story that any panel instance will
        // play.
        Struct = new HeroStoryStruct(id, isForceShow);

        var objLoad = Resources.Load("Story/Prefab/StoryHeroPanelNew", typeof(GameObject)) as GameObject;
        GameObject showCell = MainControl.NowCanvas.ExAddChild(objLoad);
        ((UnityEngine.Object)showCell).name = StoryManager.STORY_PANEL_NAME;

        // The panel stays inactive until PlayStory has preloaded the background, so it is not seen
        // before its picture is ready.
        showCell.gameObject.SetActive(false);

        return showCell.GetComponent<StoryHeroPanelNew>();
    }

    #endregion

    #region MONO_BEHAVIOUR

    private void Awake()
    {
        _cancel = false;
    }

    #endregion

    #region 結束劇情

    private void Close()
    {
        if (_cancel)
            return;
        _cancel = true;

        DebugEx.Log("close");

        CoroutineV2.StartCoroutine(StoryManager.StopCoroutineAndCallBack(true));

        // Unity's bool check is false for a destroyed object, so this teardown is skipped when the
        // object is already gone.
        if (this)
        {
            Destroy(gameObject);
            Destroy(this);
        }
    }

    #endregion

    #region 播放劇情

    /// <summary>
    /// 播放劇情
    /// </summary>
    public IEnumerator PlayStory()
    {
        if (Struct == null)
        {
            // Without a struct the story is skipped. Skip still runs Close, so StoryManager's
            // queue still moves on.
            Skip();
            yield break;
        }

        if (Struct.BG != null)
            yield return CoroutineV2.StartCoroutine(RawImageExtension.Preload(StoryManager.PIC_URL + Struct.BG.Filename, Struct.BG.Filename, Struct.BG.Version));

        gameObject.SetActive(true);

        Common.Settings.TablesV3.DialogueTable.PicTable.Row bg = Struct.BG;

        if (bg != null)
        {
            Background.ExSetTextureFromBundle(StoryManager.PIC_URL + bg.Filename, bg.Version, StorageType.WeakSave);
            Background.gameObject.SetActive(true);
            int position =  Struct.BGPosition;
            // Only position 0 or a value above the maximum falls back to the middle slot, 5 / 2 +
            // 1 = 3.
            if (position == 0 || position > _MaxBGPosition)
            {
                position = _MaxBGPosition / 2 + 1;
            }
            Vector2 frameSize = Background.rectTransform.sizeDelta;
            // The part of the background taller than the 500 frame is split into five steps. For
            // example, height 1000 gives delta (1000 - 500) / 5 = 100 and startY -250 + 108 =
            // -142, so position 3 lands at -142 + 100 × 2 = 58.
            var delta = (frameSize.y - _BGFrameHeight) / _MaxBGPosition;
            var startY = - (Background.rectTransform.sizeDelta.y - _BGFrameHeight) / 2 - _BGStartY;
            Background.transform.localPosition = new Vector3(0, startY + delta * (position - 1));
        }

        StoryManager.SetBGActive(false);

        CoroutineV2.StartCoroutine(GoNext());
        // PlayStory finishes only after Close sets _cancel or Struct becomes null. The dialogue
        // itself is driven by DialogueManager.
        while (_cancel == false && Struct != null)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    public void ClickNext()
    {
        CoroutineV2.StartCoroutine(GoNext());
    }

    public IEnumerator GoNext()
    {
        // Close is handed to DialogueManager as the callback, together with the story id and the
        // force flag.
        DialogueManager.CheckStoryDialogue(DialogueContainer, Struct.ID, Close, Struct.IsForceShow);
        yield break;
    }

    #endregion

    /// <summary>
    /// 不演奏劇情
    /// </summary>
    public void Skip()
    {
        DialogueManager.SkipDialogue();
        // Because Close checks _cancel, any later Close or Skip does nothing to the panel.
        Close();
    }
}
