/*
 * Holds global game state in statics: the active game manager, a retry count, the current level
 * name, music volume and pause state. Setting IsPaused changes Unity's time scale first and then
 * raises the pause or unpause event, so listeners run with time already stopped or restored.
 */
using UnityEngine;
using RALNOFEN.Settings;

public class GameModeManager : Singleton<GameModeManager>
{
    #region Members

    #region Methods

    public static PopzGameManager CurrentGameManager { get; private set; }

    // Used to check if the user can play again.
    private static int retriesAvailable = 2;
    /// <summary>
    /// Reading reports whether any retries remain. Assigning ignores the given value and reloads
    /// the count from the SM_ReplayLimit setting, so any assignment acts as a reset.
    /// </summary>
    public static bool RetryAvailable
    {
        get
        {
            return retriesAvailable > 0;
        }
        set
        {
            retriesAvailable = BaseSettingsMenu.GetSettingInt("SM_ReplayLimit");
        }
    }

    /// <summary>
    /// Unpaused time scale: 0.75 when the SlowMode setting is on, otherwise 1.
    /// </summary>
    private static float GameSpeed
    {
        get
        {
            if(BaseSettingsMenu.GetSettingBool("SlowMode"))
            {
                return 0.75f;
            }
            else
            {
                return 1.0f;
            }
        }
    }

    #endregion
    #region Events
    public delegate void PauseNotification();
    /// <summary>
    /// Both events start with an empty delegate, so they can be raised with no subscribers and
    /// without a null check.
    /// </summary>
    public static event PauseNotification NotifyPause = delegate { };
    public static event PauseNotification NotifyUnPause = delegate { };

    #endregion

    #region Properties

    private static bool isPaused = false;
    public static bool IsPaused
    {
        get
        {
            return isPaused;
        }
        set
        {
            isPaused = value;
            // Set game time
            Time.timeScale = value ? 0 : GameSpeed;

            if (isPaused)
            {
                NotifyPause();
            }
            else
            {
                NotifyUnPause();
            }
        }
    }

    public static string CurrentLevel { get; set; }

    public static bool gameModesStale = false;

    public static float musicVolume = 0.125f;

    private static GameMode gameMode = GameMode.MAX;
    #endregion
    #endregion
}
