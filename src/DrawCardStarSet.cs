/*
 * Shows and animates a row of star objects held in StarContainer. Initial shows the first
 * starLevel slots and hides the rest; SetStar plays the star animation on the first currentStar
 * slots and stops it on the others up to starLevel; StopAnima stops every slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class DrawCardStarSet : MonoBehaviour {
    [HeavyDutyInspector.Comment("星星容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] StarContainer;

    public void Initial(int starLevel) {

        // The loop is 1-based. For example, with 5 slots and starLevel 3, slots 1–3 get the icon
        // for level 3 and slots 4–5 are deactivated; every visible slot uses starLevel, whereas
        // SetStar uses i + 1 for each slot.
        for (int i = 1 ; i <= StarContainer.Length ; i++) {
            GameObject tempStarObj = StarContainer[i - 1];
            if (i > starLevel) {
                tempStarObj.gameObject.SetActive(false);
                continue;
            }
            Image starImg = tempStarObj.GetComponentInChildren<Image>() as Image;
            MainControl.Instance.SourceManager.SingleBigStarIconSetting.SetWithRotation(starImg, starLevel);
        }
    }


    public void SetStar(int currentStar, int starLevel) {
        // starLevel must not exceed StarContainer.Length or indexing throws. For example, with
        // currentStar 2 and starLevel 4, slots 0–1 play and slots 2–3 stop; slots past starLevel
        // are left alone.
        for (int i = 0 ; i < starLevel ; i++) {
            GameObject tempStarObj = StarContainer[i];
            Animator animator = tempStarObj.GetComponent<Animator>() as Animator;
            if (i <= currentStar-1) {
                animator.Play("DrawCardStar");
            }
            else if (i >= currentStar) {
                // The stop state is played only when layer 0 is currently in DrawCardStar, so
                // stars that are not playing are not forced into it.
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("DrawCardStar"))
                    animator.Play("DrawCardStarStop");
            }
            Image starImg = tempStarObj.GetComponentInChildren<Image>() as Image;
            MainControl.Instance.SourceManager.SingleBigStarIconSetting.SetWithRotation(starImg, i + 1);
        }
    }

    public void StopAnima() {
        for (int i = 0 ; i < StarContainer.Length ; i++) {
            GameObject tempStarObj = StarContainer[i];
            Animator animator = tempStarObj.GetComponent<Animator>() as Animator;
            animator.Play("DrawCardStarStop");
        }
    }
}
