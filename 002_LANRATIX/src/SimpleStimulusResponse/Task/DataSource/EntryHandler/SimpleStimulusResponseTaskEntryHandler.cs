/*
 * Loads a whole task from a set of zip entries. It finds the one task config JSON, passes it to
 * the task config interpreter and copies out the header, logging and feedback settings. It then
 * takes the assessment version named in its own config and feeds the matching entries to a version
 * entry handler. When practice is enabled, a second version handler is built the same way from the
 * practice folder, and both handlers share one config carrying the volume setting. IsReady stays
 * false until Completed is called, which HandleEntries never does.
 */
using LightJson;
using LightJson.Serialization;
using SimpleStimulusResponse.Task.DataSource.DataAccessor;
using SimpleStimulusResponse.Task.DataSource.JsonInterpretation;
using SimpleStimulusResponse.Task.Feedback.Config;
using SimpleStimulusResponse.Task.Logging;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;

namespace SimpleStimulusResponse.Task.DataSource.EntryHandler
{
    public class SimpleStimulusResponseTaskEntryHandler : SimpleStimulusResponseEntryHandlerBase, ISimpleStimulusResponseTaskDataAccessor
    {
        private readonly SimpleStimulusResponseTaskEntryHandlerConfig config;

        public JsonObject TaskConfig { get; private set; }

        public SimpleStimulusResponseTaskJsonHeaderInfo HeaderInfo { get; private set; }
        public SimpleStimulusResponseTaskLoggingConfig LoggingConfig { get; private set; }
        public SimpleStimulusResponseTaskFeedbackConfig PracticeFeedbackConfig { get; private set; }
        public SimpleStimulusResponseTaskFeedbackConfig AssessmentFeedbackConfig { get; private set; }

        public ISimpleStimulusResponseVersionDataAccessor PracticeAccessor { get; private set; }
        public ISimpleStimulusResponseVersionDataAccessor AssessmentAccessor { get; private set; }

        public bool IsReady { get; private set; }

        public SimpleStimulusResponseTaskEntryHandler(SimpleStimulusResponseTaskEntryHandlerConfig config) : base()
        {
            this.config = config;
        }

        public override void HandleEntries(IEnumerable<ZipArchiveEntry> entries)
        {
            // Single throws unless exactly one entry path contains the config file name, so a
            // missing config or a second copy anywhere in the archive stops loading before any
            // property is set.
            ZipArchiveEntry taskConfigEntry = entries.Single(e => e.FullName.Contains("SSRTaskConfig.json"));

            string taskConfigText = Encoding.UTF8.GetString(ReadFully(taskConfigEntry.Open()));
            JsonObject taskConfigJson = (JsonObject)JsonReader.Parse(taskConfigText);
            var interpreter = new SimpleStimulusResponseTaskConfigJsonInterpreter();


            interpreter.InterpretTaskConfig(taskConfigJson);
            HeaderInfo = interpreter.TaskJsonHeaderInfo;
            LoggingConfig = interpreter.LoggingConfig;
            PracticeFeedbackConfig = interpreter.PracticeFeedbackConfig;
            AssessmentFeedbackConfig = interpreter.AssessmentFeedbackConfig;
            string practiceFolderName = interpreter.PracticeFolderName;
            // The indexer throws KeyNotFoundException when versionToUse is not among the versions
            // listed in the config header. A version without folderName yields an empty string,
            // and Contains("") is true for every path, so every entry in the archive would then go
            // to the assessment handler.
            JsonObject assessmentVersionData = interpreter.VersionToData[config.versionToUse];
            var aFolderName = (string)assessmentVersionData.Get("folderName", "");
            // This writes into the header object that the interpreter built, so the chosen version
            // name becomes visible through HeaderInfo.
            HeaderInfo.usingVersionName = (string)assessmentVersionData.Get("versionName", "");

            SimpleStimulusResponseVersionEntryHandlerConfig versionHandlerConfig = new SimpleStimulusResponseVersionEntryHandlerConfig()
            {
                normalizeVolume = config.normalizeVolume
            };

            #region Handling Practice
            // Practice failures are logged and swallowed, which leaves PracticeAccessor null and
            // lets assessment loading still run. When the config has no practice,
            // PracticeFolderName is null, so Contains(null) throws ArgumentNullException inside
            // the deferred Where and ends up in this catch.
            try
            {
                if (config.usePractice)
                {
                    var practiceVersionHandler = new SimpleStimulusResponseVersionEntryHandler(versionHandlerConfig);

                    var practiceEntries = entries.Where(e => e.FullName.Contains(practiceFolderName));
                    practiceVersionHandler.HandleEntries(practiceEntries);

                    PracticeAccessor = practiceVersionHandler;
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Could not find practice entries for task. Please ensure there is a practice folder and that the name matches with what's in SSRTaskConfig.json.");
                Debug.LogException(e);
            }
            #endregion

            #region Handling Assessment
            // Assessment loading sits outside any try, so an exception from a bad assessment file
            // reaches the caller.
            var assessmentVersionHandler = new SimpleStimulusResponseVersionEntryHandler(versionHandlerConfig);

            var assessmentEntries = entries.Where(e => e.FullName.Contains(aFolderName));
            assessmentVersionHandler.HandleEntries(assessmentEntries);

            AssessmentAccessor = assessmentVersionHandler;
            #endregion
        }

        /// <summary>
        /// The ready flag is set here and nowhere else in this class.
        /// </summary>
        public override void Completed()
        {
            IsReady = true;
        }
    }
    
    /// <summary>
    /// Settings supplied before loading. versionToUse must be one of the header's listed versions,
    /// normalizeVolume is passed unchanged to every version handler, and usePractice decides
    /// whether the practice folder is loaded at all.
    /// </summary>
    public class SimpleStimulusResponseTaskEntryHandlerConfig
    {
        public string versionToUse;
        public float normalizeVolume;
        public bool usePractice;
    }
}
