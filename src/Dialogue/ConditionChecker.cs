/*
 * Chain link that handles check ids at CONDITION priority and passes the next checker to the base.
 */
using Common.Settings.TablesV3;

namespace Dialogue
{
    /// <summary>
    /// 有条件触发
    /// </summary>
    public class ConditionChecker : PriorityChecker
    {
        public ConditionChecker(PriorityChecker checker) : base(checker)
        {
            _priority = DialoguePriority.CONDITION;
        }
    }
}
