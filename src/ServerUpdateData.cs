/// <summary>
/// Holds a single Tag flag, set to true by the constructor.
/// </summary>
public class ServerUpdateData
{
    public ServerUpdateData()
    {
        Tag = true;
    }
    public bool Tag { get; set; }
}
