/// <summary>
/// Turns numbers into text: Chinese-unit money strings, second counts as time strings, and a
/// recursive Chinese numeral builder, plus percent arithmetic and a percentage roll. Time formats
/// split seconds with division and remainder, and most pass zero-padded parts to
/// StringExtension.ExCombineString using {1}-based placeholders. Integer division drops lower
/// digits rather than rounding them.
/// </summary>
public static class NumberExtension
{
    public static readonly int MONEY_1K = 1000;                 // 1千
    public static readonly int MONEY_10K = 10000;               // 1萬
    public static readonly int MONEY_100M = 100000000;          // 1億

    // 中文阿拉伯數字
    private static readonly string[] ChineseNumber = new string[] { "一", "二", "三", "四", "五", "六", "七", "八", "九" };
    // 中文單位
    private static readonly string[] ChineseUnit = new string[] { "十", "百", "千", "萬", "十萬", "百萬", "千萬", "億", "十億" };
    #region 金錢 (Money)

    // 整數型態金額轉換
    public static string ExFormatCurrency(this int currency)
    {
        // Values below 10000 return plain digits. Larger values keep only the ten-thousands and
        // the thousands digit, so 123456 becomes 12萬3千 and 120500 becomes 12萬, with the hundreds
        // dropped.
        if (currency < MONEY_10K)
        {
            return currency.ToString();
        }

        int tenThousands = currency / MONEY_10K;
        int tenMillion = (currency % MONEY_10K) / MONEY_1K;

        return string.Concat(
            tenThousands,
            "萬",
            tenMillion <= 0 ? string.Empty : tenMillion + "千");
    }

    // 長整數型態金額轉換
    public static string ExFormatCurrency(this long currency)
    {
        if (currency < MONEY_10K)
        {
            return currency.ToString();
        }

        // Values strictly above 100000000 keep only whole 億, so 250000000 gives 2億. Exactly
        // 100000000 takes the 萬 branch and reads 10000萬.
        if (currency > MONEY_100M)
        {
            long oneHundredMillion = currency / MONEY_100M;

            return string.Concat(oneHundredMillion, "億");
        }
        else
        {
            long tenThousands = currency / MONEY_10K;
            long tenMillion = (currency % MONEY_10K) / MONEY_1K;

            return string.Concat(
                tenThousands,
                "萬",
                tenMillion <= 0 ? string.Empty : tenMillion + "千");
        }
    }
    #endregion

    #region 時間 (Time)

    // 00:00:00 轉換
    public static string ExFormatTime(this int time)
    {
        // Zero hours and minutes are left out but seconds always print, so 3725 gives 1時2分5秒 and
        // 3600 gives 1時0秒.
        int second = time % 60;
        int minute = (time / 60) % 60;
        int hour = time / 3600;

        return string.Concat(
            hour <= 0 ? string.Empty : hour + "時",
            minute <= 0 ? string.Empty : minute + "分",
            second <= 0 ? 0 : second, "秒"
        );
    }

    // 00:00 轉換
    public static string ExFormatTimeMMSS(this int time)
    {
        // 分
        int minute = time / 60;
        // 秒
        int second = time % 60;

        // Minutes are not wrapped at 60, so 3725 seconds becomes 62:05.
        return StringExtension.ExCombineString(
            "{1}:{2}",
            string.Format("{0:D2}", minute),
            string.Format("{0:D2}", second)
        );
    }

    // 00:00:00 轉換
    public static string ExFormatTimeHHMMSS(this int time)
    {
        int second = time % 60;
        int minute = (time / 60) % 60;
        int hour = time / 3600;

        // Hours are not wrapped at 24, so 90000 seconds becomes 25:00:00.
        return StringExtension.ExCombineString(
            "{1}:{2}:{3}",
            string.Format("{0:D2}", hour),
            string.Format("{0:D2}", minute),
            string.Format("{0:D2}", second));
    }

    public static string ExFormatTimeDDHHMMSS(this int time)
    {
        int second = time % 60;
        int minute = (time / 60) % 60;
        int hour = time / 3600;
        int day;

        // From one full day (86400 seconds) on, seconds are dropped and days split off from hours,
        // so 90061 gives 01日01時01分. Shorter times use the HH:MM:SS form.
        if (time >= 86400)
        {
            minute = (time / 60) % 60;
            hour = time / 3600;
            day = hour / 24;
            hour %= 24;

            return StringExtension.ExCombineString(
                "{1}日{2}時{3}分",
                string.Format("{0:D2}", day),
                string.Format("{0:D2}", hour),
                string.Format("{0:D2}", minute));
        }

        return StringExtension.ExCombineString(
            "{1}:{2}:{3}",
            string.Format("{0:D2}", hour),
            string.Format("{0:D2}", minute),
            string.Format("{0:D2}", second));
    }

