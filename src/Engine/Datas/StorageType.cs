namespace Engine.Datas
{
    /// <summary>
    /// Save Type
    /// </summary>
    public enum StorageType
    {
        /// <summary>
        /// Not is zero, so an unset field defaults to no storage.
        /// </summary>
        Not = 0,

        /// <summary>
        /// 휘발성 저장.
        /// </summary>
        WeakSave,

        /// <summary>
        /// 비휘발성 저장.
        /// </summary>
        StrongSave,

        None = Not,
    }
}
