/*
 * Holds the Json backing a row or a whole table, replaced as a whole by SetData, with lookups by
 * integer id and by string key.
 */
namespace Common.Settings.Tables
{
    public abstract class TableRowBase
    {
        protected Json _data = new Json();

        public Json RawData
        {
            get { return this._data; }
        }

        public void SetData(Json data)
        {
            this._data = data;
        }

        public bool ContainsId(int id)
        {
            return this._data.ContainsKey(id);
        }

        /// <summary>
        /// Example: TryGetInt("hp", 5) returns 5 when the key is absent, otherwise the stored
        /// value's IntValue.
        /// </summary>
        public int TryGetInt(string key, int defaultValue = 0)
        {
            if (this._data.ContainsKey(key))
            {
                return this._data[key].IntValue;
            }
            return defaultValue;
        }
    }
}
