// Stand-in for DOTween's shortcut extensions (DOMove, DOScale, DOFade, ...) on Unity components.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only Fast and LocalAxisAdd exist in this stub; DOTween also has FastBeyond360 and
    /// WorldAxisAdd.
    /// </summary>
    public enum RotateMode
    {
        Fast,
        LocalAxisAdd,
    }

    public enum PathType
    {
        Linear,
        CatmullRom,
    }

    /// <summary>
    /// Only Full3D exists in this stub; DOTween also has Ignore, TopDown2D and Sidescroller2D.
    /// </summary>
    public enum PathMode
    {
        Full3D,
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.position;
                return f => target.position = from + (endValue - from) * f;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.localPosition;
                return f => target.localPosition = from + (endValue - from) * f;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return f =>
                {
                    var position = target.localPosition;
                    position.y = from + (endValue - from) * f;
                    target.localPosition = position;
                };
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.localScale;
                return f => target.localScale = from + (endValue - from) * f;
            });
        }

        // Fast turns each axis the short way to endValue; LocalAxisAdd turns by endValue more.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.eulerAngles;
                var by = mode == RotateMode.LocalAxisAdd ? endValue : ShortTurn(from, endValue);
                return f => target.eulerAngles = from + by * f;
            });
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.localEulerAngles;
                var by = mode == RotateMode.LocalAxisAdd ? endValue : ShortTurn(from, endValue);
                return f => target.localEulerAngles = from + by * f;
            });
        }

        // The path runs straight from point to point (a CatmullRom curve is not drawn here), from
        // the current position through each waypoint.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            Tweener tweener = null;
            tweener = new Tweener(target, duration, () =>
            {
                var points = new Vector3[path.Length + 1];
                points[0] = target.position;
                Array.Copy(path, 0, points, 1, path.Length);
                return f =>
                {
                    target.position = PointOnPath(points, f);
                    if (tweener.lookAhead > 0f && f < 1f)
                    {
                        target.LookAt(PointOnPath(points, Math.Min(1f, f + tweener.lookAhead)));
                    }
                };
            });
            return tweener;
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.volume;
                return f => target.volume = from + (endValue - from) * f;
            });
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenDriver.Kill(target, complete);
        }

        private static Vector3 ShortTurn(Vector3 from, Vector3 to)
        {
            return new Vector3(ShortTurn(from.x, to.x), ShortTurn(from.y, to.y), ShortTurn(from.z, to.z));
        }

        private static float ShortTurn(float from, float to)
        {
            float turn = (to - from) % 360f;
            if (turn > 180f)
            {
                turn -= 360f;
            }
            else if (turn < -180f)
            {
                turn += 360f;
            }
            return turn;
        }

        private static Vector3 PointOnPath(Vector3[] points, float f)
        {
            float length = 0f;
            for (int i = 1; i < points.Length; i++)
            {
                length += Vector3.Distance(points[i - 1], points[i]);
            }
            float left = length * f;
            for (int i = 1; i < points.Length; i++)
            {
                float segment = Vector3.Distance(points[i - 1], points[i]);
                if (left <= segment && segment > 0f)
                {
                    return points[i - 1] + (points[i] - points[i - 1]) * (left / segment);
                }
                left -= segment;
            }
            return points[points.Length - 1];
        }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.alpha;
                return f => target.alpha = from + (endValue - from) * f;
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.color;
                return f =>
                {
                    var color = target.color;
                    color.a = from.a + (endValue - from.a) * f;
                    target.color = color;
                };
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.color;
                return f => target.color = new Color(
                    from.r + (endValue.r - from.r) * f,
                    from.g + (endValue.g - from.g) * f,
                    from.b + (endValue.b - from.b) * f,
                    from.a + (endValue.a - from.a) * f);
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.fillAmount;
                return f => target.fillAmount = from + (endValue - from) * f;
            });
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                var from = target.sizeDelta;
                return f => target.sizeDelta = from + (endValue - from) * f;
            });
        }
    }
}
