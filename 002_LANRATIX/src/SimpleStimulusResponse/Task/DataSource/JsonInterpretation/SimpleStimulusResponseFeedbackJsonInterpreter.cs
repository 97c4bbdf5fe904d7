/*
 * Builds a feedback config from one feedback JSON section. The stim part becomes four enable
 * flags, the response part becomes two item flags, and the resources array becomes a list of
 * feedback resource objects. Each helper returns null when handed null. The whole result is null
 * when the section itself is null or when all three parts come back null. Any enable flag that is
 * missing reads as false.
 */
using LightJson;
using SimpleStimulusResponse.Task.Feedback.Config;
using SimpleStimulusResponse.Task.Feedback.Config.Settings;
using SimpleStimulusResponse.Task.Feedback.Resource;
using System.Collections.Generic;
using UnityEngine;

namespace SimpleStimulusResponse.Task.DataSource.JsonInterpretation
{
    public class SimpleStimulusResponseFeedbackJsonInterpreter : ISimpleStimulusResponseJsonInterpreter
    {
        public SimpleStimulusResponseTaskFeedbackConfig InterpretJson(JsonObject feedbackJson)
        {
            if (feedbackJson == null)
                return null;

            JsonObject stimObj = (JsonObject)feedbackJson["stim"];
            JsonObject responseObj = (JsonObject)feedbackJson["response"];
            JsonArray resoucesObj = (JsonArray)feedbackJson["resources"];

            SimpleStimulusResponseStimFeedbackSettings stimSettings = InterpretStim(stimObj);
            SimpleStimulusResponseResponseFeedbackSettings responseSettings = InterpretResponse(responseObj);
            List<ISimpleStimulusResponseFeedbackResource> resourceHandlers = InterpretResources(resoucesObj);

            // A present resources array, even an empty one, yields a non-null list, so a section
            // holding only resources still produces a config.
            if (stimSettings == null && responseSettings == null && resourceHandlers == null)
                return null;

            return new SimpleStimulusResponseTaskFeedbackConfig()
            {
                stimSettings = stimSettings,
                responderSettings = responseSettings,
                resources = resourceHandlers
            };
        }

        private SimpleStimulusResponseStimFeedbackSettings InterpretStim(JsonObject stim)
        {
            if (stim == null)
                return null;

            JsonObject audioObj = (JsonObject)stim["audio"];
            JsonObject videoObj = (JsonObject)stim["video"];
            JsonObject imageObj = (JsonObject)stim["image"];
            JsonObject labelObj = (JsonObject)stim["label"];

            // Each flag is true only when its sub-object exists and its enable value is true; for
            // example, an audio object without enable gives enableAudio false.
            return new SimpleStimulusResponseStimFeedbackSettings()
            {
                enableAudio = audioObj != null && (bool)audioObj.Get("enable", false),
                enableVideo = videoObj != null && (bool)videoObj.Get("enable", false),
                enableImage = imageObj != null && (bool)imageObj.Get("enable", false),
                enableLabel = labelObj != null && (bool)labelObj.Get("enable", false)
            };
        }

        private SimpleStimulusResponseResponseFeedbackSettings InterpretResponse(JsonObject response)
        {
            if (response == null)
                return null;

            var itemObj = (JsonObject)response["item"];

            // Both flags read the same item object, so highlightCorrect needs an item object but
            // does not depend on enableItem.
            return new SimpleStimulusResponseResponseFeedbackSettings()
            {
                enableItem = itemObj != null && (bool)itemObj.Get("enable", false),
                highlightCorrect = itemObj != null && (bool)itemObj.Get("highlightCorrect", false)
            };
        }

        private List<ISimpleStimulusResponseFeedbackResource> InterpretResources(JsonArray resourcesArray)
        {
            if (resourcesArray == null)
                return null;

            var resoucresCache = new List<ISimpleStimulusResponseFeedbackResource>();
            foreach (JsonObject resourceConfig in resourcesArray)
            {
                // An entry without a type defaults to the empty string and is skipped silently,
                // while any other unknown type is logged and skipped, so the list holds only
                // message resources.
                string type = (string)resourceConfig.Get("type", "");

                //Make sure to add a case here if there are new resource types.
                switch (type)
                {
                    case "message":
                        resoucresCache.Add(MakeMessageResource(resourceConfig));
                        break;
                    case "":
                        break;
                    default:
                        Debug.LogError($"Unrecognized feedbackResource type: '{type}'");
                        break;
                }
            }

            return resoucresCache;
        }

        private ISimpleStimulusResponseFeedbackResource MakeMessageResource(JsonObject messageConfig)
        {
            // The messages object has to be present; a missing correct or incorrect text becomes
            // an empty string.
            var messages = (JsonObject)messageConfig["messages"];
            var correct = (string)messages.Get("correct", "");
            var incorrect = (string)messages.Get("incorrect", "");

            return new SimpleStimulusResponseMessageFeedbackResource(correct, incorrect);
        }
    }
}
