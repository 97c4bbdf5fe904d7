/*
 * Empty view config type for Stroop response item views.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatStroop {
  public class EFMatStroopResponseItemViewConfig : ITaskViewConfig {
  }
}
