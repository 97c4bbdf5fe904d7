/*
 * Watches the player's input during a match and opens a modal warning panel with a localized
 * message when the input breaks the fair-play rules. Those rules cover keys outside the active
 * buttons' bindings, too many taps outside or inside a trial, and losing application focus during
 * play. Taps that come too soon after a trial starts are only reported to the game. Opening the
 * panel saves Time.timeScale and sets it to 0, and Close restores the saved scale unless
 * PauseScreen was called. Trial and cue state comes from BaseGame events subscribed in Start. The
 * allowed key list is rebuilt from the active buttons on each match start.
 */
using System;
using System.Collections.Generic;
using AlriDex.Adapters;
using AlriDex.Utils;
using I2.Loc;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.UI;
using LANRATIX.ACE.Utilities;
using UnityEngine;
using UnityEngine.Events;

//every pause added to the game time will be taken; besides if there is an open screen game time gets stop
namespace LANRATIX.ACE.Games.Common
{
  [RequireComponent(typeof(UIPanel))]
  public class FairPlayGuardianCtrl : BaseComponent
  {
    public UnityEvent openScreen;
    public UnityEvent closeScreen;
    [UnityEngine.SerializeField]
    private BasicButton[] _buttons;
    [UnityEngine.SerializeField]
    private Localize _messageLocalize;
    [UnityEngine.SerializeField]
    private float _DelayAfterNext;
    private UIKeyBindingExtended _UIKeyBindingExtended;
    private UIPanel _panel;

    [UnityEngine.SerializeField]
    private int _minAllowedTimeForAnswering = 150;
    [UnityEngine.SerializeField]
    private int _maxTapsAllowedBeforeTrial = 1;
    [UnityEngine.SerializeField]
    private int _maxTapsAllowedDuringTrial = 1;

    /// <summary>
    /// These are localization terms passed to Open. The .onTouch variant is used on handheld
    /// platforms.
    /// </summary>
    private string _wrongKeyMessageKey = "Games_FairPlayWrongKey";
    private string _tooManyTapsKey = "Games_FairPlayGenericMessage";
    private string _tooManyTapsTouchKey = "Games_FairPlayGenericMessage.onTouch";
    private string _outOfFocusKey = "Games_FairPlayOutFocus";

    protected BaseGame _game;

    /// <summary>
    /// This is the provider's FixedTimeMs when the current trial started, compared in the same
    /// units with _minAllowedTimeForAnswering.
    /// </summary>
    private int _timeTrialStarted;
    /// <summary>
    /// It starts true, so taps before the first trial are counted as out-of-trial taps.
    /// </summary>
    private bool _trialEnded = true;
    private int _tapCountDuringTrial;
    private int _tapsOutOfTrialCount;
    private bool _pauseScreen;
    private List<KeyCode> _keyCodes;
    private ITimeProvider _timeProvider;
    private CountDown _delayCounter;

    /// <summary>
    /// This is the scale saved by Open and restored by Close.
    /// </summary>
    private float _currentTimeScale = 1.0f;

    private bool _FPGIsOpened;
    private bool _CueStarted;
    protected bool _matchStarted;
    /// <summary>
    /// Update resets this to false first and sets it true only when it runs past the pause and
    /// match checks, so focus loss while frozen or outside a match is ignored.
    /// </summary>
    private bool inGame;

    [UsedImplicitly]
    public void Open(string messageKey)
    {
      _FPGIsOpened = true;
      _messageLocalize.SetTerm(messageKey);
      _game.PlayGuardianIsOpenAllCase(true);
      // Only an Open while the panel is hidden saves the scale and freezes time. A second Open
      // while it is visible just swaps the message, so the saved scale is never overwritten with
      // 0.
      if(Mathf.Approximately(_panel.alpha, 0))
      {
        _panel.alpha = 1;
        _currentTimeScale = Time.timeScale;
        Time.timeScale = 0;
      }
      openScreen.Invoke();
    }

    [UsedImplicitly]
    public void Close()
    {
      _game.PlayGuardianIsOpenAllCase(false);
      // While PauseScreen is in effect, the current time scale is left untouched.
      if(!_pauseScreen)
      {
        // If the saved scale is 0 or less, 1 is used, so Close never leaves time stopped. For
        // example, an Open while already frozen saves 0, and Close then sets 1.
        Time.timeScale = _currentTimeScale <= 0 ? 1 : _currentTimeScale;
      }
      _panel.alpha = 0;
      _FPGIsOpened = false;
      closeScreen.Invoke();
    }

    public void PauseScreen()
    {
      _pauseScreen = true;
    }

    public void PlayScreen()
    {
      _pauseScreen = false;
    }

    #region Component life cycle

    protected override void Awake()
    {
      base.Awake();
      _panel = GetComponent<UIPanel>();
      _game = transform.root.GetComponentInChildren<BaseGame>();
      // The scale is saved before Close so that the Close call restores this same value. Close
      // also calls _game, so _game must be found first.
      _currentTimeScale = Time.timeScale;
      Close();
    }

    protected override void Start()
    {
      base.Start();
      inGame = false;
      _game.OnTrialShowCue.AddListener(OnTrialShowCue);
      _game.OnTrialStartedEvent.AddListener(OnTrialStarted);
      _game.OnTrialResponse.AddListener(OnTrialResponse);
      _game.OnMatchStartedEvent.AddListener(OnMatchStarted);
      // Clearing _matchStarted stops the key checks in Update.
      _game.OnMatchEndedEvent.AddListener(delegate { _matchStarted = false; });
      _timeProvider = _game.TimeProvider;
      foreach(BasicButton button in _buttons)
      {
        button.Pressed += ButtonPushed;
      }

      // The counter is created here so that ButtonPushed works before the first trial.
      // OnTrialStarted replaces it with a new counter that has not started.
      _delayCounter = new CountDown(_DelayAfterNext, new UnityTimeProvider());
    }

