/*
 * Runs the host character's speech-bubble dialogs on the games map and unlocks the map's game
 * buttons. After the user preloads, _Start picks one dialog sequence based on the user's dialog
 * stage, games played, unacknowledged games and how many times the full set was finished. It then
 * activates every GameButton under the sibling "Games" object. The speech bubble calls back into
 * SpeechBubbleIsOpen once it opens. That method advances the sequence and subscribes to its end,
 * and the end handler unsubscribes and closes the bubble. While a sequence is showing, _onSequence
 * blocks avatar taps. Afterwards, a tap reopens the current frame of the last sequence.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.Sounds;
using LANRATIX.ACE.Systems;
using LANRATIX.ACE.UI;
using LANRATIX.ACE.Users;
using UnityEngine;

using System;
using LANRATIX.ACE.Analytics;

using Object = UnityEngine.Object;

namespace LANRATIX.ACE.GamesMap
{
    public class FaradayTextBubble : BaseComponent 
    {
        private Context _context;
        
        [SerializeField] private BasicButton _avatar;
        [SerializeField] private SpeechBubble _speechBubble;
        /// <summary>
        /// These entry sequences are for users who have not yet passed the first dialog stage.
        /// Which one plays depends on how many times the user has finished all games.
        /// </summary>
        [SerializeField] private DialogSequence _enterSequenceFirstPlay;
        [SerializeField] private DialogSequence _enterSequenceSecondPlay;
        [SerializeField] private DialogSequence _enterSequenceNthPlay;


        /// <summary>
        /// These sequences follow a played game and are chosen by how many games have been played
        /// in total.
        /// </summary>
        [SerializeField] private DialogSequence _firstMinigameSequence;
        [SerializeField] private DialogSequence _secondMinigameSequence;
        [SerializeField] private DialogSequence _thirdMinigameSequence;
        [SerializeField] private DialogSequence _nthtMinigameSequence;
        [SerializeField] private DialogSequence _randomMinigameSequence;

        [SerializeField] private DialogSequence _firstGameFinishSequence;
        [SerializeField] private DialogSequence _nthGameFinishSequence;
        
        private DialogSequence _currentSequence;

        /// <summary>
        /// Set when a sequence starts or reopens, and cleared only once the bubble has finished
        /// closing. OpenDialog ignores taps while it is true.
        /// </summary>
        private bool _onSequence;
        
        [SerializeField] private VoiceoverSpec _voiceOverSource;
        
        [SerializeField]
        private string[] _randomMiniGameTexts;

        private Platform _platform;

        public GameButton[] GameButtons { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            _context = Context.Get();
            
            var games = transform.parent.Find("Games");
            // Inactive buttons are included, so ActivateGameButtons reaches every one of them.
            GameButtons = games.GetComponentsInChildren<GameButton>(true);
            _platform = transform.parent.GetComponentInChildren<Platform>();
            _onSequence = false;
        }
        
        protected override void Start()
        {
            base.Start();
            // Subscribed here and removed in OnDestroy, so the avatar never calls into a destroyed
            // component.
            _avatar.Released += OpenDialog;
            StartCoroutine(_Start());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            _avatar.Released -= OpenDialog;
            if (_currentSequence != null)
            {
                _currentSequence.OnSequenceFinished -= OnCurrentSequenceFinished;
            }
        }

        #region PUBLIC_METHODS

        public void StartGameCompletionSequence()
        {
            StartCoroutine(_StartGameCompletionSequence(_context.CurrentUser.TimesFinishedGame));
        }

        public void SpeechBubbleIsOpen()
        {
            _currentSequence.GoNext();
            // OnCurrentSequenceFinished removes this subscription, so each open or reopen adds
            // exactly one.
            _currentSequence.OnSequenceFinished += OnCurrentSequenceFinished;
        }

        public void SpeechBubbleIsReOpen()
        {
            _currentSequence.ReopenCurrentFrame();
            _currentSequence.OnSequenceFinished += OnCurrentSequenceFinished;
        }

        public void ActivateGameButtons()
        {
            foreach (var gameButton in GameButtons)
            {
                gameButton.active = true;
            }
            // Activating the buttons also marks the first dialog stage as done.
            FinishFirstStage();
        }

        [UsedImplicitly]
        public void FinishFirstStage()
        {
            var user = _context.CurrentUser;
            // The user is saved only on the first move to stage 1; later calls return without
            // writing.
            if (user.GamesMapDialogStage == 1) return;
            user.GamesMapDialogStage = 1;
            StartCoroutine(_context.CurrentUser.Save(true));
        }

        #endregion

        #region PRIVATE_METHODS
        private IEnumerator _Start()
        {
            yield return StartCoroutine(_context.PreLoadUser());

            var user = _context.CurrentUser;
            var timesGameFinished = user.TimesFinishedGame;
            // Stage 0 means the user has never got through the map's first dialog, so an entry
            // sequence plays instead.
            if (_context.CurrentUser.GamesMapDialogStage > 0)
            {
                var unackGames = user.UnacknowledgedGames.Count;
                var gamesPlayed = user.GamesPlayedCount();
                var gamePlayTotal = GlobalConfig.Get().ActiveGames.Count;

                // Once every active game has been played, the completion sequence plays. This
                // check comes before the one for unacknowledged games.
                if (gamesPlayed >= gamePlayTotal)
                {
                    yield return StartCoroutine(_StartGameCompletionSequence(timesGameFinished));
                }
                else if (unackGames > 0)
                {
                    yield return new WaitForSeconds(1f);
                    // The 1-second and 2-second waits space the platform's acknowledgement out
                    // from the dialog that follows.
                    _platform.AcknowledgedGames();
                    yield return new WaitForSeconds(2f);
                    
                    if (gamesPlayed > 4)
                    {
                        var randomLoc = _randomMinigameSequence.GetComponentInChildren<Localize>(true);
                        
                        // After the fifth game a random text term is picked. The same term is used
                        // as the voice-over clip name, so each text needs a clip with that name.
                        randomLoc.SetTerm(_randomMiniGameTexts[UnityEngine.Random.Range(0, _randomMiniGameTexts.Length)]);
                        randomLoc.SendMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
                        
                        _voiceOverSource.AudioClipName = randomLoc.Term;
                        StartSequence(_randomMinigameSequence);
                    }
                    else
                    {
                        // For example, 3 games played selects the second sequence. For 0 to 2
                        // games, the first sequence plays if the user has never finished all
                        // games, otherwise the nth one. With no unacknowledged games and not all
                        // games played, no sequence starts.
                        switch (gamesPlayed)
                        {
                            case 0:
                            case 1:
                            case 2:
                                StartSequence(timesGameFinished == 0 ? _firstMinigameSequence : _nthtMinigameSequence);
                                break;
                            case 3:
                                StartSequence(_secondMinigameSequence);
                                break;
                            case 4:
                                StartSequence(_thirdMinigameSequence);
                                break;
                        }
                    }
                    
                }
            }
            else
            {
                switch (timesGameFinished)
                {
                    case 0:
                        StartSequence(_enterSequenceFirstPlay);
                        break;
                    case 1:
                        StartSequence(_enterSequenceSecondPlay);
                        break;
                    default:
                        StartSequence(_enterSequenceNthPlay);
                        break;
                }
            }

            // Every path through _Start reaches this point, even when no sequence was started.
            ActivateGameButtons();
        }

        private IEnumerator<float> _StartGameCompletionSequence(int timesGameFinished)
        {
            // Runs after the bubble opens. The extra callback raises the platform, which then
            // advances the sequence.
            StartSequence(timesGameFinished == 0 ? _firstGameFinishSequence : _nthGameFinishSequence, 
                () =>
                {
                    _platform.Raise(_currentSequence.GoNext);
                });
            // AcknowledgedGames runs one frame after the bubble was asked to open.
            yield return 0f;
            _platform.AcknowledgedGames();
        }

        private void StartSequence(DialogSequence sequence, Action isOpen = null)
        {
            _onSequence = true;
            _currentSequence = sequence;
            _speechBubble.Open(sequence, () =>
            {
                SpeechBubbleIsOpen();
                if (isOpen != null) isOpen();
            });
        }

        private void OnCurrentSequenceFinished(DialogSequence sequence)
        {
            _currentSequence.OnSequenceFinished -= OnCurrentSequenceFinished;
            _speechBubble.Close(() =>
            {
                _onSequence = false;
            });
        }

        private void OpenDialog(IBasicButton button)
        {
            // A tap does nothing before the first sequence has been set or while one is showing.
            if (_onSequence || _currentSequence == null) return;
            _onSequence = true;
            AnalyticsManager.Get().TapOnFaradayAvatar();
            _speechBubble.Toggle(SpeechBubbleIsReOpen, null);
        }
        
        #endregion
    }
}
