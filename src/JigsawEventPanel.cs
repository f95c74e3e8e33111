/*
 * Opens an event panel under the current canvas and shows the given title. Each entry in the Json
 * list fills one event row with a message from the event string table. Rows with no entry stay
 * hidden, and closing the panel destroys it.
 */
using Common.Settings;
using HeavyDutyInspector;
using System;
using UnityEngine;
using UnityEngine.UI;

public class JigsawEventPanel : MonoBehaviour
{
    [Comment("標題文字", CommentType.Info, 0)]
    public Text TitleTxt;

    [Comment("關卡機制物件", CommentType.Info, 0)]
    public GameObject[] EventObj;

    [Comment("關卡機制物件文字", CommentType.Info, 0)]
    public Text[] EventText;

    public static GameObject addObject(string name, Json data)
    {
        GameObject original = Resources.Load("Jigsaw/Prefab/JigsawEventPanel", typeof(GameObject)) as GameObject;
        GameObject    parent   = MainControl.NowCanvas;
        GameObject    obj      = parent.ExAddChild(original, null, true);
        JigsawEventPanel component = obj.transform.GetComponent<JigsawEventPanel>();
        component.init(name, data);
        return obj;
    }

    private void init(string name, Json data)
    {
        this.TitleTxt.text = name;
        // Every row is hidden first, so rows left over from the prefab's default state never show.
        this.EventObj.ForEach(delegate(GameObject x)
        {
            x.SetActive(false);
        });
        int count = data.Count;
        // Entry i drives row i, so data.Count must not exceed the length of EventObj or EventText.
        for (int i = 0; i < count; i++)
        {
            this.EventObj[i].SetActive(true);
            this.EventText[i].text = PBSettingsV3.FootholdBattle.StringEvent[(int)data[i]].Msg;
        }
    }

    public void OnClose()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
