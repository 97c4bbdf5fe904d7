// Stands for what the absent task engines and screens of MenuManager have in common: each is the panel of its window (scene).
// An absent engine handed a battery stage logs that it is not part of this program and ends the stage on the next frame;
// an absent screen shows one line saying it is not part of this program.
using System.Collections;
using RALNOFEN.UI.Panels;
using UnityEngine;
using UnityEngine.UI;

namespace AbsentParts
{
    public abstract class AbsentEngine : ModePanel
    {
        protected void EndStage(string engineName)
        {
            Debug.Log($"{engineName} is not part of this program: the battery stage ends.");
            if (isActiveAndEnabled)
            {
                StartCoroutine(AdvanceOnNextFrame());
            }
            else
            {
                BatteryManager.AdvanceBatteryStage();
            }
        }

        private IEnumerator AdvanceOnNextFrame()
        {
            yield return null;
            BatteryManager.AdvanceBatteryStage();
        }

        public override void FocusAcquired() { }

        public override void FocusLost() { }
    }

    public abstract class AbsentScreen : ModePanel
    {
        private Text notice;

        protected void ShowNotPresent(string screenName)
        {
            if (notice == null)
            {
                var noticeObject = new GameObject("Notice", typeof(RectTransform));
                noticeObject.transform.SetParent(transform, false);
                notice = noticeObject.AddComponent<Text>();
            }
            notice.text = $"{screenName} is not part of this program.";
        }

        public override void FocusAcquired() { }

        public override void FocusLost() { }
    }
}
