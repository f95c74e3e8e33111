using Common.Data;
using Common.Players;
using Common.Settings;
using TablesV3 = Common.Settings.TablesV3;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;


/// <summary>
/// Plays one dialogue entry. Each step is a script row with up to three speakers (left, middle,
/// right), one of whom may be the active speaker. A step advances on a timer or a tap, and the
/// panel destroys itself after the last step.
/// </summary>
public class DialoguePanel : MonoBehaviour
{
    [Comment("名字容器", CommentType.Info)]
    public GameObject NameContainer = null;
    [Comment("名字", CommentType.Info)]
    public Text TxName = null;
    [Comment("對話內容", CommentType.Info)]
    public Text TxContext = null;
    [Comment("對話框底板", CommentType.Info)]
    public Image ImgSpeakBG = null;
    [Comment("對話框底版的圖片 0.英雄說話 1.旁白說話", CommentType.Info)]
    public Sprite[] SprSpeakBG;
    [Comment("角色容器 0.左 1.中 2.右", CommentType.Info)]
    public GameObject[] PlayerContainer = null;
    [Comment("角色容器(固定圖) 0.左 1.中 2.右", CommentType.Info)]
    public GameObject[] RawImgContiner;
    [Comment("角色 0.左 1.中 2.右", CommentType.Info)]
    public RawImage[] RawImgPlayers = null;
    [Comment("角色動作容器 0.左 1.中 2.右", CommentType.Info)]
    public RectTransform[] MotionContainer = null;
    [Comment("表情符號父物件", CommentType.Info)]
    public GameObject EmotionRoot = null; 
    [Comment("表情符號容器", CommentType.Info)]
    public GameObject EmotionContainer = null;
    [Comment("表情符號左", CommentType.Info)]
    public Animator EmotionAnimatorLeft = null;
    [Comment("表情符號右", CommentType.Info)]
    public Animator EmotionAnimatorRight = null;
    [Comment("下一頁", CommentType.Info)]
    public Button UINext = null;
    public enum RoleType
    {
        Hero = 1,
        Building,
        Army = 3
    }
    private enum FaceAnimationName
    {
        NORMAL = 0,   
        SHY,         
        ANGRY,     
        SAD,        
        HAPPY,       
        FACEPALM,  
        SERIOUS,     
        SHOCK   
    }
    /// <summary>
    /// Pool of animated leader models keyed by card id. A speaker who stays on stage across steps
    /// reuses the same model instead of loading it again.
    /// </summary>
    public class MotionPlayerPool
    {

        public class MotionPlayerInfo
        {
            public GameObject MotionPlayer;
            public int Cid;

            public MotionPlayerInfo(int cid,GameObject obj)
            {
                Cid = cid;
                MotionPlayer = obj;
            }
        }

        private List<MotionPlayerInfo> playerInfo;

        public MotionPlayerPool()
        {
            playerInfo = new List<MotionPlayerInfo>();
        }

        /// <summary>
        /// Destroys only the models that are currently in the list. Models handed out by
        /// GetMotionPlayer are not in it until they are returned.
        /// </summary>
        public void Clear()
        {
            foreach (var item in playerInfo)
            {
                Destroy(item.MotionPlayer);
            }
            playerInfo.Clear();
        }

        /// <summary>
        /// Takes a model for the player's card id out of the pool and loads a new one only if none
        /// is idle. The result is stored in targetInfo under the slot key. This is a coroutine
        /// because loading yields.
        /// </summary>
        public IEnumerator GetMotionPlayer(Dictionary<int,MotionPlayerInfo> targetInfo,int key, PlayerBase player)
        {
            var infos = playerInfo.Where(x => x.Cid == player.CardId).ToList();
            MotionPlayerInfo currentInfo;
            if(infos == null || infos.Count == 0)
            {
                var lead = new GameObject();
                yield return PlayerImageMethod.AddLeaderPlayer(lead, player.TableId, "leadplayer");
                currentInfo = new MotionPlayerInfo(player.CardId, lead);
                playerInfo.Add(currentInfo);
            }
            else
            {
                currentInfo = infos[0];
            }
            
            if(!targetInfo.ContainsKey(key))
                targetInfo.Add(key, currentInfo);
            else
                targetInfo[key] = currentInfo;

            // This runs for both new and reused entries. A new entry is added and then removed
            // again, so the list only ever holds idle models.
            playerInfo.Remove(currentInfo);
        }

