/*
 * Drag-and-drop controller for one puzzle shape laid out on a 3x3 grid of block views. SetData
 * makes one holder per grid slot and a block view only where the data has a block. Blocks report
 * floor and dump overlaps back here by SendMessage; this object then updates map prompts, opens or
 * cancels a placement preview, and forwards put-down, dump, drag and long-press events to its
 * ancestors. Pointer input separates a tap (rotate 90), a long press (open dump) and a drag
 * (follow the pointer, full size above a height threshold). The flags _isDrag,
 * _isTriggerPointerDown, _isTriggerLongPress and _isRotationIng coordinate these handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Battle.Data;
using Common.Audio;
using DG.Tweening;
using UniLinq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Battle.View
{	
	public class BVShapeObj : MonoBehaviour, IEventSystemHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{	
		/// <summary>
		/// Keyed by grid slot 0..8, holding only slots that have block data.
		/// </summary>
		private Dictionary<int, BVShapeBlockObj> _shapeBlockObjs;
		
		/// <summary>
		/// Long-press threshold in seconds; _timerCount below counts 0.1 s ticks toward it.
		/// </summary>
		private float _longPressTime;
		private float _timerCount;
		private bool _isTriggerPointerDown;
		private bool _isTriggerLongPress;
		private bool _isDrag;
		private bool _isRotationIng;

		private bool _isEnterReadyZone;
		private bool _isEnterMapZone;
		
		/// <summary>
		/// Whether the map preview is open, so opening and cancelling each reach MapManager once.
		/// </summary>
		private bool _isShowPredict;

		#region Property

		public BVController BController { get{ return BVController.Instance; } }
		public BDBaseShape ShapeData { get; private set; }
		public BattleBoxType BoxType { get{ return ShapeData.BoxType; } }
		public int BoxIndex { get{ return ShapeData.Index; } }
		
		/// <summary>
		/// True if any block overlaps a dump zone.
		/// </summary>
		public bool IsDump
		{
			get
			{
				foreach(var data in _shapeBlockObjs)
				{
					if(data.Value.IsDump)
					{
						return true;
					}
				}
				
				return false;
			}
		}
		
		#endregion
		
		#region Mono
		
		private void Awake()
		{		
			_shapeBlockObjs = new Dictionary<int, BVShapeBlockObj>();
			
			_longPressTime = 0.5f;
			_timerCount = 0;
			_isTriggerPointerDown = false;		
			_isTriggerLongPress = false;
			_isDrag = false;
			_isRotationIng = false;

			_isEnterReadyZone = false;			
			_isEnterMapZone = false;
		}
		
		#endregion
		
		#region Function
		
		/// <summary>
		/// The settings offset for ShapeId shifts the whole grid by half a cell. Each slot's holder
		/// gets its grid position and order i. Only holders with block data are renamed to the slot
		/// number, which OnReverseRotation later parses back; empty holders keep the name "obj".
		/// </summary>
		public void SetData(BDBaseShape shapeData)
		{
			ShapeData = shapeData;

			//Offset check
			var pos = GetBlockPoinOffset((DirectionType)Common.Settings.PBSettingsV3.Shape[ShapeData.ShapeId].Offset);
			
			for(int i = 0; i < BattleConfig.SHAPE_UNIT_NUM; i++)
			{
				var childObj = new GameObject("obj", typeof(RectTransform));
				childObj.transform.SetParent(transform, false);
				childObj.transform.localPosition = GetBlockPointPos(i) + pos;
				childObj.transform.localScale = Vector3.one;
				childObj.transform.ExSetOrder(i);
				
				var shapeBlockData = shapeData.GetShapeBlock(i);
				if(shapeBlockData != null)
				{
					childObj.transform.name = i.ToString();
					_shapeBlockObjs.Add(i, BVShapeBlockObj.Create(childObj, shapeBlockData));
				}
			}
					
			InitialPosition();			
		}
		
		/// <summary>
		/// Returns to the origin at 0.7 scale and clears both zone flags, so the next drag
		/// re-triggers the zone entry.
		/// </summary>
		public void InitialPosition()
		{
			transform.localPosition = Vector3.zero;
			transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			
			_isEnterReadyZone = false;
			_isEnterMapZone = false;
		}
		
		public BVShapeBlockObj GetBlockObj(int blockIndex)
		{
			if(_shapeBlockObjs.ContainsKey(blockIndex))
			{
				return _shapeBlockObjs[blockIndex];
			}
			
			return null;
		}
		
		public List<BVShapeBlockObj> GetAllBlockObjs()
		{
			return _shapeBlockObjs.Select(data => data.Value).ToList();
		}
		
		/// <summary>
		/// Requires every block to be linked to a floor; returns true when the shape has no blocks.
		/// </summary>
		public bool IsCanPut()
		{
			foreach(var data in _shapeBlockObjs)
			{
				if(!data.Value.IsCanPut())
				{
					return false;
				}
			}
			
			return true;
		}
		
		#region Message & Event
		
		/// <summary>
		/// Existing coroutines for this object are stopped before DelayOpenPredict starts. Only the
		/// most recent floor entry can open the preview after its delay.
		/// </summary>
		public void OnSendEnterFloorMessage(object[] param)
		{
			PBAudio.PlayDelay(AudioID.Puzzle_Move);
			
			var shapeBlockObj = (BVShapeBlockObj)param[0];
			
			BController.MapManager.ShowSelectPrompt(shapeBlockObj.LinkIndex, shapeBlockObj.IsCanPut());
			
			CoroutineV2.StopCoroutinesBy(this, true);
			CoroutineV2.Single(DelayOpenPredict()).Start(this);
		}
		
		/// <summary>
		/// Hides the prompt at the floor left and closes any open preview as not put down.
		/// </summary>
		public void OnSendExitFloorMessage(object[] param)
		{
			var index = (int)param[0];
			
			BController.MapManager.HideSelectPrompt(index);
			
			CancelPredict(false);
		}

		#region Predict
		
		/// <summary>
		/// After 0.5 s, opens the preview only if it isn't already shown and every block is linked
		/// to a floor.
		/// </summary>
		public IEnumerator DelayOpenPredict()
		{
			yield return new WaitForSeconds(0.5f);
			
			if(!_isShowPredict)
			{
				if(IsCanPut())
				{
					_isShowPredict = true;
					BController.MapManager.OpenPredict(GetAllBlockObjs());
				}
			}
		}
		
		/// <summary>
		/// isPutDown is passed inverted to MapManager.CancelPredict.
		/// </summary>
		public void CancelPredict(bool isPutDown)
		{
			if(_isShowPredict)
			{
				_isShowPredict = false;
				BController.MapManager.CancelPredict(GetAllBlockObjs(), !isPutDown);
			}
		}
		
		#endregion
		
		#region Dump
		
		/// <summary>
		/// Runs on both entering and leaving a dump. The "Mask" child follows the shape-wide
		/// IsDump, so it stays on while any block is still inside.
		/// </summary>
		public void OnSendTriggerDumpMessage(object[] param)
		{
			var target = (Transform)param[0];
			target.FindChild("Mask").gameObject.SetActive(IsDump);
		}
		
		#endregion
		
		/// <summary>
		/// A dumped shape skips CancelPredict and asks ancestors to dump it. Otherwise the preview
		/// is closed as put down before the put-down message.
		/// </summary>
		public void OnPutDownShape()
		{
			if(IsDump)
			{
				SendMessageUpwards("OnSendDumpShapeMessage", new object[]{ this }, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				CancelPredict(true);
				
				SendMessageUpwards("OnSendPutDownShapeMessage", new object[]{ this }, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		/// <summary>
		/// Follows Input.mousePosition rather than eventData. Within ±50 local units on both axes,
		/// an unstarted drag snaps back, e.g. (20,-10) resets. Past that, the drag starts once.
		/// Local y above 100 lifts the shape 100 world units and enters the map zone, e.g. (0,120);
		/// otherwise it enters the ready zone, e.g. (60,30).
		/// </summary>
		public void OnDrag(PointerEventData eventData)
		{
			if(!_isRotationIng)
			{
				var screenPos = Input.mousePosition;
				var worldPos = Camera.main.ScreenToWorldPoint(screenPos);
				transform.position = worldPos;
				
				if(transform.localPosition.x > 50 || transform.localPosition.y > 50 || transform.localPosition.x < -50 || transform.localPosition.y < -50)
				{
					if(!_isDrag)
					{
						OnStartDrag();
					}
					
					if(transform.localPosition.y > 100)
					{
						transform.position = new Vector3(worldPos.x, worldPos.y + 100, 0);
						if(!_isEnterMapZone)
						{
							OnEnterMapZone();
						}
					}
					else
					{
						if(!_isEnterReadyZone)
						{
							OnEnterReadyZone();
						}
					}
				}
				else
				{
					if(!_isDrag) InitialPosition();
				}
			}
		}
		
		public void OnStartDrag()
		{
			_isDrag = true;
			SendMessageUpwards("OnSendStartDragShapeMessage", new object[]{ this }, SendMessageOptions.DontRequireReceiver);
		}

		#region
		
		/// <summary>
		/// Ready and map zone flags are kept mutually exclusive, so each zone's setup runs once per
		/// change of zone.
		/// </summary>
		public void OnEnterReadyZone()
		{
			transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			SetAlphaMode(false);
			_isEnterReadyZone = true;
			_isEnterMapZone = false;
		}
		
		/// <summary>
		/// The map zone shows the shape at full scale, versus 0.7 in the ready zone.
		/// </summary>
		public void OnEnterMapZone()
		{
			transform.localScale = Vector3.one;
			SetAlphaMode(true);
			_isEnterReadyZone = false;
			_isEnterMapZone = true;
		}
		
		#endregion
		
		/// <summary>
		/// A tap rotates only when the controller allows it and no long press or drag happened.
		/// _isDrag is cleared so a finished drag doesn't block the next tap.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData)
		{
			if(BController.IsShapeCanRotation)
			{
				if(!_isTriggerLongPress && !_isDrag)
				{
					RotationShape();
				}
				
				_isDrag = false;
			}
		}
		
		/// <summary>
		/// The guard keeps a second press from restarting the timer while one is active.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData)
		{
			if(!_isTriggerPointerDown)
			{
				_isTriggerPointerDown = true;
				_isTriggerLongPress = false;
				_isDrag = false;
				
				_timerCount = 0f;
				
				CoroutineV2.StartCoroutine(Timer());
			}
		}
		
		/// <summary>
		/// Release always attempts a put-down; if a long press fired, ancestors are told to close
		/// the dump for BoxIndex.
		/// </summary>
		public void OnPointerUp(PointerEventData eventData)
		{			
			OnPutDownShape();
			
			_isTriggerPointerDown = false;
			
			if(_isTriggerLongPress)
			{
				SendMessageUpwards("OnSendCloseDumpMessage", new object[]{ BoxIndex }, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		/// <summary>
		/// Ticks every 0.1 s and stops on release or drag. With a 0.5 s threshold, the open-dump
		/// message goes out after about five ticks. Clearing _isTriggerPointerDown then makes the
		/// next tick exit, so it fires once.
		/// </summary>
		private IEnumerator Timer()
		{
			while(true)
			{
				yield return new WaitForSeconds(0.1f);

				if(!_isTriggerPointerDown || _isDrag)
				{
					yield break;
				}

				_timerCount++;
				
				if(_timerCount * 0.1f >= _longPressTime)
				{
					SendMessageUpwards("OnSendOpenDumpMessage", new object[]{ BoxIndex }, SendMessageOptions.DontRequireReceiver);
					
					_isTriggerPointerDown = false;
					_isTriggerLongPress = true;
				}				
			}
		}
		
		#endregion
		
		#region Rotation

		/// <summary>
		/// Ignored while a rotation is still running.
		/// </summary>
		public void RotationShape()
		{
			if(!_isRotationIng)
			{
				CoroutineV2.StartCoroutine(OnRotation(ShapeRotationType.R90));
			}
		}
		
		/// <summary>
		/// The shape turns by the rotation angle over 0.3 s while each block counter-rotates.
		/// Dragging and further rotation are blocked until the duration elapses.
		/// </summary>
		private IEnumerator OnRotation(ShapeRotationType rotationType)
		{
			PBAudio.Play(AudioID.Puzzle_Rotat);
			
			_isRotationIng = true;
			
			float duration = 0.3f;
			transform.DOLocalRotate(new Vector3(0, 0, transform.localEulerAngles.z + (int)rotationType), duration);
			foreach(var data in _shapeBlockObjs)
			{
				data.Value.OnReverseRotation(rotationType, duration);
			}
			
			yield return new WaitForSeconds(duration);
			
			_isRotationIng = false;
		}
		
		#endregion
	 
		#endregion

		#region Tool method

		public void SetAlphaMode(bool isActive)
		{
			
		}
		
		#endregion
		
		#region 退場動畫用

		/// <summary>
		/// Maps each block's slot to its linked floor index, -1 if unplaced.
		/// </summary>
		public Json GetPutIndexs()
		{
			var json = new Json();
			
			foreach(var data in _shapeBlockObjs)
			{
				json[data.Key] = data.Value.LinkIndex;
			}
			
			return json;
		}

		#endregion
		
		#region Static method

		/// <summary>
		/// The 312x312 root carries a clear Image so the UI event system delivers pointer events
		/// across the whole area.
		/// </summary>
		public static BVShapeObj Create(GameObject parent, BDBaseShape shapeData)
		{
			var go = new GameObject("BVShapeObj", typeof(RectTransform), typeof(Image), typeof(BVShapeObj));
			go.GetComponent<RectTransform>().sizeDelta = new Vector2(312, 312);
			go.GetComponent<Image>().color = Color.clear;
			go.transform.SetParent(parent.transform, false);
			
			var shapeObj = go.GetComponent<BVShapeObj>();
			shapeObj.SetData(shapeData);
			
			return shapeObj;
		}

		/// <summary>
		/// Slots are row-major from the top left and centred on slot 4, e.g. slot 2 gives (w, h)
		/// and slot 6 gives (-w, -h).
		/// </summary>
		private Vector3 GetBlockPointPos(int blockIndex)
		{
			int w = BattleConfig.UNIT_WIDTH;
			int h = BattleConfig.UNIT_HEIGHT;
			
			switch(blockIndex)
			{
				case 0:
					return new Vector3(-w, h, 0);
				case 1:
					return new Vector3(0, h, 0);
				case 2:
					return new Vector3(w, h, 0);
				case 3:
					return new Vector3(-w, 0, 0);
				case 4:
					return new Vector3(0, 0, 0);
				case 5:
					return new Vector3(w, 0, 0);
				case 6:
					return new Vector3(-w, -h, 0);
				case 7:
					return new Vector3(0, -h, 0);
				case 8:
					return new Vector3(w, -h, 0);
				default:
					throw new NotSupportedException("未知的3X3格子Index:" + blockIndex);
			}
		}
		
		/// <summary>
		/// Shifts by half a cell using integer division, e.g. Right gives (UNIT_WIDTH/2, 0).
		/// </summary>
		private Vector3 GetBlockPoinOffset(DirectionType offset)
		{
			int w = BattleConfig.UNIT_WIDTH / 2;
			int h = BattleConfig.UNIT_HEIGHT / 2;
			
			switch(offset)
			{
				case DirectionType.Center:
					return Vector3.zero;
				case DirectionType.Up:
					return new Vector3(0, h, 0);
				case DirectionType.Down:
					return new Vector3(0, -h, 0);
				case DirectionType.Left:
					return new Vector3(-w, 0, 0);
				case DirectionType.Right:
					return new Vector3(w, 0, 0);
				case DirectionType.LeftUp:
					return new Vector3(-w, h, 0);
				case DirectionType.LeftDown:
					return new Vector3(-w, -h, 0);
				case DirectionType.RightUp:
					return new Vector3(w, h, 0);
				case DirectionType.RightDown:
					return new Vector3(w, -h, 0);
				default:
					throw new NotSupportedException("未知的Offset");
			}
		}
		
		#endregion

	}
}
