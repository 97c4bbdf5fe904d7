/*
 * Per-side data built by the presenter: the resolved sprite (null for numbers) and the item config
 * it came from.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatStroop {
  public class EFMatStroopStimulusItemViewConfig : ITaskViewConfig {
    public Sprite                     sprite;
    public EFMatStroopItemConfig      itemConfig;
  }
}
