/*
 * Loads the background textures for the current battle's background id from an asset bundle and
 * moves the panel by one map unit per step. SetBG assigns the first requested resource to both top
 * images and the second to both cycling images. MoveBg keeps the panel's y position between 0 and
 * minus the map height by jumping to the other end when it reaches a limit. OnMoveBg only starts
 * an animator state and finishes immediately.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using HeavyDutyInspector;
using DG.Tweening;
using Battle.Data;
using Common.Settings;
using Engine.Datas;

namespace Battle.View
{
    /// <summary>
    /// 戰鬥地圖背景
    /// </summary>
    public class BVMapBackgroundPanel : MonoBehaviour
    {
        [Comment("戰鬥上方背景", CommentType.Info)]
        public RawImage TopBG;
        public RawImage TopBGScale;

        [Comment("地圖(循環)", CommentType.Info)]
        public RawImage CycleBg1;
        public RawImage CycleBg2;

        [Comment("後方地圖動畫", CommentType.Info)]
        public Animator BGAnimator;

        /// <summary>
        /// 設定地圖背景
        /// </summary>
        public IEnumerator SetBG()
        {
            int id = BattleDataV2.Instance.Info.BgId;
            string topBgName = string.Format("Battle_BG_{0}_Top", id);
            string bottomBgName = string.Format("Battle_BG_{0}_Bottom", id);
            string url = string.Format("images/BattleBG/Battle_BG_{0}", id);
            // The asset names are passed in the order top, bottom, so ResPaths(0) and ResPaths(1)
            // below refer to them in that order.
            BundleDataRequest req = new BundleDataRequest(url, PBSettingsV3.FootholdBattle.BattleBg[id].Ver, new string[] { topBgName, bottomBgName });
            req.StorageType = StorageType.Not;
            req.IsAsyncRes = true;
            
            // The coroutine waits for loading to finish before the request's resources are read.
            yield return CoroutineV2.Single(DatasManager.Load(req, null, null)).Start(null);

            string topKey = req.ResPaths(0);
            // A missing resource leaves the current texture unchanged, and "as Texture" yields
            // null if the asset is not a Texture.
            if (req[topKey] != null)
            {
                Texture tex = req[topKey] as Texture;
                this.TopBG.texture = tex;
                this.TopBGScale.texture = tex;
            }

            string bottomKey = req.ResPaths(1);
            if (req[bottomKey] != null)
            {
                Texture tex = req[bottomKey] as Texture;
                this.CycleBg1.texture = tex;
                this.CycleBg2.texture = tex;
            }
        }

        /// <summary>
        /// 方向性移動
        /// </summary>
        public IEnumerator MoveBg(DirectionType direction, float duration)
        {
            switch (direction)
            {
                case DirectionType.Up:
                    // Moving Up lowers the panel by one unit height and waits for the tween to
                    // finish before checking the wrap.
                    yield return transform.DOLocalMoveY(transform.localPosition.y - BattleConfig.UNIT_HEIGHT, duration).WaitForCompletion();
                    Vector3 up_position = transform.localPosition;
                    // The +1 gives a one-pixel tolerance; with a unit height of 100 and 8 height
                    // units the threshold is -799, so after 8 Up moves y is -800 and snaps back to
                    // 0.
                    if (up_position.y <= (-BattleConfig.UNIT_HEIGHT * BattleConfig.MAP_HEIGHT_UNIT_NUM) + 1)
                    {
                        transform.localPosition = Vector3.zero;
                    }
                    break;

                case DirectionType.Down:
                    Vector3 down_position = transform.localPosition;
                    // Down wraps before moving. At y 0 or above it jumps to the bottom (-799 in
                    // the example above) and then tweens up one unit to -699.
                    if (down_position.y >= 0)
                    {
                        transform.localPosition = new Vector3(transform.localPosition.x, (-BattleConfig.UNIT_HEIGHT * BattleConfig.MAP_HEIGHT_UNIT_NUM) + 1);
                    }
                    yield return transform.DOLocalMoveY(transform.localPosition.y + BattleConfig.UNIT_HEIGHT, duration).WaitForCompletion();
                    break;
            }
        }

        /// <summary>
        /// The routine does not wait for the animation, and any direction other than Up or Down
        /// plays nothing.
        /// </summary>
        public IEnumerator OnMoveBg(DirectionType direction)
        {
            switch (direction)
            {
                case DirectionType.Up:
                    BGAnimator.Play("Move");
                    break;
                case DirectionType.Down:
                    BGAnimator.Play("BackOff");
                    break;
            }
            yield break;
        }
    }
}
