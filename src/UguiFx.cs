using UnityEngine;

/// <summary>
/// UGUI 特效 (灰階、暈眩、中毒) on this object's graphics; the chosen effect is kept as state.
/// </summary>
public class UguiFx : MonoBehaviour
{
    public UguiFxName Fx { get; set; }
}
