/*
 * Reads the app's product name and version from Unity's player settings.
 */
using UnityEngine;

namespace RALNOFEN.Users
{
    public static class ApplicationData
    {
        public static string Name => Application.productName;

        public static string Version => Application.version;
    }
}
