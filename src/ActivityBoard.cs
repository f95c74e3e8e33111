using System.Collections;
using UnityEngine;

/// <summary>
/// 活動公告板: shown once a day on entering the game; Show's coroutine ends when it is closed.
/// </summary>
public class ActivityBoard : MonoBehaviour
{
    public static IEnumerator Show()
    {
        GameObject prefab = Resources.Load("Common/Prefab/ActivityBoard", typeof(GameObject)) as GameObject;
        GameObject go = MainControl.NowCanvas.ExAddChild(prefab);
        while (go != null)
        {
            yield return null;
        }
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }
}
