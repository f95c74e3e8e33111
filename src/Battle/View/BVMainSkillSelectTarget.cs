/*
 * A clickable Image that stands for one candidate target of a main skill. SetData stores the
 * target and its selecting panel. SetMaskActive toggles a white highlight at alpha 128 of 255,
 * roughly half opacity. Once both are set, OnClick plays a sound and passes the pair up the
 * hierarchy.
 */
using Common.Audio;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Battle.View
{
    [RequireComponent(typeof(Image))]
    public class BVMainSkillSelectTarget : MonoBehaviour
    {
        private IBVActionObj _bvObj;
        private BVMainSkillSelectObj _selectObj;

        public void SetData(IBVActionObj bvObj, BVMainSkillSelectObj selectObj)
        {
            _bvObj = bvObj;
            _selectObj = selectObj;
        }

        public void SetMaskActive(bool value)
        {
            if (value)
            {
                GetComponent<Image>().color = ColorEx.GetColorFromRGB(255, 255, 255, 128);
            }
            else
            {
                GetComponent<Image>().color = Color.clear;
            }
        }

        public void OnClick()
        {
            if (_bvObj != null && _selectObj != null)
            {
                PBAudio.Play(AudioID.SelectSkillTarget);
                // SendMessageUpwards takes one argument, so the pair is packed into an object[].
                // With DontRequireReceiver, nothing fails if no ancestor handles the message.
                SendMessageUpwards("OnSendMainSkillSelectTarget", new object[] { _bvObj, _selectObj }, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
