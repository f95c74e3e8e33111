/*
 * Adds the new-message hint prefab under a parent and sizes the supplied LayoutElement from
 * ElementVector, so the layout reserves 690 by 55 for the hint.
 */
using UnityEngine;
using UnityEngine.UI;

public class AllianceChatNewHint : MonoBehaviour
{
    public static GameObject addObject(GameObject parent, LayoutElement element)
    {
        GameObject go = UnityEngine.Resources.Load("Alliance/Prefab/Chat/AllianceChatNewHint", typeof(GameObject)) as GameObject;
        if (go == null)
        {
            return null;
        }

        GameObject obj = GameObjectExtension.ExAddChild(parent, go, null, true);
        // The prefab must carry this component; otherwise GetComponent yields null and the init
        // call throws.
        obj.transform.GetComponent<AllianceChatNewHint>().init(element);

        return obj;
    }

    void init(LayoutElement element)
    {
        element.preferredWidth = ElementVector.x;
        element.preferredHeight = ElementVector.y;
    }

    public static Vector2 ElementVector
    {
        get { return new Vector2(690, 55); }
    }
}
