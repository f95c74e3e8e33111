/*
 * Puts the sprite named spriteName from the asset bundle at url into the Image on the same
 * GameObject. Awake calls SetImage, which assigns the sprite only if the asset is already
 * available. Otherwise the Start coroutine requests it again and waits for it. _hasSetImage ends
 * further work once the sprite is set or there is nothing to do.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using EngineU5.DatasManagerV2.Core;

namespace EngineU5.DatasManagerV2.Components
{
    [RequireComponent(typeof(Image))]
    public class ImageBody : MonoBehaviour, IImageBody
    {
        public string url;
        public string spriteName;
        /// <summary>
        /// Also set when loading is skipped (empty url or name, no Image, or a sprite already
        /// present), so Start won't try.
        /// </summary>
        bool _hasSetImage=false;
        
        void Awake()
        {
            SetImage();
        }

        public void SetImage()
        {
            // Outside play mode nothing loads and the flag stays false.
            if (!Application.isPlaying)
                return;

            if (_hasSetImage)
            {
                return;
            }

            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(spriteName))
            {
                _hasSetImage = true;
                return;
            }

            var img = GetComponent<Image>();

            // An existing sprite is kept, not replaced.
            if (img == null || img.sprite != null)
            {
                _hasSetImage = true;
                return;
            }

            var assets = AssetMgr.LoadAssetBundle(url);
            var req = assets.GetAssetAsync<Sprite>(spriteName);

            // If the asset isn't ready, the flag stays false and Start makes the second attempt.
            if (req.hasAsset)
            {
                img.sprite = req.asset;
                _hasSetImage = true;
            }
        }

        IEnumerator Start()
        {
            if (!Application.isPlaying)
                yield break;

            if (_hasSetImage)
            {
                yield break;
            }

            // Empty url or spriteName can't reach this point, because Awake's SetImage already set
            // the flag for them.
            IAssetCollection assets = AssetMgr.LoadAssetBundle(url);
            var req = assets.GetAssetAsync<Sprite>(spriteName);

            if (!req.hasAsset)
            {
                // Waits on the request only when the asset isn't available yet.
                yield return req;
            }

            if (!string.IsNullOrEmpty(req.error))
            {
                // On error the image is left as is and the flag stays false.
                Debug.LogError(req.error);
            }
            else
            {
                var img = GetComponent<Image>();
                if (img != null)
                {
                    img.sprite = req.asset;
                    _hasSetImage = true;
                }
            }
        }
    }
}