        public void ReturnMotionPlayer(MotionPlayerInfo motionPlayerInfo)
        {
            playerInfo.Add(motionPlayerInfo);
        }
    }

    private Color32 backColor = new Color32(107, 107, 107, 255);
    private Color32 frontColor = new Color32(255, 255, 255, 255);

    private Color32[] speakTxColor = new Color32[]
    {
        //對話顏色
        new Color32(83, 62, 57, 255),
        //旁白顏色
        new Color32(229, 215, 195, 255)
    };

    private Vector2[] namePosition = new Vector2[]
    {
        //左
        new Vector2(-200,133),
        //中
        new Vector2(-200,133),
        //右
        new Vector2(200,133) 
    };

    /// <summary>
    /// Offset by star: 1-2 stars use [0], 3 stars use [1], and any other value uses [2]. The offset
    /// is added to picY below.
    /// </summary>
    private int[] playerPositionY = new int[]
    {
        //1-2星
        10,
        //3星
        0,
        //4星以上
        25
    };

    /// <summary>
    /// [0] is for the speaker, or for everyone when fewer than three are on stage. [1] is for
    /// non-speakers when three are on stage.
    /// </summary>
    private float[] playerScale = new float[]
    {
        1.5f,1.0f
    };

    /// <summary>
    /// Indexed by slot i at full scale and by i+3 at reduced scale.
    /// </summary>
    private Vector3[] postitionMotionContainer = new Vector3[]
    {
        //單人左
        new Vector3(-267,100,0),
        //雙人左
        new Vector3(-255,100,0),
        //三人左
        new Vector3(-303,100,0),
        //單人中
        new Vector3(-145,-2,0),
        //雙人中
        new Vector3(-145,-2,0),
        //三人中
        new Vector3(-145,-2,0)
    };

    /// <summary>
    /// Base picture Y: [0] at full scale, [1] at reduced scale. For example, a 3-star non-speaker
    /// among three ends at -65 + 0 = -65, and a 5-star speaker ends at 6 + 25 = 31.
    /// </summary>
    private int[] postitionPicContainer = new int[]
    {
        //單人、左右
        6,
        //三人時
        -65
    };
    private Vector3 scaleSizeEmotion = new Vector3(1.2f, 1.2f, 1f);
    /// <summary>
    /// Indexed by the speaker's slot. Slot 2 also switches to the right-hand animator.
    /// </summary>
    private Vector3[] positionEmotion = new Vector3[]
    {
        //表情符號左側位置
        new Vector3(-4f,166f,0f),
        //表情符號右側位置
        new Vector3(198f,166f,0f),
        //表情符號中間位置(略微往左)
        new Vector3(40f,166f,0f)
    };
    private int _step = -1;
    private int _currentId = -1;
    private PlayerArmyBase[] _players = new PlayerArmyBase[3];
    private Dictionary<int,MotionPlayerPool.MotionPlayerInfo> _motionPlayerInfos = new Dictionary<int, MotionPlayerPool.MotionPlayerInfo>();
    private MotionPlayerPool _motionPool;
    /// <summary>
    /// Every per-slot array (containers, images, namePosition, positionEmotion) must have at least
    /// this many entries.
    /// </summary>
    private const int MAX_PLAYER_ON_SCREEN = 3;
    /// <summary>
    /// The tap stays disabled for this long after a step is drawn. The same time is subtracted from
    /// the script's Sec, so Sec 3 gives 0.5 + 2.5 = 3 seconds in total.
    /// </summary>
    private const float _nextTime = 0.5f;

    private int _totalStep;
    private List<int> _showIds; 
    private TablesV3.DialogueTable.ScriptTable.Row _currentScript;

