/*
 * Shows the mail count on a building: while enabled it listens to AllBuildStatus.MailInfo, hides
 * the icon at zero and writes the amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailBuildingInfo : MonoBehaviour {
	public Text TextAmount;
	public GameObject icon;

	void OnEnable()
	{
		AllBuildStatus.MailInfo.AddListener(this,updateInfo);
    }

	void OnDisable()
	{
		AllBuildStatus.MailInfo.RemoveListener(this, updateInfo);
    }

    void updateInfo(int amount)
	{
        if(icon)
		    icon.SetActive(amount > 0);
		if (TextAmount)
		    TextAmount.text = amount.ToString();
    }
}
