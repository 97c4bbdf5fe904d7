/*
 * Top-level stimulus view for one trial: it shows an equation through a child view and records
 * when presentation started. Before each presentation the child is rebound to the current elements
 * and given a fresh config holding this trial's item. Changing the stimulus config between trials
 * is therefore enough to show a new equation. Presentation completes only when the equation view
 * reports back through PresentEquationDone.
 */
using UnityEngine;

using RALNOFEN.Utility;
using TaskPattern;

namespace EFMatFluency
{
  public class EFMatFluencyStimulusView : GeneralTaskView, ITaskStimulusTimesSource
  {
    private EFMatFluencyStimulusEquationView _equationView;
    private double _presentationTime;

    private EFMatFluencyStimulusViewElements _elements { get { return Elements as EFMatFluencyStimulusViewElements; } }

    private EFMatFluencyStimulusViewConfig _config { get { return Config as EFMatFluencyStimulusViewConfig; } }

    public double GetPresentationTime() {
      return _presentationTime;
    }

    protected override void PreparePresent() {
      CreateSubviews();
    }

    private void CreateSubviews() {
      if (_equationView == null) {
        _equationView = new EFMatFluencyStimulusEquationView();
      }

      _equationView.SetElements(_elements.equationViewElements);
      _equationView.SetConfig(new EFMatFluencyStimulusEquationViewConfig() {
        itemConfig = _config.itemConfig
      });
    }

    protected override bool DoPresent() {
      Debug.Log($"[EFMatFluencyStimulusView] DoPresent\n");
      Debug.Log($"num1: {_config.itemConfig.num1}, num2: {_config.itemConfig.num2}, operation: {_config.itemConfig.operation}\n");

      _elements.container.gameObject.SetActive(true);

      _equationView.Present(PresentEquationDone);

      // This timestamp is taken right after the equation starts. The task subtracts it from the
      // response time to get the reaction time.
      _presentationTime = Epoch.Time;

      return true;
    }

    protected override bool DoDismiss() {
      Debug.Log($"[EFMatFluencyStimulusView] DoDismiss\n");

      _equationView.Dismiss();

      _elements.container.gameObject.SetActive(false);

      return false;
    }

    public void HideSubviews() {
      _equationView.HideStimView();
    }

    private void PresentEquationDone(ITaskView sender) {
      Debug.Log($"[EFMatFluencyStimulusView] PresentEquationDone\n");

      PresentDone();
    }
  }
}
