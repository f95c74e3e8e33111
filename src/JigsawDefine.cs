/// <summary>
/// Grid cell size and maximum width and height in cells; the display limits are 7×104=728 by
/// 9×104=936.
/// </summary>
public class JigsawDefine
{
  public static int GRIDE_SIZE = 104;

  public static int GRIDE_MAX_WIDTH = 7;

  public static int GRIDE_MAX_HEIGHT = 9;

  public static float DISPLAY_MAX_WIDTH = (float) (JigsawDefine.GRIDE_MAX_WIDTH * JigsawDefine.GRIDE_SIZE);

  public static float DISPLAY_MAX_HEIGHT = (float) (JigsawDefine.GRIDE_MAX_HEIGHT * JigsawDefine.GRIDE_SIZE);
}
