/*
 * A game stage that plays a tutorial dialog sequence before the match. StartStage hides the match
 * header and content and advances the sequence. When the sequence finishes, or ForceFinish is
 * called, the stage fades out, asks the game scene to continue to the next stage and deactivates
 * itself. The forward and back arrow buttons are found by fixed scene paths and bound to the same
 * sequence.
 */
using System.Collections;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LANRATIX.ACE.Games.Common
{
  [RequireComponent(typeof(TweenAlpha))]
  public class GameTutorial : GameStage
  {
    [SerializeField]
    protected I2.Loc.Localize gameNameLoc;
    [SerializeField]
    protected DialogSequence tutorialSequence;

    private SequenceButton _nextSequenceButton;
    private SequenceButton _backSequenceButton;
    private TweenAlpha _tweenAlpha;
    private GameObject _matchHeader;
    private GameObject _matchContent;

    #region Component lyfe cycle

    protected override void Awake()
    {
      base.Awake();
      // These are fixed hierarchy paths. If an object or component is missing, Awake throws a
      // NullReferenceException.
      _nextSequenceButton = GameObject.Find("Root/UI Root/Tutorial/ArrowBtn").GetComponent<SequenceButton>();
      _nextSequenceButton.SetSequence(tutorialSequence);
      _backSequenceButton = GameObject.Find("Root/UI Root/Tutorial/BackwardArrowBtn").GetComponent<SequenceButton>();
      _backSequenceButton.SetSequence(tutorialSequence);
      _tweenAlpha = GetComponent<TweenAlpha>();
      _matchHeader = transform.parent.Find("Header").gameObject;
      _matchContent = transform.parent.Find("Content").gameObject;
    }

    protected override void Start()
    {
      base.Start();
      // The term key is the active scene name plus "_Name". SendMessage calls OnLocalize on this
      // object so the new term is applied now, without an error if nothing handles it.
      gameNameLoc.SetTerm(SceneManager.GetActiveScene().name + "_Name");
      gameNameLoc.SendMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
    }

    #endregion

    public override void StartStage()
    {
      _matchHeader.SetActive(false);
      _matchContent.SetActive(false);
      tutorialSequence.GoNext();
      tutorialSequence.OnSequenceFinished += OnSequenceFinished;
    }

    [UsedImplicitly]
    public void GoBack()
    {
      SceneManager.LoadScene(GlobalSettings.Get().GameSelectionScenario);
    }

    private void OnSequenceFinished(DialogSequence sequence)
    {
      FinishStage();
    }

    [UsedImplicitly]
    public void ForceFinish()
    {
      FinishStage();
    }

    protected override void FinishStage()
    {
      StartCoroutine(_Finish());
    }

    private IEnumerator _Finish()
    {
      // The sequence is reset first so that a later StartStage begins from the start.
      tutorialSequence.ResetSequence();
      _tweenAlpha.PlayReverse();
      // The wait is the fade duration plus half a second in scaled time, so it stalls while
      // Time.timeScale is 0.
      yield return new WaitForSeconds(_tweenAlpha.duration + 0.5f);
      gameScene.ContinueToNextStage();
      gameObject.SetActive(false);
      // The fade is played forward again after deactivation, ready for the next time the object is
      // shown.
      _tweenAlpha.PlayForward();
    }


  }
}
