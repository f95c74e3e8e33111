/*
 * Relays an animation's end to AfterMotion handlers on this object and its parents.
 */
using UnityEngine;

public class AdsRewardMotion : MonoBehaviour
{
    public void AfterPlayMotion()
    {
        SendMessageUpwards("AfterMotion");
    }
}
