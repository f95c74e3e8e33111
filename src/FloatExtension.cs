/*
 * Converts floats to ints or rounded floats: truncated percentages, ceiling, and
 * half-away-from-zero rounding done in decimal.
 */
using System;

public static class FloatExtension
{
    public static int ExRateToPercent(this float rate)
    {
        float temp = rate * 100;
        // The cast truncates toward zero, so 0.999f gives 99, not 100.
        int res = (int)temp;
        return res;
    }

    public static int ExCeiling(this float f)
    {
        int res = Convert.ToInt32(Math.Ceiling(f));
        return res;
    }

    public static int ExRound(this float f)
    {
        // Rounding is done in decimal with AwayFromZero, so 2.5f gives 3 and -2.5f gives -3, where
        // Math.Round's default would give 2 and -2.
        decimal temp = (decimal)f;
        int res = (int)Math.Round(temp, 0, MidpointRounding.AwayFromZero);
        return res;
    }

    
    public static float ExRound(this float f,int digit)
    {
        decimal temp = (decimal)f;
        float res = (float)Math.Round(temp, digit,MidpointRounding.AwayFromZero);
        return res;
    }

}
