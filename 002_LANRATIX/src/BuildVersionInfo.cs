/*
 * Loads the build version text through Resources by file name. If the asset is missing, it logs an
 * error naming the expected path and returns a placeholder string instead.
 */
using UnityEngine;
using UnityEngine.Assertions;

public static class BuildVersionInfo
{
    public const string buildVersionPath = "Assets/Resources/BuildVersion.txt";
    public const string fileName = "BuildVersion";

    public static string GetBuildVersion()
    {
        string version = "BuildVersionInfo_Error";
        var textFile = Resources.Load<TextAsset>(fileName);

        if (textFile != null)
            version = textFile.text;
        else
            Debug.LogError($"BuildVersion file not found at {buildVersionPath}");

        return version;
    }
}
