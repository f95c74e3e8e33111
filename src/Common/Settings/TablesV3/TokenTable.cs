/*
 * Maps token rows with an Id, a Name and an int Ver.
 */
using Engine.TableV3;
using Newtonsoft.Json;
namespace Common.Settings.TablesV3
{

    public class TokenTable : TableBase<TokenTable.Row>
    {


    public class Row : TableRowBase
        {
            [JsonName(0)]
            public override int Id { get; set; }

            [JsonName(1)]
            public string Name { get; set; }

            [JsonName(2)]
            public int Ver { get; set; }
        }

    }
}
