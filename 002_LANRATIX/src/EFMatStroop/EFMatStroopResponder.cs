/*
 * Stroop responder that always allows a timeout and hides the response view's stimuli when the
 * timeout fires. It builds its output from the response view's tap, using -1 for responseTime and
 * tappedIndex after a timeout.
 */
using Engine;
using Analytics;
using Loggers;
using ModalPattern;
using TaskPattern;
using EFMat;
using EFMatComparison;

namespace EFMatStroop {
  public class EFMatStroopResponder : EFMatComparisonResponder {

    private EFMatStroopResponderConfig config {
      get {
        return Config as EFMatStroopResponderConfig;
      }
    }

    protected override bool CanTimeout() {
      return true;
    }

    /// <summary>
    /// Falls back to 15 seconds when Config is not an EFMatStroopResponderConfig; otherwise uses
    /// its timingConfig.responseTime.
    /// </summary>
    protected override float TimeoutDurationInSeconds() {
      if (config == null) {
        return 15.0f;
      }
      return config.timingConfig.responseTime;
    }

    protected override void OnTimeout() {
      (TaskView as EFMatStroopResponseView).HandleTimeout();
    }

    protected override ITaskResponderOutput ConstructOutput(ITaskView sender) {
      EFMatStroopResponseView view = sender as EFMatStroopResponseView;
      return new EFMatStroopResponderOutput {
        startTime = _startTime,
        elapsedTime = _elapsedTime,
        responseTime = _noResponseTimeout? -1: view.GetResponseTime(),
        tappedIndex = _noResponseTimeout? -1: view.GetTappedIndex(),
        timedOut = _noResponseTimeout
      };
    }
  }
}
