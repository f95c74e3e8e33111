/*
 * Holds the Text that MainSourceManager.SetIconGas overwrites with the given string.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

namespace SourceIcon
{
    public class SourceIconGas : MonoBehaviour
    {
        [Comment("氣數", CommentType.Info)]
        public Text UINum;
    }
}
