/*
 * Specializes the generic base map panel for map player view objects.
 */
using Battle.Data;

namespace Battle.View
{
    public class BVMapPlayerPanel : BVBaseMapPanel<BVMapPlayerObj>
    {}
}
