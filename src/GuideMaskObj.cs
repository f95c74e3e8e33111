/*
 * Clears targetFlag whenever the pointer enters this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GuideMaskObj : MonoBehaviour, IPointerEnterHandler {
	public bool targetFlag{ get; set; }
	
	public void OnPointerEnter(PointerEventData eventData){
		targetFlag = false;
	}
}
