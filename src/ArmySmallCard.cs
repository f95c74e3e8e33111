/*
 * Empty subclass of ArmyIcon that adds no members or behavior of its own.
 */
using Common;
using Engine.Datas;
using Engine.Net;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using Common.UI;

public class ArmySmallCard : ArmyIcon
{
}
