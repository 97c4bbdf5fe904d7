/*
 * Shows a generated audio stimulus set for an assessment and lets the user plot, play and save it,
 * and step the assessment's adaptive algorithm with simulated responses. ShowVisualization clones
 * the assessment and calls InitiateRun, which initializes it, chooses single- or two-interval mode
 * by task type and starts building the sound. Update then polls each frame until the sound is
 * ready and draws the plot chosen by the three dropdowns. Simulated trials feed the algorithm and
 * rebuild the set through Regenerate, which uses the same polling. FocusAcquired and FocusLost
 * reset session state and release the assessment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RALNOFEN.Audio;
using RALNOFEN.IO;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Dialogs;
using RALNOFEN.UI.Panels;
using Stimuli;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;
using File = System.IO.File;
using Object = UnityEngine.Object;

public class VisualizationPanelUI : ModePanel
{
    [Header("Engine References")]
    [SerializeField]
    private RALNOFENClipPlayer clipPlayer;

    //Widgets
    [Header("UI Elements")]
    [SerializeField] private Dropdown plotTypeDropdown;
    [SerializeField] private Dropdown intervalDropdown;
    [SerializeField] private Dropdown channelDropdown;

    /// <summary>
    /// Parent of the drawn plot widgets; ObliterateWidgets destroys all of its children before each
    /// redraw.
    /// </summary>
    [SerializeField] private GameObject visualizationWidgetArea;

    [SerializeField] private Text visualizationTitle;

    [SerializeField] private RectTransform titlePanel;

    [SerializeField] private RectTransform bodyPanel;

    [Header("Buttons")]
    [SerializeField]
    private Button playButton;
    [SerializeField]
    private Button regenerateButton;
    [SerializeField]
    private Button saveWavButton;
    [SerializeField]
    private Button closeButton;

    [SerializeField]
    private Button simulateCorrectButton;
    [SerializeField]
    private Button simulateIncorrectButton;
    [SerializeField]
    private Button simulateRestartButton;
    [SerializeField]
    private Button simulateParametersButton;

    [Header("Parameters")]
    [SerializeField]
    private RectTransform parameterPanel;

    [SerializeField]
    private Text parameterText1;
    [SerializeField]
    private Text parameterText2;

    /// <summary>
    /// Built by InitiateRun from the assessment's StimulusCollection, and set to null again by
    /// ClosePanel and FocusLost.
    /// </summary>
    private StimulusCollectionRenderer stimCollection;

    /// <summary>
    /// True from the moment a set is built or rebuilt until Update finds its sound ready; while it
    /// is true, dropdown changes do not redraw.
    /// </summary>
    private bool waiting;
    /// <summary>
    /// Set on the first save of a focus session so the assessment JSON is written only once per
    /// session; FocusAcquired clears it.
    /// </summary>
    private bool taskSerialized = false;
    /// <summary>
    /// Timestamp taken in FocusAcquired that names the save folder, so every save within one focus
    /// period goes to the same folder.
    /// </summary>
    private string dateTimeString = "";
    private bool showingParameters = false;

    //Simulation
    private RALNOFEN.Scripting.GlobalRuntimeContext scriptContext;
    private AssessmentInfo assessment;
    private IAlgorithm algorithm;

    /// <summary>
    /// Cleared for dial tasks, which keeps the Simulate Incorrect button disabled for them.
    /// </summary>
    private bool showSimulateError = true;
    /// <summary>
    /// True for interval, ABX and yes/no tasks, which build the two-entry standard set; false for
    /// the others, which build only entry 0.
    /// </summary>
    private bool fullStimulusSet = true;

    /// <summary>
    /// Trial counter for the parameter readout: InitiateRun resets it to 1 and each simulated
    /// response raises it.
    /// </summary>
    private int trialNum = 1;

    /// <summary>
    /// Indexed like the interval dropdown and the saved files: entry 0 is Target and entry 1 is
    /// Standard.
    /// </summary>
    private readonly bool[] standardVisualizationSet = new bool[]
    {
        true,
        false
    };

    private readonly bool[] targetOnlyVisualizationSet = new bool[]
    {
        true
    };

    private PlotType CurrentPlotType
    {
        // The cast is valid because Awake fills this dropdown with PlotType values in order, from
        // 0 up to PlotType.SIZE.
        get { return (PlotType)plotTypeDropdown.value; }
    }

    private int CurrentInterval
    {
        get { return intervalDropdown.value; }
    }

    private AudioChannel CurrentChannel
    {
        // The cast depends on the Left, Right, Both option order added in Awake matching
        // AudioChannel's numbering.
        get { return (AudioChannel)channelDropdown.value; }
    }

    private void Awake()
    {
        closeButton.onClick.AddListener(ClosePanel);
        regenerateButton.onClick.AddListener(Regenerate);
        playButton.onClick.AddListener(Play);
        saveWavButton.onClick.AddListener(SaveSetAsWav);

        //Simulate functionality
        simulateCorrectButton.onClick.AddListener(SimulateCorrect);
        simulateIncorrectButton.onClick.AddListener(SimulateIncorrect);
        simulateRestartButton.onClick.AddListener(SimulateRestart);
        simulateParametersButton.onClick.AddListener(ToggleParameters);

        List<string> plotTypeNames = new List<string>();
        // Walks every PlotType below the SIZE marker, so each option index equals its enum value.
        for (PlotType type = (PlotType)0; type < PlotType.SIZE; type++)
        {
            plotTypeNames.Add(type.ToDisplayName());
        }
        plotTypeDropdown.ClearOptions();
        plotTypeDropdown.AddOptions(plotTypeNames);
        plotTypeDropdown.value = 0;
        plotTypeDropdown.RefreshShownValue();
        // The listener is added only after the initial value is set, so building the options does
        // not trigger a redraw. All three dropdowns share ChangedPlotType.
        plotTypeDropdown.onValueChanged.AddListener(ChangedPlotType);

        intervalDropdown.ClearOptions();
        intervalDropdown.AddOptions(new List<string>
        {
            "Target",
            "Standard"
        });
        intervalDropdown.value = 0;
        intervalDropdown.RefreshShownValue();
        intervalDropdown.onValueChanged.AddListener(ChangedPlotType);

        channelDropdown.ClearOptions();
        channelDropdown.AddOptions(new List<string>
        {
            "Left",
            "Right",
            "Both"
        });
        channelDropdown.value = 0;
        channelDropdown.RefreshShownValue();
        channelDropdown.onValueChanged.AddListener(ChangedPlotType);
    }
    
    private void ClosePanel()
    {
        // Clearing waiting along with stimCollection stops Update from calling SoundReady on a
        // null collection, because Update tests waiting first.
        stimCollection = null;
        waiting = false;

        BatteryManager.AdvanceBatteryStage();
    }

    private void ObliterateWidgets()
    {
        foreach (Transform widget in visualizationWidgetArea.transform)
        {
            Destroy(widget.gameObject);
        }
    }

    public void ShowVisualization(AssessmentInfo assessmentInfo, GlobalRuntimeContext scriptContext)
    {
        ObliterateWidgets();

        // Works on a clone, so parameter initialization and simulated trials act on the copy and
        // not on the caller's AssessmentInfo.
        assessment = assessmentInfo.Clone();
        this.scriptContext = scriptContext;

        // Only a null name triggers the fallback, and an empty name is shown as is. The fallback
        // reads the first stimulus, so the collection needs at least one entry.
        visualizationTitle.text = assessment.Name ??
                                  assessment.StimulusCollection.Stimuli[0].GetSelectionTitle();

        // Must run before the interval dropdown line below, because InitiateRun decides
        // fullStimulusSet; the interval picker is hidden when only entry 0 exists.
        InitiateRun();

        intervalDropdown.gameObject.SetActive(fullStimulusSet);

        // InitiateRun has just set waiting to true, so these resets reach ChangedPlotType without
        // redrawing; Update later draws with the index 0 choices.
        plotTypeDropdown.value = 0;
        plotTypeDropdown.RefreshShownValue();

        intervalDropdown.value = 0;
        intervalDropdown.RefreshShownValue();

        channelDropdown.value = 0;
        channelDropdown.RefreshShownValue();

        // These buttons stay disabled until Update finds the built sound ready.
        saveWavButton.interactable = false;
        regenerateButton.interactable = false;
        playButton.interactable = false;

        simulateCorrectButton.interactable = false;
        simulateIncorrectButton.interactable = false;
        simulateRestartButton.interactable = false;
    }


    private void InitiateRun()
    {
        // Parameters and scripts are initialized first. The algorithm is fetched and set up per
        // task type, and only after that do InitializeAssessment and ConstructSound run.
        assessment.InitializeParameters(scriptContext);
        assessment.InitializeScripts(scriptContext);

        showSimulateError = true;
        algorithm = assessment.TaskConfiguration.GetAlgorithm();

        // Cases are tried from top to bottom, so a configuration that matches more than one
        // interface takes the first match. Any other type throws before the sound is rebuilt,
        // which leaves stimCollection and waiting unchanged.
        switch (assessment.TaskConfiguration)
        {
            case ICRMGridTask icrmTask:
            {
                icrmTask.GetAlgorithm().Initialize(0.5);

                fullStimulusSet = false;
                break;
            }

            case ICRMPipesTask icrmTask:
            {
                icrmTask.GetAlgorithm().Initialize(0.5);

                fullStimulusSet = false;
                break;
            }

            case ISpaceRacePipesTask spaceRaceTask:
            {
                spaceRaceTask.GetAlgorithm().Initialize(0.5);

                fullStimulusSet = false;
                break;
            }

            case ISentenceTaskParameters sentenceTask:
            {
                sentenceTask.GetAlgorithm().Initialize(0.5);

                fullStimulusSet = false;
                break;
            }

            // Dial tasks call Initialize with no argument and also turn off the incorrect
            // simulation.
            case IDialTaskParameters dialTask:
            {
                dialTask.GetAlgorithm().Initialize();

                fullStimulusSet = false;
                showSimulateError = false;
                break;
            }

            case IDigitSequenceTask dSeqTask:
            {
                dSeqTask.GetAlgorithm().Initialize(0.5);

                fullStimulusSet = false;
                break;
            }

            case IIntervalTaskParameters intervalTask:
            {
                intervalTask.GetAlgorithm().Initialize(0.5);

                fullStimulusSet = true;
                break;
            }

            case IREABXTask abxTask:
            {
                abxTask.GetAlgorithm().Initialize(0.5);

                fullStimulusSet = true;
                break;
            }

            case IYesNoTask yesNoTask:
            {
                yesNoTask.GetAlgorithm().Initialize(0.0);

                fullStimulusSet = true;
                break;
            }

            default:
            {
                throw new NotSupportedException($"Unsupported Task Configuration: {assessment.TaskConfiguration}");
            }
        }

        assessment.InitializeAssessment();

        stimCollection = assessment.StimulusCollection.ConstructSound();

        // Stops any playing clip before the set it came from is replaced.
        clipPlayer.Stop();

        if(fullStimulusSet)
        {
            stimCollection.BuildSet(standardVisualizationSet);
        }
        else
        {
            stimCollection.BuildSet(targetOnlyVisualizationSet);
        }

        waiting = true;

        // SimulateRestart also comes through here, so a restart starts the trial count over at 1.
        trialNum = 1;

        UpdateParameterText();
    }

    private void Regenerate()
    {
        // Rebuilds the set from the algorithm's current state without re-initializing anything and
        // leaves trialNum unchanged. Update re-enables the buttons and redraws once waiting ends.
        if (fullStimulusSet)
        {
            stimCollection.BuildSet(standardVisualizationSet);
        }
        else
        {
            stimCollection.BuildSet(targetOnlyVisualizationSet);
        }

        waiting = true;

        saveWavButton.interactable = false;
        regenerateButton.interactable = false;
        playButton.interactable = false;

        simulateCorrectButton.interactable = false;
        simulateIncorrectButton.interactable = false;
        simulateRestartButton.interactable = false;

        UpdateParameterText();
    }

    private void Update()
    {
        // Runs every frame but checks readiness only for the currently selected interval. Because
        // of the &&, stimCollection is never touched while waiting is false.
        if (waiting && stimCollection.SoundReady(CurrentInterval))
        {
            ObliterateWidgets();

            // On a generation error, the report is shown once and cleared, waiting ends, and only
            // Regenerate is re-enabled, so nothing is drawn, played or saved for the failed set.
            if (!string.IsNullOrEmpty(stimCollection.errorReport))
            {
                ModalDialog.ShowSimpleModal(mode: ModalDialog.Mode.OkDialog, title: "Stimulus Error",
                    message: stimCollection.errorReport);
                stimCollection.errorReport = null;
                waiting = false;
                regenerateButton.interactable = true;
                return;
            }


            saveWavButton.interactable = true;
            playButton.interactable = true;
            regenerateButton.interactable = true;

            // Correct stays available until the algorithm reports it is done; Incorrect also needs
            // showSimulateError, so it stays off for dial tasks.
            simulateCorrectButton.interactable = !algorithm.IsDone();
            simulateIncorrectButton.interactable = !algorithm.IsDone() && showSimulateError;
            simulateRestartButton.interactable = true;
            stimCollection.GenerateGraphic(CurrentInterval, CurrentPlotType, CurrentChannel)
                .PopulateWidget(visualizationWidgetArea);
            waiting = false;
        }
    }

    private void Play()
    {
        clipPlayer.Stop();
        IBGCStream clip = stimCollection.GetClip(CurrentInterval);
        clip.Reset();
        clipPlayer.PlayStream(clip);
    }

    private void ChangedPlotType(int _)
    {
        // The int argument is ignored and the handler reads all three dropdowns. While a set is
        // still building, nothing is drawn here, and Update draws the current choices once the
        // sound is ready.
        if (!waiting)
        {
            clipPlayer.Stop();
            stimCollection.GetClip(CurrentInterval).Reset();

            ObliterateWidgets();
            stimCollection.GenerateGraphic(CurrentInterval, CurrentPlotType, CurrentChannel)
                .PopulateWidget(visualizationWidgetArea);
        }
    }

    private void SaveSetAsWav()
    {
        string assessmentName = assessment.Name;
        if (string.IsNullOrEmpty(assessmentName))
        {
            // Without a name, the titles of all stimuli are joined, so items A and B give
            // Custom_A_B. Sanitizing then falls back to CustomAssessment.
            assessmentName = "Custom_" + string.Join("_", assessment.StimulusCollection.Stimuli.Select(x=>x.ItemTitle));
        }

        assessmentName = FilePath.SanitizeForFilename(assessmentName, fallbackFilename: "CustomAssessment");

        // The folder name joins the assessment name and the FocusAcquired timestamp in the
        // yy_MM_dd_HH_mm_ss pattern.
        var dirPath = Path.Combine(DataManagement.PathForDataDirectory("Stimuli"), assessmentName + "_" + dateTimeString);
        Directory.CreateDirectory(dirPath);

        // Single-interval sets save entry 0 under the plain name. Full sets save entry 0 with a
        // _Target suffix and entry 1 with a _Standard suffix, matching the interval dropdown.
        if (!fullStimulusSet)
        {
            stimCollection.Save(0,
                FilePath.NextAvailableFilePath(Path.Combine(dirPath, assessmentName + ".wav")));
        }
        else
        {
            stimCollection.Save(0,
                FilePath.NextAvailableFilePath(Path.Combine(dirPath, assessmentName + "_Target.wav")));

            stimCollection.Save(1,
                FilePath.NextAvailableFilePath(Path.Combine(dirPath, assessmentName + "_Standard.wav")));
        }

        // The JSON goes only into the folder used by the first save of a focus session; because
        // dateTimeString does not change within a session, later saves reuse that folder.
        if (!taskSerialized)
        {
            taskSerialized = true;
            File.WriteAllText(Path.Combine(dirPath, assessmentName + ".json"), assessment.Serialize().ToString(false));
        }
    }

    //Simulation code
    private void SimulateCorrect()
    {
        // trialNum is raised before submitting, so the regenerated readout already shows the next
        // trial number.
        trialNum++;

        clipPlayer.Stop();

        switch (algorithm)
        {
            case IBinaryOutcomeAlgorithm binAlg:
            {
                binAlg.SubmitTrialResult(true);
                break;
            }

            // Response-collection algorithms receive the value 0 for a simulated correct trial.
            case IResponseCollectionAlgorithm resAlg:
            {
                resAlg.SubmitTrialResult(0);
                break;
            }

            default:
            {
                Debug.LogError($"Unexpected IAlgorithm type: {algorithm}");
                break;
            }
        }

        Regenerate();
    }

    private void SimulateIncorrect()
    {
        trialNum++;

        clipPlayer.Stop();

        switch (algorithm)
        {
            case IBinaryOutcomeAlgorithm binAlg:
            {
                binAlg.SubmitTrialResult(false);
                break;
            }
            // Nothing is submitted for response-collection algorithms; only trialNum advances and
            // the set is rebuilt.
            case IResponseCollectionAlgorithm resAlg:
            {
                break;
            }

            default:
            {
                Debug.LogError($"Unexpected IAlgorithm type: {algorithm}");
                break;
            }
        }

        Regenerate();
    }

    private void SimulateRestart()
    {
        // Re-initializes the current cloned assessment, not the object originally passed to
        // ShowVisualization.
        InitiateRun();
    }

    private void ToggleParameters()
    {
        showingParameters = !showingParameters;

        UpdateParameterLayout();
    }

    private void UpdateParameterLayout()
    {
        // With parameters shown, the title spans 0.92–1 of the height, the parameter strip
        // 0.8–0.92 and the body 0.15–0.8. With parameters hidden, the title spans 0.9–1 and the
        // body 0.15–0.9.
        titlePanel.anchorMin = showingParameters ? new Vector2(0,0.92f) : new Vector2(0,0.9f);
        titlePanel.anchorMax = new Vector2(1,1);

        parameterPanel.anchorMin = new Vector2(0, 0.8f);
        parameterPanel.anchorMax = new Vector2(1, 0.92F);

        parameterPanel.gameObject.SetActive(showingParameters);

        bodyPanel.anchorMin = new Vector2(0,0.15f);
        bodyPanel.anchorMax = showingParameters ? new Vector2(1, 0.8f) : new Vector2(1, 0.9f);

        UpdateParameterText();
    }

    private void UpdateParameterText()
    {
        if (!showingParameters)
        {
            return;
        }

        // The trial counter is placed first, so there is always one more line than there are
        // controlled parameters.
        string[] parameterLines = assessment.GetControlledParameterLines().Prepend($"Trial: {trialNum}").ToArray();

        // Up to four lines stay in the first column. Longer lists are split, with the first column
        // taking any extra line, so 7 lines give 4 and 3.
        if (parameterLines.Length < 5)
        {
            parameterText1.text = String.Join("\n", parameterLines);
            parameterText2.text = "";
        }
        else
        {
            int halfLength = (parameterLines.Length + 1) / 2;

            parameterText1.text = String.Join("\n", parameterLines.Take(halfLength));

            parameterText2.text = String.Join("\n", parameterLines.Skip(halfLength));
        }
    }

    public override void FocusAcquired()
    {
        // A fresh timestamp gives each focus session its own save folder, and clearing
        // taskSerialized lets that folder receive its own JSON.
        dateTimeString = DateTime.Now.ToString("yy_MM_dd_HH_mm_ss");
        taskSerialized = false;
        showingParameters = false;
        // showingParameters is now false, so the UpdateParameterText call inside returns early;
        // that is why the texts are cleared explicitly below.
        UpdateParameterLayout();

        parameterText1.text = "";
        parameterText2.text = "";

    }

    public override void FocusLost()
    {
        // Assumes ShowVisualization has already set assessment, because Cleanup is called on it
        // without a null check.
        clipPlayer.Clear();
        assessment.Cleanup();
        scriptContext = null;

        stimCollection = null;

        assessment = null;
        algorithm = null;

        parameterText1.text = "";
        parameterText2.text = "";

    }
}
