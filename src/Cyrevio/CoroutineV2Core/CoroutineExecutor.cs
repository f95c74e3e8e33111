using System.Collections.Generic;
using UnityEngine;

namespace Cyrevio.CoroutineV2Core
{
	/// <summary>
	/// Singleton class to provide as a "coroutine proxy executor" for non-MonoBehavior instances.
	/// It also maintains the mapping between targeted objects, coroutine instances (Unity) and
	/// CoroutineV2 instances for querying state information and controlling the execution.
	/// </summary>
	class CoroutineExecutor: MonoBehaviour
	{
		/// <summary>
		/// _c2r and _r2c are inverse maps that must be kept in step. _c2o holds only coroutines
		/// started with a target. All three are static and shared through the one executor.
		/// </summary>
		static Dictionary<Coroutine, IEnumeratorV2> _c2r = new Dictionary<Coroutine, IEnumeratorV2>();
		static Dictionary<Coroutine, object       > _c2o = new Dictionary<Coroutine, object       >();
		static Dictionary<IEnumeratorV2, Coroutine> _r2c = new Dictionary<IEnumeratorV2, Coroutine>();

		static CoroutineExecutor _instance=null;
		internal static CoroutineExecutor instance
		{
			get
			{
				if (_instance==null)
				{
					var type=typeof(CoroutineExecutor);
					// Creating the GameObject with the component runs Awake before _instance is
					// set, so Awake does not destroy this first executor.
					var go=new GameObject(type.ToString(), type);

					// The executor is kept across scene loads and hidden from the hierarchy and
					// from saving, so one executor serves the whole game.
					DontDestroyOnLoad(go);
					go.hideFlags=HideFlags.HideAndDontSave;

					_instance=go.GetComponent<CoroutineExecutor>();
				}
				return _instance;
			}
		}
		//	Make sure that there's ONLY ONE instance to serve as coroutine executor or this won't work.
		void Awake()
		{
			if(_instance!=null) {
				Destroy(gameObject);
				return;
			}
		}

		/// <summary>
		/// The underlying implementation for StartCoroutineAdv extension method.
		/// </summary>
		/// <param name="target">optional parameter to specify the object to associate with the coroutine, null is applicable.</param>
		/// <param name="routine">the CoroutineV2 object to manage as well as the underying Coroutine to run</param>
		/// <returns>Coroutine object used by Unity</returns>
		internal Coroutine StartCoroutineAdv(object target, IEnumeratorV2 routine)
		{
			var c=StartCoroutine(routine);
			// Nothing is recorded when Unity returns no handle.
			if(c!=null) {
				// Dictionary.Add throws if the same routine is started again while it is still
				// registered.
				_c2r.Add(c, routine);	//	Starting the actual Coroutine, record mapping.
				_r2c.Add(routine, c);	//	Also, in the reserved way to control this Coroutine.

				if(target!=null) {		//	If there's a context target to bind with this Coroutine
					_c2o.Add(c, target);//	keep a record for control.
				}
			}
			return c;
		}

		/// <summary>
		/// The underlying implementation for StopCoroutineAdv extension method.
		/// </summary>
		/// <param name="routine">the (CoroutineV2) Coroutine to stop</param>
		/// <param name="force">if Unity coroutine should be kept (at the end routine) or killed</param>
		internal void StopCoroutineAdv(IEnumeratorV2 routine, bool force)
		{
			if(_r2c.ContainsKey(routine)) {
				var c=_r2c[routine];
				// Mappings are dropped first. With force false, the Unity coroutine runs on
				// untracked, so pausing and stopping by handle no longer reach it.
				_r2c.Remove(routine);
				_c2r.Remove(c);
				_c2o.Remove(c);
				if(force) {
					StopCoroutine(routine);
				}
			}

		}	// StopCoroutineAdv() for <IEnumeratorV2>

		/// <summary>
		/// The underlying implementation for controlling coroutine using its Unity format.
		/// </summary>
		/// <param name="coroutine">Unity-style coroutine</param>
		/// <param name="force">if the actual coroutine should be kept or killed</param>
		internal void StopCoroutineAdv(Coroutine coroutine, bool force)
		{
			// Stopping is delegated to the routine's own Stop, and handles that are not registered
			// are ignored.
			if(_c2r.ContainsKey(coroutine)) {
				var r=_c2r[coroutine];
				r.Stop(force);
			}
		}	//	coroutineAdv for <Unity>

		/// <summary>
		/// The underlying implementation for PauseCoroutineAdv extension method.
		/// </summary>
		/// <param name="coroutine">the (V2) Coroutine to control</param>
		/// <param name="pause">true to pause the coroutine</param>
		internal void PauseCoroutineAdv(Coroutine coroutine, bool pause)
		{
			if(_c2r.ContainsKey(coroutine)) {
				var r=_c2r[coroutine];
				r.pause=pause;
			}
		}


		/// <summary>
		/// The underlying implementation for StopCoroutinesAdv extension method.
		/// </summary>
		/// <param name="target">the context object target given that all the coroutines associated </param>
		/// <param name="force">passed on to each coroutine's Stop()</param>
		internal void StopCoroutinesAdv(object target, bool force)
		{
			if(target==null || _c2o.Count==0) {
				return;
			}
			var cs=new List<Coroutine>();
			// Keys are collected first because stopping removes entries from _c2o, which would
			// break this enumeration.
			foreach(var kv in _c2o) {
				// Owners match by reference equality, not by Equals.
				if(kv.Value==target) {
					cs.Add(kv.Key);
				}
			}
			var count=cs.Count;
			if(cs.Count==0) {
				return;
			} else {
				for(int i=0; i<count; ++i) {
					StopCoroutineAdv(cs[i], force);
				}
			}
		}

	}
}
