/*
 * Game manager for a mode with no world input and no end-level or death flow. Both input handlers
 * report nothing handled. Starting and logging do nothing. The end-level and death notifications
 * throw InvalidOperationException.
 */
using UnityEngine;

public class LameBackGameManager : PopzGameManager
{
    #region Members

    private static LameBackGameManager _instance;

    #endregion
    #region Properties
    /// <summary>
    /// Finds the first instance in the scene on first access and caches it. FindObjectOfType
    /// returns null if there is none.
    /// </summary>
    public static LameBackGameManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<LameBackGameManager>();
            }
            return _instance;
        }
    }
    #endregion
    #region Methods

    // Use this for initialization
    void Awake()
    {
        // nLevelTagged is static on PopzGameManager, so this sets the end score reported by every
        // manager subclass.
        nLevelTagged = 1;
    }

    public override void StartGame()
    {
        
    }
    
    public override bool HandleTouchInput(Touch touch)
    {
        return false;
    }

    public override bool HandleMouseInput()
    {
        return false;
    }

    protected override void LogGameMode(int highestScore, int endingScore)
    {
        
    }

    public override void NotifyPlayerEnteredEndLevel()
    {
        throw new System.InvalidOperationException();
    }

    public override void NotifyPlayerDied()
    {
        throw new System.InvalidOperationException();
    }
    #endregion
}