    protected override void Update()
    {
      inGame = false;
      base.Update();
      // This also covers the time while this panel is open, because Open sets the scale to 0.
      if(Time.timeScale == 0f)
      {
        return;
      }
      if(!_matchStarted)
      {
        return;
      }

      // Holding the left mouse button skips the key check.
      if(Input.anyKeyDown && !Input.GetMouseButton(0))
      {
        bool isWrongKey = true;
        //All other keys are those of the game, let them pass
        if(Input.GetMouseButtonDown(0))
        {
          return;
        }

        // _matchStarted is set only after OnMatchStarted has built _keyCodes, so the list exists
        // here. A key counts as allowed if any bound key is currently held.
        for(int i = 0; i < _keyCodes.Count; i++)
        {
          if(Input.GetKey(_keyCodes[i]))
          {
            isWrongKey = false;
            break;
          }
        }
        if(isWrongKey)
        {
          PressingWrongKeys(_wrongKeyMessageKey);
        }
      }
      inGame = true;
    }

    protected void PressingWrongKeys(string message)
    {
      // The warning is suppressed after a cue is shown but before the trial starts, and while the
      // panel is already open.
      if(_CueStarted && _trialEnded) return;

      if(_FPGIsOpened)
        return;
      Open(message);
      // Open only shows the panel, so the game is notified separately here.
      _game.PlayGuardianIsOpen();
    }

    protected override void OnDestroy()
    {
      _game.OnTrialStartedEvent.RemoveListener(OnTrialStarted);
      foreach(BasicButton button in _buttons)
      {
        button.Pressed -= ButtonPushed;
      }
      base.OnDestroy();
    }

    #endregion

    private void OnTrialResponse()
    {
      _tapsOutOfTrialCount = 0;
      _trialEnded = true;
      _CueStarted = false;
    }

    private void OnTrialShowCue()
    {
      _tapsOutOfTrialCount = 0;
      _CueStarted = true;
    }

    private void OnTrialStarted()
    {
      // Each trial gets a new counter that has not started, so the first tap of a trial is never
      // debounced.
      _delayCounter = new CountDown(_DelayAfterNext, new UnityTimeProvider());
      _trialEnded = false;
      _timeTrialStarted = _timeProvider.FixedTimeMs;
      _tapCountDuringTrial = 0;
    }

    private void OnMatchStarted()
    {
      _tapsOutOfTrialCount = 0;
      _tapCountDuringTrial = 0;
      _keyCodes = new List<KeyCode>();
      // Only buttons that are active and enabled at match start add a key. A button with neither
      // binding component adds KeyCode 0 (None).
      for(int i = 0; i < _buttons.Length; i++)
      {
        if(_buttons[i].isActiveAndEnabled)
        {
          KeyCode key = 0;
          if(_buttons[i].GetComponent<UIKeyBindingExtended>() != null)
          {
            key = _buttons[i].GetComponent<UIKeyBindingExtended>().keyCode;
          }
          else if(_buttons[i].GetComponent<HandSelectiveUIKeyBinding>() != null)
          {
            key = _buttons[i].GetComponent<HandSelectiveUIKeyBinding>().keyCode;
          }
          _keyCodes.Add(key);
        }
      }
      _matchStarted = true;
    }

    private void ButtonPushed(IBasicButton button)
    {
      // This debounces taps. The first tap starts the counter, and later taps return early until
      // it finishes, at which point it restarts and the tap is processed.
      if(_delayCounter.Started())
      {
        if(_delayCounter.Finished(false))
        {
          _delayCounter.Reset();
          _delayCounter.Start();
        }
        else
        {
          return;
        }
      }
      else
      {
        _delayCounter.Start();
      }

      // This branch covers no running trial and no shown cue. With _maxTapsAllowedBeforeTrial = 1,
      // the first tap counts 1, and the second counts 2 and opens the panel, resetting the count
      // to 0. Taps after a cue but before the trial starts fall through both branches and are
      // ignored.
      if(_trialEnded && !_CueStarted)
      {
        _tapsOutOfTrialCount++;
        if(_tapsOutOfTrialCount > _maxTapsAllowedBeforeTrial)
        {
          _tapsOutOfTrialCount = 0;
          if(PlatformInfo.IsHandHeld)
          {
            Open(_tooManyTapsTouchKey);
          }
          else
          {
            Open(_tooManyTapsKey);
          }
          if(_CueStarted)
          {
            _game.PlayGuardianIsOpen();
            return;
          }
        }
      }
      else if(!_trialEnded)
      {
        // A tap sooner than the minimum time after trial start only notifies the game. It is not
        // counted and does not open the panel.
        if(_timeProvider.FixedTimeMs - _timeTrialStarted < _minAllowedTimeForAnswering)
        {
          if(!_trialEnded)
          {
            _game.PlayGuardianIsOpen();
          }
          return;
        }
        _tapCountDuringTrial++;
        // With the default limit of 1, the second counted tap in a trial notifies the game, resets
        // the count and opens the panel.
        if(_tapCountDuringTrial > _maxTapsAllowedDuringTrial)
        {
          _game.PlayGuardianIsOpen();
          _tapCountDuringTrial = 0;
          if(PlatformInfo.IsHandHeld)
          {
            Open(_tooManyTapsTouchKey);
            return;
          }
          Open(_tooManyTapsKey);
        }
      }
    }

    /// <summary>
    /// Unity calls this on focus changes. Losing focus goes through PressingWrongKeys, so the same
    /// suppression rules apply.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
      if(inGame && !hasFocus)
      {
        PressingWrongKeys(_outOfFocusKey);
      }
    }
  }
}
