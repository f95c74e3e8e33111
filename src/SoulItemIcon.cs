using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

/// <summary>
/// 靈魂石圖示
/// </summary>
public class SoulItemIcon : StructUI<Common.MaterialItem.SoulItemDB>
{

}
