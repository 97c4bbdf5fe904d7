/*
 * Stimulus set item that wraps a single sprite.
 */
using UnityEngine;

namespace EFMatFluency
{
public class EFMatFluencyStimulusSetItemSprite : IEFMatFluencyStimulusSetItem
  {
    public Sprite sprite;
  }
}