    public static string ExFormatTimeDDHHMM(this int time)
    {
        // The day form is used for every input, even under one day, so 3660 gives 00日01時01分.
        int minute = (time / 60) % 60;
        int hour = time / 3600;
        int day = hour / 24;
        hour %= 24;

        return StringExtension.ExCombineString(
            "{1}日{2}時{3}分",
            string.Format("{0:D2}", day),
            string.Format("{0:D2}", hour),
            string.Format("{0:D2}", minute));
    }

    public static string ExFormatTimeDDHHMMSSV2(this int time)
    {
        int second = time % 60;
        int minute = (time / 60) % 60;
        int hour = time / 3600;
        int day;

        // Same split as ExFormatTimeDDHHMMSS, but the day form keeps seconds, so 90061 gives
        // 01日01時01分01秒.
        if (time >= 86400)
        {
            minute = (time / 60) % 60;
            second = time % 60;
            hour = time / 3600;
            day = hour / 24;
            hour %= 24;

            return StringExtension.ExCombineString(
              "{1}日{2}時{3}分{4}秒",
              string.Format("{0:D2}", day),
              string.Format("{0:D2}", hour),
              string.Format("{0:D2}", minute),
              string.Format("{0:D2}", second));
        }

        return StringExtension.ExCombineString(
            "{1}:{2}:{3}",
            string.Format("{0:D2}", hour),
            string.Format("{0:D2}", minute),
            string.Format("{0:D2}", second));
    }
    #endregion

    #region 數字區 (Number)

    public static string ExFormatNumberWithComma(this int number)
    {
        return number.ToString("#,0");
    }


    /// <summary>
    /// 百分比轉換回浮點數
    /// </summary>
    /// <param name="percent">百分比數值</param>
    public static float ExPercentToRate(this int percent)
    {
        return percent / 100f;
    }

    /// <summary>
    /// 第一個數/第二個數 (處理除以 0)
    /// </summary>
    /// <param name="num"></param>
    /// <param name="denominator"></param>
    /// <returns></returns>
    public static float ExToDivide(this int num, int denominator)
    {
        if (denominator == 0)
        {
            // A zero denominator returns 0 instead of infinity or NaN.
            return 0;
        }
        return (float)num / (float)denominator;
    }


    /// <summary>
    /// 乘百分比
    /// </summary>
    /// <param name="num">數目</param>
    /// <param name="percent">百分比</param>
    public static int ExMultipliedByPercent(this int num, int percent)
    {
        // The product is computed in float as num times percent / 100, so 7 at 50 percent is 3.5
        // before ExCeiling turns it into an int.
        return (num * ExPercentToRate(percent)).ExCeiling();
    }
    #endregion

    #region 中文字串 (Chinese Number)

    /// <summary>
    /// Builds the numeral from the last digit up, with one recursion per decimal place. When the
    /// next digit up is nonzero, the ChineseUnit entry for this place goes in front of the digit's
    /// character. For 25 this gives 十五 and then recurses on 2 with unitIndex 1, which yields 二, for
    /// 二十五.
    /// </summary>
    public static string ExFormatChinese(this int number, int unitIndex = 0)
    {
        int chineseNumberIndex = number % 10;
        string unit = string.Empty;
        string result = string.Empty;

        // 取得數字
        if (chineseNumberIndex != 0)
        {
            // ChineseNumber has no zero entry, so digit d maps to index d - 1 and a zero digit
            // adds no character.
            unit = ChineseNumber[chineseNumberIndex - 1];
        }

        if (number / 10 >= 1)
        {
            // 防止出現 0
            if (((number / 10) % 10) != 0)
            {
                unit = ChineseUnit[unitIndex] + unit;
            }

            // 防止出現：一十 這種發音包括：二 和 十 得取捨，
            // 二 需要考慮 是否 < 20
            // 十 需要考慮 只要是個位數時期望發出 ""
            if (unitIndex == 0 && number >= 10 && number < 20)
            {
                // Only at the top call, numbers 10 to 19 skip the recursion, so 15 yields 十五 with
                // no leading digit.
                result = unit;
            }
            else
            {
                result = ExFormatChinese(number / 10, unitIndex + 1) + unit;
            }
        }
        else
        {
            result = unit;
        }

        return result;
    }
    #endregion

    #region 別的

    /// <summary>
    /// 隨機擲色子，看機率有沒有到。
    /// 如果如果是 1%。直接 .ExIsProbability(1)。如果 80%的話，直接 .ExIsProbability(80)
    /// </summary>
    public static bool ExIsProbability(this int number)
    {
        // The roll from RandomEx.GetInt(0, 100) is compared with number, so a larger number passes
        // more often.
        return RandomEx.GetInt(0, 100) < number;
    }

    /// <summary>
    /// Whole seconds from now until this server time, rounded up, as TimerEx.CeilDiff.
    /// </summary>
    public static int CeilDiff(this double serverTime)
    {
        return TimerEx.CeilDiff(serverTime);
    }
    #endregion
}
