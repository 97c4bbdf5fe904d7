/*
 * For every nonzero score change reported by the scene's ScoreTrackerComp, adds a floating label
 * child from a Resources prefab. The label shows the signed amount in a localized template and is
 * coloured by sign. The listener is added in Start and removed in OnDestroy. Nothing is shown when
 * _enableFeedback is off or the global config hides scores.
 */
using I2.Loc;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Games.Common
{
  public class ScoreInstantFeedbackComp : BaseComponent
  {
    [SerializeField]
    private Color _badScoreColor = Color.red;
    [SerializeField]
    private Color _lowScoreColor = Color.yellow;
    [SerializeField]
    private Color _goodScoreColor = Color.green;
    [SerializeField]
    private string _scoreTemplate = "Games_ScoreDefaultTemplate";
    [SerializeField]
    private bool _enableFeedback = true;

    private ScoreTrackerComp _scoreTracker;
    private GameObject _newScoreFeedbackPrefab;

    private const string NewScoreFeedbackPrefabPath = "Games/Generic/NewScoreFeedback";

    #region Component lyfe cycle

    protected override void Awake()
    {
      base.Awake();
      _newScoreFeedbackPrefab = Resources.Load<GameObject>(NewScoreFeedbackPrefabPath);
      // The search starts at the root and includes inactive objects, so the tracker may sit
      // anywhere in the scene tree.
      _scoreTracker = transform.root.GetComponentInChildren<ScoreTrackerComp>(true);
    }

    protected override void Start()
    {
      base.Start();
      _scoreTracker.OnScoreChanged.AddListener(OnScoreChanged);
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
      _scoreTracker.OnScoreChanged.RemoveListener(OnScoreChanged);
    }

    #endregion

    private void OnScoreChanged(int addedScore)
    {
      if (_enableFeedback == false)
      {
        return;
      }
      if (GlobalConfig.Get().ShowScore == false)
      {
        return;
      }
      if (addedScore == 0)
      {
        return;
      }

      // The prefab instance becomes a child of this object, and its label is taken from the
      // instance's children.
      var feedbackComp = NGUITools.AddChild(gameObject, _newScoreFeedbackPrefab).GetComponentInChildren<UILabel>();
      //Ensure correct Font Assignment
      try
      {
        //So this might keep things affliliated to the active language pack else I see this reverting to english.
        Object translatedFont = LocalizationManager.GetTranslatedObjectByTermName<Object>(feedbackComp.ambigiousFont.name, null);
        feedbackComp.ambigiousFont = translatedFont; //Set it to the right thing.
      }
      catch
      {
        //Could not find the font assigned in the localization register. Leave it be.
      }

      // Only positive amounts get an explicit plus, since negatives already format with their
      // minus. For example, 250 shows as "+250" and -500 as "-500".
      string plus = (addedScore > 0) ? "+" : "";
      // The translated template must contain a {0} placeholder, which receives the signed amount.
      feedbackComp.text = LocalizationManager.GetTermTranslation(_scoreTemplate, true, 20);
      feedbackComp.text = string.Format(feedbackComp.text, plus + addedScore);
      // Zero returns early, so only negative amounts reach the bad colour.
      if (addedScore <= 0)
      {
        feedbackComp.color = _badScoreColor;
      }
      else
      {
        feedbackComp.color = _goodScoreColor;
      }
    }

    public void SetTemplate(string template)
    {
      _scoreTemplate = template;
    }
  }
}
