/*
 * Pairs the serialized battery stage info with the serialized scripting context, both as JSON
 * objects.
 */
using LightJson;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Logging
{
    public class SimpleStimulusResponseTaskLoggingMeta
    {
        public JsonObject serializedBatteryStageInfo;
        public JsonObject serializedScriptingContext;
    }
}
