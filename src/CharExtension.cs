/// <summary>
/// Estimates a char's byte length from its hex digit count: 'A' (0x41) gives 1, and 0x4E2D gives 2.
/// </summary>
public static class CharExtension
{
    public static int ExCalcLength(this char c)
    {
        return string.Format("{0:X}", (int)c).Length / 2;
    }
}
