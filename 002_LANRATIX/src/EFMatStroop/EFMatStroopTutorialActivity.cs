/*
 * Tutorial activity whose view is an EFMatStroopTutorialView; playing the tutorial logs a line and
 * calls Play on it.
 */
using ActivityPattern;
using UnityEngine;
using UnityEngine.UI;
using ZENTANOR;
using Analytics;
using Engine;
using EFMat;

namespace EFMatStroop {
  public class EFMatStroopTutorialActivity : EFMatTutorialActivity {

    protected override void PlayTutorial() {
      Debug.Log("[EFMatStroopTutorialActivity] PlayTutorial\n");
      _tutorialView.Play();
    }

    protected override EFMatTutorialView CreateTutorialView() {
      return new EFMatStroopTutorialView();
    }
  }
}
