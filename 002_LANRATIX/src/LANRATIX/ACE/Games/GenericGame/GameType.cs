namespace LANRATIX.ACE.Games.GenericGame
{
	/// <summary>
	/// Real is 0, so a GameType field that was never set reads as Real, not as a missing value.
	/// </summary>
	public enum GameType
	{
		//assing new items values here, on each new case check if this value already exist. If not add the case here and on make the game work acording to new logic set as the clone scene to easily access the onject in game level
		Real,     //clone from game/SimpleAACGameScene
		Initial, //game/SimpleAACInitialScene scene; Short version with 20 trials, Clone from game/SimpleAACInitialScene
		StartingWindow, //game/SimpleAACStartingWindow scene, Clone game/SimpleAACStartingWindow
		TUTORIAL, // scene "tnt/aac-tnt-instructions"
		GAMEENDED //conclusion

	}
}
