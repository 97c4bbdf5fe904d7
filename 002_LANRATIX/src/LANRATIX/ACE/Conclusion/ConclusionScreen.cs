/*
 * Runs the end-of-game conclusion screen. Awake clears the PlayerPrefs entry stored under the
 * current user's local storage path, subscribes to the speech bubble's sequence-finished event and
 * starts a setup coroutine. Setup waits for the context to have a user and picks an ending from
 * how many times that user has finished the game. That ending sets the background texture, the
 * localization term of the intro text and the voiceover clip name. The bubble opens once the
 * travel flash tween has had time to finish, and the overall scores fade in 1.5 seconds after its
 * dialog ends.
 */
using System.Collections;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.Sounds;
using LANRATIX.ACE.Users;
using LANRATIX.ACE.GamesMap;
using LANRATIX.ACE.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LANRATIX.ACE.Conclusion
{
    public class ConclusionScreen : BaseComponent
    {

        [SerializeField] private UIWidget _background;
        [SerializeField] private InstructionsSpeechBubble _conclusionSpeech;
        [SerializeField] private TweenAlpha _travelFlash;
        [SerializeField] private TweenAlpha _overallScoresTweenAlpha;
        [SerializeField] private VoiceoverSpec _voiceOverSource;

        private DialogSequence _sequence;
        private User _user;

        protected override void Awake()
        {
            base.Awake();
            // The dialog sequence is taken from inactive children too (the true argument), so the
            // localize component can be found before the bubble is opened.
            _sequence = _conclusionSpeech.GetComponentInChildren<DialogSequence>(true);
            _conclusionSpeech.Sequence.OnSequenceFinished += OnSequenceFinished;
            var locText = _sequence.GetComponentInChildren<I2.Loc.Localize>(true);
            
            PlayerPrefs.DeleteKey(Context.Get().GetCurrentUserLocalStoragePath());
            StartCoroutine(_Setup(locText));
        }

        private void OnSequenceFinished(DialogSequence sequence)
        {
            StartCoroutine(_ShowOverallScore());
        }

        private IEnumerator _ShowOverallScore()
        {
            yield return new WaitForSeconds(1.5f);
            _overallScoresTweenAlpha.PlayForward();
        }

        private IEnumerator _Setup(I2.Loc.Localize locText)
        {
            // Polls once per frame until the context holds a user, so nothing below runs until a
            // user is logged in.
            do
                yield return null;
            while(Context.Get().CurrentUser == null);

            _user = Context.Get().CurrentUser;

            /// Gets the length of the Endings array in GlobalSettings.
            int endingsCount = GlobalSettings.Get().Endings.Length;
            /// Gets the exact number that the user is looking for, by managing rotation.
            int endingIndex = Mathf.Max(_user.TimesFinishedGame - 1, 0) % endingsCount;

            // The texture name is built from the ending entry: endingIndex 1 in an Endings array
            // of three uses the second name, giving AlienLandscape_ plus that name. The result is
            // assigned as is, so each ending needs a matching texture under
            // Resources/Conclusion/Backgrounds.
            _background.mainTexture = Resources.Load<Texture>($"Conclusion/Backgrounds/AlienLandscape_{GlobalSettings.Get().Endings[endingIndex]}");

            string endingsTerm = GlobalSettings.Get().Endings[endingIndex];
            locText.SetTerm($"Conclusion_IntroText{endingsTerm}");
            // SetTerm alone does not refresh the label; sending OnLocalize updates it now, and
            // DontRequireReceiver keeps the call quiet if no component handles it.
            locText.SendMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);

            // The voiceover clip uses the same term as the text, so each ending's audio must be
            // named Conclusion_IntroText plus the ending name.
            _voiceOverSource.AudioClipName = locText.Term;

            // Waits for the flash tween's delay plus its duration, so the bubble opens only after
            // the flash has played out.
            yield return new WaitForSeconds(_travelFlash.delay + _travelFlash.duration);

            _conclusionSpeech.Open();
        }
    }
}
