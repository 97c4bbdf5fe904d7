/*
 * Persisted model for one queued sync operation, stored under the "data.syncBuffer" prefix.
 */
using LANRATIX.ACE.Core.Models;
using UnityEngine;

namespace LANRATIX.ACE.Core.FirebaseSyncBuffer {
    
    public class BufferOperation : Model<BufferOperation> {
        [SerializeField] public EOperationType OperationType;
        [SerializeField] public string JsonData;
        [SerializeField] public string Path;
        [SerializeField] public string Parameters;
        [SerializeField] public string Host;
        
        /// <summary>
        /// Passes only when JsonData is non-null (an empty string is accepted) and Path is
        /// non-empty; otherwise throws with error code 1.
        /// </summary>
        public override void Validate()
        {
            if (JsonData != null && !string.IsNullOrEmpty(Path)) {
                return;
            }
            throw new ModelInstanceValidationException(this, 1, "Error validating BufferOperation instance");
        }

        protected override string ModelPath() {
            return "data.syncBuffer";
        }
    }
}