    private IEnumerator _coroutine;
    private Action _completeCallback;
    private bool _isForceShow = false;

    /// <summary>
    /// [0] is for narration and [1] is for a named speaker.
    /// </summary>
    private Vector3[] _textPosition = new Vector3[]
    {
        //旁白文字
        new Vector3(0,0,0),
        //一般說話
        new Vector3(0,-13,0),
    };

    /// <summary>
    /// Loads the script id list for dialogue id and starts step 0. completeCallback runs once, in
    /// Finish. isForceShow only suppresses the skip log event.
    /// </summary>
    public void SetData(int id, Action completeCallback = null,bool isForceShow = false) 
    {
        _currentId = id;
        _step = 0;
        _isForceShow = isForceShow;
        _showIds = PBSettingsV3.Dialogue[_currentId].Scripts.ExAnalyticsStringNum();
        // An empty script list gives zero steps, so the first UpdateUI finishes at once.
        _totalStep = _showIds.Count();
        _completeCallback = completeCallback;
        _motionPool = new MotionPlayerPool();

        ImgSpeakBG.gameObject.SetActive(false);
        _coroutine = UpdateUI(_step);
        UINext.interactable = false;

        // Clears the images before the first step so nothing from an earlier use shows.
        RawImgPlayers.ForEach(c => c.texture = null);
        RawImgPlayers.ForEach(c => c.enabled = false);

        StartCoroutine(_coroutine);
    }
    
