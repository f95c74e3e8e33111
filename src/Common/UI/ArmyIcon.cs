/*
 * Army icon that adds nothing to BaseResourceObj's own behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using C = Common.Settings.PBSettingsV3;
using Common.Data;

namespace Common.UI {
    public class ArmyIcon : BaseResourceObj {
    }
}
