/*
 * Runs once when the component wakes. A coroutine waits frame by frame until the context has a
 * current user and resets that user's games-map dialog stage. It then starts a local save and a
 * server save without waiting for either, and hands the speech bubble one of two dialog sequences.
 * The chosen sequence's finish event is forwarded to _onSequenceFinish, and OnDestroy removes that
 * handler.
 */
using System.Collections;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.GamesMap;
using LANRATIX.ACE.Users;
using LANRATIX.ACE.UI;
using UnityEngine;

namespace LANRATIX.ACE.NewUser
{
    public class WelcomeBack : BaseComponent
    {
        [SerializeField] private InstructionsSpeechBubble _speechBubble;
        [SerializeField] private DialogSequence _enterSequenceSecondPlay;
        [SerializeField] private DialogSequence _enterSequenceNthPlay;
        [SerializeField] private UnityEngine.Events.UnityEvent _onSequenceFinish;
        private DialogSequence _currentSequence;

        protected override void Awake()
        {
            base.Awake();
            StartCoroutine(_Awake());
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (_currentSequence != null)
            {
                _currentSequence.OnSequenceFinished -= OnCurrentSequenceFinished;
            }
        }

        void OnCurrentSequenceFinished(DialogSequence sequence)
        {
            _onSequenceFinish.Invoke();
        }

        IEnumerator _Awake()
        {
            User user;
            do
            {
                yield return null;
                user = Context.Get().CurrentUser;
            } while (user == null);

            user.ResetGamePlaySession();

            StartCoroutine(user.Save(true));
            StartCoroutine(user.SaveToServer(Context.Get().FbBasePath));

            
            // A user who has finished the game exactly once gets the second-play sequence; a user
            // at zero, or at two or more, gets the Nth-play one.
            _currentSequence = user.TimesFinishedGame == 1 ? _enterSequenceSecondPlay : _enterSequenceNthPlay;
            _speechBubble.SetSequence(_currentSequence);

            // _currentSequence stays null until here, so if the object is destroyed before the
            // user appears, OnDestroy skips the unsubscribe.
            _currentSequence.OnSequenceFinished += OnCurrentSequenceFinished;
        }
    }
}
