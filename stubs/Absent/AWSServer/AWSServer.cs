// Stands for the absent AWSServer web client: uploads are kept in a local folder, and the MatML switchboard is asked
// on this machine (MatMLSwitchboardStandIn).
//   <persistentDataPath>/AWSServer/<organization>/<study>/<application>/<logging name>/<file>   the uploaded files
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using LightJson;
using RALNOFEN.Web.RequestModels;
using UnityEngine;
using UnityEngine.Networking;

namespace RALNOFEN.Web
{
    // A server's answer: a value, or an error message
    public class ServerResponse<T>
    {
        public T Value { get; }
        public string ErrorMessage { get; }
        public bool HasError => ErrorMessage != null;

        public ServerResponse(T value, string errorMessage = null)
        {
            Value = value;
            ErrorMessage = errorMessage;
        }
    }

    public static class AWSServer
    {
        public static string Folder => Path.Combine(Application.persistentDataPath, "AWSServer");

        // Uploads a file of a user's (flag: an upload option of the absent client, not used by this stand-in).
        // The answer comes on the next frame.
        public static void PostFileToAWS(string loggingName, string filePath, string organization, string study, string application,
            bool flag, Action<WebRequestResponseWithHandler> callback)
        {
            WebRequestResponseWithHandler response;
            try
            {
                string directory = Path.Combine(Folder, organization, study, application, loggingName);
                Directory.CreateDirectory(directory);
                File.Copy(filePath, Path.Combine(directory, Path.GetFileName(filePath)), true);
                response = new WebRequestResponseWithHandler(200, "", UnityWebRequest.Result.Success);
            }
            catch (Exception e)
            {
                response = new WebRequestResponseWithHandler(0, e.Message, UnityWebRequest.Result.ConnectionError);
            }

            UnityStandIn.Engine.NextFrame(() => callback?.Invoke(response));
        }

        // Asks the MatML switchboard for the next battery of a session; an empty battery ends the session
        public static Task<ServerResponse<JsonObject>> GetSwitchboardBatteryFromMatMlAsync(string userName, string organization,
            Guid sessionGUID, string filenamePrefix, string version, string primerBatteryFilename, JsonObject headers,
            List<SwitchboardBatteryRun> runs)
        {
            var request = new JsonObject()
            {
                { "UserName", userName },
                { "Organization", organization },
                { "Session", sessionGUID.ToString() },
                { "FilenamePrefix", filenamePrefix },
                { "Version", version },
                { "PrimerBatteryFilename", primerBatteryFilename },
                { "Headers", headers }
            };
            var runArray = new JsonArray();
            foreach (SwitchboardBatteryRun run in runs)
            {
                runArray.Add(run.ToJsonObject());
            }
            request.Add("Runs", runArray);

            return MatMLSwitchboardStandIn.Answer(request);
        }
    }
}
