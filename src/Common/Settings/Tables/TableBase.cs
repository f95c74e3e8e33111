/*
 * Gives a table typed access to its entries: each entry is a Json value in the table's own data,
 * wrapped in a RowClass instance that is either shared or newly created.
 */
namespace Common.Settings.Tables
{
    public abstract class TableBase<RowClass> : TableRowBase where RowClass : TableRowBase, new()
    {
        /// <summary>
        /// The indexer reuses this one instance, so a row it returned earlier is rebound to the
        /// data at whatever index is read next; GetNewRowData avoids that.
        /// </summary>
        protected RowClass _row = new RowClass();
        public RowClass this[int index]
        {
            get
            {
                Json data = this._data[index];
                if (data != null)
                {
                    this._row.SetData(data);
                    return this._row;
                }

                return null;
            }
        }

        public RowClass GetNewRowData(int index)
        {
            Json data = this._data[index];
            if (data != null)
            {
                RowClass row = new RowClass();
                row.SetData(data);
                return row;
            }

            return null;
        }
    }
}
