/*
 * Converts the trials JSON of one version into dataset items, one per element of the trials array
 * at most. For each trial it reads the presentation types and id, the response type and choices,
 * and an optional difficulty. A trial missing its id or response type is skipped with a logged
 * error. A JSON object without a trials key gives an empty list.
 */
using LightJson;
using SimpleStimulusResponse.Task.DataSource.Dataset;
using System.Collections.Generic;
using UnityEngine;

namespace SimpleStimulusResponse.Task.DataSource.JsonInterpretation
{
    public class SimpleStimulusResponseTrialJsonInterpreter : ISimpleStimulusResponseJsonInterpreter
    {
        public List<SimpleStimulusResponseTaskDatasetItem> InterpretJson(JsonObject trialsJson)
        {
            var datasetitems = new List<SimpleStimulusResponseTaskDatasetItem>();

            if (trialsJson.ContainsKey("trials"))
            {
                var trials = (JsonArray)trialsJson["trials"];

                for (int i=0; i<trials.Count; i++)
                {
                    JsonObject trialObj = trials[i].AsJsonObject;
                    JsonObject presentationObj = null;
                    JsonObject responseObj = null;

                    // Difficulty defaults to 1. A value that is not an integer is ignored, and an
                    // integer below 1 is raised to 1 with an error, so 0 and -3 both become 1.
                    int difficulty = 1;

                    JsonArray presentationArray = null;
                    JsonArray choicesArray = null;

                    if (trialObj.ContainsKey("presentation"))
                    {
                        presentationObj = (JsonObject)trialObj["presentation"];
                    }
                    if (trialObj.ContainsKey("response"))
                    {
                        responseObj = (JsonObject)trialObj["response"];
                    }
                    if (trialObj.ContainsKey("difficulty"))
                    {
                        JsonValue difficultyValue = trialObj["difficulty"];
                        if (difficultyValue.IsInteger)
                        {
                            difficulty = difficultyValue.AsInteger;
                            if (difficulty < 1)
                            {
                                Debug.LogError($"Difficulty value for trial {i} is less than 1 ({difficulty}), setting to 1.");
                                difficulty = 1;
                            }
                        }
                    }
                    // From here on, the presentation and response objects are read without null
                    // checks, so each trial needs both.
                    if (presentationObj.ContainsKey("type"))
                    {
                        presentationArray = (JsonArray)presentationObj["type"];
                    }
                    if (responseObj.ContainsKey("choices"))
                    {
                        choicesArray = (JsonArray)responseObj["choices"];
                    }
                
                    List<string> presentationTypes = GetPresentationTypesSafe(presentationArray);
                    string presentationID = (string)presentationObj.Get("id", "");
                    string responseType = (string)responseObj.Get("type", "");
                    List<ResponseData> responses = GetResponsesSafe(choicesArray);

                    // An empty id or response type skips the trial with continue, so the returned
                    // list can be shorter than the trials array. The logged index i still counts
                    // positions in the JSON array.
                    if (presentationTypes == null || presentationID == "" || responseType == "" || presentationID == null || responseType == null)
                    {
                        Debug.LogError("Unable to create trial from json object as 1 or more of required datasetitem info is missing.");
                        continue;
                    }

                    datasetitems.Add(new SimpleStimulusResponseTaskDatasetItem()
                    {
                        presentationTypes = presentationTypes,
                        presentationID = presentationID,
                        responseType = responseType,
                        responses = responses,
                        difficulty = difficulty
                    });
                }
            }

            return datasetitems;
        }

        /// <summary>
        /// Returns an empty list when the type array is missing; otherwise each element is cast to
        /// string, in order.
        /// </summary>
        private List<string> GetPresentationTypesSafe(JsonArray presentationArray)
        {
            var types = new List<string>();

            if (presentationArray != null)
            {
                for (int i = 0; i < presentationArray.Count; i++)
                {
                    var valName = (string)presentationArray[i];
                    types.Add(valName);
                }
            }

            return types;
        }

        /// <summary>
        /// Each choice becomes a ResponseData whose id defaults to an empty string and whose
        /// correct flag defaults to false, so a choice without a correct flag counts as incorrect.
        /// A missing choices array gives an empty list.
        /// </summary>
        private List<ResponseData> GetResponsesSafe(JsonArray responseChoices)
        {
            var responses = new List<ResponseData>();

            if (responseChoices != null)
            {
                for (int i = 0; i < responseChoices.Count; i++)
                {
                    JsonObject choiceObj = responseChoices[i].AsJsonObject;
                    var id = (string)choiceObj.Get("id", "");
                    bool correct = (bool)choiceObj.Get("correct", false);
                    responses.Add(new ResponseData(id, correct));
                }
            }

            return responses;
        }
    }
}
