/*
 * A container and a list of image slots; sprite views show the slots whose indexes are in a chosen
 * set and hide the rest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatStroop {
  public class EFMatStroopStimulusImageGroup : MonoBehaviour, ITaskViewElements {
    public Transform          container;
    public List<Image>        images;
  }
}
