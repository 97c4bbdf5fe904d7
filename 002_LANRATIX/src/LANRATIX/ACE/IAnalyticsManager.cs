/*
 * Declares analytics hooks for game start and end, signup, login, logout, user identity and data,
 * match stages, scene open and close, user creation, playthrough end, avatar taps and dash use.
 */
namespace LANRATIX.ACE
{
    public interface IAnalyticsManager
    {
        /// <summary>
        /// abandoned defaults to false, so a plain call reports an ordinary end.
        /// </summary>
        void GameEnded(string gameName, bool abandoned = false);

        void GameStarted(string gameName);

        /// <summary>
        /// Signup and Login both default to success with method "email".
        /// </summary>
        void Signup(bool success = true, string method = "email");

        void Login(bool success = true, string method = "email");

        void Logout(Users.User user);

        void IdentifyUser(Users.User user);

        void SetUserData(Users.User user);

        void MatchStageEnded(string stageName);

        void MatchStageStarted(string stageName);

        void SceneClosed(string sceneName);

        void SceneOpened(string sceneName);

        void UserCreated(Users.User user);

        void PlaythroughEnded(LANRATIX.ACE.Users.User user, bool finished);

        void TapOnFaradayAvatar();

        void DashUsed(string receptorName, string sceneName);
    }
}
