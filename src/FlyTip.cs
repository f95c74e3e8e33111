/*
 * Tip view that shows its message by writing it into the assigned UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyTip : TipBase
{
	public Text TxTip;

	public override void ShowTip(string tip)
	{
		TxTip.text = tip;
	}

	public override void UpdateTip(string str){}
}
