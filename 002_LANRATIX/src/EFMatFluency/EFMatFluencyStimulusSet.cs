/*
 * Asset holding a keyed list of sprites, handed out one at a time as stimulus set items.
 */
using System.Collections.Generic;

using UnityEngine;

namespace EFMatFluency
{
  [CreateAssetMenu(fileName = "EFMatFluency", menuName = "Assessment Assets/EFMat/EFMat Number Line Stimulus Set", order = 1)]
  public class EFMatFluencyStimulusSet : ScriptableObject
  {
    public string key;
    public List<Sprite> sprites;

    public IEFMatFluencyStimulusSetItem GetSprite(int index) {
      // A null list or an out-of-range index yields null rather than throwing. Each valid call
      // wraps the sprite in a new item.
      if (sprites == null) {
        return default(IEFMatFluencyStimulusSetItem);
      }

      if (index >= sprites.Count || index < 0) {
        return default(IEFMatFluencyStimulusSetItem);
      }

      return new EFMatFluencyStimulusSetItemSprite() { sprite = sprites[index] };
    }
  }

  public class EFMatFluencyStimulusSetItemGameObject : IEFMatFluencyStimulusSetItem
  {
    public GameObject gameObject;
  }
}
