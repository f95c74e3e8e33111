/*
 * Serializable record pairing an ID with a list of integer conditions.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class JigsawCondition
{
    public int ID;
    public List<int> Condition;
}
