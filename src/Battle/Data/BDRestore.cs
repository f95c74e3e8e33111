/*
 * Stores the recorded player steps of a battle and the kind of restoration they serve. The record
 * is either read back from saved Json or started empty and appended to step by step.
 */
using Common;

namespace Battle.Data
{
    /// <summary>
    /// 復原戰鬥步驟管理
    /// </summary>
    public class BDRestore
    {
        public enum RestoreType
        {
            None = -1,
            Restore = 0, //復原中斷的戰鬥
            Replay = 1, //重現某個戰鬥
        }

        public BDRestore()
        {
            Type = RestoreType.None;
            // An empty Json array, so AddHandle can append starting from index 0.
            Handles = Json.Parse("[]");
        }

        public BDRestore(Json data)
        {
            Type = (RestoreType)data["type"].i;
            Handles = data["h"];
        }

        /// <summary>
        /// 復原情境類型
        /// </summary>
        public RestoreType Type { get; private set; }

        /// <summary>
        /// 操作步驟紀錄，但不包含被動技等內容
        /// </summary>
        public Json Handles { get; private set; }

        /// <summary>
        /// 加入一個操作步驟
        /// </summary>
        /// <param name="type"></param>
        /// <param name="param"></param>
        public void AddHandle(BattleStateType type, Json param = null)
        {
            Json result = new Json();
            result.IsArray = true;
            result[0] = (int)type;
            result[1] = param;

            // 當dump技能與技能按鈕重複時，RoundStart中僅會記錄一次步驟
            if (type == BattleStateType.SelectTarget)
            {
                // When a SelectTarget step follows a handle whose recorded state code is 4, that
                // handle is removed so SelectTarget takes its place: [[4, p]] becomes
                // [[SelectTarget, q]].
                if (Handles.Count > 0)
                {
                    Json pre = Handles[Handles.Count - 1];
                    if (pre[0].i == 4)
                    {
                        Handles.Remove(Handles.Count - 1);
                    }
                }
            }
            
            // Appends the [type, param] pair at the end of the list.
            Handles[Handles.Count] = result;
            DebugEx.Log("記錄戰鬥操作步驟: " + (string)Handles);
        }
    }
}
