/*
 * Static setup that calls the base Initialize, then creates both lookup maps as new empty
 * dictionaries.
 */
using System.Collections.Generic;
using Common.Settings.Tables;
using Engine.Settings;

namespace Common.Settings
{
public class PBSettings : SettingsManager
{
  
  
	public static void ExInitialize()
	{
        Initialize(5);
        _settingsMap = new Dictionary<string, TableRowBase>();
		_bundleMap = new Dictionary<string, SID[]>();
	}
}
}
