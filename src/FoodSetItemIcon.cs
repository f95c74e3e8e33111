using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 食物組合與消耗圖示
/// </summary>
public class FoodSetItemIcon : StructUI<FoodSetItem>
{

}
