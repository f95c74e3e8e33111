using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

/// <summary>
/// 技能圖示
/// </summary>
public class OfficeSkillIcon : StructUI<OfficeSkillItem>
{
}
