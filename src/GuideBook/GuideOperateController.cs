/*
 * Holds the raw image used by an operation guide view.
 */
using UnityEngine;
using Common.Settings;
using Engine;
using Engine.Datas;
using HeavyDutyInspector;
using UnityEngine.UI;

namespace GuideBook
{
	public class GuideOperateController : MonoBehaviour
	{
		public RawImage RImg;
	}
}
