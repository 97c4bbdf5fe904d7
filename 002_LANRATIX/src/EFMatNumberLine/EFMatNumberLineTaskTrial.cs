/*
 * Number Line trial type that declares nothing beyond GeneralTaskTrial.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatNumberLine
{
    public class EFMatNumberLineTaskTrial : GeneralTaskTrial
    {
    }
}
