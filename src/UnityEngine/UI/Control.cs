namespace UnityEngine.UI
{
    /// <summary>
    /// Shared UI materials. TextDisableMaterial greys the text of a disabled button; it is loaded
    /// from Resources on first use and kept.
    /// </summary>
    public static class Control
    {
        private static Material _textDisableMaterial;

        public static Material TextDisableMaterial
        {
            get
            {
                if (_textDisableMaterial == null)
                {
                    _textDisableMaterial = Resources.Load<Material>("Materials/TextDisable");
                }
                return _textDisableMaterial;
            }
        }
    }
}
