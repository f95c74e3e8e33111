/*
 * Contract for a table row that exposes column values by name and an integer id.
 */
namespace Engine.TableV3
{
    public interface ITableRow
    {
        object this[string columnName] { get; }

        int Id { get; set; }
    }
}
