using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

/// <summary>
/// 裝備圖示
/// </summary>
public class LightStoneItemIcon : StructUI<Common.MaterialItem.LightStoneItemDB>
{

}
