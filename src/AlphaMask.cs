/*
 * Filters UI raycasts on an Image so that a pointer counts as a hit only where the sprite's pixel
 * under it has nonzero alpha. The pointer is converted into rect-local space and shifted so the
 * origin is the rect's bottom-left corner. It is then mapped to a texel in the sprite's region of
 * its texture, either by straight scaling or by nine-slice rules. That texel's alpha decides the
 * hit. The texture must be readable; if reading the pixel throws, the component logs an error and
 * removes itself.
 */
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("卡坦/互動類/AlphaMask(透明度0區塊不響應事件)", 10)]
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(RectTransform))]
public class AlphaMask : MonoBehaviour, ICanvasRaycastFilter {
    private Image _image;
    private RectTransform _transform;

    /// <summary>
    /// References are cached here, so IsRaycastLocationValid relies on Start having run first.
    /// </summary>
    private void Start() {
        _image = GetComponent<Image>();
        _transform = (RectTransform)transform;
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) {
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(_transform, sp, eventCamera, out localPos);
        // Local coordinates are measured from the pivot; adding pivot times size moves them to a
        // bottom-left origin. Example: width 200, pivot x 0.5, local x -100 gives 0.
        Vector2 transPontPos = new Vector2(localPos.x + _transform.pivot.x * _transform.rect.width, localPos.y + _transform.pivot.y * _transform.rect.height);

        Sprite sprite = _image.sprite;
        Rect textureRect = sprite.textureRect;
        Rect canvasRect = _transform.rect;

        int textureX = 0;
        int textureY = 0;

        switch (_image.type) {
            case Image.Type.Simple:
            default:
                // Plain proportional scaling: a rect 200 wide over a texture region 100 wide
                // starting at x 0 maps point x 50 to texel 25.
                textureX = Mathf.FloorToInt(textureRect.x + textureRect.width * transPontPos.x / canvasRect.width);
                textureY = Mathf.FloorToInt(textureRect.y + textureRect.height * transPontPos.y / canvasRect.height);
                break;
            // Sliced的裁切效果為九宮格切割讓上下左右按照比例裁切，這裡將觸碰範圍依比例mapping到材質上判斷其色彩值
            case Image.Type.Sliced:
                Vector4 v = sprite.border; // 九宮格間距
                // 判斷X方向
                if (transPontPos.x < v.x) {
                    // Inside the left border, texels are taken one to one from the region's left
                    // edge, without scaling.
                    textureX = Mathf.FloorToInt(textureRect.x + transPontPos.x);
                } else if (transPontPos.x > canvasRect.width - v.z) {
                    // Inside the right border, the texel is measured back from the region's right
                    // edge by the point's distance to the rect's right edge.
                    textureX = Mathf.FloorToInt(textureRect.x + textureRect.width - (canvasRect.width - transPontPos.x));
                } else {
                    // In the middle, the point's position within the stretched centre of the rect
                    // is scaled onto the texture's centre between the two borders.
                    textureX = Mathf.FloorToInt(textureRect.x + v.x + (transPontPos.x - v.x) / (canvasRect.width - v.x - v.z) * (textureRect.width - v.x - v.z));
                }

                // 判斷Y方向
                if (transPontPos.y < v.y) {
                    // The vertical case mirrors the horizontal one, using the bottom (y) and top
                    // (w) border values.
                    textureY = Mathf.FloorToInt(textureRect.y + transPontPos.y);
                } else if (transPontPos.y > canvasRect.height - v.w) {
                    textureY = Mathf.FloorToInt(textureRect.y + textureRect.height - (canvasRect.height - transPontPos.y));
                } else {
                    textureY = Mathf.FloorToInt(textureRect.y + v.y + (transPontPos.y - v.y) / (canvasRect.height - v.y - v.w) * (textureRect.height - v.y - v.w));
                }
                break;
        }

        bool notRemovingImage = false;
        try {
            var color = sprite.texture.GetPixel(textureX, textureY);
            // Any alpha above zero is a hit; zero alpha leaves the result false.
            notRemovingImage = color.a > 0;
            // 若A通道為0代表該色完全透明需忽略
        } catch (UnityException) {
            Debug.LogError("Texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'");
            // Only this filter component is destroyed, so the current call returns false and later
            // raycasts are no longer alpha-tested.
            Destroy(this);
        }

        return notRemovingImage;
    }
}
