/*
 * Shows a buff-state icon on an Image that Awake hides at start; assigning NowStateV2 drives it.
 * NONE hides the icon. Any other level has the battle controller's state-level setting restyle the
 * Image, and only then is the icon shown.
 */
using Common.Data;
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;

namespace Battle.View
{

    [RequireComponent(typeof(Image))]
    public class BVBuffStateObj : MonoBehaviour
    {
        private Image _uIState;

        private void Awake()
        {
            _uIState = GetComponent<Image>();
            gameObject.SetActive(false);
        }

        private BufferStateLevel _nowStateV2;

        public BufferStateLevel NowStateV2
        {
            get { return _nowStateV2; }
            set
            {
                _nowStateV2 = value;
                if (_nowStateV2 == BufferStateLevel.NONE)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    BVController.Instance.Source.StateLevelSetting.Set(_uIState, _nowStateV2);
                    gameObject.SetActive(true);
                }
            }
        }
    }
}
