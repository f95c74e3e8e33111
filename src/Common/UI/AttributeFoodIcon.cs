/*
 * Icon for attribute food items, relying entirely on StructUI's generic behaviour.
 */
using Common.MaterialItem;
using Common.Settings;
using UnityEngine;
using UnityEngine.UI;


namespace Common.UI {
    public class AttributeFoodIcon : StructUI<AttributeFoodItem> { }

}
