/*
 * Keeps a pooled object under a child Content object while this container lives, and returns it to
 * ResourcePool under its path when destroyed.
 */
using UnityEngine;

public class ResourceRecoveryContainer : MonoBehaviour
{
    BaseResourceObj _content;
    string _path;
    public void Set(string path, BaseResourceObj content)
    {
        _path = path;
        _content = content;

        GameObject subContainer = new GameObject("Content", new System.Type[] { typeof(RectTransform) });
        subContainer.transform.SetParent(transform, false);

        _content.transform.SetParent(subContainer.transform, false);
        _content.transform.localPosition = Vector3.zero;
        _content.transform.localScale = Vector3.one;
        _content.gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        ResourcePool.Instance.Add(_path, _content);
    }
}
