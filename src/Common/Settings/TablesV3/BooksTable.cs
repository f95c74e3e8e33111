/*
 * Defines the books table, whose rows hold a type and a NameId that points into a string sub
 * table. That sub table is fetched lazily from TableManager and cached on first use.
 */
using System;
using Engine.TableV3;



namespace Common.Settings.TablesV3
{
    // TABLE SETTINGS
    //===========================[ BooksTable ]===========================//
    public class BooksTable : TableBase<BooksTable.Row>
    {
        /// <summary>
        /// NameId is the Id of a StringBooksTable row.
        /// </summary>
        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public int Type { get; set; }
            [JsonName(2)]
            public int NameId { get; set; }
            /// <summary>
            /// Computed on every read and excluded from deserialization. Because the string row
            /// holds only Msg, Name returns that Msg, or null when no row matches NameId.
            /// </summary>
            [JsonIgnore]
            public string Name { get { return PBSettingsV3.Books.StringBooks[NameId] != null ? PBSettingsV3.Books.StringBooks[NameId].Msg : null; } }
        }


        //===========================[ BooksTable_StringBooksTable ]===========================//
        public class StringBooksTable : TableBase<StringBooksTable.Row>
        {
            public class Row : TableRowBase
            {
                [JsonName(0)]
                public override int Id { get; set; }
                [JsonName(1)]
                public string Msg { get; set; }
            }
        }


        // sub table define
        private StringBooksTable _stringBooks;
        /// <summary>
        /// Fetched from TableManager under "#books#string_books" on first read and cached. A null
        /// result is not stored, so the next read asks again.
        /// </summary>
        public StringBooksTable StringBooks
        {
            get { return _stringBooks ?? (_stringBooks = (StringBooksTable)TableManager.GetTable("#books#string_books")); }
        }

    }
}
