/*
 * Request 90 takes no argument; its debug reply lists two shop items, each built as a dictionary
 * with the keys id, n, m and t.
 */
using System.Collections.Generic;
using Engine.Net;

/// <summary>
/// 杂货店
/// </summary>
public class RID90Request : BaseRequestV2
{
    public RID90Request()
        : base()
    {
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 90; }
    }

    public override Json GetDebugData()
    {
        Json result = new Json();
        result.IsArray = true;
        result[0] = (Json)this.Rid;
        result[1] = (Json)0;
        //n 商品名称
        //id 商品编/试炼神庙赏赐id
        //t 商品时间期限
        //m 商品内容，可填多个
        Json item1 = (Json)new Dictionary<string, object> { { "id", Json.Parse((object)2) }, { "n", Json.Parse("[卡坦感恩測試包,卡坦感恩測試包]") }, { "m", Json.Parse("[[2,0,10],[1,0,100],[17,1,10]]") }, { "t", Json.Parse("201309162119") } };
        Json item2 = (Json)new Dictionary<string, object> { { "id", Json.Parse((object)2) }, { "n", Json.Parse("[卡坦感恩測試包,卡坦感恩測試包]") }, { "m", Json.Parse("[[14,11,30],[14,11,30],[14,11,30],[14,11,30],[14,11,30]]") }, { "t", Json.Parse("201309167419") } };

        // Each item is cast to string, the two strings are joined between brackets with a comma,
        // and the text is parsed, so the third slot is a two-item array in the order item1, item2.
        result[2] = Json.Parse("[" + (string)item1 + "," + (string)item2 + "]");
        return result;
    }
}
