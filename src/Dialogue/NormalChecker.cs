/*
 * Chain link that handles check ids at NORMAL priority and passes the next checker to the base.
 */
using Common.Settings.TablesV3;

namespace Dialogue
{
    /// <summary>
    /// 无条件触发
    /// </summary>
    public class NormalChecker : PriorityChecker
    {
        public NormalChecker(PriorityChecker checker) : base(checker)
        {
            _priority = DialoguePriority.NORMAL;
        }
   
    }
}
