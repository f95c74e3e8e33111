/*
 * Forwards Unity's application pause and resume notifications to two static events. Init forces
 * creation of a hidden, scene-persistent MonoBehaviour, and its OnApplicationPause raises
 * OnAppPause when paused is true and OnAppRestore when it is false. Adding and removing handlers
 * is synchronized. Init must run before the first pause for the events to fire at all.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;

public class ApplicationEx
{
    public static event Action OnAppPause
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { _onAppPause += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { _onAppPause -= value; }
    }
    private static Action _onAppPause;

    public static event Action OnAppRestore
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add { _onAppRestore += value; }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove { _onAppRestore -= value; }
    }
    private static Action _onAppRestore;

    public static void Init()
    {
        // Reading Instance is what creates the hidden executor; the local variable is never used.
        ApplicationExecutor executor = ApplicationExecutor.Instance;
    }

    class ApplicationExecutor : MonoBehaviour
    {
        private static ApplicationExecutor _instance;

        public static ApplicationExecutor Instance
        {
            get
	        {
				if (_instance == null)
				{
					var type = typeof(ApplicationExecutor);
					// The GameObject is created with the component already attached, so
					// GetComponent below finds it.
					var obj = new GameObject(type.ToString(), type);
					DontDestroyOnLoad(obj);
					obj.hideFlags = HideFlags.HideAndDontSave;
					_instance = obj.GetComponent<ApplicationExecutor>();
				}
				return _instance;
	        }
        }

        void Awake()
	    {
			// Awake runs while the GameObject is being constructed, before _instance is assigned,
			// so the executor made by Instance survives this check. Any later copy destroys
			// itself.
			if (_instance != null)
			{
				Destroy(gameObject);
				return;
			}
		}

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                if (_onAppPause != null)
                    _onAppPause.Invoke();
            }
            else
            {
                if (_onAppRestore != null)
                    _onAppRestore.Invoke();
            }
        }
    }
}
