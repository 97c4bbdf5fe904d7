namespace LANRATIX.ACE.Core.FirebaseSyncBuffer
{
    /// <summary>
    /// Determinates the database operation type to perform when the record is uploaded
    /// </summary>
    public enum EOperationType
    {
        /// <summary>
        /// The order sets the underlying values: Push is 0 and the default, and Delete is 3.
        /// </summary>
        Push,
        Set,
        Update,
        Delete
    }
}
