/*
 * Base view for one cell of a draggable puzzle shape. Its 2D trigger callbacks track which floor
 * block it overlaps and whether it sits in a dump zone. Each change is relayed to ancestors
 * through SendMessageUpwards, where the owning shape object reacts. SetData resets LinkIndex to -1
 * and IsDump to false, so it must run before triggers are read. The static Create loads a prefab
 * chosen by shape kind and binds the matching subclass. Of the IBVActionObj members, only
 * OnChangeAttribute does work; the rest are empty routines.
 */
using System;
using UnityEngine;
using System.Collections;
using Battle.Data;
using DG.Tweening;

namespace Battle.View
{
	/// <summary>
	/// Both components are forced onto the object because the trigger callbacks below depend on a
	/// collider and a rigidbody.
	/// </summary>
	[RequireComponent(typeof(Rigidbody2D))]
	[RequireComponent(typeof(BoxCollider2D))]
	public abstract class BVShapeBlockObj : MonoBehaviour, IBVActionObj
	{
		public BVController BController { get{ return BVController.Instance; } }
		public BattleDataV2 BData { get{ return BattleDataV2.Instance; } }
		
		public BVMapAttributeObj AttributeSquareObj { get; protected set; }
		public BVMapPlayerObj PlayerObj { get; protected set; }
		public BVMapPlayerInfoObj InfoObj { get; protected set; }
		/// <summary>
		/// Index of the floor block currently overlapped; -1 means none, and IsCanPut reads only
		/// this.
		/// </summary>
		public int LinkIndex { get; private set; }
		public BDShapeBlock ShapeBlock { get; private set; }
		/// <summary>
		/// True while the block overlaps a collider tagged "Dump".
		/// </summary>
		public bool IsDump { get; private set; }		
		
		public void SetData(BDShapeBlock shapeBlockData)
		{
			ShapeBlock = shapeBlockData;
			IsDump = false;
			LinkIndex = -1;			
		}
		
		protected void CreateAttributeSquare(BDMapAttributeObj data)
		{
			AttributeSquareObj = BVMapAttributeObj.Create(gameObject, data);
		}
		
		protected void CreatePlayer(BDMapPlayerObj data)
		{
			PlayerObj = BVMapPlayerObj.Create(gameObject, data);
			InfoObj = BVMapPlayerInfoObj.Create(gameObject, data);
		}
		
		/// <summary>
		/// A block counts as placeable only while linked to a floor; the owning shape requires this
		/// of every block.
		/// </summary>
		public virtual bool IsCanPut()
		{
			return LinkIndex != -1;
		}
		
		public virtual IEnumerator PutInMap(int index)
		{
			yield break;
		}
		
		public virtual void BindPredictObj()
		{
			
		}
		
		public virtual void BreakPredictObj()
		{
			
		}

		#region Message

