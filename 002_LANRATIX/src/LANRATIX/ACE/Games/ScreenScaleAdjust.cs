/*
 * Sizes a UIRoot from the screen's physical height each time the component is enabled, in edit
 * mode as well as play mode. The width follows a fixed aspect ratio. It also offers a DPI lookup
 * and an editor-only game view size query.
 */
using System.Collections;
using System.Collections.Generic;
using LANRATIX.ACE.Core;
using UnityEngine;
using DG.Tweening;
using System;
using System.Reflection;

namespace LANRATIX.ACE.Games{
  [ExecuteInEditMode]
  public class ScreenScaleAdjust : BaseComponent
  {
    private float _delay = 0.1f;
    public float aspectRatio = 1.8666667f;
    protected UIRoot UIRoot;
    protected override void Awake()
    {
      UIRoot = GetComponent<UIRoot>();
      // A UIRoot on the same object is required; Awake throws without one.
      if (UIRoot == null)
      {
        throw new Exception("UIRoot not found in GameObject");
      }
    }
    protected override void Start()
    {
      base.Start();
    }
    protected override void OnEnable()
    {
      base.OnEnable();

      AdjustScreenScale();
    }
    protected override void Update()
    {
      base.Update();
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();
    }

    public float GetDPI()
    {
      return Screen.dpi;
    }

    protected void AdjustScreenScale() {
      StartCoroutine(AdjustScreenCoroutine());
    }



    private void AdjustScreenScaleInmediate()
    {
      var manualHeight = Mathf.Pow((Screen.height / GetDPI()) * 3 + 5, 2) / 1.25f + 400;
      UIRoot.manualHeight = (int)manualHeight;
      UIRoot.manualWidth = (int)(manualHeight * aspectRatio);
    }
    
    private IEnumerator AdjustScreenCoroutine() {
      // Example: a screen 5 inches tall gives (5*3+5)^2/1.25+400 = 720 high and 720*1.8666667 =
      // 1344 wide. All of this runs before the first yield, so it applies in the same frame the
      // coroutine starts.
      var manualHeight = Mathf.Pow((Screen.height / GetDPI()) * 3 + 5, 2) / 1.25f + 400;
      UIRoot.manualHeight = (int)manualHeight;
      UIRoot.manualWidth = (int)(manualHeight * aspectRatio);
      yield return null;
    }

    

    /// <summary>
    /// Executes internal unity code to obtain size of game view
    /// DOES NOT WORK ON RELEASES
    /// </summary>
    /// <returns>dimensions of the game view</returns>
    public static Vector2 GetMainGameViewSize()
    {
      // Type.GetType returns null when the UnityEditor assembly isn't loaded, and the chained
      // GetMethod call then throws.
      var gameView = Type.GetType("UnityEditor.GameView,UnityEditor").
          GetMethod("GetSizeOfMainGameView",
              BindingFlags.NonPublic | BindingFlags.Static);
      var result = (Vector2)gameView.Invoke(null, null);
      return result;
    }
  }
}
