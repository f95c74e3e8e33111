/*
 * Icon for book items, relying entirely on StructUI's generic behaviour for BookItemDB.
 */
using Common.MaterialItem;
using UnityEngine;
using UnityEngine.UI;
using C = Common.Settings.PBSettingsV3;
using Common.Data;
using Engine.Net;
using Engine.Message;

namespace Common.UI {
    public class BookItemIcon : StructUI<BookItemDB> { }

}
