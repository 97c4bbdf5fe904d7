/*
 * Shows a full-screen message that fades in while the app waits. Show builds the canvas and text
 * once, sets the message and whether input is blocked, then restarts the fade. Hide stops any fade
 * still running and hides the overlay. The fade field is the handle that Show, Hide and FadeIn
 * share.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// A message laid over the whole screen while the app waits (made on first use, kept across scene loads):
// it fades in over the given time and, when asked, takes the input away from what is under it
public class SimpleOverlayUI : Singleton<SimpleOverlayUI>
{
    private CanvasGroup canvasGroup;
    private Text messageText;
    private Coroutine fade;

    public static void Show(string message, float fadeInTime, bool blockInput)
    {
        SimpleOverlayUI overlay = instance;
        overlay.Build();
        overlay.messageText.text = message;
        overlay.canvasGroup.blocksRaycasts = blockInput;
        overlay.gameObject.SetActive(true);

        // Stopping the previous fade keeps two coroutines from writing alpha at once.
        if (overlay.fade != null)
        {
            overlay.StopCoroutine(overlay.fade);
        }
        overlay.fade = overlay.StartCoroutine(overlay.FadeIn(fadeInTime));
    }

    public static void Hide()
    {
        SimpleOverlayUI overlay = instance;
        if (overlay.fade != null)
        {
            overlay.StopCoroutine(overlay.fade);
            overlay.fade = null;
        }
        overlay.gameObject.SetActive(false);
    }

    private void Build()
    {
        // A non-null canvasGroup marks the overlay as already built, so repeated calls to Show
        // reuse it.
        if (canvasGroup != null)
        {
            return;
        }

        canvasGroup = gameObject.AddComponent<CanvasGroup>();
        if (GetComponent<Canvas>() == null)
        {
            Canvas canvas = gameObject.AddComponent<Canvas>();
            // The highest sorting order puts this canvas above the others.
            canvas.sortingOrder = short.MaxValue;
            gameObject.AddComponent<GraphicRaycaster>();
        }
        var textObject = new GameObject("Message", typeof(RectTransform));
        textObject.transform.SetParent(transform, false);
        RectTransform textRect = (RectTransform)textObject.transform;
        textRect.anchorMin = Vector2.zero;
        textRect.anchorMax = Vector2.one;
        // With full anchors and a zero size, the text stretches over the whole canvas.
        textRect.sizeDelta = Vector2.zero;
        messageText = textObject.AddComponent<Text>();
        messageText.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        messageText.alignment = TextAnchor.MiddleCenter;
    }

    private IEnumerator FadeIn(float fadeInTime)
    {
        // Unscaled time lets the fade run while the time scale is zero. For example, with
        // fadeInTime 0.5, alpha is 0.5 after 0.25 s. A time of zero or less skips the loop and
        // avoids dividing by zero.
        for (float elapsed = 0f; elapsed < fadeInTime; elapsed += Time.unscaledDeltaTime)
        {
            canvasGroup.alpha = elapsed / fadeInTime;
            yield return null;
        }
        canvasGroup.alpha = 1f;
        // Clearing the handle keeps later calls from stopping a finished coroutine.
        fade = null;
    }
}
