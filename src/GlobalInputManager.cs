/*
 * Exposes static events for the left mouse button going down and up, given as world points, and
 * for the Escape key. Initialize must be called to create a hidden object that survives scene
 * loads and polls input every frame. Without that call, none of the events ever fire.
 */
using Engine.AudioV2;
using UnityEngine;
using System;

public class GlobalInputManager {
    public static event Action<Vector3> OnWorldMouseDown;

    public static event Action<Vector3> OnWorldMouseUp;

    public static event Action OnEscPressed;

    public static void Initialize() {
        var type = typeof(GlobalInputManagerExecutor);
        var go = new GameObject(type.Name, type);
        go.hideFlags = HideFlags.HideAndDontSave;
        GameObject.DontDestroyOnLoad(go);
    }

    // Executor
    private class GlobalInputManagerExecutor : MonoBehaviour {

        private void Update() {
            if (!Application.isPlaying) {
                return;
            }

            // The screen-to-world conversion runs only when someone is subscribed.
            if (Input.GetMouseButtonDown(0) && OnWorldMouseDown != null) {
                Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // Depth is flattened to 0, so listeners get points on the z = 0 plane.
                p.z = 0;
                OnWorldMouseDown(p);
            }

            if (Input.GetMouseButtonUp(0) && OnWorldMouseUp != null) {
                Vector3 p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                p.z = 0;
                OnWorldMouseUp(p);
            }

            if (Input.GetKeyDown(KeyCode.Escape) && OnEscPressed != null) {
                OnEscPressed();
            }
        }
    }
}
