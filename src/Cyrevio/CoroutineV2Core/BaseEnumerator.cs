using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Cyrevio.CoroutineV2Core
{
	/// <summary>
	/// Base class for individual coroutines, or serial coroutines,
	/// serve as parent (subclass) for all Enumerator classes.
	/// </summary>
	public abstract class BaseEnumerator: IEnumerator, IEnumeratorV2
	{
		protected bool _paused=false;	// true to pause this coroutine while waiting for  MoveNext()
		protected bool _stopped=false;	// true to stop this coroutine while waiting for MoveNext()

		/// <summary>
		/// Only stopping marks the routine done. Subclasses that finish on their own must override
		/// this.
		/// </summary>
		public virtual bool isDone
		{
			get { return _stopped; }
		}

		public virtual bool pause		//on by default, set to true to ^pause^ execution
		{
			get { return _paused; }
			set { _paused = value;}
		}

		public virtual object Current
		{
			get { return null;}
		}

		/// <summary>
		/// Rewinding is not supported, so a finished routine cannot be replayed through Reset.
		/// </summary>
		public virtual void Reset()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// target binds the coroutine to an owner, so StopCoroutinesAdv can stop it together with
		/// all others of that owner. Null binds nothing.
		/// </summary>
		public virtual Coroutine Start(object target=null)
		{
			return CoroutineExecutor.instance.StartCoroutineAdv(target, this);
		}

		public abstract void Stop(bool force = true);

		/// <summary>
		/// Subclass will implement this method to apply new status to itself on a per-frame basis.
		/// </summary>
		/// <returns>true if there was an update in state, false otherwise</returns>
		public abstract bool MoveNext();

		/// <summary>
		/// Provide a shortcut to SerialEnumerator to run an additional job after this one.
		/// </summary>
		/// <param name="routine">the additional routine to run</param>
		/// <returns>a serial enumerator for fluency, or itself if routine is null</returns>
		public IEnumeratorV2 Then(IEnumerator routine)
		{
			// Each call wraps the whole chain so far as the first child of a new SerialEnumerator,
			// so nesting grows by one per call.
			if(routine==null) {
				return this;
			}
			//	Fluency	==		e0.Then(e1).Then(e2). ... .Then(en);
			//	Meaning	==		new Serial(new Serial(e0, e1), e2). ...
			return new SerialEnumerator(new IEnumerator[]{this, routine});
		}
		/// <summary>
		/// A variant of Then(IEnumerator) to defer the instantiation of routine until
		/// this (basevalue) routine has finished.
		/// </summary>
		/// <param name="routine">a Func object returning an IEnumerator </param>
		/// <returns>a serial enumerator for fluency, or itself if routine is null</returns>
		public IEnumeratorV2 Then(Func<IEnumerator> routine)
		{
			// The factory is stored rather than called, so the routine it returns can depend on
			// state left by earlier steps.
			if(routine==null) {
				return this;
			}
			//	Fluency	==		e0.ThenDeffer(()=>e1).ThenDeffer(()=>e2). ... .ThenDeffer(()=>en);
			//	Meaning	==		e0.Then(new fDeffer(()=>e1)).ThenDeffer(()=>(new fDeffer(()=>e2))). ....
			return new SerialEnumerator(new IEnumerator[]{this, new DefferCalcEnumerator(routine)});
		}

		/// <summary>
		/// Plug in an Action call within a SerialEnumerator to make sure this call won't happen before
		/// basevalue procedure, and following procedures won't be started before this call.
		/// </summary>
		/// <param name="action">the action (a delegate) to actually call</param>
		/// <param name="time">the optional pause time after action is called.</param>
		/// <returns>a serial enumerator for fluency, or itself if action is null</returns>
		public IEnumeratorV2 ThenAction(Action action, float time=0)
		{
			if(action==null) {
				return this;
			}
			//	Fluency	==		e0.ThenAction(a, t).Then(e1). ...
			//	Meaning	==		e0.Then( new Action(a, t) ).Then(e1). ...
			return new SerialEnumerator(new IEnumerator[]{this, new ActionEnumerator(action, time)});
		}

		/// <summary>
		/// Plug in a WaitTimeEnumerator within a SerialEnumerator to add a pause following basevalue procedure.
		/// </summary>
		/// <param name="time">dealy time in seconds to pause</param>
		/// <returns>a serial enumerator for fluency, or itself if time is not positive</returns>
		public IEnumeratorV2 ThenWaitTime(float time)
		{
			if(time<=0) {
				return this;
			}
			//	Fluency	==		e0.ThenWaitTime(t).Then(e1). ...
			//	Meaning	==		e0.Then( new WaitTime(t) ).Then(e1). ...
			return new SerialEnumerator(new IEnumerator[]{this, new WaitTimeEnumerator(time)});
		}

		/// <summary>
		/// Plug in a WaitFrameEnumerator within a SerialEnumerator to add a pause following basevalue procedure.
		/// </summary>
		/// <param name="frame">dealy frame count to pause</param>
		/// <returns>a serial enumerator for fluency, or itself if frame is not positive</returns>
		public IEnumeratorV2 ThenWaitFrame(int frame)
		{
			if(frame<=0) {
				return this;
			}
			//	Fluency	==		e0.ThenWaitFrame(n).Then(e1). ...
			//	Meaning	==		e0.Then( new WaitFrame(n) ).Then(e1). ...
			return new SerialEnumerator(new IEnumerator[]{this, new WaitFrameEnumerator(frame)});
		}

		/// <summary>
		/// A variant of Then() to add ParallelEnumerator with several subroutines to add concurrent jobs.
		/// </summary>
		/// <remark>
		///
		/// 	new Serial(r0).Then(rx, ry, rz) == 
		/// 		e0.Then(new Parallel(rx, ry, rz))
		///
		/// </remark>
		/// <param name="routines">an array of coroutines to run as a parallel</param>
		/// <returns>a serial enumerator for fluency, or itself if routines is null</returns>
		public IEnumeratorV2 ThenParallel(params IEnumerator[] routines)
		{
			// The cast selects the IList overload. Passing the array as it is would bind back to
			// this params method and recurse forever.
			return ThenParallel((IList<IEnumerator>)routines);
		}

		/// <summary>
		/// A variant of Then() to add ParallelEnumerator with several subroutines to add concurrent jobs.
		/// </summary>
		/// <param name="routines">an IList of coroutines to run as a parallel</param>
		/// <returns>a serial enumerator for fluency, or itself if routines is null</returns>
		public IEnumeratorV2 ThenParallel(IList<IEnumerator> routines)
		{
			if(routines==null) {
				return this;
			}
			// A single routine is chained directly, without a ParallelEnumerator wrapper. A single
			// null element adds nothing, while an empty list still adds a parallel step with no
			// routines.
			if(routines.Count==1) {
				return Then(routines[0]);
			}
			return new SerialEnumerator(new IEnumerator[]{this, new ParallelEnumerator(routines)});
		}

		/// <summary>
		/// Another variant of Then() to add ParallelEnumerator with deffered subroutines to add concurrent jobs.
		/// </summary>
		/// <param name="routines">an array of deffered coroutines to run as a parallel</param>
		/// <returns>a serial enumerator for fluency, or itself if routines is null</returns>
		public IEnumeratorV2 ThenParallel(params Func<IEnumerator>[] routines)
		{
			// The cast routes to the IList overload instead of recursing here.
			return ThenParallel((IList<Func<IEnumerator>>)routines);
		}
		/// <summary>
		/// Another variant of Then() to add ParallelEnumerator with deffered subroutines to add concurrent jobs.
		/// </summary>
		/// <param name="routines">an IList of deffered coroutines to run as a parallel</param>
		/// <returns>a serial enumerator for fluency, or itself if routines is null</returns>
		public IEnumeratorV2 ThenParallel(IList<Func<IEnumerator>> routines)
		{
			if(routines==null) {
				return this;
			}

			// Each factory is wrapped on its own, so each is deferred in the same way as in
			// Then(Func).
			var rs=(from r in routines select (new DefferCalcEnumerator(r) as IEnumerator)).ToList();
			// A single factory goes through Then(IEnumerator), which adds no parallel layer.
			if(rs.Count==1) {
				return Then(rs[0]);
			}
			return new SerialEnumerator(new IEnumerator[]{this, new ParallelEnumerator(rs)});
		}

		/// <summary>
		/// A variant of Then() to add SerialEnumerator with several subroutines to add more procedures without wrapping as a subroutine.
		/// </summary>
		/// <remark>
		///
		/// 	new Serial(r0).Then(rx, ry, rz) == 
		/// 		e0.Then(new Serial(rx, ry, rz))
		///
		/// </remark>
		/// <param name="routines">an array of coroutines to run as a serial</param>
		/// <returns>a serial enumerator for fluency, or itself if routines is null</returns>
		public IEnumeratorV2 ThenSerial(params IEnumerator[] routines)
		{
			// As with ThenParallel, the cast avoids binding back to this params overload.
			return ThenSerial((IList<IEnumerator>)routines);
		}

		/// <summary>
		/// A variant of Then() to add SerialEnumerator with several subroutines to add more procedures without wrapping as a subroutine.
		/// </summary>
		/// <param name="routines">an IList of coroutines to run as a serial</param>
		/// <returns>a serial enumerator for fluency, or itself if routines is null</returns>
		public IEnumeratorV2 ThenSerial(IList<IEnumerator> routines)
		{
			if(routines==null) {
				return this;
			}
			// A single routine is chained directly. An empty list still adds a SerialEnumerator
			// step with no routines.
			if(routines.Count==1) {
				return Then(routines[0]);
			}
			return new SerialEnumerator(new IEnumerator[]{this, new SerialEnumerator(routines)});
		}

		public IEnumeratorV2 ThenSerial(params Func<IEnumerator>[] routines)
		{
			// The cast routes to the IList overload instead of recursing here.
			return ThenSerial((IList<Func<IEnumerator>>)routines);
		}

		public IEnumeratorV2 ThenSerial(IList<Func<IEnumerator>> routines)
		{
			if(routines==null) {
				return this;
			}

			// Factories are wrapped one by one, as in Then(Func), so each is deferred on its own.
			var rs=(from r in routines select (new DefferCalcEnumerator(r) as IEnumerator)).ToList();
			if(rs.Count==1) {
				return Then(rs[0]);
			}
			return new SerialEnumerator(new IEnumerator[]{this, new SerialEnumerator(rs)});
		}
	}
}
