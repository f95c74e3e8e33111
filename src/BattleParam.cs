using UnityEngine;

/// <summary>
/// Every member is a static field, so one value is shared process-wide by every battle. A change
/// made anywhere is seen by all later reads.
/// </summary>
public class BattleParam
{
    /// <summary>
    /// 輔助拼圖光點出現時間長度
    /// </summary>
    public static float ArraySupportActiveTime;

    /// <summary>
    /// 各個動畫播放之間隔 (100%) ———————————— synchronization with config
    /// </summary>
    public static float PlayTimeRate = 1f;

    /// <summary>
    /// 拼圖消除動畫快轉 ———————————— synchronization with config
    /// </summary>
    public static float ComboTime = 0.05f;

    /// <summary>
    /// 拼圖幾連線動畫時間長度 ———————————— synchronization with config
    /// </summary>
    public static float ComboLineTime = 0.25f;



    /// <summary>
    /// 主拼圖光點出現時間長度 ———————————— synchronization with config
    /// </summary>
    public static float ArrayMainActiveTime = 0.12f;

    /// <summary>
    /// 干擾拼圖光點出現時間長度 ———————————— synchronization with config
    /// </summary>
    public static float SingleActiveTime = 0.05f;

    /// <summary>
    /// 光球動畫長度 ———————————— synchronization with config
    /// </summary>
    public static float LightBallTime = 0.3f;

    /// <summary>
    /// 充能顯現文字長度 ———————————— synchronization with config
    /// </summary>
    public static float ChTime = 0.6f;

    /// <summary>
    /// 拖拉拼圖的軌跡時間(每格拼圖) ———————————— synchronization with config
    /// </summary>
    public static float TrailUnitTime = 0.0005f;

    /// <summary>
    /// 集氣動畫每顆集氣時間 ———————————— synchronization with config
    /// </summary>
    public static float ComboRate = 0.03f;

    /// <summary>
    /// 戰鬥事件觸發 ———————————— synchronization with config
    /// </summary>
    public static float EventDelaySeconds = 0.1f;

    /// <summary>
    /// 攻擊動畫第一段發動距離 ———————————— synchronization with config
    /// </summary>
    public static float AttackRate = 0.15f;

    /// <summary>
    /// 陣列攻擊的動畫延遲時間 ———————————— synchronization with config
    /// </summary>
    public static float ArrayAttackRate = 0.4f;

    /// <summary>
    /// 提示顯示時間 ———————————— synchronization with config
    /// </summary>
    public static float TipLifeTime = 1f;

    /// <summary>
    /// 用玩家屬性戰鬥
    /// </summary>
    public static bool IsSelfAttributes = true;

    /// <summary>
    /// 【測試】 自方陣容 ———————————— synchronization with config
    /// </summary>
    public static int TestSelfAbility = -1;

    /// <summary>
    /// 【測試】 怪獸編號 ———————————— synchronization with config
    /// </summary>
    public static int TestMonsterAbility = -1;

    /// <summary>
    /// 【測試】 指定怪獸編號 ———————————— synchronization with config
    /// </summary>
    public static int TestSepAbility = -1;

    /// <summary>
    /// 【測試】 混充模式 ———————————— synchronization with config
    /// </summary>
    public static int TestCh = -1;

    /// <summary>
    /// 【測試】 自方普通攻擊 ———————————— synchronization with config
    /// </summary>
    public static int TestSelfNormalAttack = -1;

    /// <summary>
    /// 【測試】 怪獸普攻 ———————————— synchronization with config
    /// </summary>
    public static int TestMonsterNormalAttack = -1;

    /// <summary>
    /// 【測試】 主動技 ———————————— synchronization with config
    /// </summary>
    public static int TestMainSkill = -1;

    /// <summary>
    /// 【測試】 防禦技 ———————————— synchronization with config
    /// </summary>
    public static int TestDefSkill = -1;

    /// <summary>
    /// 測試- 同部位屬性
    /// </summary>
    public static bool IsEqualAttributes = false;

    /// <summary>
    /// 測試- 顯示完整混充傷害 ———————————— synchronization with config
    /// </summary>
    public static bool IsShowCh = false;

    /// <summary>
    /// 測試- 顯示每3個戰鬥回合資訊
    /// </summary>
    public static bool IsShowAllChEveryTime = false;

    /// <summary>
    /// 測試- 顯示我方全動作
    /// </summary>
    public static bool IsShowArmyActions = false;

    /// <summary>
    /// 測試- 攻擊中可連鎖
    /// </summary>
    public static bool IsRunComboWithAttack = false;

    /// <summary>
    /// 與混充顯示位置有關
    /// </summary>
    public static bool IsShowAllInfo = false;

    /// <summary>
    /// 讓未來之石開到最強
    /// </summary>
    public static bool IsChangeFuture = false;

    /// <summary>
    /// 自方一擊必敗 ———————————— synchronization with config
    /// </summary>
    public static bool IsSelfOneHitKill = false;

    /// <summary>
    /// 怪獸一擊必敗 ———————————— synchronization with config
    /// </summary>
    public static bool IsOneHitKill = false;

    /// <summary>
    /// 啟用初始體力最大
    /// </summary>
    public static bool IsBeginMaxGas = false;

    /// <summary>
    /// 體力永遠全滿
    /// </summary>
    public static bool IsGasAlwayMax = false;

    /// <summary>
    /// 是否啟用增加血量
    /// </summary>
    public static bool IsMonsterHpUp = false;

    /// <summary>
    /// 是否啟用增加攻擊力
    /// </summary>
    public static bool IsMonsterAtkUp = false;

    /// <summary>
    /// 是否啟用增加防禦力
    /// </summary>
    public static bool IsMonsterDefUp = false;

    /// <summary>
    /// 怪獸額外增加的血量
    /// </summary>
    public static int MonsterExHp = 0;

    /// <summary>
    /// 怪獸額外增加的攻擊力
    /// </summary>
    public static int MonsterExAtk = 0;

    /// <summary>
    /// 怪獸額外增加的防禦力
    /// </summary>
    public static int MonsterExDef = 0;

    /// <summary>
    /// 固定回合數 ———————————— synchronization with config
    /// </summary>
    public static int FixedChGrid = 0;

    /// <summary>
    /// 怪獸全技能CD設為1
    /// </summary>
    public static bool IsMonsterCdOne = false;

    /// <summary>
    /// 隨機武器CD設為1
    /// </summary>
    public static bool IsWeaponCdOne = false;

    /// <summary>
    /// 戰鬥步驟事件正式上線時，請設為false
    /// </summary>
    public static bool IsDebugStepEvent;

    /// <summary>
    /// 【Debug】印出層數資訊
    /// </summary>
    public static bool IsDebugFloor = false;

    /// <summary>
    /// 【Debug】印出主動技log ———————————— synchronization with config
    /// </summary>
    public static bool IsDebugMainSkill;

    /// <summary>
    /// 【Debug】印出怪獸SP技log ———————————— synchronization with config
    /// </summary>
    public static bool IsDebugMonsterSkill;

    /// <summary>
    /// 【Debug】印我方角色組成和buff log ———————————— synchronization with config
    /// </summary>
    public static bool IsDebugHeroBuf;

    /// <summary>
    /// 【Debug】印怪獸buff(狀態)log ———————————— synchronization with config
    /// </summary>
    public static bool IsDebugMonsterBuf;

    /// <summary>
    /// 【Debug】印出詳細log
    /// </summary>
    public static bool IsDetailLog = true;
}
