/*
 * Forwards FinishMotion calls to whatever action was assigned to CallBack.
 */
using UnityEngine;
using System;

public class ItemMotionPosition : MonoBehaviour
{
    public Action CallBack
    {
        get;
        set;
    }

    public void FinishMotion()
    {
        CallBack();
    }
}
