/*
 * Main stage that creates a MainInMidPanel under itself during AwakeStage only when the player has
 * at least GameDefine.TEAM_NUMBER teams. It asks that panel to refresh each time the stage is
 * shown; with fewer teams, nothing is created and ShowStage does nothing.
 */
using System.Collections;
using Common.Event;
using Common.GameDatas;

using Engine.Resource;
using Common.Settings;

using Engine.Utility;
using Common.Audio;

public class MainContorller : Assets.Common.Scripts.Stage.BaseUIStage
{
    MainInMidPanel _panel;
   

    public override SID NowSID
    {
        get { return SID.MainController; }
    }
    
    public override void AwakeStage()
    {
        if (Common.Data.PBDatas.PlayerData.AllTeamData.Count >= GameDefine.TEAM_NUMBER)
        {
            _panel = MainInMidPanel.addObject(gameObject).GetComponent<MainInMidPanel>();
        }
        
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        if (_panel != null) _panel.updateUI();
        yield break;
    }

    public override void EndStage()
    {
    }
}
