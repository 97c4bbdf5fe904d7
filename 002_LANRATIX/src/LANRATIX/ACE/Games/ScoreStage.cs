/*
 * Ends a game with its score. StartStage displays the score, works out stars through
 * StarsCalculator, and stores the score for the active scene both locally and on the server. It
 * then either moves straight on or animates the earned stars. Score and StarsCalculator must be
 * set before StartStage, and global settings decide whether score text and stars are shown.
 */
using System.Collections;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using LightJson;

namespace LANRATIX.ACE.Games {
  public class ScoreStage : GameStage {
    [SerializeField]
    private bool _showScore = true;
    [SerializeField]
    private int _minimunNumberOfStars = 3;

    [SerializeField]
    private Transform _starsContainer;

    [SerializeField]
    private I2.Loc.Localize _gameNameLoc;

    [HideInInspector]
    public IGameStarsCalculator StarsCalculator;
    [HideInInspector]
    public int Score = -1;

    public UnityEvent OnStart;

    private UITweener[] _starsTweeners;
    private AudioSource[] _starsAudioSources;

    private UILabel _scoreValueLabel;

    public static System.Action<string, bool, JsonObject, JsonObject> OnContinueButtonClicked;


    private const string _scoreMessageKey = "Games_ScoreMessage";
    private const string _scoreMessageKeyLowScore = "Games_ScoreMessageLow";
    protected override void Awake() {
      base.Awake();

      // The arrays hold five entries, so the stars container may have at most five children, each
      // with an Active child carrying a tweener and an AudioSource.
      _starsTweeners = new UITweener[5];
      _starsAudioSources = new AudioSource[5];

      for (var i = 0; i < _starsContainer.childCount; i++) {
        var activeStar = _starsContainer.GetChild(i).Find("Active");
        _starsTweeners[i] = activeStar.GetComponent<UITweener>();
        _starsAudioSources[i] = activeStar.GetComponent<AudioSource>();
      }

      _scoreValueLabel = transform.Find("ScoreValue").GetComponent<UILabel>();
      if (!GlobalConfig.Get().ShowScore) {
        _scoreValueLabel.gameObject.SetActive(false);
        transform.Find("ScoreLabel").gameObject.SetActive(false);
      }

      if (!GlobalConfig.Get().ShowStars) {
        _starsContainer.gameObject.SetActive(false);
      }
    }

    protected override void Start() {
      base.Start();
    }

    public override void StartStage() {
      OnStart.Invoke();
      // N0 formats with group separators and no decimals, so the unset default shows -1.
      _scoreValueLabel.text = Score.ToString("N0");
      gameObject.SetActive(true);

      StarsCalculator.Load();
      var numberOfStars = CalculateNumberOfStars(Score, StarsCalculator);
      context.CurrentUser.SetScoreForGame(SceneManager.GetActiveScene().name, Score);
      // Both saves start before any early exit, so the score is stored even when nothing is
      // displayed.
      StartCoroutine(context.CurrentUser.Save(true));
      StartCoroutine(context.CurrentUser.SaveToServer(context.FbBasePath));
      if(!_showScore) {
        FinishStage();
        gameObject.SetActive(false);
        return;
      }
      
      if(!GlobalConfig.Get().ShowScore && !GlobalConfig.Get().ShowStars) {
        FinishStage();
        gameObject.SetActive(false);
        return;
      }
      
      StartCoroutine(_ShowStars(numberOfStars));
    }

    private IEnumerator _ShowStars(int count) {
      // Fewer than three stars picks the low-score message.
      if(count<3) {
        transform.Find("MessageP1").GetComponent<I2.Loc.Localize>().SetTerm(_scoreMessageKeyLowScore);
      }else {
        transform.Find("MessageP1").GetComponent<I2.Loc.Localize>().SetTerm(_scoreMessageKey);
      }
      yield return new WaitForSeconds(1);
      // Stars appear one by one, 0.35 seconds apart, after a one-second pause; count must not
      // exceed the number of star children.
      for (var i = 0; i < count; i++) {
        _starsAudioSources[i].Play();
        _starsTweeners[i].PlayForward();
        _starsTweeners[i].ResetToBeginning();

        yield return new WaitForSeconds(0.35f);
      }
    }

    [UsedImplicitly]
    public void Continue() {
      FinishStage();
    }

    private int CalculateNumberOfStars(float score, IGameStarsCalculator starsCalculator) {
      // The maximum is fixed at five, matching the star arrays, and the minimum comes from global
      // settings.
      return starsCalculator.GetStarsFromScore(score, "default", GlobalConfig.Get().MinimunStars, 5);
    }

    protected override void FinishStage() {
      gameScene.ContinueToNextStage();
    }
    
  }
}
