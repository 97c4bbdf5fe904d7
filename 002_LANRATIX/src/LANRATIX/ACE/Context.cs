/*
 * A lazily created ScriptableObject singleton holding app-wide state: a Firebase reference built
 * in the constructor, and the current user. Setting CurrentUser saves the user's key in
 * PlayerPrefs. PreLoadUser later reads that key back to rebuild and load the user when none is
 * held in memory.
 */
using System.Collections;
using I2.Loc;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.AdvancedCoroutine;
using LANRATIX.ACE.DataProviders;
using LANRATIX.ACE.I2_Extension;
using LANRATIX.ACE.Users;
using UnityEngine;

namespace LANRATIX.ACE{
	
	public class Context : ScriptableObject
	{
		public SimpleFirebaseUnity.Firebase FbBasePath;
        public bool PlayBackGroundMusic = true;
		public const string CODEENTRYPASS = "CODE_ENTRY_PASSWORD";
		private const string CURRENT_USER_PATH = "__Context.currentUser";
        
		public Context()
		{
			FbBasePath = SimpleFirebaseUnity.Firebase.CreateNew("appdata.example", "");
            FbBasePath = FbBasePath.Child("versions", false).Child("standard__131Fke6K", false);

        }

        private static Context _instance = null;
        
		public static Context Get()
		{
			
			return _instance ?? (_instance = ScriptableObject.CreateInstance<Context>());
		}
		
		private User _currentUser = null;
		
		public User CurrentUser
		{
			get { return _currentUser; }

			set
			{
				string key = value?.Key;
				// The key is written before the field changes, so the stored key follows every
				// assignment, including a null user, which stores value?.Key as null.
				PlayerPrefs.SetString(CURRENT_USER_PATH, key);
				
				_currentUser = value;
			}
		}

		public string GetCurrentUserLocalStoragePath()
		{
			return CURRENT_USER_PATH;
		}

		public IEnumerator PreLoadUser()
		{
			// Returns at once when a user is already in memory, so a user set during this session
			// is never replaced by the stored one.
			if(_currentUser != null)
				yield break;

			var currentUserId = PlayerPrefs.GetString(CURRENT_USER_PATH); 
			if (!string.IsNullOrEmpty(currentUserId)) {
				_currentUser = new User {Key = currentUserId};
				
				//Cannot have nested IEnumerators, Unity throws exceptions
				yield return CoroutineManagerComp.Get().StartCoroutine(_currentUser.Load());
			}
		}
    }
}
