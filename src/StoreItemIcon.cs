using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Store資料庫-Item介面
/// </summary>
public class StoreItemIcon : StructUI<StoreItem>
{

}
