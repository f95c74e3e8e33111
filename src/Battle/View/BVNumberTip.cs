/*
 * Shows a number on a battle tip in one of three ways: as plain text, with a leading plus sign for
 * non-negative values, or tinted by player attribute and scaled by attribute relation. Overloads
 * that take an animation name end by calling the inherited ShowTip. Overloads without one only
 * update the text, so the caller decides when the tip plays.
 */
using UnityEngine;
using TMPro;
using Battle;
using Battle.Data;
using Common.Settings;
using HeavyDutyInspector;

namespace Battle.View
{
    public class BVNumberTip : BVTip
    {
        /// <summary>
        /// 數字
        /// </summary>
        [Comment("數字", CommentType.Info)]
        public TextMeshProUGUI Num;

        public BVNumberTip()
        {

        }

        /// <summary>
        /// 設定Tip
        /// </summary>
        /// <param name="name">Tip動畫名稱</param>
        /// <param name="number">數值</param>
        public void SetTip(string name, int number, bool isSymbol)
        {
            // With isSymbol, non-negative values get an explicit plus and negatives keep their own
            // minus: 5 gives "+5", 0 gives "+0", -3 gives "-3".
            if (isSymbol)
            {
                Num.text = number >= 0 ? "+" + number : "" + number;
            }
            else
            {
                Num.text = number.ToString();
            }
            ShowTip(name);
        }
        public void SetTip(int number, bool isSymbol)
        {
            if (isSymbol)
            {
                Num.text = number >= 0 ? "+" + number : "" + number;
            }
            else
            {
                Num.text = number.ToString();
            }
        }

        /// <summary>
        /// The text is always unsigned here. Scale and color are written on every call, so a reused
        /// tip does not keep an earlier relation's size or attribute's color.
        /// </summary>
        public void SetTip(string animName, int number, PlayerAttribute attribute, RelationType attributeRelation)
        {
            Num.text = number.ToString();
            Num.transform.localScale = GetSize(attributeRelation);
            Num.color = GetAttributeColor(attribute);
            ShowTip(animName);
        }

        public void SetTip(int number, PlayerAttribute attribute, RelationType attributeRelation)
        {
            Num.text = number.ToString();
            Num.transform.localScale = GetSize(attributeRelation);
            Num.color = GetAttributeColor(attribute);
        }

        protected Color GetAttributeColor(PlayerAttribute attribute)
        {
            // Attributes other than the four listed cases fall through to white.
            switch (attribute)
            {
                case PlayerAttribute.Blue:
                    return ColorEx.GetColorFromRGB(108, 185, 223);
                case PlayerAttribute.Red:
                    return ColorEx.GetColorFromRGB(242, 94, 94);
                case PlayerAttribute.Green:
                    return ColorEx.GetColorFromRGB(133, 206, 97);
                case PlayerAttribute.Yellow:
                    return ColorEx.GetColorFromRGB(255, 187, 71);
            }
            return Color.white;
        }

        protected Vector3 GetSize(RelationType type)
        {
            // When the configured up rate for this relation is zero, every relation keeps normal
            // size, so Good or Bad is only emphasised when the setting gives it an effect.
            if (PBSettingsV3.BattleValue.AttributeUpRate(type) == 0)
            {
                return Vector3.one;
            }

            // Only x and y change: Good gives 1.3 and Bad gives 0.7, with z left at 1. Normal and
            // any other value stay at one.
            switch (type)
            {
                case RelationType.Good:
                    return new Vector3(1.3f, 1.3f, 1f);
                case RelationType.Bad:
                    return new Vector3(0.7f, 0.7f, 1f);
                case RelationType.Normal:
                default:
                    return Vector3.one;
            }
        }
    }
}
