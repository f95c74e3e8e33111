/*
 * Icon for attribute level-up items, relying entirely on StructUI's generic behaviour.
 */
using Common.MaterialItem;
using UnityEngine;

namespace Common.UI {
    public class AttributeItemUpIcon : StructUI<AttributeItemUpItem> { }

}
