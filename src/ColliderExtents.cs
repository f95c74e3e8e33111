/*
 * Computes world-space axis-aligned extents from collider bounds: one box covering a whole object
 * hierarchy, and lowest or highest corner marks over a set of transforms, grown outward from a
 * reference point the caller gives. All collider reads go through GetColliderBounds.
 */
using UnityEngine;

public class ColliderExtents : BasicExtents {

	public static Bounds GetHierarchyBounds(GameObject activeGO){
		Bounds hierarchyBounds;
		Collider[] colliders = activeGO.GetComponentsInChildren<Collider>();
		// Seeding from a real collider keeps the root's pivot out of the box; the zero-size box at
		// the root position is used only when there are no colliders at all.
		if(activeGO.GetComponent<Collider>()){
			hierarchyBounds = GetColliderBounds(activeGO.GetComponent<Collider>());
		}else if(colliders.Length>0){
			hierarchyBounds = GetColliderBounds (colliders[0]);
		}else{
			hierarchyBounds = new Bounds(activeGO.transform.position,Vector3.zero);
		}
		
		// GetComponentsInChildren includes the root itself, so the root's collider is encapsulated
		// again, which changes nothing.
		foreach(Collider col in colliders){
			hierarchyBounds.Encapsulate(GetColliderBounds(col));
		}
		return hierarchyBounds;
	}
	
	/// <summary>
	/// Each transform contributes its position minus its collider's extents, or its bare position
	/// if it has no collider. Example: reference (0,0,0) and one transform at (2,-1,0) with extents
	/// (1,1,1) give (0,-2,-1).
	/// </summary>
	public static Vector3 GetMinMarkPosition(Vector3 referencePosition, Transform[] transformList){
		Vector3 minMark = referencePosition;
		
		foreach(Transform t in transformList){
			Bounds currentBounds = new Bounds(t.position,Vector3.zero);
			if(t.GetComponent<Collider>()){
				currentBounds = GetColliderBounds(t.GetComponent<Collider>());
			}
			
			if(t.position.x - currentBounds.extents.x < minMark.x){
				minMark.x = t.position.x - currentBounds.extents.x;
			}
			if(t.position.y - currentBounds.extents.y < minMark.y){
				minMark.y = t.position.y - currentBounds.extents.y;
			}
			if(t.position.z - currentBounds.extents.z < minMark.z){
				minMark.z = t.position.z - currentBounds.extents.z;
			}
		}
		return minMark;
	}
	
	/// <summary>
	/// Mirrors the minimum: position plus extents, kept on each axis only where it exceeds the
	/// mark.
	/// </summary>
	public static Vector3 GetMaxMarkPosition(Vector3 referencePosition, Transform[] transformList){
		Vector3 maxMark = referencePosition;
		
		foreach(Transform t in transformList){
			Bounds currentBounds = new Bounds(t.position,Vector3.zero);
			if(t.GetComponent<Collider>()){
				currentBounds = GetColliderBounds(t.GetComponent<Collider>());
			}
			
			if(t.position.x + currentBounds.extents.x > maxMark.x){
				maxMark.x = t.position.x + currentBounds.extents.x;
			}
			if(t.position.y + currentBounds.extents.y > maxMark.y){
				maxMark.y = t.position.y + currentBounds.extents.y;
			}
			if(t.position.z + currentBounds.extents.z > maxMark.z){
				maxMark.z = t.position.z + currentBounds.extents.z;
			}
		}
		return maxMark;
	}
	
	static Bounds GetColliderBounds(Collider myCollider){
		var bounds = myCollider.bounds;
		return bounds;
	}
}
