using UnityEngine;

namespace LANRATIX.ACE.LocalAdmin.Forms
{
    /// <summary>
    /// Generic input
    /// </summary>
    [ExecuteInEditMode]
    public interface IInput
    {
        #region Public methods

        /// <summary>
        /// Set default value
        /// </summary>
        void SetDefaultValue(object value);

        /// <summary>
        /// Set current value
        /// </summary>
        void SetValue(object value);

        /// <summary>
        /// Get value from input
        /// </summary>
        object GetValue();

        /// <summary>
        /// Make input empty
        /// </summary>
        void Clear();

        #endregion
    }
}
