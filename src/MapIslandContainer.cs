using UnityEngine;

/// <summary>
/// 島嶼捲軸的格子: holds the island shown at its place in the world's island list.
/// </summary>
public class MapIslandContainer : MonoBehaviour
{
    public void SetIsland(int islandId)
    {
        gameObject.ExRemoveAllChildren();
        MapIslandUI.CreateIsland(gameObject, islandId);
    }
}
