/*
 * Icon component for CountableResourceItem, with all behaviour inherited from StructUI.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common;

public class CountableItemIcon : StructUI<CountableResourceItem>
{
}
