/*
 * Makes the child buttons act as one group, where pressing one disables all the others. The button
 * list is collected once in Awake. Pressed handlers are attached only while this component is
 * enabled. On a press, release, hide and disable handlers are attached to the pressed button
 * alone. A release or hide re-enables every button. A disable of the pressed button only detaches
 * those handlers.
 */
using LANRATIX.ACE.Core;
using LANRATIX.ACE.UI;

namespace LANRATIX.ACE.Games.Boxed
{
  public class ButtonGroupManager : BaseComponent
  {
    private IBasicButton[] _buttons;

    protected override void Awake()
    {
      base.Awake();
      // Passing true includes inactive children. The array is not refreshed after Awake.
      _buttons = GetComponentsInChildren<IBasicButton>(true);
    }

    protected override void OnEnable()
    {
      base.OnEnable();
      foreach(IBasicButton button in _buttons)
      {
        button.Pressed += OnPressed;
      }
    }

    protected override void OnDisable()
    {
      base.OnDisable();
      foreach(IBasicButton button in _buttons)
      {
        button.Pressed -= OnPressed;
      }
    }

    private void OnPressed(IBasicButton pButton)
    {
      // Only the pressed button gets these handlers, so releasing some other button does not
      // re-enable the group.
      pButton.Released += OnReleased;
      pButton.OnHidden += OnReleased;
      pButton.OnDisabled += OnDisabled;
      foreach(IBasicButton button in _buttons)
      {
        if(pButton != button)
        {
          button.SetEnabled(false);
        }
      }
    }

    private void OnReleased(IBasicButton rButton)
    {
      rButton.Released -= OnReleased;
      rButton.OnHidden -= OnReleased;
      rButton.OnDisabled -= OnDisabled;
      foreach(IBasicButton button in _buttons)
      {
        button.SetEnabled(true);
      }
    }

    void OnDisabled(IBasicButton dButton)
    {
      dButton.Released -= OnReleased;
      dButton.OnHidden -= OnReleased;
      dButton.OnDisabled -= OnDisabled;
    }
  }
}
