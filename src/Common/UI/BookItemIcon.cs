using Common.MaterialItem;
using UnityEngine;
using UnityEngine.UI;
using C = Common.Settings.PBSettingsV3;
using s = Common.Settings.StringTable;
using Common.Data;
using Engine.Net;
using Engine.Message;
using Common.Message;

namespace Common.UI {
    /// <summary>
    /// All display logic comes from StructUI for BookItemDB.
    /// </summary>
    public class BookItemIcon : StructUI<BookItemDB> { }

}
