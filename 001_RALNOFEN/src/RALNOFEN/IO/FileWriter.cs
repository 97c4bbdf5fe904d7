using System;
using System.IO;
using LightJson;
using UnityEngine;

namespace RALNOFEN.IO
{
    public static class FileWriter
    {
        // Writes the object that createJson builds to path. Returns false on failure.
        public static bool WriteJson(string path, Func<JsonObject> createJson)
        {
            try
            {
                // createJson runs inside the try, so an exception while building the object is
                // logged and returns false like a failed write.
                File.WriteAllText(path, createJson().ToString(true));
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError($"Failed to write JSON file \"{path}\": {e.Message}");
                return false;
            }
        }
    }
}
