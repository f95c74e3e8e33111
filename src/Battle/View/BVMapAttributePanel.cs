/*
 * Specializes the generic base map panel for map attribute view objects.
 */
using Battle.Data;

namespace Battle.View
{
    public class BVMapAttributePanel : BVBaseMapPanel<BVMapAttributeObj>
    {}
}