    /// <summary>
    /// Draws one step. A missing dialogue row, a step past the end, or a missing script row ends
    /// the whole dialogue through Finish.
    /// </summary>
    public IEnumerator UpdateUI(int step)
    {
        // Stays disabled until the step is drawn and _nextTime has passed, so a quick tap cannot
        // advance a half-built step.
        UINext.interactable = false;
        _step = step;
        if(PBSettingsV3.Dialogue.ContainsRow(_currentId) && _step < _totalStep)
        {
            var scriptId = _showIds[_step];
            if(!PBSettingsV3.Dialogue.Script.ContainsRow(scriptId))
            {
                _currentScript = null;
            }
            else
            {
                _currentScript = PBSettingsV3.Dialogue.Script[scriptId];
            }
        }
        else
        {
            _currentScript = null;
        }
        if(_currentScript == null)
        {
            Finish();
            yield break;
        }
        TxContext.text = _currentScript.Msg;
        // ArrowPosition is 1-based. A value of 0 or above 3 puts topIndex outside 0..2, which
        // gives the narration layout below.
        var topIndex = _currentScript.ArrowPosition - 1;
        var totalPlayerOnStage = 0;
        var oldPlayerId = -1;

        // Counted before layout because every slot's scale and position depend on whether three
        // are on stage.
        for (int count = 0; count < MAX_PLAYER_ON_SCREEN; count++)
        {
            if (_currentScript.Hero == null || _currentScript.Hero[count] == null)
                continue;
            totalPlayerOnStage++;
        }

        // Hides the previous step's icon. ShowEmotionFace turns it back on.
        EmotionRoot.SetActive(false);

        // Detached models go under the current canvas's parent rather than being destroyed,
        // because the pool still owns them.
        var canvasParent = MainControl.NowCanvas.transform.parent;

        #region 更新英雄位置

        // First pass: every slot returns its model to the pool before the second pass takes models
        // out again. This lets a speaker who moved to another slot get his own model back.
        for (int i = 0; i < MAX_PLAYER_ON_SCREEN; i++)
        {
            if(_currentScript.Hero == null ||  _currentScript.Hero[i] == null)
            {
                _players[i] = null;
                RawImgPlayers[i].enabled = false;
                if (MotionContainer[i].childCount > 0)
                    MotionContainer[i].GetChild(0).SetParent(canvasParent);
                    
            }
            if (_motionPlayerInfos.ContainsKey(i))
            {
                _motionPool.ReturnMotionPlayer(_motionPlayerInfos[i]);
                _motionPlayerInfos.Remove(i);
            }
        }

        for (int i = 0; i < MAX_PLAYER_ON_SCREEN; i++)
        {
            if (_currentScript.Hero == null || _currentScript.Hero[i] == null)
                continue;

            // Used below to decide whether the model already in the container must be detached.
            oldPlayerId = _players[i] != null ? _players[i].TableId : -1;
            //0時視為Hero 1時也是Heroca 2時是Building 3時是Army
            var roletype = _currentScript.Hero[i][0] == null ? RoleType.Hero : (RoleType)_currentScript.Hero[i][0].IntValue;
            switch (roletype)
            {
                case RoleType.Hero:
                default:
                    if (_players[i] == null || _players[i].GetType() != typeof(PlayerBase) || ((PlayerBase)_players[i]).CardId != (int)_currentScript.Hero[i][0])
                    {
                       _players[i] = new PlayerBase((int)_currentScript.Hero[i][1]);
                    }
                    break;
                   
                case RoleType.Building:
                    //目前沒做
                    break;
                   
                case RoleType.Army:
                    if(_players[i] == null || _players[i].GetType() != typeof(PlayerNewArmy) || ((PlayerNewArmy)_players[i]).TecID != (int)_currentScript.Hero[i][0])
                    {
                       _players[i] = new PlayerNewArmy((int)_currentScript.Hero[i][1], 1, 1, 0);
                    }
                    break;
                    
            }

            if (roletype == RoleType.Hero) 
            {
                var player = (PlayerBase)_players[i];
                //天降:已轉成新模型
                if (player.Motion)
                {
                    // Waits for the model to load before laying it out. The tap stays disabled
                    // meanwhile.
                    yield return StartCoroutine(_motionPool.GetMotionPlayer(_motionPlayerInfos,i, player));
                    RawImgPlayers[i].texture = null;
                    RawImgPlayers[i].enabled = false;
                    MotionContainer[i].gameObject.SetActive(true);
                    // Detaches the old child only when a different player now holds the slot.
                    if (oldPlayerId != _players[i].TableId)
                    {
                        if (MotionContainer[i].childCount > 0)
                            MotionContainer[i].GetChild(0).SetParent(canvasParent);
                    }

                    // The speaker, or anyone when fewer than three are on stage, gets the large
                    // scale and base position.
                    if (i == topIndex || totalPlayerOnStage < 3)
                    {
                        MotionContainer[i].localScale = new Vector3(playerScale[0], playerScale[0]);
                        MotionContainer[i].localPosition = postitionMotionContainer[i];
                    }
                    else
                    {
                        MotionContainer[i].localScale = new Vector3(playerScale[1], playerScale[1]);
                        MotionContainer[i].localPosition = postitionMotionContainer[i+3];
                    }
                    _motionPlayerInfos[i].MotionPlayer.transform.SetParent(MotionContainer[i]);
                    // The right slot (2) is turned the other way from the left and middle slots.
                    _motionPlayerInfos[i].MotionPlayer.transform.localRotation = new Quaternion(0f, i != 2 ? 0 : -180, 0f, 0f);
                    _motionPlayerInfos[i].MotionPlayer.transform.localPosition = Vector3.zero;
                    _motionPlayerInfos[i].MotionPlayer.transform.localScale = Vector3.one;
                    // A non-speaker's model is dimmed and its face animator frozen. The speaker's
                    // is brightened and restarted in the name section.
                    if (i != topIndex)
                    {
                        var face = _motionPlayerInfos[i].MotionPlayer.transform.FindChild("leadplayer").gameObject;
                        var faceAnimator = face.GetComponent<Animator>();
                        face.GetComponent<DialogueLeadPlayer>().SetColor(backColor);
                        faceAnimator.enabled = false;
                    }
                }
                else
                {
                    MotionContainer[i].gameObject.SetActive(false);
                    var rotation = !player.Mirror ? 0 : -180;
                    var picY = 0;
                    var picYOffset = 0;

                    // Star value chooses the vertical offset.
                    switch (player.Star)
                    {
                        case 1:
                        case 2:
                            picYOffset = playerPositionY[0];
                            break;
                        case 3:
                            picYOffset = playerPositionY[1];
                            break;
                        default:
                            picYOffset = playerPositionY[2];
                            break;
                    }
                    player.AddCardImage(PlayerImageSize.Big, RawImgPlayers[i]);
                    // The speaker is drawn at full colour and the others are dimmed.
                    RawImgPlayers[i].color = i != topIndex ? backColor : frontColor;

                    if (i == topIndex || totalPlayerOnStage < 3)
                    {
                        picY = postitionPicContainer[0];
                        RawImgContiner[i].transform.localScale = new Vector3(playerScale[0], playerScale[0]);
                    }
                    else
                    {

                        picY = postitionPicContainer[1];
                        RawImgContiner[i].transform.localScale = new Vector3(playerScale[1], playerScale[1]);
                    }
                     RawImgPlayers[i].transform.localRotation = new Quaternion(0f, rotation, 0f, 0f);
                     RawImgPlayers[i].transform.localPosition = new Vector3(RawImgPlayers[i].transform.localPosition.x, picY + picYOffset);
                }
            }
            else if ((int)_currentScript.Hero[i][0] == (int)RoleType.Army)
            {
                var player = (PlayerNewArmy)_players[i];
                var rotation = 0;
                player.AddCardImage(PlayerImageSize.Big, RawImgPlayers[i]);
                RawImgPlayers[i].color = i != topIndex ? backColor : frontColor;
                if (i == topIndex || totalPlayerOnStage < 3)
                {
                    RawImgContiner[i].transform.localScale = new Vector3(playerScale[0], playerScale[0]);
                }
                else
                {
                    RawImgContiner[i].transform.localScale = new Vector3(playerScale[1], playerScale[1]);
                }
                RawImgPlayers[i].transform.localRotation = new Quaternion(0f, rotation, 0f, 0f);
                RawImgPlayers[i].transform.localPosition = (Vector2)new Vector2(0,0);
            }
        }

        
        #endregion

        #region 更新名子位置
        // Name, speech background and speech text colour are used only when ArrowPosition points
        // at an occupied slot. Otherwise the narration look is used and the name is hidden.
        if (topIndex >= 0 && topIndex < _players.Length && _players[topIndex] != null)
        {
            TxName.text = _players[topIndex].Name;
            NameContainer.SetActive(true);
            NameContainer.transform.localPosition = namePosition[topIndex];
            TxContext.transform.localPosition = _textPosition[1];

            // Moves the speaker's container last so it draws over the others.
            PlayerContainer[topIndex].transform.SetAsLastSibling();

            //表情符號在我方英雄的情況
            if (_currentScript.Hero[topIndex][0] == null || (int)_currentScript.Hero[topIndex][0] == (int)RoleType.Hero)
            {
                if (((PlayerBase)_players[topIndex]).Motion)
                {
                   
                    var face = _motionPlayerInfos[topIndex].MotionPlayer.transform.FindChild("leadplayer").gameObject;
                    var faceAnimator = face.GetComponent<Animator>();
                    face.GetComponent<DialogueLeadPlayer>().SetColor(frontColor);
                    faceAnimator.enabled = true;
                    // An animated model shows the expression through its own face animator. Still
                    // images get the floating emotion icon instead.
                    _faceAnimation = ShowEmotionFace(_currentScript.Face, faceAnimator);
                    StartCoroutine(_faceAnimation);
                }
                else
                {
                    _faceAnimation = ShowEmotionFace(_currentScript.Face, topIndex,totalPlayerOnStage);
                    StartCoroutine(_faceAnimation);

                }
            }
            //表情符號在非我方英雄的情況以及動態圖沒有表情的情況
            else
            {
                _faceAnimation = ShowEmotionFace(_currentScript.Face, topIndex, totalPlayerOnStage);
                StartCoroutine(_faceAnimation);
            }
            ImgSpeakBG.ExSetSprite(SprSpeakBG[0]);
            TxContext.color = speakTxColor[0];
        }
        else
        {
            ImgSpeakBG.ExSetSprite(SprSpeakBG[1]);
            TxContext.color = speakTxColor[1];
            TxContext.transform.localPosition = _textPosition[0];
            NameContainer.SetActive(false);
        }

        ImgSpeakBG.gameObject.SetActive(true);
        yield return new WaitForSeconds(_nextTime);
        UINext.interactable = true;

        #endregion

        #region 等待狀態

        // Sec 0 waits for a tap. The loop never ends by itself, and Next stops this coroutine
        // before starting the next step.
        if (_currentScript.Sec == 0)
        {
            while (true)
            {
                yield return new WaitForSeconds(1);
            }
        }

        // Sec at or below _nextTime advances as soon as the tap is enabled.
        if (_currentScript.Sec > _nextTime)
            yield return new WaitForSeconds(_currentScript.Sec - _nextTime);
        Next();
        #endregion
    }

