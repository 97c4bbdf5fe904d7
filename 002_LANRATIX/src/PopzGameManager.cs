/*
 * Abstract base for game modes. Subclasses handle input, starting, end-level and death
 * notifications, and logging. By default the end score is the shared tagged-level count and the
 * highest score is highestLevelReached.
 */
using UnityEngine;

public abstract class PopzGameManager : MonoBehaviour
{
	#region Members

	/// <summary>
	/// Static, so there is one count shared by every subclass and instance.
	/// </summary>
	protected static int nLevelTagged = 0;
    #endregion

    #region Properties

    public int highestLevelTagged { get; protected set; }
	public int highestLevelReached { get; protected set; }
    #endregion

    #region Methods

    public abstract bool HandleTouchInput(Touch touch);
    public abstract bool HandleMouseInput();
    public abstract void StartGame();

	public abstract void NotifyPlayerEnteredEndLevel ();
	public abstract void NotifyPlayerDied ();

    protected virtual int GetEndScore()
    {
        return nLevelTagged;
    }

    protected virtual int GetHighestScore()
    {
        return highestLevelReached;
    }

    protected abstract void LogGameMode(int highestScore, int endingScore);
    #endregion
}
