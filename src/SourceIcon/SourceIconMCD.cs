/*
 * Holds the Text that MainSourceManager.SetIconMCD overwrites with the given string.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

namespace SourceIcon
{
    public class SourceIconMCD : MonoBehaviour
    {
        [Comment("技能CD數", CommentType.Info)]
        public Text UINum;
    }
}
