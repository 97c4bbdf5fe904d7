/*
 * Reads a log name and a key from a JSON object into an instruction, and throws an
 * ArgumentException when either is missing or empty.
 */
using System;
using LightJson;

namespace SimpleStimulusResponse.Task.Logging.Instructions
{
    public class SimpleStimulusResponseEquivalentInstruction : ISimpleStimulusResponseInstruction
    {
        public string LogName { get; set; }
        public string EquivalentKey { get; set; }

        public SimpleStimulusResponseEquivalentInstruction(JsonObject equivalent)
        {
            // A missing field defaults to an empty string, so an absent field and an explicit
            // empty value both fail the check below.
            LogName = (string)equivalent.Get("logName", "");

            EquivalentKey = (string)equivalent.Get("key", "");

            if (LogName == "" || EquivalentKey == "")
            {
                throw new ArgumentException("LogName and EquivalentKey cannot be empty.");
            }
        }
    }
}
