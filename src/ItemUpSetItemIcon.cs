using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 道具強化消耗&資源估計介面用
/// </summary>
public class ItemUpSetItemIcon : StructUI<ItemUpSetItem>
{

}
