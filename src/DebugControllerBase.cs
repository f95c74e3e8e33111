/*
 * Declares an empty abstract MonoBehaviour base, which Unity cannot add as a component itself.
 */
using UnityEngine;

public abstract class DebugControllerBase : MonoBehaviour
{

}
