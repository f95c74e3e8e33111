/*
 * A Button that restyles itself only when interactable differs from the last value it styled for,
 * checked in Start and in every Update.
 */
namespace UnityEngine.UI
{
    /// <summary>
    /// 可切換外觀的按鈕: whenever interactable changes, Normal or Disable restyles it (grayed
    /// through a UguiFx on the same object when there is one).
    /// </summary>
    public class ButtonEx2 : Button
    {
        /// <summary>
        /// False until the first UpdateStyle, so that first call always styles, even though
        /// _styledInteractable starts as false.
        /// </summary>
        private bool _styled;
        private bool _styledInteractable;

        protected override void Start()
        {
            base.Start();
            UpdateStyle();
        }

        protected virtual void Update()
        {
            UpdateStyle();
        }

        private void UpdateStyle()
        {
            if (_styled && _styledInteractable == interactable)
            {
                return;
            }
            _styled = true;
            _styledInteractable = interactable;
            if (interactable)
            {
                Normal();
            }
            else
            {
                Disable();
            }
        }

        /// <summary>
        /// Subclasses override Normal and Disable to restyle; a button without a UguiFx is left
        /// unchanged.
        /// </summary>
        protected virtual void Normal()
        {
            var fx = GetComponent<UguiFx>();
            if (fx != null)
            {
                fx.Fx = UguiFxName.None;
            }
        }

        protected virtual void Disable()
        {
            var fx = GetComponent<UguiFx>();
            if (fx != null)
            {
                fx.Fx = UguiFxName.Gray;
            }
        }
    }
}
