using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;

// The local copies of files named by URL, in the folder DownloadCache under Application.persistentDataPath
// (https://host/path/file is kept as DownloadCache/host/path/file). Nothing is downloaded on this machine:
// a URL not in the cache answers with an error.
public class DownloadCache : MonoBehaviour
{
    public bool IsCached(string url)
    {
        return File.Exists(GetCachePath(url));
    }

    // Answers with the file's bytes, or with an error message, on the next frame
    public void GetURL(string url, Action<byte[]> dataCallback, Action<string> errorCallback)
    {
        if (isActiveAndEnabled)
        {
            StartCoroutine(Fetch(url, dataCallback, errorCallback));
        }
        else
        {
            Answer(url, dataCallback, errorCallback);
        }
    }

    private IEnumerator Fetch(string url, Action<byte[]> dataCallback, Action<string> errorCallback)
    {
        yield return null;
        Answer(url, dataCallback, errorCallback);
    }

    private static void Answer(string url, Action<byte[]> dataCallback, Action<string> errorCallback)
    {
        byte[] data = null;
        string error = null;
        try
        {
            string path = GetCachePath(url);
            if (File.Exists(path))
            {
                data = File.ReadAllBytes(path);
            }
            else
            {
                error = $"\"{url}\" is not in the download cache and cannot be downloaded on this machine.";
            }
        }
        catch (Exception e)
        {
            error = $"\"{url}\" could not be read from the download cache: {e.Message}";
        }

        if (data != null)
        {
            dataCallback?.Invoke(data);
        }
        else
        {
            errorCallback?.Invoke(error);
        }
    }

    private static string GetCachePath(string url)
    {
        string relative = Uri.TryCreate(url ?? "", UriKind.Absolute, out Uri uri) && !uri.IsFile
            ? uri.Host + Uri.UnescapeDataString(uri.AbsolutePath) + uri.Query
            : url ?? "";

        char[] invalid = Path.GetInvalidFileNameChars();
        string[] parts = relative.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries)
                                 .Select(part => new string(part.Select(c => invalid.Contains(c) ? '_' : c).ToArray()))
                                 .Where(part => part != "." && part != "..")
                                 .ToArray();

        return Path.Combine(new[] { Application.persistentDataPath, "DownloadCache" }.Concat(parts).ToArray());
    }
}
