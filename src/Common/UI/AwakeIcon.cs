using UnityEngine;
using UnityEngine.UI;
using C = Common.Settings.PBSettingsV3;
using Common.Data;
using Engine.Message;
using Common.MaterialItem;

namespace Common.UI {
    /// <summary>
    /// 覺醒道具Icon
    /// </summary>
    public class AwakeIcon : StructUI<AwakeItemBase> { }
}
