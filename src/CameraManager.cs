/*
 * Static helpers that turn each given transform to face a camera, or move it onto the camera's
 * central view ray.
 */
using UnityEngine;

public class CameraManager{
 	/*orient to camera*/
 	public static void OrientToCamera(Transform[] transformList, Camera camera){
 		foreach(Transform t in transformList){
			t.LookAt(camera.transform.position);
		}
	}

	/*center in screen*/
	public static void CenterInScreen(Transform[] transformList, Camera camera){
		Ray r = camera.ScreenPointToRay(new Vector3(camera.pixelWidth/2, camera.pixelHeight/2, 0));
		float depth;

		foreach(Transform t in transformList){
			// The plane through the object, normal to the ray, keeps its depth along the view; a
			// missed raycast leaves it unmoved.
			Plane p = new Plane(r.direction,t.position );
			if(p.Raycast(r,out depth)){
				t.position = r.GetPoint(depth);
			}
		}
	}
}
