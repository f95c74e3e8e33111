/*
 * Builds the current team's head column and shows the selected member's big card image, name and
 * story. init creates one MainInHeadGroup per team slot, with slot 0 selected, and passes
 * OnChangeMainHero as their click callback. A click makes that slot current, rebuilds every head
 * in normal or selected form, then repositions the column and refreshes the details.
 */
using UnityEngine;
using UnityEngine.UI;
using static Common.Data.PBDatas;
using Common.Players;

public class MainInMidPanel : MonoBehaviour
{
    private PlayerTeamData _team;


    private MainInHeadGroup[] _heads;
    private int _nowHead;
    public RawImage PlayerImage;
    public Text PlayerName;
    public Text PlayerStory;
    

    public void init()
    {
        
        _nowHead = 0;
        _team = PlayerData.GetCurrentTeamData();
        
        // _heads is filled in slot order, so _heads[i] matches the index each group reports back
        // on click.
        _heads = new MainInHeadGroup[GameDefine.TEAM_NUMBER];
        bool status;
        for (int i = 0; i < GameDefine.TEAM_NUMBER; i++)
        {
            GameObject g = MainInHeadGroup.addObject(this.gameObject, _team.PlayerId[i], i, OnChangeMainHero);
            status = (_nowHead == i) ? true : false;
            g.transform.GetComponent<MainInHeadGroup>().updateUI(status);
            _heads[i] = g.transform.GetComponent<MainInHeadGroup>();
        }

        updateUI();
    }

    private void setPosition()
    {
        for (int i = 0; i < GameDefine.TEAM_NUMBER; i++)
        {
            // With _nowHead at 1, the y values are 285, 285 − 140 = 145 and 285 − 280 = 5. The
            // selected head gets 20 extra spacing and every head after it gets 40.
            _heads[i].transform.localPosition = new Vector2(300, 285-(i*120 + getGap(i)));
        }
    }

    /// <summary>
    /// Heads before the current one get no gap, the current one 20 and later ones 40.
    /// </summary>
    private int getGap(int index)
    {
        int gap = 0;
        if (index > _nowHead)
            gap = 40;
        else if (index == _nowHead)
            gap = 20;
        return gap;
    }

    private void OnChangeMainHero(string pid , int index)
    {
        _nowHead = index;
        for (int i = 0; i < GameDefine.TEAM_NUMBER; i++)
        {
            if (i != index)
                _heads[i].updateUI();
            else
                _heads[i].updateUI(true);
        }
        updateUI();
    }

    public void updateUI()
    {
        setPosition();
        // The details come from the current group's PID, so _nowHead must be set before updateUI
        // runs.
        setMainPlayer(_heads[_nowHead].PID);
        
    }

    private void setMainPlayer(string pid)
    {
        PlayerDB p = PlayerData.GetPlayerByPlayerId(pid);
        p.AddCardImage(PlayerImageSize.Big, PlayerImage);
        PlayerName.text = p.Name;
        PlayerStory.text = p.Story;
    }

    #region Static
    public static GameObject addObject(GameObject parent)
    {
        GameObject PrefabItem = Resources.Load("Main/Prefab/MainInMidPanel", typeof(GameObject)) as GameObject;
        GameObject obj = parent.ExAddChild(PrefabItem);
        obj.transform.GetComponent<MainInMidPanel>().init();
        return obj;
    }
    #endregion
}
