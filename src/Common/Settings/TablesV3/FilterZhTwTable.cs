/*
 * Keeps a list of filter words and reports whether a string contains any of them as a substring.
 * Words is built from the global PBSettingsV3.FilterZhTw rows on first read and is then cached for
 * the life of the instance.
 */
using Engine.TableV3;
using System;
using System.Collections.Generic;
using UniLinq;
using Newtonsoft.Json;
using UnityEngine;

namespace Common.Settings.TablesV3
{
	public class FilterZhTwTable : TableBase<FilterZhTwTable.Row>
	{
		#region Row
		
		public class Row : TableRowBase
		{
			[JsonName(0)]
			public override int Id { get; set; }
			
			[JsonName(1)]
			public string FilterWord { get; set; }
			
		}
		
		#endregion

		    private List<string> _words;
            /// <summary>
            /// Returns true at the first word found anywhere in targetStr; an empty word list gives
            /// false. string.IndexOf(string) compares using the current culture.
            /// </summary>
            public bool checkDirtyWord(string targetStr)
            {
				
				foreach (string word in this.Words)
                {
                    if (targetStr.IndexOf(word.ToString()) >= 0)
                    {
                        return true;
                    }
                }
                return false;
            }

			public List<string> Words
            {
			// Built once; rows added to the table later are not picked up.
			get { return _words ?? (_words = PBSettingsV3.FilterZhTw.Select(row=>row.FilterWord.ToString()).ToList()); }
			}
	}
}
