/*
 * Exposes the most recently awakened instance through a static Instance property.
 */
using UnityEngine;

public class NetLoadMaskObj : MonoBehaviour
{
    public static NetLoadMaskObj Instance { get; private set; }
    void Awake()
    {
        Instance = this;
    }
    void OnDestroy()
    {
    }
}
