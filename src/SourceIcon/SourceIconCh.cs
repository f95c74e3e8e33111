/*
 * Holds the Text that MainSourceManager.SetIconCh overwrites with the given string.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

namespace SourceIcon
{
    public class SourceIconCh : MonoBehaviour
    {
        [Comment("CH數", CommentType.Info)]
        public Text UINum;
    }
}
