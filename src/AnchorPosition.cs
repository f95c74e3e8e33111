/// <summary>
/// RectTransform 的四邊位置：左、上、右、下 (see RectTransformExtension)
/// </summary>
public class AnchorPosition
{
    /// <summary>
    /// Stores the four edges in left, top, right, bottom order; each can still be changed later
    /// through its setter.
    /// </summary>
    public AnchorPosition(float left, float top, float right, float bottom)
    {
        Left = left;
        Top = top;
        Right = right;
        Bottom = bottom;
    }

    public float Left { get; set; }

    public float Top { get; set; }

    public float Right { get; set; }

    public float Bottom { get; set; }
}
