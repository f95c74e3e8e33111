/*
 * Button that shows a normal tip at its own position when clicked. The click handler is attached
 * on enable and detached on disable, so each enable/disable pair leaves no extra listener behind.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Common.Settings;
using System.Linq;

public class NormalTipButton : Button
{
	[Comment("TipId(對應string表)")]
	public int TipId = 0; // Id from string table

	[Comment("Tip字串")]
	public string TipString;

	protected override void OnEnable()
	{
		base.OnEnable();
		onClick.AddListener(ShowTip);
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		onClick.RemoveListener(ShowTip);
	}

	protected virtual void ShowTip()
	{
		// A positive TipId replaces TipString with the string-table text, but only after settings
		// have loaded; otherwise the inspector string is used.
		if (TipId > 0 && Engine.Settings.SettingsManager.IsLoaded)
		{
			TipString = PBSettingsV3.String[TipId].Msg;
		}
		// If the text ends up empty, no tip is shown.
		if (!string.IsNullOrEmpty(TipString))
		{
			TipManager.ShowTip(Tip.TipID.NormalTip, TipString, transform.position);
		}
	}

}
