/*
 * Request 84 sends one jigsaw id as a bare number and, for debug, returns [84, 0, ...] with the
 * same four-entry array as request 83, whatever id was given.
 */
using Engine.Net;

/// <summary>
/// 拼图探索
/// </summary>
public class RID84Request : BaseRequestV2
{
    public RID84Request(int jigsawid)
            : base()
        {
            SingleValue = (Json)jigsawid;
        }

        [JsonIgnore]
        public override int Rid
        {
            get { return 84; }
        }

        public override Json GetDebugData()
        {
            Json result = new Json();
            result.IsArray = true;
            result[0] = (Json)this.Rid;
            result[1] = (Json)0;
            result[2] = Json.Parse("[[1,20],[31,[1101,3]],[31,[1101,1]],[31,[1101,5]]]");
            return result;
        }
}
