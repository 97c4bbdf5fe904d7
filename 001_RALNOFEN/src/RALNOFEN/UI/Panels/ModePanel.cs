using RALNOFEN.MonoUtility.Interpolation;
using UnityEngine;

namespace RALNOFEN.UI.Panels
{
    // A full-screen panel of one window (scene): told when it gains and loses the focus, moved in and out by its lerp handler
    [RequireComponent(typeof(RectTransform))]
    public abstract class ModePanel : MonoBehaviour
    {
        private LerpHandler<ModePanel> lerpHandler;

        public RectTransform RectTransform => (RectTransform)transform;

        public LerpHandler<ModePanel> LerpHandler => lerpHandler ?? (lerpHandler = new LerpHandler<ModePanel>(this));

        public abstract void FocusAcquired();

        public abstract void FocusLost();
    }
}
