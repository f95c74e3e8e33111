using Engine.Net;
using System.Collections.Generic;

public class RID127Request : BaseRequestV2
{
    public RID127Request(
        ExpExchangeType type
        )
    {
        Json rc1820 = new Json();
        // The enum is sent as its integer value, a single number rather than an array.
        rc1820 = (int)type;
        SingleValue = rc1820;
        _type = type;
    }

    private ExpExchangeType _type;

    [JsonIgnore]
    public override int Rid
    {
        get { return (int)NetDataType.ExpTransfor; }
    }

    public override Json GetDebugData()
    {
        Json rc1821 = new Json();
        rc1821.IsArray = true;
        rc1821[0] = Rid;
        rc1821[1] = 0;
        // Payload holds two lists of [type, [id, amount]] pairs under "foods" (the used foods, negative
        // counts of Mete 10 each) and "get": foods and attribute foods for Enhance, item-up pearls and
        // attribute pearls otherwise.
        bool enhance = _type == ExpExchangeType.Enhance;
        rc1821[2] = new Dictionary<string, object>()
        {
            { "foods", Json.Parse(enhance ? "[[29,[11,-10]],[29,[12,-10]],[29,[13,-10]],[29,[14,-10]]]" : "[[9,[11,-10]],[9,[12,-10]],[9,[13,-10]],[9,[14,-10]]]") },
            { "get" , Json.Parse(enhance ? "[[27,[1,100]],[27,[2,100]],[27,[3,100]],[27,[4,100]]]" : "[[28,[1,100]],[28,[2,100]],[28,[3,100]],[28,[4,100]]]") }
        };

        return rc1821;
    }
}
