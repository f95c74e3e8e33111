/*
 * Holds a shared list of IGameDatas and clears each one in Clear; Initialize must run first,
 * because Clear iterates the list it creates.
 */
using System.Collections.Generic;

namespace Engine.GameDatas
{
    public class GameDatasManager
    {
        protected static IList<IGameDatas> _datasList;

        protected static void Initialize()
        {
            _datasList = new List<IGameDatas>();
        }

        /// <summary>
        /// 清除  GameData 固定資訊
        /// </summary>
        public static void Clear()
        {
            foreach (var data in _datasList)
            {
                data.Clear();
            }
        }
    }
}
