/*
 * Declares an empty MonoBehaviour, so it can be attached to GameObjects as a component.
 */
using UnityEngine;

public class DebugController : MonoBehaviour
{

}
