/*
 * Holds the two Image references that MainSourceManager.SetIconAS fills with the sep and attribute
 * sprites.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

namespace SourceIcon
{
    public class SourceIconAS : MonoBehaviour
    {
        [Comment("職業Icon", CommentType.Info)]
        public Image UISepIcon;
        [Comment("屬性Icon", CommentType.Info)]
        public Image UIAttributeIcon;
    }
}
