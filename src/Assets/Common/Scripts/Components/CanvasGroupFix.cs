/*
 * On each enable, copies the three public flags onto the required CanvasGroup, so the values set
 * in the inspector replace whatever the group held.
 */
using UnityEngine;

namespace Assets.Common.Scripts.Components
{
    [RequireComponent(typeof(CanvasGroup))]
    public class CanvasGroupFix : MonoBehaviour
    {
        CanvasGroup canvasGroup;
        void OnEnable()
        {
            // The CanvasGroup is looked up once and cached for later enables.
            if (canvasGroup == null)
                canvasGroup = gameObject.GetComponent<CanvasGroup>();

            canvasGroup.interactable = interactable;
            canvasGroup.blocksRaycasts = blocksRaycasts;
            canvasGroup.ignoreParentGroups = ignoreParentGroups;
        }

        public bool interactable = false;
        public bool blocksRaycasts = false;
        public bool ignoreParentGroups = false;
    }
}
