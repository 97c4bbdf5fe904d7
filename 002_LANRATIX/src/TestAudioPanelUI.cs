using System.Collections;
using System.Collections.Generic;
using RALNOFEN.IO.Logging;
using RALNOFEN.MonoUtility;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.View;
using RALNOFEN.Scripting;
using RALNOFEN.Settings;
using RALNOFEN.Study;
using RALNOFEN.UI.Panels;
using RALNOFEN.Utility;
using RALNOFEN.Audio;
using DG.Tweening;
using LightJson;
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Mode panel that records a short microphone clip and plays it back, then advances the battery on
/// continue or skip.
/// </summary>
public class TestAudioPanelUI : ModePanel
{
    [Header("Engine References")]
    [SerializeField] private WidgetFactory widgetFactory;

    [Header("Instructions UI Elements")]    
    [SerializeField] private Text titleText;
    [SerializeField] private GameObject widgetArea;
    [SerializeField] private Button continueButton;
    [SerializeField] private Button skipTaskButton;
    [SerializeField] private Button recordButton;

    // Reference to TextMeshPro Text Mesh Pro for displaying the microphone name
    [SerializeField] private TMP_Text microphoneNameDisplay;
    [SerializeField] private AudioSource audioSource;  // Reference to Unity Audio Source component 

    private StatusPanel statusPanel;
    private bool showQuitButton;
    private bool quit;
    private double pressButtonTime;
    private bool recording = false;

    private TestAudioStageInfo audioStageInfo;
    private GlobalRuntimeContext scriptContext;
    private Text recordingText;

    //Setup UI elements
    private void Awake()
    {        
        continueButton.onClick.AddListener(ContinueButtonPressed);
        skipTaskButton.onClick.AddListener(SkipButtonPressed);

        recordingText = recordButton.GetComponentInChildren<Text>();
        recordButton.onClick.AddListener(ToggleRecordingAndPlayback);
        // Get the first microphone name from the list of all available
        microphoneName = Microphone.devices.Length > 0 ? Microphone.devices[0] : string.Empty;
        // Set the name of the microphone to the display text object
        microphoneNameDisplay.text = microphoneName;
    }

    private void Update()
    {
        // Quit runs on the frame after it is requested. Application.Quit does nothing in the
        // Editor.
        if (quit)
        {
            Application.Quit();
        }

        // for automating this panel
        if (pressButtonTime != 0 && Time.timeAsDouble > pressButtonTime)
        {
            // Cleared before the press so the automated continue fires only once.
            pressButtonTime = 0;
            ContinueButtonPressed();
        }

        // if it stops by itself
        if (recording && !Microphone.IsRecording(microphoneName))
        {
            // Microphone.Start was called with loop off, so the device stops on its own after
            // recordingTime seconds. This moves the button on to playback.
            EndRecording();
        }
    }

    public void Initialize(StatusPanel statusPanel)
    {
        this.statusPanel = statusPanel;
    }

    // Called when the test should begin
    public void TestAudio(TestAudioStageInfo AudioStageInfo, GlobalRuntimeContext runtimeContext)
    {
        // Grab the properties
        audioStageInfo = AudioStageInfo;
        audioStageInfo.InitializeParameters(runtimeContext);

        // Save the scripting context
        scriptContext = runtimeContext;
        // Clip length in seconds, passed to Microphone.Start.
        recordingTime = audioStageInfo.RecordTime;
        
        titleText.text = audioStageInfo.DisplayStageTypeText;

        //Delete testing widgets
        foreach (Transform child in widgetArea.transform)
        {
            Destroy(child.gameObject);
        }

        // Reset the continue button
        continueButton.gameObject.SetActive(true);
        continueButton.interactable = true;

        // Handle Sim Guided Mode
        if (BaseSettingsMenu.GetSettingBool("EnableAutomation"))
        {
            // With automation on, continue is pressed about one second after the test starts.
            pressButtonTime = Time.timeAsDouble + 1f;
        }
        else
        {
            pressButtonTime = 0;
        }
    }

    // Creates a text widget to be added to the widget area
    private void CreateInstructionsWidget(string instructionsText)
    {
        GameObject contianerWidget = widgetFactory.GetContainerWidget(WidgetFactory.ContainerConfig.HorizontalContainer, 1, widgetArea);
        Text message = widgetFactory.CreateLabelWidget(contianerWidget, instructionsText).GetComponent<Text>();
        message.fontSize = 45;
        message.resizeTextForBestFit = false;
    }

    private void SkipButtonPressed()
    {
        //Advance battery
        BatteryManager.AdvanceBatteryStage();
    }

    
    private void ContinueButtonPressed()
    {     
        // When showQuitButton is set, continue quits the app instead of advancing.
        if (showQuitButton)
        {
            continueButton.gameObject.SetActive(false);
            foreach (Transform child in widgetArea.transform)
            {
                Destroy(child.gameObject);
            }

            CreateInstructionsWidget("Quitting...\n\nIf this message persists then please close the app manually.");
            quit = true;
        }
        else
        {
            // Disabled so repeated taps cannot advance the battery twice.
            continueButton.interactable = false;

            // Populate the stage context outputs for the next stage
            audioStageInfo.PopulateScriptContextOutputs(scriptContext);

            // Advance the battery
            BatteryManager.AdvanceBatteryStage();
        }
    }

    // microphone/audio processing vars
    private AudioClip recordingClip;
    private int recordingTime;
    private bool playingBack;
    private string microphoneName; // Name of the microphone used to record the audio

    /// <summary>
    /// The button cycles through three states: one tap starts recording, the next ends it, and the
    /// next plays the clip and returns to Record.
    /// </summary>
    private void ToggleRecordingAndPlayback()
    {
        if (playingBack)
        {            
            audioSource.clip = recordingClip;
            audioSource.Play(); // Play the audio source
            playingBack = false;
            recordingText.text = "Record";
        }
        else if (!recording)
        {
            if (!Microphone.IsRecording(microphoneName))
            {   
                if (audioSource.isPlaying)
                {
                    audioSource.Stop();
                }

                // The clip holds recordingTime seconds at 44100 Hz, so 5 seconds is 220500 samples
                // per channel.
                recordingClip = Microphone.Start(microphoneName, false, recordingTime, 44100);
                recording = true;
                // Stays disabled until the device reports recording, so a second tap cannot end a
                // recording that has not started.
                recordButton.interactable = false;
                StartCoroutine(WaitOnRecording()); // Wait until the microphone starts recording
            }
        }
        else
        {
            EndRecording();
        }
    }

    private IEnumerator WaitOnRecording()
    {
        // Waits half a second, then polls every frame until recording has begun.
        yield return new WaitForSeconds(0.5f);
        while (!Microphone.IsRecording(microphoneName))
        {
            yield return null;
        }
        recordingText.text = "Recording"; // Change the text to indicate recording
        recordButton.interactable = true;
    }

    private void EndRecording()
    {        
        // recordingClip stays assigned and is played on the next tap.
        Microphone.End(microphoneName);
        recording = false;
        recordingText.text = "Playback"; // Change the text to indicate playback
        playingBack = true;
    }

    public override void FocusAcquired()
    {
        
    }

    public override void FocusLost()
    {
        
    }
}
