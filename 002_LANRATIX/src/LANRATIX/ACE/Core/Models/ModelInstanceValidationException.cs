using System;

namespace LANRATIX.ACE.Core.Models {
    /// <summary>
    /// Exception thrown when trying to save a model instance that doesn't have all required properties set
    /// </summary>
    public class ModelInstanceValidationException : Exception {
        private readonly object _instance;
        private readonly int _errorCode;
        /// <summary>
        /// errorCode is chosen by the thrower; BufferOperation uses 1. The instance is kept so
        /// handlers can inspect what failed.
        /// </summary>
        public ModelInstanceValidationException(object instance, int errorCode, string message) : base(message) {
            _instance = instance;
            _errorCode = errorCode;
        }

        public object GetInstance() {
            return _instance;
        }

        public int GetErrorCode() {
            return _errorCode;
        }
    }
}
