/*
 * Describes one trial as data: its presentation types and ID, the response type, the candidate
 * responses with the correct flag for each, and a difficulty level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SimpleStimulusResponse.Task.DataSource.Dataset
{
    /// <summary>
    /// A collection of Stimulus/RESPONSE IDs to build a trial.
    /// </summary>
    public class SimpleStimulusResponseTaskDatasetItem
    {
        public List<string> presentationTypes;
        public string presentationID;
        public string responseType;
        public List<ResponseData> responses;
        /// <summary>
        /// Difficulty is 1-based. The dataset groups trials by difficulty minus one, so a value of
        /// 0 or less cannot be grouped.
        /// </summary>
        public int difficulty;
    }
    public struct ResponseData
    {
        public string responseID;
        /// <summary>
        /// A trial can mark more than one response as correct, because each response carries its
        /// own flag.
        /// </summary>
        public bool isCorrect;
        public ResponseData(string responseID, bool isCorrect)
        {
            this.responseID = responseID;
            this.isCorrect = isCorrect;
        }
    }
}
