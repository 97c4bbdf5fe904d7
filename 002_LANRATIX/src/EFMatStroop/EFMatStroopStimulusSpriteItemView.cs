/*
 * Sprite stimulus view that hides both image groups first, then fills the small or large group,
 * chosen by isLarge, with the configured sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using EFMat;
using EFMatComparison;

namespace EFMatStroop {
  public class EFMatStroopStimulusSpriteItemView : EFMatStroopStimulusItemView {
    private EFMatStroopStimulusItemViewElements _elements {
      get {
        return Elements as EFMatStroopStimulusItemViewElements;
      }
    }
    private EFMatStroopStimulusItemViewConfig _config {
      get {
        return Config as EFMatStroopStimulusItemViewConfig;
      }
    }

    protected override bool DoPresent() {
      base.DoPresent();
      HideGroups();
      ShowGroupImages(_config.sprite, SelectImageGroup(), _config.itemConfig.RandomImageLocations);
      return false;
    }

    private EFMatStroopStimulusImageGroup SelectImageGroup() {
      if (!_config.itemConfig.isLarge) {
        return _elements.smallImages;
      }
      return _elements.largeImages;
    }

    /// <summary>
    /// Every slot gets the sprite, but only slots whose index is in locations stay active. With six
    /// slots and locations {0, 2, 5}, three images show.
    /// </summary>
    private void ShowGroupImages(Sprite sprite, EFMatStroopStimulusImageGroup imageGroup, HashSet<int> locations) {
      imageGroup.container.gameObject.SetActive(true);
      for (int i = 0; i < imageGroup.images.Count; i++) {
        Image image = imageGroup.images[i];
        image.sprite = sprite;
        image.gameObject.SetActive(locations.Contains(i));
      }
    }

    private void HideGroups() {
      _elements.smallImages.container.gameObject.SetActive(false);
      _elements.largeImages.container.gameObject.SetActive(false);
    }
  }
}
