/*
 * Forwards clicks on an accept button and an optional cancel button to the OnAcceptEvent and
 * OnCancelEvent handlers, passing this component as the sender; handlers left null are skipped.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;

namespace LANRATIX.ACE.Games {
  public class GUIAcceptCancelComp : BaseComponent, IAcceptableCancelable {
    [UnityEngine.SerializeField] private UIButton _acceptButton;
    [UnityEngine.SerializeField] private UIButton _cancelButton;

    public AcceptEvent OnAcceptEvent { get; set; }
    public CancelEvent OnCancelEvent { get; set; }

    protected override void Awake() {
      base.Awake();
      // _acceptButton is used without a null check and must be assigned; the cancel button is
      // optional.
      EventDelegate.Add(_acceptButton.onClick, OnAccept);
      if (_cancelButton != null) {
        EventDelegate.Add(_cancelButton.onClick, OnCancel);
      }
      
    }

    private void OnAccept() {
      if (OnAcceptEvent != null) {
        OnAcceptEvent(this);
      }
    }

    private void OnCancel() {
      if (OnCancelEvent != null) {
        OnCancelEvent(this);
      }
    }

    protected override void OnDestroy()
    {
      // Removal mirrors Awake so the buttons stop calling into this component once it is
      // destroyed.
      EventDelegate.Remove(_acceptButton.onClick, OnAccept);
      if (_cancelButton != null) {
        EventDelegate.Remove(_cancelButton.onClick, OnCancel);
      }


      base.OnDestroy();
    }

  }
}
