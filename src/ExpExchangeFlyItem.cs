/*
 * Animates one resource icon. It fades the icon in while moving it down, then moves it further and
 * fades it out. After that it flashes a light and destroys its own object 0.3 s later.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class ExpExchangeFlyItem : MonoBehaviour
{
    public GameObject Light;
    public GameObject ItemContainer;

    public IEnumerator Play(IResourceItem item)
    {
        var cg = ItemContainer.GetComponent<CanvasGroup>();
        cg.alpha = 0;
        var clone = item.AddIconObj(ItemContainer);
        var toPos = clone.transform.localPosition;
        toPos.y = -120;
        // The tweens run as parallel coroutines; only the WaitForSeconds calls set the pace of the
        // sequence.
        this.StartCoroutine( cg.DOFade(1, 0.2f).ExWaitForCompletion());
        this.StartCoroutine( clone.transform.DOLocalMove(toPos, 0.2f).ExWaitForCompletion());

        toPos.y = -188f;
        yield return new WaitForSeconds(0.1f);
        this.StartCoroutine(clone.transform.DOLocalMove(toPos, 0.1f).ExWaitForCompletion());
        this.StartCoroutine(cg.DOFade(0, 0.1f).ExWaitForCompletion());
        yield return new WaitForSeconds(0.1f);
        Light.SetActive(true);
        StartCoroutine(HideLight());


    }

    /// <summary>
    /// Destroys the whole object after the flash, so each instance is used only once.
    /// </summary>
    public IEnumerator HideLight()
    {        
        yield return new WaitForSeconds(0.3f);
        Light.SetActive(false);

        //destroy itself
        Destroy(gameObject);
    }

    public void Clear()
    {
        gameObject.ExRemoveAllChildren();
    }
}
