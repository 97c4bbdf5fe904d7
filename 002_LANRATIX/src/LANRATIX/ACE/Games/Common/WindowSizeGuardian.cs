/*
 * Shows a modal when the window size changes. Open, which is reachable from the inspector context
 * menu, disables the BasicButtons under the object named Content, shows the panel and accept
 * button, and freezes time. OnAccept sets the time scale to 1, hides the button and raises
 * OnWindowResized. Disable blocks later Opens. Start hides the panel.
 */
using LANRATIX.ACE.Core;
using LANRATIX.ACE.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LANRATIX.ACE.Games.Common
{
  public class WindowSizeGuardian : BaseComponent
  {
    public UnityEvent OnWindowResized;
    private GameObject _uiButton;
    private UIPanel _panel;
    private GameObject _actionButtons;
    private bool _enable = true;

    public void OnAccept() //button on the script
    {
      // This sets 1 rather than any scale saved before Open.
      Time.timeScale = 1;
      _uiButton.SetActive(false);
      OnWindowResized.Invoke();
    }

    public void Disable() //Button on Scene
    {
      _enable = false;
    }

    protected override void Start()
    {
      _panel = GetComponent<UIPanel>();
      _uiButton = GetComponentInChildren<UIButton>().gameObject;
      _uiButton.SetActive(false);
      _panel.alpha = 0;
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
    }

    [ContextMenu("Open")]
    void Open()
    {
      if (!_enable)
        return;

      // Content is found by name across the scene, and the buttons are disabled only if it exists.
      GameObject _actionButtons = GameObject.Find("Content");
      if (_actionButtons != null)
      {
        foreach(var button in _actionButtons.GetComponentsInChildren<BasicButton>())
        {
          button.enabled = false;
        }
      }


      Debug.LogWarning("Window size changed. It will be reloaded");
      _panel.alpha = 1;
      _uiButton.SetActive(true);
      Time.timeScale = 0;
    }
  }
}
