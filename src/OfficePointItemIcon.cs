/*
 * Icon component for OfficePointItemDB items, with all behaviour inherited from StructUI.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.MaterialItem;

public class OfficePointItemIcon : StructUI<OfficePointItemDB>
{
}
