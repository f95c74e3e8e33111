/*
 * Loops a drag hint until the object is destroyed. In each cycle the finger appears at the start
 * point, glides linearly to the end point, triggers the markers at each end and then hides. Create
 * instantiates the prefab under a parent and starts the loop.
 */
using UnityEngine;
using HeavyDutyInspector;
using System.Collections;
using DG.Tweening;

public class DragHereFinger : MonoBehaviour
{
    [Comment("點擊位置物件1", CommentType.Info)]
    public GameObject ClickObj1;
    [Comment("點擊位置物件2", CommentType.Info)]
    public GameObject ClickObj2;
    [Comment("手指", CommentType.Info)]
    public GameObject FingerObj;

    Vector3 _from;
    Vector3 _to;

    void OnDestroy()
    {
        StopCoroutine(RunAnim());
    }

    void Init(Vector3 from, Vector3 to)
    {
        _from = from;
        _to = to;
        StartCoroutine(RunAnim());
    }

    IEnumerator RunAnim()
    {
        var distance = Vector3.Distance(_from, _to);

        ClickObj1.transform.localPosition = _from;
        ClickObj2.transform.localPosition = _to;

        while (true)
        {
            FingerObj.transform.localPosition = _from;
            // Turning the marker off and then on restarts whatever it plays when enabled, so every
            // cycle replays its effect.
            ClickObj1.SetActive(false);
            ClickObj1.SetActive(true);
            FingerObj.SetActive(false);
            FingerObj.SetActive(true);

            yield return new WaitForSeconds(1f);

            // Travel time grows with distance at one second per 1000 units, so a 400 unit drag
            // takes 0.4 s.
            var sec = distance * 0.001f;

            FingerObj.transform.DOLocalMove(_to, sec).SetEase(Ease.Linear).OnComplete(() =>
            {
                ClickObj2.SetActive(false);
                ClickObj2.SetActive(true);
                FingerObj.GetComponentInChildren<Animator>().Play("Up");
            });

            // Waits out the tween plus a one-second pause before the finger is hidden.
            yield return new WaitForSeconds(sec + 1f);
            FingerObj.SetActive(false);
            yield return new WaitForSeconds(1f);
        }
            

        
    }

    public static GameObject Create(GameObject parent , Vector3 from, Vector3 to)
    {
        var obj = Resources.Load("prefabs/Guide/DragHereFinger") as GameObject;
        var guide = parent.ExAddChild(obj);
        guide.GetComponent<DragHereFinger>().Init(from, to);

        return guide;
    }
}
