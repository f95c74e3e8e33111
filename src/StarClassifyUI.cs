/// <summary>
/// 神兽初始UI
/// </summary>
public class StarClassifyUI : ClassifyUIBaseUI
{
    /// <summary>
    /// Overrides the base start index with the fixed value 41 for this page.
    /// </summary>
    public override int StartIndex { get { return 41; } }
}
