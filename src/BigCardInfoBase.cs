/*
 * An empty subclass of PlayerSmallCard that adds no members and behaves exactly like its base.
 */
using Common.Data;
using Common.MaterialItem;
using Common.Players;
using Common.Resource;
using Common.Settings;
using Engine.Resource;
using Engine.Utility;
using HeavyDutyInspector;
using UnityEngine;

public class BigCardInfoBase : PlayerSmallCard
{
}
