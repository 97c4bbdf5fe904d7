/*
 * Shows the equation's operands for a trial, taken from its configuration. On the first trial of a
 * sequence, both numbers are written directly, the meteorite is parked above, and the affordance
 * reports done at once. On later trials the meteorite drops, the slide-and-drop animation runs
 * with the new second value, and done is reported when that animation finishes.
 */
using System;
using RALNOFEN.Utility;
using EFMGeneralTask;
using EFMGeneralTask.Trial.Stimulus;
using UnityEngine;

namespace PasatPlusTraining {
public class PasatPlusStimulusAffordance : GeneralAffordance
{
    private PasatPlusStimulusAffordanceElements _elements => Elements as PasatPlusStimulusAffordanceElements;
    private PasatPlusStimulusAffordanceConfig _config => Config as PasatPlusStimulusAffordanceConfig;

    Color _color;

    public override IGeneralAffordance Configure(IGeneralAffordanceConfig config) {
        base.Configure(config);
        // Elements carried in the config replace the current ones only when provided.
        if (_config.elements != null) {
            SetElements(_config.elements);
        }
        return this;
    }

    public override void Present(Action<IGeneralAffordance> presentDone = null) {
        _presentDone = presentDone;
        if (_config.sequenceIndex < 1) {
            _elements.equationSequence.MoveMeteoriteOffscreen(true);
            ShowValues();
            PresentDone();
        } else {
            ShowEquationAnimation();
        }
    }

    private void ShowEquationAnimation() {
        _elements.equationSequence.DropMeteorite();
        _elements.equationSequence.PlaySequence(_config.secondValue, EquationAnimationDone);
    }

    private void EquationAnimationDone() {
        PresentDone();
    }

    private void ShowValues() {
        _elements.numberLeft.label.text = _config.firstValue.ToString();
        _elements.numberRight.label.text = _config.secondValue.ToString();
    }
}

}
