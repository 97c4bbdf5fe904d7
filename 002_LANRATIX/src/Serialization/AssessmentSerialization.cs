/*
 * Keeps an in-memory dictionary of shared assessments, which the Assessments property fills lazily
 * from the JSON files of one data folder. Each file is parsed, checked by building an
 * AssessmentInfo from it, and stored as raw JSON under its Name, or under its file name if Name is
 * empty. A file that fails is logged and skipped. GetAssessment builds a new AssessmentInfo from
 * the stored JSON on every call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.IO;
using Stimuli;
using UnityEngine;

namespace Serialization
{
    // The shared assessments, one JSON file each (AssessmentInfo's data) in <persistentDataPath>/Assessments/,
    // read once, on first use and on DeserializeAll
    public static class AssessmentSerialization
    {
        private const string AssessmentsDirectory = "Assessments";

        /// <summary>
        /// Null until the first read; DeserializeAll replaces it whole.
        /// </summary>
        private static Dictionary<string, JsonObject> assessments;

        private static Dictionary<string, JsonObject> Assessments
        {
            get
            {
                if (assessments == null)
                {
                    DeserializeAll();
                }
                return assessments;
            }
        }

        public static void DeserializeAll()
        {
            var loaded = new Dictionary<string, JsonObject>();
            string directory = DataManagement.PathForDataDirectory(AssessmentsDirectory);
            if (Directory.Exists(directory))
            {
                // Files are read in ordinal name order, so when two files carry the same Name, the
                // later one in that order wins.
                foreach (string file in Directory.GetFiles(directory, "*.json").OrderBy(x => x, StringComparer.Ordinal))
                {
                    try
                    {
                        JsonObject data = JsonReader.Parse(File.ReadAllText(file)).AsJsonObject;
                        if (data == null)
                        {
                            throw new FormatException("the file does not hold a JSON object");
                        }
                        // Built only so that data AssessmentInfo cannot read throws and the file
                        // is skipped at load time; the object itself is discarded.
                        new AssessmentInfo(data);
                        string name = data["Name"].AsString;
                        // For example, a file Hearing.json with an empty Name is stored under
                        // "Hearing".
                        loaded[string.IsNullOrEmpty(name) ? Path.GetFileNameWithoutExtension(file) : name] = data;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError($"Failed to read assessment file \"{file}\": {e.Message}");
                    }
                }
            }
            // Assigned only after the loop, so the old dictionary stays in place until the new one
            // is complete. A missing folder gives an empty dictionary, which is not read again
            // until DeserializeAll is called.
            assessments = loaded;
        }

        public static bool HasAssessment(string assessmentName)
        {
            return assessmentName != null && Assessments.ContainsKey(assessmentName);
        }

        // A new copy of the assessment of that name, or null
        public static AssessmentInfo GetAssessment(string assessmentName)
        {
            if (assessmentName == null || !Assessments.TryGetValue(assessmentName, out JsonObject data))
            {
                return null;
            }
            var assessment = new AssessmentInfo(data);
            if (string.IsNullOrEmpty(assessment.Name))
            {
                // Fills in the key it was looked up by when the JSON carries no name, which
                // matches a key taken from the file name.
                assessment.Name = assessmentName;
            }
            return assessment;
        }

        public static IEnumerable<string> GetAssessmentNames()
        {
            return Assessments.Keys.OrderBy(x => x, StringComparer.Ordinal);
        }

        public static string GetSanitizedAssessmentFilename(string assessmentName)
        {
            return FilePath.SanitizeForFilename(assessmentName, "Assessment") + ".json";
        }

        // No assessment server is part of this program: every download answers that the assessments are not available
        public static void DownloadAssessments(IEnumerable<string> filenames, Action successCallback, Action<long, string> errorCallback)
        {
            errorCallback(0, $"Assessments not available ({string.Join(", ", filenames)}): there is no assessment server.");
        }
    }
}
