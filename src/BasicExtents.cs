/// <summary>
/// 邊界計算的基底 (RendererExtents, ColliderExtents); the work is in their static methods.
/// </summary>
public class BasicExtents
{
}
