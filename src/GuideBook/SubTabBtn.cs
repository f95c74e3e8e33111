/*
 * Sets a sub tab's page type and switches it on when it matches the focused page. Its label comes
 * from String row 17000 plus the type's enum value, and the old text stays if that row is missing.
 */
using UnityEngine;
using Common.Settings;
using UnityEngine.UI;
using Cyrevio.UI;

namespace GuideBook
{
	public class SubTabBtn : MonoBehaviour 
	{
		private const int SubTitleStartId = 17000;

		public Text TxName;
		public TabButton TabBtn;

		public SubPageType Type { get; private set; }
		
		public void SetData(SubPageType type, SubPageType currentFocusType)
		{
			Type = type;
			TabBtn.IsOn = Type == currentFocusType;
			
			int strId = SubTitleStartId + (int)Type;

			if (PBSettingsV3.String.ContainsRow(strId))
			{
				TxName.text = PBSettingsV3.String[SubTitleStartId + (int)Type].Msg;
			}
		}
	}
}
