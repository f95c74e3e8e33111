/*
 * Request 74 sends a single jigsaw id as a bare number, not wrapped in an array; its debug reply
 * is [74, 0, data] with a fresh, empty Json as data.
 */
using Engine.Net;
public class RID74Request:BaseRequestV2
{
    public RID74Request(int jigsawid)
            : base()
        {
            SingleValue = (Json)jigsawid;
        }

        [JsonIgnore]
        public override int Rid
        {
            get { return 74; }
        }

        public override Json GetDebugData()
        {
            Json result = new Json();
            result.IsArray = true;
            result[0] = (Json)this.Rid;
            result[1] = (Json)0;
            Json data = new Json();
            result[2] = data;
            return result;
        }
}
