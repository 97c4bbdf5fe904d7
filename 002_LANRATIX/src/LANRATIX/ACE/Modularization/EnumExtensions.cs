/*
 * Maps each of the three named task types to a display name. Any other value, including MAX, logs
 * an error and returns an empty string.
 */
using UnityEngine;
using LANRATIX.ACE.Core;

namespace LANRATIX.ACE.Modularization
{
    public static class EnumExtensions
    {
        public static string ToPresentationName(this ACETaskType taskType)
        {
            switch (taskType)
            {
                case ACETaskType.SunAndMoonTask: return "Sun And Moon Task";
                case ACETaskType.UFOTask: return "UFO Task";
                case ACETaskType.TriangleTraceTask: return "Triangle Trace Task";
                default:
                    Debug.LogError(string.Format("Unexpected TaskType: {0}", taskType));
                    return "";
            }
        }
    }
}