    private IEnumerator _faceAnimation;
    /// <summary>
    /// emoId is cast to FaceAnimationName and its name is played as an animator state, so ids must
    /// match the enum values 0..7.
    /// </summary>
    private IEnumerator ShowEmotionFace(int emoId,Animator animatior)
    {
        animatior.Play(((FaceAnimationName)emoId).ToString());
        yield break;
    }
    private IEnumerator ShowEmotionFace(int emoId,int placeIdx,int totalPlayerOnStage)
    {
        // 0 is NORMAL, which shows no icon.
        if (emoId == 0)
        {
            yield break;
        }
            yield return new WaitForSeconds(0.3f);
        Vector3 emotionScalse = scaleSizeEmotion;
        var isLeft = true;
        var emotionPosition = positionEmotion[placeIdx];
        // The right slot uses the right-hand animator. The left and middle slots use the left one.
        if (placeIdx == 2)
        {
            isLeft = false;
        }
        EmotionRoot.SetActive(true);
        EmotionRoot.transform.localPosition = emotionPosition;
        EmotionContainer.transform.localScale = emotionScalse;
        Animator EmotionAnimator;
        if (isLeft)
        {
            EmotionAnimator = EmotionAnimatorLeft;
        }
        else
        {
            EmotionAnimator = EmotionAnimatorRight;
        }
        EmotionContainer.transform.localRotation = new Quaternion(0f, placeIdx != 2 ? -180 : 0, 0f, 0f);
        EmotionContainer.gameObject.SetActive(true);
        EmotionAnimator.gameObject.SetActive(true);
        EmotionAnimator.Play(((FaceAnimationName)emoId).ToString());
    }

