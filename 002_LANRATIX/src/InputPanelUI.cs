/*
 * Builds a form from an InputStageInfo, with one labeled widget per element under a header and an
 * explanation. Each element's key is seeded in the GlobalRuntimeContext with a default value, and
 * the widget callbacks write parsed input back under that same key. Continue reads every key back
 * from the context, logs them as JSON to the battery log with the title and start time, and
 * advances the battery. Quit asks for confirmation first and then aborts the battery. StartInput
 * must run before any callback or button press, since they use inputElements and runtimeContext.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using LightJson;
using RALNOFEN.UI.Panels;
using RALNOFEN.UI.Dialogs;
using RALNOFEN.Parameters.View;
using RALNOFEN.Parameters;
using static RALNOFEN.Users.PlayerData;
using RALNOFEN.Scripting;
using RALNOFEN.Scripting.Information;
using RALNOFEN.Utility;
using Stimuli;

public class InputPanelUI : ModePanel
{
    [Header("Engine References")]
    [SerializeField] private WidgetFactory widgetFactory = null;

      
    [Header("Input UI Elements")]
    [SerializeField] private Text titleText = null;
    [SerializeField] private GameObject widgetArea = null;

    [SerializeField] private Button quitButton = null;
    [SerializeField] private Button continueButton = null;

    private GlobalRuntimeContext runtimeContext = null;
    private List<InputStageElement> inputElements = null;
    /// <summary>
    /// Epoch.Time taken when the form is shown; it becomes the start time of the logged entry.
    /// </summary>
    private double startTime;

    void Awake()
    {
        quitButton.onClick.AddListener(QuitButtonPressed);
        continueButton.onClick.AddListener(ContinueButtonPressed);

        // Checked once, in Awake. While locked, the panel offers only the continue button.
        if(GlobalData.IsLocked == true)
        {
            quitButton.gameObject.SetActive(false);
        }
    }

    public void StartInput(InputStageInfo inputStageInfo, GlobalRuntimeContext runtimeContext)
    {
        // Initialized against the context before any header, body or element is read from the
        // stage.
        inputStageInfo.InitializeParameters(runtimeContext);

        titleText.text = inputStageInfo.HeaderText;
        inputElements = inputStageInfo.Elements;
        this.runtimeContext = runtimeContext;
        
        // Removes the previous stage's widgets. Unity's Destroy takes effect at the end of the
        // frame, so the old children still exist while the new ones are added.
        foreach(Transform child in widgetArea.transform)
        {
            Destroy(child.gameObject);
        }

        CreateExplanation(inputStageInfo.BodyText);
        CreateInputWidgets(inputElements);
        
        // Re-enabled for the new stage because ContinueButtonPressed disables it on each submit.
        continueButton.interactable = true;
        startTime = Epoch.Time;
    }

    private void CreateExplanation(string explanation)
    {
        const WidgetFactory.ContainerConfig epsilonContainerConfig = (WidgetFactory.ContainerConfig)134225920;
        const WidgetFactory.ContainerConfig explanationContainerConfig = (WidgetFactory.ContainerConfig)134258752;

        GameObject explanationContainer = widgetFactory.GetContainerWidget(explanationContainerConfig, 1, widgetArea);
        widgetFactory.CreateLabelWidget(explanationContainer, explanation, textAnchor: TextAnchor.MiddleCenter);
        widgetFactory.GetContainerWidget(epsilonContainerConfig, 1, widgetArea); //Used to fill unused vertical space
    }

    private void CreateInputWidgets(List<InputStageElement> inputElements)
    {
        const WidgetFactory.ContainerConfig containerConfig = (WidgetFactory.ContainerConfig)134250560;

        for (int i = 0; i < inputElements.Count; i++)
        {
            // I need to make a copy of the value of i per iteration of this loop so that the below callback refers to the right one.
            int tempIndex = i;

            InputStageElement inputElement = inputElements[i];

            // Label first, then the input widget, in the same container; the label text gets a
            // trailing colon.
            GameObject container = widgetFactory.GetContainerWidget(containerConfig, 2, widgetArea);
            widgetFactory.CreateLabelWidget(container, inputElement.LabelText + ":", textAnchor: TextAnchor.MiddleRight);
            
            // Each supported type creates its widget and writes a default into the context right
            // away, so Continue finds a value for a key even if the user never touches its widget.
            if(inputElement.type == typeof(bool))
            {
                // Toggles report every change through OnValueChanged; text fields report only when
                // editing ends.
                widgetFactory.CreateToggleWidget(container, false, callback: (bool b) =>
                {
                    OnValueChanged(b, tempIndex);
                });
                runtimeContext.AddOrSetValue(inputElement.Key, typeof(bool), false);
            }
            else if(inputElement.type == typeof(double))
            {
                widgetFactory.CreateInputFieldWidget(container, 0.0d, contentType: InputField.ContentType.DecimalNumber, onEndEditCallback: (string s) =>
                {
                    OnEndEdit(s, tempIndex);
                });
                runtimeContext.AddOrSetValue(inputElement.Key, typeof(double), 0.0d);
            }
            else if(inputElement.type == typeof(int))
            {
                widgetFactory.CreateInputFieldWidget(container, 0, contentType: InputField.ContentType.IntegerNumber, onEndEditCallback: (string s) =>
                {
                    OnEndEdit(s, tempIndex);
                });
                runtimeContext.AddOrSetValue(inputElement.Key, typeof(int), 0);
            }
            else if(inputElement.type == typeof(string))
            {
                widgetFactory.CreateInputFieldWidget(container, "", contentType: InputField.ContentType.Alphanumeric, onEndEditCallback: (string s) =>
                {
                    OnEndEdit(s, tempIndex);
                });
                runtimeContext.AddOrSetValue(inputElement.Key, typeof(string), "");
            }
            else if(inputElement.type == typeof(List<double>))
            {
                // A double list is typed as free text and parsed in OnEndEdit as comma-separated
                // numbers.
                widgetFactory.CreateInputFieldWidget(container, "", contentType: InputField.ContentType.Standard, onEndEditCallback: (string s) =>
                {
                    OnEndEdit(s, tempIndex);
                });
                runtimeContext.AddOrSetValue(inputElement.Key, typeof(List<double>), new List<double>());
            }
            else if(inputElement.type == typeof(List<RALNOFEN.Audio.Visualization.PlotPoint>))
            {
                // This type and any unlisted type get a label but no widget and no context value.
                Debug.LogError($"Unexpected Type: {inputElement.type}");
            }
            else
            {
                Debug.LogError($"Unimplemented Type: {inputElement.type}");
            }
        }
    }

    /// <summary>
    /// Writes to the context only when parsing succeeds. A failed parse keeps the earlier value,
    /// either the default or the last good entry, while the field still shows what was typed. For
    /// example, "3.5x" on a double key leaves 0.0 stored.
    /// </summary>
    private void OnEndEdit(string input, int index)
    {
        if(inputElements[index].type == typeof(double))
        {
            double doubleResult;
            if(double.TryParse(input, out doubleResult) == true)
            {
                runtimeContext.AddOrSetValue(inputElements[index].Key, typeof(double), doubleResult);
            }
        }
        else if(inputElements[index].type == typeof(int))
        {
            int intResult;
            if(int.TryParse(input, out intResult) == true)
            {
                runtimeContext.AddOrSetValue(inputElements[index].Key, typeof(int), intResult);
            }
        }
        else if(inputElements[index].type == typeof(string))
        {
            runtimeContext.AddOrSetValue(inputElements[index].Key, typeof(string), input);
        }
        else if(inputElements[index].type == typeof(List<double>))
        {
            // Empty entries are dropped. For example, "1.5, 2,,3" gives "1.5", " 2" and "3". The
            // default parse accepts surrounding spaces, so the stored list is [1.5, 2, 3]. Empty
            // input gives no parts, All returns true, and an empty list is stored. If any part
            // fails, as in "1,a", nothing is stored.
            string[] parts = input.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            double parsedValue;
            // parsedValue is only a scratch output for the check; the values are parsed again in
            // the Select below.
            if(parts.All(part => double.TryParse(part, out parsedValue)) == true)
            {
                runtimeContext.AddOrSetValue(inputElements[index].Key, typeof(List<double>), parts.Select(double.Parse).ToList());
            }
        }
        else
        {
            Debug.LogError($"Unsupported inputElementType: {inputElements[index].type}");
        }
    }

    private void OnValueChanged(bool b, int index)
    {
        runtimeContext.AddOrSetValue(inputElements[index].Key, typeof(bool), b);
    }

    private void QuitButtonPressed()
    {
        // Only Yes aborts; No closes the dialog and leaves the stage running.
        ModalDialog.ShowSimpleModal(ModalDialog.Mode.OptionsMode, "Confirm Quit", "Are you sure you want to quit this battery?", response =>
        {
            switch(response)
            {
            case ModalDialog.Response.Yes:
                BatteryManager.AbortBattery();
                break;

            case ModalDialog.Response.No:
                break;

            default:
                Debug.LogError($"Unexpected ModalDialog.Response: {response}");
                break;
            }
        });
    }

    private void ContinueButtonPressed()
    {
        // Disabled first so that a second click before the stage advances cannot log the input
        // twice.
        continueButton.interactable = false;

        var inputObject = new JsonObject();
        foreach(InputStageElement inputElement in inputElements)
        {
            object rawValue = runtimeContext.GetRawValue(inputElement.Key);
            // Every value is logged as a string. Lists are joined with commas, so [1.5, 2] becomes
            // "1.5,2", and other values use ToString, so a bool logs as "True".
            inputObject.Add(inputElement.Key, rawValue is List<double> ? string.Join(",", (List<double>)rawValue) : rawValue.ToString());
        }

        var batteryLog = LogManager.GetBatteryLog();
        batteryLog.LogJsonObject("Input", startTime, new JsonObject()
        .Add("Name", titleText.text)
        .Add("Input", inputObject));

        BatteryManager.AdvanceBatteryStage();
    }

    public override void FocusAcquired()
    {

    }

    public override void FocusLost()
    {
        // Drops the context reference; StartInput sets it again for the next input stage.
        runtimeContext = null;
    }
}
