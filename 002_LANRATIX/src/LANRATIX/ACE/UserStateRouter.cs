using System;
using System.Collections;
using LANRATIX.ACE.Games;
using LANRATIX.ACE.Users;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using AlriDex.Utils;
using AlriDex.Setup;

namespace LANRATIX.ACE
{
    public class UserStateRouter : BaseComponent
    {
        [SerializeField] private bool _checkOnAwake = true;

        #region scenes_names

        private const string AuthenticationScene = "EngageAuthentication";
        private const string IntroductionScene = "Introduction";

        private const string SceneOfTutorialGame = "BRT"; // brt scene
        private const string SceneOfGameSelection = "GamesMap"; //Game selector scene, after reaching an asesment phase
        private const string LanguageSelection = "LanguageSelection"; // Unknown Language use
        private const string CodeEntryScreen = "EngageCodeEntry"; //Post login Code Entry Screen for Hardware Which Has Input set, for allowing further navigation
        private const string SceneForReturningParticipants = "WelcomeBack";

        #endregion

        private Context _context;

        public static bool codeSuccesful = false;

        protected override void Awake()
        {
            base.Awake();

            this._context = Context.Get();
        }

        protected override void Start()
        {
            base.Start();

            // With _checkOnAwake off, routing waits for an explicit CheckUserAndReroute call, such
            // as from RootScene.
            if (_checkOnAwake)
                CheckUserAndReroute();
        }

        [UsedImplicitly]
        public void CheckUserAndReroute()
        {
            StartCoroutine(_CheckUserAndReroute());
        }

        /*
         * Main Chunk of code that routes from Scene to Scene.
         */
        public IEnumerator _CheckUserAndReroute()
        {
            _context = Context.Get();

            Debug.LogFormat("Router: Routing requested");

            // Keep in mind that several preloading components are awaited at RootScene, but this one is
            // also awaiting the user preloaded from a LocalStorage.
            yield return new WaitForEndOfFrame();

            var user = _context.CurrentUser;

            if (user == null)
            {
                // Never logged before. Probable first time using the app.
                RerouteIfNeeded(AuthenticationScene);
                yield break;
            }

            // Runs before the checks below so they see a session that inactivity may have reset.
            yield return CheckInactivitySessionTime();

            // Branch order matters. An incomplete profile or tutorial data wins over dialog stage
            // 2, which wins over the practice check.
            if (!user.IsGenderSet() || !user.IsAgeSet() || !user.DataComplete(SceneOfTutorialGame))
            {
                RerouteIfNeeded(IntroductionScene);
            }
            else if (user.GamesMapDialogStage == 2)
            {
                RerouteIfNeeded(SceneForReturningParticipants);
            }
            else if (!user.HavePlayedGameForThisSession(SceneOfTutorialGame))
            {
                // No practice data, route to practice
                if (!GlobalConfig.Get().PlayBrt)
                {
                    RerouteIfNeeded(SceneOfGameSelection);
                }
                else
                {
                    RerouteIfNeeded(SceneOfTutorialGame);
                }
            }
            else
            {
                // We have practice data and all attention test games data, time to load the game selection screen
                RerouteIfNeeded(SceneOfGameSelection);
            }
        }

        /// <summary>
        /// Last activity is UpdatedAt, or CreatedAt when UpdatedAt is 0. Reaching
        /// DaysBeforeClossingSession resets the session, reloads the config and saves the user.
        /// </summary>
        private IEnumerator CheckInactivitySessionTime()
        {
            var context = Context.Get();

            int lastUpdateUnixTime = context.CurrentUser.UpdatedAt != 0
                ? context.CurrentUser.UpdatedAt
                : context.CurrentUser.CreatedAt;

            // Only whole days count, so 47 hours since the last update gives 1.
            int daysSinceLastUpdate = DateTimeUtils.FromUnixTimestamp(DateTimeUtils.UnixTimestamp())
                .Subtract(DateTimeUtils.FromUnixTimestamp(lastUpdateUnixTime)).Days;
            DebugX.LogFormat("Inactivity DAYS: {0}; Days to close: {1}", daysSinceLastUpdate, GlobalConfig.Get().DaysBeforeClossingSession);

            if (daysSinceLastUpdate >= GlobalConfig.Get().DaysBeforeClossingSession)
            {
                context.CurrentUser.ResetSessionByInactivity();
                GlobalConfig.Get().Reload();
                yield return context.CurrentUser.Save();
            }
        }

        /// <summary>
        /// The load is skipped when the target is already the active scene, so routing to it does
        /// not reload it.
        /// </summary>
        private static void RerouteIfNeeded(string gameScene)
        {
            if (!SceneManager.GetActiveScene().name.Equals(gameScene))
            {
                SceneManager.LoadScene(gameScene);
            }
        }
    }
}
