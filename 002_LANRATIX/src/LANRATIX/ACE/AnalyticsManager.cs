/*
 * A lazily created singleton implementing IAnalyticsManager, with one method per tracked event
 * such as stage, scene, user, game, playthrough and dash events. Methods that carry data gather
 * their arguments into a fresh dictionary of string keys and object values. Each method builds its
 * own dictionary, so no state is shared between calls apart from the singleton itself.
 */
using System.Collections.Generic;
using LANRATIX.ACE.Users;
using AlriDex.Utils;

namespace LANRATIX.ACE
{
	//
	// This class should wrap all the methods we use to track events. 
	//
    
	public class AnalyticsManager : IAnalyticsManager
	{
		private static IAnalyticsManager _instance = null;
        
		public static IAnalyticsManager Get()
		{
			// Creates the instance on the first call and returns that same instance on every later
			// call, typed as the interface.
			return _instance ?? (_instance = new AnalyticsManager());
		}

        public void MatchStageStarted(string stageName)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // Stage, scene and user events all store their single value under the same key,
            // "Name".
            parameters.Add("Name", stageName);
        }

        public void MatchStageEnded(string stageName)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("Name", stageName);
        }

        public void SceneOpened(string sceneName)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("Name", sceneName);
        }

        public void SceneClosed(string sceneName)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("Name", sceneName);
        }
        
        public void UserCreated(User user)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // Reads user.Username, so passing a null user throws a NullReferenceException.
            parameters.Add("Name", user.Username);
        }
        
        public void Signup(bool success = true, string method = "email")
        {
        }
        
        public void Login(bool success = true, string method = "email")
        {
        }

        public void Logout(User user)
        {            
        }

        public void IdentifyUser(User user)
        {
        }
        
        public void SetUserData(User user)
        {
            bool customGender = string.IsNullOrEmpty(user.Gender);
        }
        
        public void GameStarted(string gameName)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // Game events use the key "Game Name" rather than "Name".
            parameters.Add("Game Name", gameName);
        }

        public void GameEnded(string gameName, bool abandoned = false)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("Game Name", gameName);
            // The abandoned flag is boxed as an object value and is false when the caller omits
            // it.
            parameters.Add("Abandoned", abandoned);
        }
        
        public void PlaythroughEnded(User user, bool finished)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // The games-played count is read from the user at the moment the playthrough ends.
            parameters.Add("Games Played", user.GamesPlayedCount());
            parameters.Add("Finished", finished);
        }
        
        public void TapOnFaradayAvatar()
        {
        }

        public void DashUsed(string receptorName, string sceneName)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // Within each dictionary the keys are distinct, so none of these Add calls can throw
            // for a duplicate key.
            parameters.Add("Receptor", receptorName);
            parameters.Add("Scene", sceneName);
        }
    }
}
