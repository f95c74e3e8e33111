/*
 * Maps string rows (Id, Msg) and picks a random message whose id starts at 5901, returning an
 * empty string when that id has no row.
 */
using Engine.TableV3;
using Newtonsoft.Json;

namespace Common.Settings.TablesV3
{
    public class StringTable : TableBase<StringTable.Row>
    {
		public string GetLoseTip()
		{
			// RandomEx.GetInt(1, 16) shifted by 5900, so the id range begins at 5901.
			int randomId = RandomEx.GetInt(1, 16) + 5900;

			var data = this[randomId];

			if( data != null )
				return data.Msg;

			return string.Empty;
		}

        public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }
            [JsonName(1)]
            public string Msg { get; set; }
        }
    }
}
