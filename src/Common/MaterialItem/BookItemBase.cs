/*
 * Wraps one row of the Books settings table, either looked up by config ID or passed in directly,
 * and derives the name and book type from it. An unknown config ID is only logged, and
 * SettingsData stays null. Number is 0 here; subclasses override it with an amount.
 */
using System;
using Common.Settings;
using Common.Settings.TablesV3;
using UnityEngine;

namespace Common.MaterialItem
{
    public class BookItemBase
    {
        public BookItemBase(int configID)
        {
            SettingsData = PBSettingsV3.Books[configID];
            if (SettingsData == null) DebugEx.LogError("BookItem Error : 出現未知的書素材編號 <" + configID + ">");
        }

        public BookItemBase(BooksTable.Row data)
        {
            SettingsData = data;
        }

        public BooksTable.Row SettingsData { get; protected set; }

        public int Id
        {
            get { return SettingsData.Id; }
        }

        public string Name
        {
            get { return PBSettingsV3.Books[Id].Name; }
        }

        public string Path
        {
            get { return "images/items/item_18_{1}.png".ExCombineString(Id); }
        }

        public virtual int Number
        {
            get { return 0; }
        }

        public BOOK_TYPE BookType
        {
            get { return (BOOK_TYPE) PBSettingsV3.Books[Id].Type; }
        }
    }
}
