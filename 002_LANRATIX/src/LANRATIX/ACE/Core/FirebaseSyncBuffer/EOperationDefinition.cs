/*
 * Defines bit flags where TryUploadOrBuffer combines OnlyUpload and OnlyBuffer, value 3.
 */
using System;

namespace LANRATIX.ACE.Core.FirebaseSyncBuffer
{
    [Flags]
    public enum EOperationDefinition
    {
        OnlyUpload = 1 << 0,
        OnlyBuffer = 1 << 1,
        TryUploadOrBuffer = OnlyUpload | OnlyBuffer
    }
}
