/*
 * Builds the same hierarchy box and corner marks as the collider version, but from renderer
 * bounds, so the result follows the rendered geometry. A transform without a Renderer counts as a
 * single point at its position.
 */
using UnityEngine;

public class RendererExtents : BasicExtents {

	public static Bounds GetHierarchyBounds(GameObject activeGO){
		Bounds hierarchyBounds;
		Renderer[] renderers = activeGO.GetComponentsInChildren<Renderer>();
		// Seeding from an existing renderer keeps the root's pivot out of the box unless nothing
		// in the hierarchy renders.
		if(activeGO.GetComponent<Renderer>()){
			hierarchyBounds = activeGO.GetComponent<Renderer>().bounds;	
		}else if(renderers.Length>0){
			hierarchyBounds = renderers[0].bounds;
		}else{
			hierarchyBounds = new Bounds(activeGO.transform.position,Vector3.zero);
		}
		
		foreach(Renderer col in renderers){
			hierarchyBounds.Encapsulate(col.bounds);
		}
		return hierarchyBounds;
	}
	
	/// <summary>
	/// A mark only moves outward, axis by axis, so an empty list returns the reference unchanged.
	/// </summary>
	public static Vector3 GetMinMarkPosition(Vector3 referencePosition, Transform[] transformList){
		Vector3 minMark = referencePosition;
		
		foreach(Transform t in transformList){
			Bounds currentBounds = new Bounds(t.position,Vector3.zero);
			if(t.GetComponent<Renderer>()){
				currentBounds = t.GetComponent<Renderer>().bounds;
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
	
	public static Vector3 GetMaxMarkPosition(Vector3 referencePosition, Transform[] transformList){
		Vector3 maxMark = referencePosition;
		
		foreach(Transform t in transformList){
			Bounds currentBounds = new Bounds(t.position,Vector3.zero);
			if(t.GetComponent<Renderer>()){
				currentBounds = t.GetComponent<Renderer>().bounds;
			}
			
			// Example: reference (0,0,0) and a transform at (-3,1,2) with extents (1,1,1) give a
			// maximum of (0,2,3).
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
}
