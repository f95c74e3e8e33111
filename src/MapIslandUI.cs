/*
 * Loads an island prefab by id under a parent and turns on only the area mark for areaId.
 */
using HeavyDutyInspector;
using UnityEngine;

/// <summary>
/// 地圖上的一座島 (prefab Map/Prefab/Island/Island{id}); AreaId marks the area to point out,
/// 0 for none.
/// </summary>
public class MapIslandUI : MonoBehaviour
{
    [Comment("各區域標示", CommentType.Info)]
    public GameObject[] AreaMarks;

    public int IslandId { get; private set; }

    public int AreaId { get; private set; }

    public static GameObject CreateIsland(GameObject parent, int islandId, int areaId = 0)
    {
        // The prefab must carry MapIslandUI, because init is reached through GetComponent on the
        // new child.
        GameObject prefab = Resources.Load("Map/Prefab/Island/Island" + islandId, typeof(GameObject)) as GameObject;
        GameObject go = parent.ExAddChild(prefab);
        go.GetComponent<MapIslandUI>().init(islandId, areaId);
        return go;
    }

    private void init(int islandId, int areaId)
    {
        IslandId = islandId;
        AreaId = areaId;
        for (int i = 0; i < AreaMarks.Length; i++)
        {
            // Marks are 1-based against areaId: areaId 2 turns on only AreaMarks[1], and areaId 0,
            // or any value past the array, turns them all off.
            AreaMarks[i].SetActive(i == areaId - 1);
        }
    }
}
