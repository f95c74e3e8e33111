/// <summary>
/// 玩家最後覺醒效果讀表
/// </summary>
public class PlayerAwakeMethod
{
    public const int AWAKE_FOR_CH_GRID = 1;
    public const int AWAKE_FOR_GAS = 3;
    public const int AWAKE_FOR_OPEN_GAS_UP = 5;

    /// <summary>
    /// True when bit index-1 of awake is set and breakNum is at least index. For awake 4 and index
    /// 3, it needs breakNum 3 or more.
    /// </summary>
    public static bool AwakeStatus(int index, int awake, int breakNum)
    {
        int dex = index - 1;
        int powAwake = awake;
        bool result = ((1 << dex) & powAwake) > 0;
        result = result && !(breakNum < index);
        return result;
    }

    /// <summary>
    /// 傳入所屬Index，返回第幾步覺醒
    /// </summary>
    public static int AwakeStep(int index)
    {
        switch (index)
        {
            case AWAKE_FOR_CH_GRID: return 1;
            case AWAKE_FOR_GAS: return 2;
            case AWAKE_FOR_OPEN_GAS_UP: return 3;
            default: return 0;
        }
    }

    public static int AwakeStep(int star, int awake, int breakNum)
    {
        if (star < 3)
        {
            return 0;
        }

        // Scans down from star and returns on the first satisfied index, even when AwakeStep maps
        // that index to 0.
        for (int i = star; i >= 0; i--)
        {
            if (AwakeStatus(i, awake, breakNum) == true)
            {
                return AwakeStep(i);
            }
        }

        return 0;
    }
}
