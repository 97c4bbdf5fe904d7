using System;
using RALNOFEN.MonoUtility.Interpolation;
using UnityEngine;

namespace RALNOFEN.UI.Panels
{
    public enum Direction
    {
        REVEAL,
        HIDE,
    }

    public enum Axis
    {
        HORIZONTAL,
        VERTICAL,
    }

    // The side of the screen a panel leaves to or comes from
    public enum Orientation
    {
        RIGHT_UP,
        LEFT_DOWN,
    }

    // Slides a panel along an axis: REVEAL brings it from the given side to the centre, HIDE takes it from the centre to that side.
    // The motion eases out; sharpness sets how steeply (0 is linear).
    public class ModePanelTranslator : ILerpAction<ModePanel>
    {
        private readonly Direction direction;
        private readonly Axis axis;
        private readonly Orientation orientation;
        private readonly float sharpness;
        private RectTransform rectTransform;

        public ModePanelTranslator(Direction direction, Axis axis, Orientation orientation, float sharpness)
        {
            this.direction = direction;
            this.axis = axis;
            this.orientation = orientation;
            this.sharpness = sharpness;
        }

        public void Initialize(ModePanel target)
        {
            rectTransform = target.RectTransform;
        }

        public void CallAction(float progress)
        {
            if (rectTransform == null)
            {
                return;
            }

            float t = Mathf.Clamp01(progress);
            float eased = sharpness > 0f ? (float)((1.0 - Math.Exp(-sharpness * t)) / (1.0 - Math.Exp(-sharpness))) : t;
            float away = direction == Direction.HIDE ? eased : 1f - eased;

            Rect rect = rectTransform.rect;
            float span = axis == Axis.HORIZONTAL ? rect.width : rect.height;
            float offset = (orientation == Orientation.RIGHT_UP ? 1f : -1f) * span * away;

            rectTransform.localPosition = axis == Axis.HORIZONTAL ? new Vector3(offset, 0f, 0f) : new Vector3(0f, offset, 0f);
        }
    }
}
