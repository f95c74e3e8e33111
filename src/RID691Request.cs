/*
 * Request 691 sends no argument, one status type, or a list of them, each sent as its enum's
 * integer value; the debug reply is [691, 0, [[0,1000]]].
 */
using Engine.Net;

public class RID691Request : BaseRequestV2
{
    //同队建造状态列表
    public RID691Request()
    {
        Json args = new Json();
        SingleValue = null;
    }
    public RID691Request(UpdateBuildStatusType id)
        : base()
    {
        Json value = new Json();
        value.IsArray = true;
        value[0] = (Json)(int)id;
        SingleValue = value;
    }
    public RID691Request(UpdateBuildStatusType[] list)
        : base()
    {
        // The enum array is copied into an int array in the same order; an empty array sends an
        // empty list, and a null array throws on Length.
        int count = list.Length;
        int[] list1 = new int[count];
        for (int i = 0; i < count; i++)
        {
            list1[i] = (int)list[i];
        }
        SingleValue = (Json)list1;
    }

    [JsonIgnore]
    public override int Rid
    {
        get { return 691; }
    }

    public override Json GetDebugData()
    {
        Json message = new Json();
        message.IsArray = true;
        message[0] = (Json)this.Rid;
        message[1] = (Json)0;
        message[2] = Json.Parse("[[0,1000]]");
        return message;
    }
}
