/*
 * Shows either a stage's instructions or a lockdown message, using one continue button. In
 * instructions mode the button advances the battery. When the EnableAutomation setting is on,
 * Update presses it by itself about one second after the instructions are shown. In lockdown mode
 * the button is relabeled Quit. Pressing it replaces the text and sets a flag, and Update then
 * calls Application.Quit on each frame. Initialize must provide the status panel before
 * ShowLockdown, which hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using RALNOFEN.UI.Panels;
using RALNOFEN.UI.Dialogs;
using RALNOFEN.Parameters.View;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.Scripting.Information;
using RALNOFEN.Settings;
using Stimuli;

public class InstructionsPanelUI : ModePanel
{
    [Header("Engine References")]
    [SerializeField] private WidgetFactory widgetFactory = null;

    [Header("Instructions UI Elements")]
    [SerializeField] private Text titleText = null;
    [SerializeField] private GameObject widgetArea = null;

    [SerializeField] private Button continueButton = null;

    private RALNOFEN.MonoUtility.StatusPanel statusPanel;
    private bool showQuitButton;
    private bool quit;

    /// <summary>
    /// Zero means no automatic press is pending; otherwise it holds the Time.timeAsDouble deadline.
    /// </summary>
    private double pressButtonTime;
    private string passwordActual = "";

    void Awake()
    {
        continueButton.onClick.AddListener(ContinueButtonPressed);
    }

    void Update()
    {
        // Once ContinueButtonPressed sets the flag, Application.Quit is called again on every
        // frame that runs afterward.
        if(quit)
        {
            Application.Quit();
        }

        // For example, instructions shown at t=10.0 with automation on give a deadline of 11.0.
        // The first frame after 11.0 clears the deadline and then presses continue exactly once.
        if(pressButtonTime != 0 && Time.timeAsDouble > pressButtonTime)
        {
            pressButtonTime = 0;
            ContinueButtonPressed();
        }
    }

    public void Initialize(RALNOFEN.MonoUtility.StatusPanel statusPanel)
    {
        this.statusPanel = statusPanel;
    }

    public void ShowInstructions(InstructionsStageInfo instructionsStageInfo, GlobalRuntimeContext runtimeContext)
    {
        instructionsStageInfo.InitializeParameters(runtimeContext);

        titleText.text = instructionsStageInfo.HeaderText;
       
        foreach(Transform child in widgetArea.transform)
        {
            Destroy(child.gameObject);
        }

        CreateInstructionsWidget(instructionsStageInfo.InstructionsText);

        continueButton.gameObject.SetActive(true);
        continueButton.interactable = true;

        if(BaseSettingsMenu.GetSettingBool("EnableAutomation") == true)
        {
            pressButtonTime = Time.timeAsDouble + 1.0d;
        }
        else
        {
            pressButtonTime = 0;
        }
    }


    public void ShowLockdown(string title, string message, bool showQuitButton)
    {
        titleText.text = title;

        foreach(Transform child in widgetArea.transform)
        {
            Destroy(child.gameObject);
        }

        CreateInstructionsWidget(message);

        // Only the label changes. The click still goes to ContinueButtonPressed, which takes the
        // quit path because showQuitButton is set below.
        continueButton.GetComponentInChildren<Text>().text = "Quit";

        continueButton.gameObject.SetActive(showQuitButton);
        continueButton.interactable = true;
        this.showQuitButton = showQuitButton;

        statusPanel.gameObject.SetActive(false);

        // Cancels any pending automatic press, so a lockdown message is never dismissed by
        // automation.
        pressButtonTime = 0;
    }

    private void CreateInstructionsWidget(string instructionsText)
    {
        const WidgetFactory.ContainerConfig containerConfig = (WidgetFactory.ContainerConfig)67108864;

        GameObject container = widgetFactory.GetContainerWidget(containerConfig, 1, widgetArea);
        var textWidget = widgetFactory.CreateLabelWidget(container, instructionsText, textAnchor: TextAnchor.UpperLeft).GetComponent<Text>();

        // A fixed 45-point size with best fit turned off overrides whatever the factory applied to
        // the label.
        textWidget.fontSize = 45;
        textWidget.resizeTextForBestFit = false;
    }

    private void ContinueButtonPressed()
    {
        // Lockdown path: hides the button, shows a quitting message, and leaves the actual exit to
        // Update.
        if(showQuitButton == true)
        {
            continueButton.gameObject.SetActive(false);

            foreach(Transform child in widgetArea.transform)
            {
                Destroy(child.gameObject);
            }

            CreateInstructionsWidget("Quitting...\n\nIf this message persists then please close the app manually.");
            quit = true;
        }
        else
        {
            // Disabled before advancing, so a repeated click or the automated press cannot advance
            // the battery twice.
            continueButton.interactable = false;
            BatteryManager.AdvanceBatteryStage();
        }
    }

    public override void FocusAcquired()
    {

    }

    public override void FocusLost()
    {

    }
}
