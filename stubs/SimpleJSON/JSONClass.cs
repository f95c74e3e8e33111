// Stand-in for the SimpleJSON library: the game imports its namespace but reads JSON with its own Json class.
namespace SimpleJSON
{
    public class JSONClass
    {
    }
}
