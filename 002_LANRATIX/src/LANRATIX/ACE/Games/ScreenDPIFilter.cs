/*
 * Keeps its object only when the screen's height in inches (height over DPI) lies on the
 * configured side of the threshold; otherwise it destroys the object during Awake.
 */
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.Games {
  public class ScreenDPIFilter : BaseComponent {
    public float dpiSizeFactorThreshold = 3;
    public bool activateIfGreaterThanThreshold = true;
    protected ScreenScaleAdjust screenScaleAdjust;
    
    protected override void Awake() {
      screenScaleAdjust = GetComponentInParent<ScreenScaleAdjust>();
      Filter();
    }

    [ContextMenu("Execute")]
    protected void Filter() {
      var dpi = Screen.dpi;
      if(screenScaleAdjust != null)
      {
        dpi = screenScaleAdjust.GetDPI();
      }

      // Example: 1920 pixels at 400 DPI is 4.8 inches, above 3; a DPI of 0 makes the ratio
      // infinite, which also counts as above.
      var sizePassToActivate = Screen.height / dpi > dpiSizeFactorThreshold;
      
      var wouldDestroy =  !(sizePassToActivate == activateIfGreaterThanThreshold);


      Debug.LogFormat("Filter object {0}",this.gameObject);
      if(wouldDestroy)
        Destroy(this.gameObject);
    }
  }
}
