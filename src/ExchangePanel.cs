/*
 * Unity panel whose close handler deactivates its own GameObject without destroying it.
 */
using UnityEngine;

public class ExchangePanel : MonoBehaviour {

    #region UI组件事件
    public void OnClose()
    {
        this.gameObject.SetActive(false);
    }
    #endregion
}
