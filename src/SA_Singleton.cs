using UnityEngine;


/// <summary>
/// SA singleton class is ment to easyly create unity component as singleton instance.
/// You can also check if instance was destroyed by accesing IsDestroyed property
/// </summary>
public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour {



	private static T _instance;


	private static bool applicationIsQuitting = false;


	[System.ObsoleteAttribute("instance is deprectaed, plase use Instance instaed")]
	public static T instance {
		get {
			return  Instance;
		}
	}


	public static T Instance {
		get {
			// Returns null after quit, or after any instance is destroyed, so teardown never
			// spawns a new object.
			if(applicationIsQuitting) {
                return null;
            }
				
			if (_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
				
				if (_instance == null) {
					// No instance in the scene, so a new GameObject named after the type is
					// created to hold one.
					_instance = new GameObject().AddComponent<T>();
					_instance.gameObject.name = _instance.GetType().Name;
				}
			}
			
			return _instance;
		}
	}
	
	
	
	public static bool HasInstance {
		get {
			return !IsDestroyed;
		}
	}
	
	
	public static bool IsDestroyed  {
		get  {
			if(_instance == null) {
				return true;
			} else {
				return false;
			}
		}
	}
	
	
	protected virtual void OnDestroy() {
		_instance = null;
		// The quitting flag is set here too, so Instance stays null from then on.
		applicationIsQuitting = true;
	}
	
	
	protected virtual void OnApplicationQuit() {
		_instance = null;
		applicationIsQuitting = true;
	}
	
	
}
