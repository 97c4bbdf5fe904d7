using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace RALNOFEN.Parameters.View
{
    // Builds the plain widgets of a form: containers that lay their cells side by side or one above the other,
    // and labels, toggles and input fields placed in the next free cell of their container
    public class WidgetFactory : MonoBehaviour
    {
        // Layout options of a container, combined as flags; the factory reads the direction of its cells
        // (side by side in a horizontal container, else one above the other)
        [Flags]
        public enum ContainerConfig
        {
            HorizontalContainer = 1 << 27,
        }

        private class WidgetContainer : MonoBehaviour
        {
            public ContainerConfig config;
            public int cellCount;
            public int usedCells;
        }

        public GameObject GetContainerWidget(ContainerConfig config, int cellCount, GameObject parent)
        {
            GameObject container = NewWidget("Container", parent);
            var rectTransform = (RectTransform)container.transform;
            rectTransform.anchorMin = new Vector2(0f, rectTransform.anchorMin.y);
            rectTransform.anchorMax = new Vector2(1f, rectTransform.anchorMax.y);
            rectTransform.sizeDelta = new Vector2(0f, rectTransform.sizeDelta.y);

            WidgetContainer widgetContainer = container.AddComponent<WidgetContainer>();
            widgetContainer.config = config;
            widgetContainer.cellCount = Math.Max(1, cellCount);
            return container;
        }

        public GameObject CreateLabelWidget(GameObject parent, string text, TextAnchor textAnchor = TextAnchor.MiddleLeft)
        {
            // The stand-in engine's Text has no alignment to take the anchor
            GameObject label = NewWidget("Label", parent);
            label.AddComponent<Text>().text = text;
            return label;
        }

        // A toggle; on the console screen it is clicked as a button that shows "On" or "Off"
        public GameObject CreateToggleWidget(GameObject parent, bool initialValue, UnityAction<bool> callback = null)
        {
            GameObject toggleObject = NewWidget("Toggle", parent);
            Toggle toggle = toggleObject.AddComponent<Toggle>();
            Text stateText = NewWidget("State", toggleObject).AddComponent<Text>();

            toggle.isOn = initialValue;
            stateText.text = initialValue ? "On" : "Off";
            toggle.onValueChanged.AddListener(isOn => stateText.text = isOn ? "On" : "Off");
            if (callback != null)
            {
                toggle.onValueChanged.AddListener(callback);
            }

            toggleObject.AddComponent<Button>().onClick.AddListener(() => toggle.isOn = !toggle.isOn);
            return toggleObject;
        }

        public GameObject CreateInputFieldWidget(GameObject parent, double initialValue,
                                                 InputField.ContentType contentType = InputField.ContentType.DecimalNumber,
                                                 UnityAction<string> onEndEditCallback = null)
        {
            return CreateInputFieldWidget(parent, initialValue.ToString(CultureInfo.InvariantCulture), contentType, onEndEditCallback);
        }

        public GameObject CreateInputFieldWidget(GameObject parent, int initialValue,
                                                 InputField.ContentType contentType = InputField.ContentType.IntegerNumber,
                                                 UnityAction<string> onEndEditCallback = null)
        {
            return CreateInputFieldWidget(parent, initialValue.ToString(CultureInfo.InvariantCulture), contentType, onEndEditCallback);
        }

        public GameObject CreateInputFieldWidget(GameObject parent, string initialValue,
                                                 InputField.ContentType contentType = InputField.ContentType.Standard,
                                                 UnityAction<string> onEndEditCallback = null)
        {
            GameObject fieldObject = NewWidget("InputField", parent);
            InputField inputField = fieldObject.AddComponent<InputField>();
            inputField.contentType = contentType;
            inputField.text = initialValue ?? "";
            if (onEndEditCallback != null)
            {
                inputField.onEndEdit.AddListener(onEndEditCallback);
            }
            return fieldObject;
        }

        // A new widget under the parent; in a container it takes the next cell, along the container's direction
        private static GameObject NewWidget(string name, GameObject parent)
        {
            var widget = new GameObject(name, typeof(RectTransform));
            widget.transform.SetParent(parent.transform, false);

            WidgetContainer container = parent.GetComponent<WidgetContainer>();
            if (container != null)
            {
                int cell = Math.Min(container.usedCells, container.cellCount - 1);
                container.usedCells++;

                float start = (float)cell / container.cellCount;
                float end = (float)(cell + 1) / container.cellCount;
                var rectTransform = (RectTransform)widget.transform;
                if ((container.config & ContainerConfig.HorizontalContainer) != 0)
                {
                    rectTransform.anchorMin = new Vector2(start, 0f);
                    rectTransform.anchorMax = new Vector2(end, 1f);
                }
                else
                {
                    rectTransform.anchorMin = new Vector2(0f, 1f - end);
                    rectTransform.anchorMax = new Vector2(1f, 1f - start);
                }
                rectTransform.sizeDelta = Vector2.zero;
            }
            return widget;
        }
    }
}
