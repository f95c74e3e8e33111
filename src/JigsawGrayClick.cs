/*
 * Sends a click on a grid cell to the JigsawMap found under this object's grandparent. It passes
 * the index and jigsaw id, which must be set earlier through SetIndex and SetJigsawID.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class JigsawGrayClick : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
    {
        public int index { get; private set; }
    
        public int jigsawId { get; private set; }
    
        public void SetJigsawID(int jigID)
        {
            this.jigsawId = jigID;
        }
    
        public void SetIndex(int pIndex)
        {
            this.index = pIndex;
        }
    
        public void OnPointerClick(PointerEventData eventData)
        {
            // The JigsawMap must sit somewhere below the grandparent of this cell.
            Transform transform   = base.gameObject.transform.parent.parent;
            transform.GetComponentInChildren<JigsawMap>().OnClickCondition(this.index, this.jigsawId);
        }
    }
