namespace ZaldeRia.Controls
{
    /// <summary>
    /// Indicates the list item UI style associated with the list item.
    /// </summary>
    public enum RecordUIType
    {
        #region Public Values
        /// <summary>
        /// Indicates no association.
        /// </summary>
        None,

        /// <summary>
        /// Indicates a standard record header association.
        /// </summary>
        StandardHeader,

        /// <summary>
        /// Indicates a custom record header association.
        /// </summary>
        CustomHeader,

        /// <summary>
        /// Indicates a standard record header list association.
        /// </summary>
        StandardHeaderList,

        /// <summary>
        /// Indicates a custom record header list association.
        /// </summary>
        CustomHeaderList
        #endregion
    }
}
