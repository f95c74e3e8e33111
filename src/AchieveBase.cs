using System.Collections.Generic;
using Common.Settings;

/// <summary>
/// 成就解鎖條件的基底: one condition of one achievement. Subclasses (Achieve + AchieveUnlockType
/// number) give the text pattern, the goal and where "go to" leads.
/// </summary>
public abstract class AchieveBase
{
    private string _customStr;

    /// <summary>
    /// id: achievement id; index: 1-based condition number; param: its table parameters;
    /// serverData: progress reported by the server; solve: whether the condition is met;
    /// customStr: the table's own text for this condition, empty if none.
    /// </summary>
    public void init(int id, int index, List<Json> param, int serverData, bool solve, string customStr)
    {
        AchieveId = id;
        Index = index;
        ParamLists = param;
        ServerData = serverData;
        Solve = solve;
        _customStr = customStr;
    }

    public int AchieveId { get; private set; }

    public int Index { get; private set; }

    public List<Json> ParamLists { get; private set; }

    public int ServerData { get; private set; }

    public bool Solve { get; private set; }

    public abstract AchieveUnlockType AchieveType { get; }

    /// <summary>
    /// StringAchievement 的條件文字格式
    /// </summary>
    public virtual int PatternId { get { return 0; } }

    public string Pattern
    {
        get { return PBSettingsV3.Achievement.StringAchievement[PatternId].Msg; }
    }

    /// <summary>
    /// 是否可前往
    /// </summary>
    public virtual bool Hyperlink { get { return false; } }

    /// <summary>
    /// 需求數
    /// </summary>
    public virtual int DefaultNum { get { return 0; } }

    public abstract string DefaultStr { get; }

    /// <summary>
    /// 顯示的條件文字: the table's own text when it has one.
    /// </summary>
    public string ConditionStr
    {
        get { return string.IsNullOrEmpty(_customStr) ? DefaultStr : _customStr; }
    }

    /// <summary>
    /// 前往
    /// </summary>
    public virtual void ClickGo()
    {
    }

    protected bool IsSingleMapTarget(Json maps)
    {
        return maps.Count == 1;
    }

    protected string GetMultipleMapName(Json maps)
    {
        var names = new List<string>();
        for (int i = 0; i < maps.Count; i++)
        {
            names.Add(PBSettingsV3.Map.MapName((int)maps[i]));
        }
        return string.Join("、", names);
    }

    protected void GoToMap(int mapId)
    {
        JigsawController.OpenJigsawMap(mapId, -1, SID.MapController);
    }

    protected void GoToOffice()
    {
        GoTo(SID.OfficeController);
    }

    protected void GotoDrawCard()
    {
        GoTo(SID.CardPackController);
    }

    protected void GoToRob()
    {
        GoTo(SID.RobController);
    }

    protected void GoToAlliance()
    {
        GoTo(SID.AllianceController);
    }

    private void GoTo(SID sid)
    {
        CoroutineV2.StartCoroutine(MainMenuController.ShowTheme(sid, new object[] { SID.MapController }));
    }
}
