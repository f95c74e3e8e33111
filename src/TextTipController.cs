/*
 * Shows a text tip with manual line wrapping, then adds a mask object to the current canvas. A run
 * of newlines becomes one line break, and trailing newlines are dropped. The mask field is static,
 * so HideTip destroys whichever mask was created last, across all instances.
 */
using System.Linq;
using Common.Data;

using UnityEngine;
using UnityEngine.UI;

using Common.Settings;

public class TextTipController : TipBase
{
	public Text TipText;
	int AutoNewLineCount = 20;
	public override void ShowTip(string tip)
	{
		if (string.IsNullOrEmpty(tip)) return;

		var sb = new System.Text.StringBuilder();
		int count = 0;
		// The width limit per line; with AutoNewLineCount 20 this is 40 ExCalcLength units.
		int MaxCount = AutoNewLineCount * 2;
		bool isNewLine = false;
		for(int i = 0; i < tip.Length; i++)
		{
			char c = tip[i];
			if(c == '\n')
			{
				isNewLine = true;
			}
			else
			{
				if (isNewLine)
				{
					count = 0;
					isNewLine = false;
					sb.AppendLine();
				}

				sb.Append(c);
				count += c.ExCalcLength();


				// Breaks before a character that would overflow. For example, a count of 39
				// followed by a character of width 2 gives 41, over 40, so the break comes first.
				// The last two characters skip this look-ahead.
				if (i < tip.Length - 2 && count + tip[i + 1].ExCalcLength() > MaxCount)
				{
					isNewLine = true;
				}
				else
				{
					isNewLine = count >= MaxCount;
				}
			}
		}

		TipText.text = sb.ToString();
		mask = MainControl.NowCanvas.ExAddChild(TipMask2Prefab);
	}
	public void HideTip()
	{
		GetComponent<Animator>().SetTrigger("Tip_Hide");
		if (mask != null)
		{
			Destroy(mask);
			mask = null;
		}
	}
	public override void UpdateTip(string str)
	{
		TipText.text = str;
	}
	static GameObject mask;

	GameObject TipMaskPrefab
	{
		get
		{
			var Prefab = Resources.Load("Tip/TipMask", typeof(GameObject)) as GameObject;
			return Prefab;
		}
	}

	GameObject TipMask2Prefab
	{
		get
		{
			var Prefab = Resources.Load("Tip/TipMask2", typeof(GameObject)) as GameObject;
			return Prefab;
		}
	}
}
