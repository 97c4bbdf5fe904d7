/*
 * Lays out an equation as four labelled parts: left number, operator, right number and equals
 * sign. PreparePresent creates the subviews lazily and binds each to its scene element. DoPresent
 * then fills the three variable labels from the item config held in this view's config. That
 * config must be set before presenting, since ShowValues reads it.
 */
using UnityEngine;

using TaskPattern;

namespace EFMatFluency
{
  public class EFMatFluencyStimulusEquationView : GeneralTaskView
  {
    private EFMatFluencyStimulusNumberItemView _numberLeftView;
    private EFMatFluencyStimulusNumberItemView _operationView;
    private EFMatFluencyStimulusNumberItemView _numberRightView;
    private EFMatFluencyStimulusNumberItemView _equalsView;

    private EFMatFluencyStimulusEquationViewElements _elements { get { return Elements as EFMatFluencyStimulusEquationViewElements; } }
    private EFMatFluencyStimulusEquationViewConfig _config { get { return Config as EFMatFluencyStimulusEquationViewConfig; } }

    protected override void PreparePresent() {
      CreateSubviews();
    }

    protected override bool DoPresent() {
      _elements.container.gameObject.SetActive(true);

      ShowValues();

      return false;
    }

    private void ShowValues() {
      // Only three labels are written here; the equals part keeps whatever its label already
      // shows.
      _numberLeftView.SetLabelText(_config.itemConfig.num1.ToString());
      _operationView.SetLabelText(_config.itemConfig.operation);
      _numberRightView.SetLabelText(_config.itemConfig.num2.ToString());
    }

    private void CreateSubviews() {
      // Each subview is created only once, so the element bindings from the first call stay for
      // later presentations.
      if (_numberLeftView == null) {
        _numberLeftView = CreateNumberView(0, "", _elements.numberLeft);
      }

      if (_operationView == null) {
        _operationView = CreateNumberView(1, "", _elements.operatorSymbol);
      }

      if (_numberRightView == null) {
        _numberRightView = CreateNumberView(2, "", _elements.numberRight);
      }

      if (_equalsView == null) {
        // Sequence indices 0 to 3 follow the left-to-right order of the equation.
        _equalsView = CreateNumberView(3, "=", _elements.equalsSymbol);
      }
    }

    private EFMatFluencyStimulusNumberItemView CreateNumberView(int sequenceIndex, string labelText, EFMatFluencyStimulusNumberItemViewElements viewElements) {
      EFMatFluencyStimulusNumberItemView view = new EFMatFluencyStimulusNumberItemView();

      view.SetElements(viewElements);
      view.SetConfig(new EFMatFluencyStimulusNumberItemViewConfig() {
        sequenceIndex = sequenceIndex,
        labelText = labelText
      });

      return view;
    }

    public void HideStimView() {
      _elements.container.gameObject.SetActive(false);
    }
  }
}