		/// <summary>
		/// The latest floor entered overwrites LinkIndex, so with two overlapping floors the last
		/// one wins. IsDump is set before messaging so the receiver's shape-wide IsDump check
		/// already sees it.
		/// </summary>
		public void OnTriggerEnter2D(Collider2D collider)
		{
			if(collider.tag.Equals("Floor"))
			{
				BVMapBlockObj floorBlockObj = collider.GetComponent<BVMapBlockObj>();
				
				var index = floorBlockObj.Index;
				LinkIndex = index;
				
				SendMessageUpwards("OnSendEnterFloorMessage", new object[]{ this }, SendMessageOptions.DontRequireReceiver);
			}
			else
			if(collider.tag.Equals("Dump"))
			{
				IsDump = true;
				
				SendMessageUpwards("OnSendTriggerDumpMessage", new object[]{ collider.transform }, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		/// <summary>
		/// The exit message carries the floor index just left. LinkIndex is cleared only if it
		/// still points there, so entering 5, entering 6, then leaving 5 keeps LinkIndex at 6.
		/// </summary>
		public void OnTriggerExit2D(Collider2D collider)
		{
			if(collider.tag.Equals("Floor"))
			{
				BVMapBlockObj floorBlockObj = collider.GetComponent<BVMapBlockObj>();
				var index = floorBlockObj.Index;
				
				SendMessageUpwards("OnSendExitFloorMessage", new object[]{ index }, SendMessageOptions.DontRequireReceiver);
				
				if(LinkIndex == index)
				{
					LinkIndex = -1;
				}				
			}
			else
			if(collider.tag.Equals("Dump"))
			{
				IsDump = false;
				
				SendMessageUpwards("OnSendTriggerDumpMessage", new object[]{ collider.transform }, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		/// <summary>
		/// The parent holder's name stores its order as an integer string, written by
		/// BVShapeObj.SetData. The order is recomputed for the rotation, then written to both
		/// ExSetOrder and the name. The parent is tweened by minus the rotation angle while the
		/// shape turns by plus it, so the block's own orientation stays unchanged.
		/// </summary>
		public void OnReverseRotation(ShapeRotationType rotationType, float duration)
		{
			var order = Convert.ToInt32(transform.parent.gameObject.name);
			order = ShapeMethod.GetOrderAfterRotation(rotationType, order);
			transform.parent.ExSetOrder(order);
			transform.parent.gameObject.name = order.ToString();
			transform.parent.DOLocalRotate(new Vector3(0, 0, transform.parent.localEulerAngles.z - (int)rotationType), duration);
		}
		
		#endregion
		
		#region Static method

		/// <summary>
		/// The prefab path is built from the kind, e.g. Normal gives
		/// "Battle/Shape/Kind/BVNormalShapeBlockObj". The instance is added under parent and given
		/// the data cast to the matching subclass; any other kind throws NotSupportedException.
		/// </summary>
		public static BVShapeBlockObj Create(GameObject parent, BDShapeBlock shapeBlockData)
		{
			var path = string.Format("{0}/{1}/{2}/{3}", "Battle", "Shape", "Kind", string.Format("BV{0}ShapeBlockObj", shapeBlockData.ShapeKind.ToString()));
			GameObject resource = Resources.Load(path, typeof(GameObject)) as GameObject;
			
			switch(shapeBlockData.ShapeKind)
			{
				case ShapeKind.Normal:
					BVNormalShapeBlockObj normalShapeBlockObj = parent.ExAddChild(resource).GetComponent<BVNormalShapeBlockObj>();
					normalShapeBlockObj.SetData((BDNormalShapeBlock)shapeBlockData);
					return normalShapeBlockObj;			
				case ShapeKind.Position:
					BVPositionShapeBlockObj positionShapeBlockObj = parent.ExAddChild(resource).GetComponent<BVPositionShapeBlockObj>();
					positionShapeBlockObj.SetData((BDPositionShapeBlock)shapeBlockData);
					return positionShapeBlockObj;			
			}
			
			throw new NotSupportedException("未知的拼圖物件, 無法產生對應資源");
		}

		#endregion
		
		#region IBVActionObj implement
		
		public GameObject Obj { get{ return gameObject; } }
		public BattleTargetType ObjType { get{ return ShapeBlock.ObjType; } }
		public int ObjIndex { get{ return ShapeBlock.ObjIndex; } }

		public HipPointType GetHipPoint()
		{
			return HipPointType.Center;
		}
		
		public IEnumerator Attack(IBVActionObj target, int effectId, HipPointType hipPoint, PlayerAttribute attribute)
		{
			yield break;
		}
		
		public IEnumerator Support(IBVActionObj target)
		{
			yield break;
		}		
		
		public IEnumerator OnHurt(IBVActionObj target, int value, int effectId, HipPointType hipPoint = HipPointType.Center, bool isCritical = false, PlayerAttribute attribute = PlayerAttribute.Nil, RelationType relation = RelationType.Normal)
		{
			yield break;
		}
		
		public IEnumerator OnRestore(IBVActionObj target, int value)
		{
			yield break;
		}	
		
		public IEnumerator OnMiss(IBVActionObj target, HipPointType hipPoint = HipPointType.Center)
		{
			yield break;
		}
		
		public IEnumerator OnStrikeBack(IBVActionObj target, int value)
		{
			yield break;
		}
		
		public IEnumerator OnAddGas(IBVActionObj target, int value)
		{
			yield break;
		}

		public IEnumerator OnAddCD(IBVActionObj target, int value)
		{
			yield break;
		}
		
		/// <summary>
		/// Falls back to an EmptyRoutine, so callers get a non-null enumerator even when no
		/// attribute square was created.
		/// </summary>
		public IEnumerator OnChangeAttribute(IBVActionObj target, PlayerAttribute attribute)
		{
			if(AttributeSquareObj != null)
			{
				return AttributeSquareObj.ChangeAttribute(attribute);
			}
			
			return new EmptyRoutine();
		}

		public IEnumerator OnAddBuffer(IBVActionObj target, BDBaseBuffer buffer)
		{
			yield break;
		}
		
		public IEnumerator OnAddFloor(IBVActionObj target, BDMapFloorObj obj)
		{
			yield break;
		}

		public IEnumerator OnAddBuilding(IBVActionObj target, BDBuildingObj obj)
		{
			yield break;
		}
		
		public IEnumerator OnReset(IBVActionObj target)
		{
			yield break;
		}

		#endregion
	}
}
