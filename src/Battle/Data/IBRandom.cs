using System.Collections.Generic;

namespace Battle.Data
{
    /// <summary>
    /// 亂數來源: BDRandom (戰鬥資料, 有種子) 與 BVRandom (畫面, 無種子)
    /// </summary>
    public interface IBRandom
    {
        int GetProb();
        int GetInt(int min = 0, int max = 1000);
        bool IsProbability(int number);
        T GetOne<T>(List<T> items);
        List<T> GetMultiNoRepeat<T>(int num, List<T> items);
        List<T> GetMulti<T>(int num, List<T> items);
    }
}
