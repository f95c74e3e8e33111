/*
 * Extension methods on Transform that move a transform among its siblings, optionally relative to
 * another sibling, look up children or their components by name while logging misses, and destroy
 * every child.
 */
using UnityEngine;

public static class TransformExtension
{
    # region Set SiblingIndex
    //將 Order 設定為指定數值
    public static void ExSetOrder(this Transform trans, int index)
    {
        // Negative indices are clamped to 0 before moving.
        if (index < 0)
            index = 0;

        trans.SetSiblingIndex(index);
    }

    //禮貌的將 Order 設定在某 Obj 上方
    public static int ExSetOrderOverTheObj(this Transform trans, Transform obj, bool isNewTrans = false)
    {
        // A null obj logs an error and returns 0 without moving trans.
        if (obj == null)
        {
            DebugEx.LogError("ExSetOrderOverTheObj : obj is Null");
            return 0;
        }

        int correctIndex;
        int baseIndex = obj.GetSiblingIndex();

        if (isNewTrans)
        {
            // isNewTrans skips reading trans's own index and treats it as not sitting before obj.
            correctIndex = baseIndex + 1;
        }
        else
        {
            int selfIndex = trans.GetSiblingIndex();

            // When trans sits before obj, taking it out shifts obj down one, so baseIndex lands
            // right after obj; e.g. self 1, obj 4 gives index 4 and obj ends at 3.
            if (selfIndex < baseIndex)
            {
                correctIndex = baseIndex;
            }
            else
            {
                correctIndex = baseIndex + 1;
            }
        }

        	
        trans.SetSiblingIndex(correctIndex);
        return correctIndex;
    }

    //禮貌的將 Order 設定在某 Obj 下方
    public static int ExSetOrderUnderTheObj(this Transform trans, Transform obj, bool isNewTrans = false)
    {
        if (obj == null)
        {
            DebugEx.LogError("ExSetOrderUnderTheObj : obj is Null");
            return 0;
        }

        int correctIndex;
        int baseIndex = obj.GetSiblingIndex();

        if (isNewTrans)
        {
            // isNewTrans places trans at obj's index, pushing obj one slot later.
            correctIndex = baseIndex;
        }
        else
        {
            int selfIndex = trans.GetSiblingIndex();

            // Mirror case: with self 1 and obj 4, removing self moves obj to 3, so index 3 puts
            // self directly before obj, which ends at 4; otherwise baseIndex pushes obj up one.
            if (selfIndex < baseIndex)
            {
                correctIndex = baseIndex - 1;
            }
            else
            {
                correctIndex = baseIndex;
            }
        }

        trans.SetSiblingIndex(correctIndex);
        return correctIndex;
    }

    //將 Order 設定為最低階 
    public static void ExSetLowestOrder(this Transform trans)
    {
        trans.SetAsFirstSibling();
    }

    //將 Order 設定為最高階
    public static void ExSetHighestOrder(this Transform trans)
    {
        trans.SetAsLastSibling();
    }
    #endregion

    #region Find GameObject or Transform


    public static GameObject ExBindGameObject(this Transform trans, string childName)
    {
        Transform t = trans.ExBindTransform(childName);
        if (t != null)
            return t.gameObject;
        else
            return null;
    }

    public static Transform ExBindTransform(this Transform trans, string childName)
    {
        if (trans == null)
        {
            DebugEx.LogWarning("ExBind : Transform Not Find!");
            return null;
        }

        // A failed lookup logs and returns null rather than throwing.
        Transform tmp = trans.FindChild(childName);
        if (tmp == null)
        {
            DebugEx.Log("ExBind : ", childName, " is Not Find!");
            return null;
        }
        return tmp;
    }

    public static T ExBindComponent<T>(this Transform parent, string childName = "") where T : Component
    {
        if (parent == null)
        {
            DebugEx.LogWarning("ExBind : Transform Not Find!");
            return null;
        }

        Transform tmp = null;
        // With the default empty childName, the component is read from parent itself.
        if (!childName.ExIsNullOrEmpty())
        {
            tmp = parent.FindChild(childName);
        }
        else
        {
            tmp = parent;
        }

        if (tmp == null)
        {
            DebugEx.LogWarning("ExBindComponent : ", childName, " is Not Find!");
            return null;
        }

        // A missing component logs its type name and returns null.
        var comp = tmp.GetComponent<T>();
        if (comp == null)
        {
            DebugEx.LogWarning("ExBindComponent : ", typeof(T).ToString(), " is Not Find!");
            return null;
        }
        return comp;
    }
    #endregion

    # region Remove Child
    /// <summary>
    /// 移除所有子物件
    /// </summary>
    public static void ExRemoveAllChildren(this Transform parent)
    {
        if (parent == null || parent.childCount == 0)
        {
            return;
        }
        // max is read once, and Destroy only takes effect after the current frame, so childCount
        // and GetChild indices stay stable throughout the loop.
        for (int i = 0, max = parent.childCount; i < max; i++)
        {
            GameObject.Destroy(parent.GetChild(i).gameObject);
        }
    }
    #endregion
}
