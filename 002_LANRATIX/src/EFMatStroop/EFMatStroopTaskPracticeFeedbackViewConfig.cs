/*
 * Empty view config type for Stroop practice feedback views.
 */
using TaskPattern;

namespace EFMatStroop {
  public class EFMatStroopTaskPracticeFeedbackViewConfig : ITaskViewConfig {
  }
}
