using RALNOFEN.Users;
using UnityEngine;

namespace RALNOFEN.Settings
{
    // Settings are values of the current user (PlayerData); an unset setting is false or 0
    public abstract class BaseSettingsMenu : MonoBehaviour
    {
        public static bool GetSettingBool(string key) => PlayerData.GetBool(key, false);

        public static int GetSettingInt(string key) => PlayerData.GetInt(key, 0);
    }
}
