/*
 * Declares the callback signature that reports whether a Facebook bind succeeded.
 */
namespace Assets.Common.Scripts.Facebook
{
    public delegate void FacebookBindEventHandler(bool success);
}
