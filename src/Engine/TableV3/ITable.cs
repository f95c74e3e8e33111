/*
 * Contract for a table whose rows are looked up by integer id.
 */
namespace Engine.TableV3
{
    public interface ITable
    {
        ITableRow this[int id] { get; }

        void AddRow(object row);

        bool ContainsRow(int id);
    }
}
