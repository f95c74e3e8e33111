/*
 * Runs a one-step carousel: Start splits item into shown items (all but the last) and one spare.
 * OnNext starts Next, which slides every shown item 350 left, shrinks the third, enlarges the
 * fourth and brings the spare from x 1050 to 700, all in parallel. It then rotates the arrays, and
 * _canChange blocks overlapping runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Cyrevio.Timer.Core;

public class ChangePageRectDemo : MonoBehaviour
{
	public Transform[] item;
	private Transform[] _currentObjs;
	private Transform _readyObj;
	private bool _canChange;
	public float duration = 2.3f;

	void Start()
	{
		DOTween.Init(true, true, LogBehaviour.Verbose).SetCapacity(200, 10);
		// Next reads indexes 2 and 3 of this array, so item needs at least five entries.
		_currentObjs = new Transform[item.Length - 1];
		for (int i = 0; i < _currentObjs.Length; i++)
		{
			_currentObjs[i] = item[i];
		}
		_readyObj = item[item.Length - 1];
		_currentObjs[2].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
		_canChange = true;
	}

	public void OnNext()
	{
		if (!_canChange)
			return;
		// This flag is set back to true only at the end of Next, so clicks during a run are
		// ignored.
		_canChange = false;
		CoroutineV2.StartCoroutine(Next());
	}
	
	public IEnumerator Next()
	{
		IList<IEnumerator> workers = new List<IEnumerator>();
		for (int i = 0; i < _currentObjs.Length; i++)
		{
			var transform = _currentObjs[i];
			var oldPos = transform.localPosition;
			// The two-argument Vector3 sets y and z to 0, so the item also lands on y 0.
			var targetPos = new Vector3(oldPos.x - 350, 0);
			workers.Add(MoveTween(_currentObjs[i], oldPos, targetPos));   
		}

		workers.Add(ScaleTween(_currentObjs[2], new Vector3(1.2f, 1.2f, 1.2f), Vector3.one));
		workers.Add(ScaleTween(_currentObjs[3], Vector3.one, new Vector3(1.2f, 1.2f, 1.2f)));
		
		workers.Add(MoveTween(_readyObj, new Vector3(1050, 0, 0),new Vector3(700, 0, 0)));

		IEnumerator[] action = new IEnumerator[workers.Count];

		for (int i = 0; i < action.Length; i++)
		{
			action[i] = workers[i];
		}

		DebugEx.LogWarning("start");

		yield return CoroutineV2.Parallel(action).Start();

		DebugEx.LogWarning("Completion");
		// The arrays rotate by one: with shown A,B,C,D and spare E, shown becomes B,C,D,E and the
		// spare becomes A.
		var tempObj = _readyObj;
		_readyObj = _currentObjs[0];

		for (int i = 1; i < _currentObjs.Length; i++)
		{
			_currentObjs[i-1] = _currentObjs[i];
		}
		_currentObjs[_currentObjs.Length - 1] = tempObj;
		
		_canChange = true;
	}

	public void OnLast()
	{
		if (!_canChange)
			return;
	}

	public IEnumerator MoveTween(Transform target, Vector3 oldPos,Vector3 targetPos)
	{
		target.localPosition = oldPos;
		yield return target.DOLocalMove(targetPos, duration).WaitForCompletion();
	}
	
	public IEnumerator ScaleTween(Transform target, Vector3 oldScale,Vector3 targetScale)
	{
		target.localScale = oldScale;
		yield return target.DOScale(targetScale, duration).WaitForCompletion();
	}
}
