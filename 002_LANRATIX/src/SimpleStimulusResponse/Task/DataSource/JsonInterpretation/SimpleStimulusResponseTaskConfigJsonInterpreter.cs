/*
 * Reads the task config JSON into the pieces the task needs. These are the header info,
 * per-version assessment data, the practice folder name, logging keys and instructions for the
 * begin, trial and end phases plus resource keys, and separate practice and assessment feedback
 * configs. InterpretTaskConfig runs the sections in a fixed order. The header must be read before
 * the assessment, because the version list it stores in availableVersions decides which
 * versionData entries are pulled out. Results are read through the properties after the call.
 */
using LightJson;
using LightJson.Serialization;
using SimpleStimulusResponse.Task.DataSource.JsonInterpretation;
using SimpleStimulusResponse.Task.Feedback.Config;
using SimpleStimulusResponse.Task.Logging;
using SimpleStimulusResponse.Task.Logging.Instructions;
using System.Collections.Generic;
using UnityEngine;

namespace SimpleStimulusResponse.Task.DataSource.JsonInterpretation
{
    public class SimpleStimulusResponseTaskConfigJsonInterpreter : ISimpleStimulusResponseJsonInterpreter, ISimpleStimulusResponseTaskConfigJsonInterpreterResult
    {
        /// <summary>
        /// Filled only for names in the header's versions array; versionData entries under other
        /// names are never read.
        /// </summary>
        public Dictionary<string, JsonObject> VersionToData { get; private set; } = new Dictionary<string, JsonObject>();

        public SimpleStimulusResponseTaskJsonHeaderInfo TaskJsonHeaderInfo { get; private set; }
        public SimpleStimulusResponseTaskLoggingConfig LoggingConfig { get; private set; }
        public SimpleStimulusResponseTaskFeedbackConfig PracticeFeedbackConfig { get; private set; }
        public SimpleStimulusResponseTaskFeedbackConfig AssessmentFeedbackConfig { get; private set; }

        public string PracticeFolderName { get; private set; }

        private JsonArray availableVersions = new JsonArray();

        public void InterpretTaskConfig(JsonObject taskConfig)
        {
            JsonObject headerConfig = (JsonObject)taskConfig["header"];
            InterpretHeader(headerConfig);

            JsonObject practiceConfig = (JsonObject)taskConfig["practice"];
            InterpretPractice(practiceConfig);
            
            JsonObject assessmentConfig = (JsonObject)taskConfig["assessment"];
            // Must come after InterpretHeader, since with the version list still empty no version
            // would be mapped.
            IntrepretAssessment(assessmentConfig);

            JsonObject loggingConfig = (JsonObject)taskConfig["logging"];
            InterpretLogging(loggingConfig);

            JsonObject feedbackConfig = (JsonObject)taskConfig["feedback"];
            InterpretFeedback(feedbackConfig);
        }

        private void InterpretHeader(JsonObject header)
        {
            string study = (string)header["study"];
            // The versions array is shared by reference between this interpreter and the header
            // info, and each element must be a string version name.
            availableVersions = (JsonArray)header["versions"];

            TaskJsonHeaderInfo = new SimpleStimulusResponseTaskJsonHeaderInfo()
            {
                availableVersions = availableVersions,
                study = study
            };
        }
        private void InterpretPractice(JsonObject practice)
        {
            // PracticeFolderName stays null when hasPractice is false or missing. When practice is
            // on but folderName is absent, it becomes an empty string and an error is logged
            // without stopping.
            bool hasPractice = (bool)practice.Get("hasPractice", false);
            if (hasPractice)
            {
                PracticeFolderName = (string)practice.Get("folderName", "");
                if (PracticeFolderName == "")
                {
                    Debug.LogError("Failed to retrieve practice folder name from task config json");
                }
            }
        }
        private void IntrepretAssessment(JsonObject assessment)
        {
            JsonObject assessmentConfig = (JsonObject)assessment["versionData"];

            // Each listed version needs an entry under versionData, and a name listed twice makes
            // Dictionary.Add throw ArgumentException.
            foreach (JsonValue val in availableVersions)
            {
                string versionName = (string)val;
                VersionToData.Add(versionName, (JsonObject)assessmentConfig[versionName]);
            }
        }

        private void InterpretLogging(JsonObject logging)
        {
            // The logging object must contain presets and resources. Any preset section handed to
            // GetLoggingInfo as null yields null keys and an empty instruction list.
            var presets = (JsonObject)logging["presets"];
            var beginObj = (JsonObject)presets["begin"];
            var trialObj = (JsonObject)presets["trial"];
            var endObj = (JsonObject)presets["end"];

            GetLoggingInfo(beginObj, out JsonArray beginKeys, out List<ISimpleStimulusResponseInstruction> beginInstructions);
            GetLoggingInfo(trialObj, out var trialKeys, out var trialInstructions);
            GetLoggingInfo(endObj, out var endKeys, out var endInstructions);

            JsonArray resourceKeys = (JsonArray)((JsonObject)logging["resources"])["keys"];

            LoggingConfig = new SimpleStimulusResponseTaskLoggingConfig()
            {
                beginKeys = beginKeys,
                beginInstructions = beginInstructions,
                trialKeys = trialKeys,
                trialInstructions = trialInstructions,
                endKeys = endKeys,
                endInstructions = endInstructions,
                resourceKeys = resourceKeys
            };
        }

        private void GetLoggingInfo(JsonObject sectionInfo, out JsonArray sectionKeys, out List<ISimpleStimulusResponseInstruction> sectionInstructions)
        {
            // The null-conditional makes HasValue false only when sectionInfo is null, so a null
            // section gives null keys. InterpretInstructions then turns the null instruction
            // object into an empty list.
            JsonValue? keysValue = sectionInfo?["keys"];
            sectionKeys = keysValue.HasValue ? (JsonArray)keysValue.Value : null;
            SimpleStimulusResponseInstructionJsonInterpreter sectionInterpreter = new SimpleStimulusResponseInstructionJsonInterpreter();
            JsonValue? instValue = sectionInfo?["instructions"];
            JsonObject instObj = instValue.HasValue ? (JsonObject)instValue.Value : null;
            sectionInstructions = sectionInterpreter.InterpretInstructions(instObj);
        }

        private void InterpretFeedback(JsonObject feedback)
        {
            JsonObject practiceFeedbackObj = (JsonObject)feedback["practice"];
            JsonObject assessmentFeedbackObj = (JsonObject)feedback["assessment"];

            SimpleStimulusResponseFeedbackJsonInterpreter interpreter = new SimpleStimulusResponseFeedbackJsonInterpreter();
            // One interpreter serves both sections, and either config can come back null, for
            // example when its section has no stim, response or resources.
            PracticeFeedbackConfig = interpreter.InterpretJson(practiceFeedbackObj);
            AssessmentFeedbackConfig = interpreter.InterpretJson(assessmentFeedbackObj);
        }
    }
}
