// Stands for the absent RALNOFEN study server: it holds the users created on it, per game, in a local folder, and
// answers with a user's server data (what a server code gave the real client: bucket, uploadDirectory, loggingName,
// serverCode, condition, protocol, jsonDirectoryPath, jsonProtocolPath).
//   <persistentDataPath>/RALNOFENServer/<game>/users/<user name>.json
using System.IO;
using System.Linq;
using LightJson;
using LightJson.Serialization;
using UnityEngine;

public static class RALNOFENServer
{
    public static string GameName => Application.productName;

    public static string Folder => Path.Combine(Application.persistentDataPath, "RALNOFENServer");

    // Creates a user on the server
    public static void CreateUser(string gameName, string userName, JsonObject serverData)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(UserPath(gameName, userName)));
        File.WriteAllText(UserPath(gameName, userName), serverData.ToString(true));
    }

    // The server data of a user created on the server, or null
    public static JsonObject GetUser(string gameName, string userName)
    {
        string path = UserPath(gameName, userName);
        return File.Exists(path) ? JsonReader.Parse(File.ReadAllText(path)).AsJsonObject : null;
    }

    private static string UserPath(string gameName, string userName)
    {
        string Safe(string name) => string.Concat(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
        return Path.Combine(Folder, Safe(gameName), "users", Safe(userName) + ".json");
    }
}
