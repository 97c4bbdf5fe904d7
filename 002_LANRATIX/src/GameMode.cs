// The game modes GameModeManager switches between; MAX stands for none chosen
public enum GameMode
{
    MAX
}
