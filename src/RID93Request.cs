/*
 * Request 93 sends one id as a bare number; its debug reply wraps an object holding get and pay
 * lists in [93, 0, object].
 */
using Engine.Net;
/// <summary>
/// 领取礼包
/// </summary>
public class RID93Request : BaseRequestV2
{
    public RID93Request(int id)
            : base()
        {
            SingleValue = (Json)id;
        }

        [JsonIgnore]
        public override int Rid
        {
            get { return 93; }
        }

        public override Json GetDebugData()
        {
            Json result = new Json();
            // The inner object is named result, while the array actually returned is result2,
            // which takes it in slot 2.
            result["get"] = Json.Parse("[[44,[11,-12]],[44,[21,-14]],[44,[31,-16]],[44,[41,-18]],[44,[51,-20]]]");
            result["pay"] = Json.Parse("[[32,[1003,2,-1]]]");
            Json result2 = new Json();
            result2.IsArray = true;
            result2[0] = (Json)this.Rid;
            result2[1] = (Json)0;
            result2[2] = result;
            return result2;
        }
}