    /// <summary>
    /// Stops the running step before starting the next one, so a pending timer or the Sec 0 wait
    /// cannot also advance. Icons and the face coroutine are cleared first so they do not carry
    /// over.
    /// </summary>
    public void Next()
    {
        EmotionContainer.gameObject.SetActive(false);
        EmotionAnimatorLeft.gameObject.SetActive(false);
        EmotionAnimatorRight.gameObject.SetActive(false);
        if (_faceAnimation != null)
        {
            StopCoroutine(_faceAnimation);
            _faceAnimation = null;
        }
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
        
        _step++;
        _coroutine = UpdateUI(_step);
        StartCoroutine(_coroutine);
    }

    public void OnClick()
    {
        Next();
    }

    public void Skip()
    {
        if (!_isForceShow)
        {
            MainControl.Instance.SendLogEvent("Dialogue", "Skip", _currentId.ToString(), value: 5);
        }
        // Next adds one more, which puts _step past the end, so UpdateUI calls Finish.
        _step = _totalStep;
        Next();
        
    }

    /// <summary>
    /// The callback is cleared after it runs so it fires at most once. Then the pool is cleared and
    /// the panel is destroyed.
    /// </summary>
    private void Finish()
    {
        if(_completeCallback != null)
        {
            _completeCallback();
            _completeCallback = null;
        }

        _motionPool.Clear();
        Destroy(gameObject);
    }

}
