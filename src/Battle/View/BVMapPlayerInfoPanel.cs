/*
 * Specializes the generic base map panel for player info view objects.
 */
using Battle.Data;

namespace Battle.View
{
    public class BVMapPlayerInfoPanel : BVBaseMapPanel<BVMapPlayerInfoObj>
    {}
}
