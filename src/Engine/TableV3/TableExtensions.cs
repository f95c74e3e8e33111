/*
 * Turns a string into a camel-case identifier; TableManager uses it to build the names of
 * generated table types.
 */
using System;
using System.Text.RegularExpressions;

namespace Engine.TableV3
{
    public static class TableExtensions
    {
        static readonly Regex CAMEL_REG = new Regex("[A-Za-z0-9]");

        /// <summary>
        /// Only ASCII letters and digits are kept, and a kept character that starts the string or
        /// follows a dropped one is upper-cased unless firstLower covers it; "item_list" gives
        /// "ItemList", or "itemList" with firstLower true.
        /// </summary>
        public static string ToCamelName(this string value,bool firstLower=false)
        {
            var sb = new System.Text.StringBuilder();
            bool last = true;
            foreach (var c in value)
            {
                if (CAMEL_REG.IsMatch(c.ToString()))
                {
                    sb.Append(!last || firstLower ? c.ToString() : c.ToString().ToUpper());
                    firstLower = false;
                    last = false;
                }
                else
                    last = true;
            }
            return sb.ToString();
        }
    }
}
