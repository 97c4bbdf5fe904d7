/*
 * Empty view config type for a single response item, with no settings of its own.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerResponseItemViewConfig : ITaskViewConfig
    {
        
    }
}
