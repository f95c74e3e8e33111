/*
 * Holds the Text that MainSourceManager.SetIconCD fills with two hyphen-joined values.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

namespace SourceIcon
{
    public class SourceIconCD : MonoBehaviour
    {
        [Comment("CD數", CommentType.Info)]
        public Text UINum;
    }
}
