/*
 * Reports the screen positions of the action buttons to the game. On each enable it uses the
 * serialized buttons, or gathers the child BasicButtons when none are assigned. After waiting
 * _FrameDelay frame ends, it converts each button's world position to integer screen coordinates
 * through the main camera. It then passes a dictionary keyed by GameObject name to
 * BaseGame.SaveButtonsPositions.
 */
using System.Collections;
using System.Collections.Generic;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.UI;
using UnityEngine;

namespace LANRATIX.ACE.Games.Common
{
  public class SendButtonsPositions : BaseComponent
  {
    [SerializeField, Tooltip("Frames delay to start checking button position")]
    int _FrameDelay = 3;

    [SerializeField]
    GameObject[] _buttons;

    #region Component life cicle

    protected override void OnEnable()
    {
      base.OnEnable();

      BasicButton[] buttonsToSave = GetComponentsInChildren<BasicButton>(true);
      // When there are no child buttons this returns early, even if _buttons was assigned.
      if (buttonsToSave.Length == 0)
      {
        DebugX.LogWarning("No action buttons found");
        return;
      }

      // A serialized list takes priority. A list filled here persists for later enables.
      if (_buttons == null || _buttons.Length == 0)
      {
        _buttons = new GameObject[buttonsToSave.Length];
        for (int i = 0; i < buttonsToSave.Length; i++)
        {
          _buttons[i] = buttonsToSave[i].gameObject;
        }
      }

      // A delay of 0 sends the positions synchronously inside OnEnable.
      if (_FrameDelay == 0)
      {
        SendPositions();
        return;
      }

      StartCoroutine(SendButtonPositionsCoroutine());
    }
    #endregion

    IEnumerator SendButtonPositionsCoroutine()
    {
      int frameCount = 0;
      while (frameCount < _FrameDelay)
      {
        frameCount++;
        // Each pass waits for one frame end, so a delay of 3 sends after the third one.
        yield return new WaitForEndOfFrame();
      }
      SendPositions();
    }

    public void SendPositions()
    {
      DebugX.Log("Saving action buttons positions");

      // This looks up the object named Root and searches it and its parents for BaseGame.
      BaseGame game = GameObject.Find("Root").GetComponentInParent<BaseGame>();

      if (Camera.main == null)
      {
        DebugX.LogWarning("No MainCamera found");
        return;
      }

      if (_buttons.Length == 0)
      {
        DebugX.LogWarning("No buttons found");
        return;
      }

      Dictionary<string, Vector2Int> buttonsPos = new Dictionary<string, Vector2Int>();
      foreach (GameObject button in _buttons)
      {
        // The coordinates are truncated to ints, in Unity screen space with the origin at the
        // bottom left.
        Vector2Int position = new Vector2Int((int)Camera.main.WorldToScreenPoint(button.transform.position).x, (int)Camera.main.WorldToScreenPoint(button.transform.position).y);
        // Dictionary.Add throws on duplicate keys, so button GameObject names must be unique.
        buttonsPos.Add(button.name, position);
      }

      game.SaveButtonsPositions(buttonsPos);
    }
  }
}
