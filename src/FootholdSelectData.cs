/*
 * Picks a stage and a sub-stage; the one-argument constructor leaves SubStageIndex at the int
 * default of zero.
 */
using UnityEngine;

public class FootholdSelectData
{
    public FootholdSelectData(int id)
    {
        StageID = id;
    }

    public FootholdSelectData(int stageID, int subStageIndex)
    {
        StageID = stageID;
        SubStageIndex = subStageIndex;
    }

    public int StageID { get; set; }

    public int SubStageIndex { get; set; }

}
