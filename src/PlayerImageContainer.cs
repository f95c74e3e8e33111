/*
 * Shows a player card picture in a RawImage with a UguiFx effect. Both Create overloads
 * instantiate the same prefab under the parent and start an asynchronous image load. Only when the
 * texture has arrived do they resize the RawImage to it and apply the default effect.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
[RequireComponent(typeof(UguiFx))]
public class PlayerImageContainer : MonoBehaviour
{
    public UguiFx UguiFx { get; private set; }
    public RawImage UIRawImage { get; private set; }
    /// <summary>
    /// Caches the two components that RequireComponent puts on this object.
    /// </summary>
    void Awake()
    {
        UIRawImage = GetComponent<RawImage>();
        UguiFx = GetComponent<UguiFx>();
    }

    public void SetFxName(UguiFxName fxName)
    {
        if (UguiFx != null)
        {
            UguiFx.Fx = fxName;
        }
    }

    public static PlayerImageContainer Create(GameObject parent, PlayerImageSize size, PlayerAttribute attribute, PlayerKind kind, string picIndex, int picVer, UguiFxName defaultFxName)
    {
        var obj = Resources.Load("prefabs/UI/Container/PlayerImageContainer", typeof(GameObject)) as GameObject;
        var child = parent.ExAddChild(obj);
        var container = child.GetComponent<PlayerImageContainer>();

        if (container != null)
        {
            // The callback runs after the download, so it checks the container again; Unity's ==
            // reports a destroyed object as null.
            PlayerImageMethod.AddImage(container.UIRawImage, size, attribute, kind, picIndex, picVer, () =>
                {
                    if (container != null)
                    {
                        container.UIRawImage.SetNativeSize();
                        container.SetFxName(defaultFxName);
                    }
                });
        }

        return container;
    }
    /// <summary>
    /// Resolves the attribute, picture index and version from the id and kind inside
    /// PlayerImageMethod.
    /// </summary>
    public static PlayerImageContainer Create(GameObject parent, int id, PlayerImageSize size, PlayerKind kind, UguiFxName defaultFxName)
    {
        var obj = Resources.Load("prefabs/UI/Container/PlayerImageContainer", typeof(GameObject)) as GameObject;
        var child = parent.ExAddChild(obj);
        var container = child.GetComponent<PlayerImageContainer>();

        if (container != null)
        {
            PlayerImageMethod.AddImage(container.UIRawImage, id, size, kind, () =>
            {
                container.UIRawImage.SetNativeSize();
                container.SetFxName(defaultFxName);
            });
        }
       


        return container;
    }

}
