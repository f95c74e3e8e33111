/*
 * Specializes the generic base map panel for map floor view objects.
 */
using Battle.Data;

namespace Battle.View
{
    public class BVMapFloorPanel : BVBaseMapPanel<BVMapFloorObj>
    {}
}
