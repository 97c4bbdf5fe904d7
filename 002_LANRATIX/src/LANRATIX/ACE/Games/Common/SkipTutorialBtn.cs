/*
 * Provides the tutorial skip button. It is hidden in Awake, and in Start it is shown and wired to
 * GameTutorial.ForceFinish only if the current user has played this scene's game before. Otherwise
 * it stays invisible, and outside debug builds the widget is also disabled.
 */
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Games.Common
{
  [RequireComponent(typeof(UIButton))]
  public class SkipTutorialBtn : BaseComponent
  {
    private UIButton _button;
    private GameTutorial _gameTutorial;
    private UIWidget _widget;
    private SceneMainComp _sceneMainComp;

    #region Component life cycle

    protected override void Awake()
    {
      base.Awake();
      _button = GetComponent<UIButton>();
      _gameTutorial = GetComponentInParent<GameTutorial>();
      _widget = GetComponent<UIWidget>();
      _sceneMainComp = GetComponentInParent<SceneMainComp>();
      _widget.alpha = 0;
    }

    protected override void Start()
    {
      base.Start();
      string gameKey = _sceneMainComp.scene.name;
      // The play count is keyed by the scene name, and a count above 0 means the user has played
      // this game before.
      if (Context.Get().CurrentUser.GetPlayCountForGame(gameKey).PlayCount > 0)
      {
        _widget.alpha = 1;
        EventDelegate.Add(_button.onClick, _gameTutorial.ForceFinish);
      }
      else
      {
        if (!Debug.isDebugBuild)
          GetComponent<UIWidget>().enabled = false;
      }
    }

    #endregion
  }
}
