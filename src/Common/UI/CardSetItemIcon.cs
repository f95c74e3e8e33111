using UnityEngine;
using UnityEngine.UI;
using C = Common.Settings.PBSettingsV3;
using Common.Data;
using Common.Settings;

namespace Common.UI {
    /// <summary>
    /// All display logic comes from StructUI for CardSetItem.
    /// </summary>
    public class CardSetItemIcon : StructUI<CardSetItem> { }

}
