using RALNOFEN.Settings;
using RALNOFEN.Users;

public class SettingsMenu : BaseSettingsMenu
{
    // Counts the batteries the user has started
    public static int BatteryNumber
    {
        get => PlayerData.GetInt("BatteryNumber", 0);
        set => PlayerData.SetInt("BatteryNumber", value);
    }

    // Counts the stages run in the current battery (-1 before the first)
    public static int RunNumber
    {
        get => PlayerData.GetInt("RunNumber", -1);
        set => PlayerData.SetInt("RunNumber", value);
    }

    public static bool HasAdminAccess => PlayerData.GetBool("AdminAccess", false);
}
