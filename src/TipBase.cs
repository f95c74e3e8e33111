/*
 * Base for tip views. Subclasses supply the show and update behaviour, and pausing the application
 * hides the current tip through TipManager.
 */
using UnityEngine;

public abstract class TipBase : MonoBehaviour
{
    public abstract void ShowTip(string tip);
    public abstract void UpdateTip(string str);
    public void DestoryWhenDone()
    {
        Destroy(gameObject);
    }

    private void OnApplicationPause(bool paused)
    {
        TipManager.HideTip();
    }
}
