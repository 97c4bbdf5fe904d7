/*
 * Runs a dial adjustment task on the Pod device. In each trial the dial sets either the tone level
 * or its frequency between the stage's Minimum and Maximum, and Submit records the result. Update
 * drives a state machine: handlers set newTaskState, and HandleTaskTransition performs that
 * state's setup and commits it. BeginTask must be called first, since it prepares the stage info,
 * dial, algorithm and log and queues ITI. When the algorithm reports done, outputs are populated,
 * logged and saved, and the battery advances.
 */
using RALNOFEN.Audio;
using RALNOFEN.Audio.Audiometry;
using RALNOFEN.Audio.Calibration;
using RALNOFEN.Core;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Dialogs;
using RALNOFEN.UI.Panels;
using RALNOFEN.Users;
using RALNOFEN.Utility;
using LightJson;
using Stimuli;
using Stimuli.Pod;
using Stimuli.PreBuiltNoise;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class PodDialTaskEngine : ModePanel
{
    public enum TaskState
    {
        Menu,
        ITI,
        AwaitingStimulus,
        Stimulus,
        ISI,
        /// <summary>
        /// MAX is not a real state; in newTaskState it means no transition is pending.
        /// </summary>
        MAX
    }

    /*** Member Variables ***/
    //References
    [Header("Engine References")]
    [SerializeField] private PodAwareClipPlayer clipPlayer;

    //UI Elements
    [Header("Task Displays")]
    [SerializeField] private Text titleText;
    [SerializeField] private Text increaseText;
    [SerializeField] private Text decreaseText;
    [SerializeField] private Text ParameterDisplay;

    //Dials & Controls
    [SerializeField] private TaskDial taskDial;
    [SerializeField] List<GameObject> dialOptions;
    [Header("Control Elements")]
    [SerializeField] private RotatorButton rotateRightButton;
    [SerializeField] private RotatorButton rotateLeftButton;
    [SerializeField] private Button submitButton;
    [SerializeField] private Button quitButton;

    //Runtime Vars
    private bool quitting = false;
    private GeneralPartLog trialLog;
    /// <summary>
    /// Cleared once the device has been unmuted, so ApplyAdjustmentsAndPlay unmutes only on its
    /// first call.
    /// </summary>
    private bool initialMute = true;
    private double taskStartTime = -1;
    /// <summary>
    /// One of frequency and volume is fixed from stageInfo.Constant, and the other follows the
    /// dial, depending on adjustmentType.
    /// </summary>
    private double frequency = 1000;
    private double volume = 60;
    private int diff;
    private PodDialTaskStageInfo stageInfo;
    private IDialTaskParameters dialTask;
    private IResponseCollectionAlgorithm algorithm;
    /// <summary>
    /// low and high bound the dial's value range and come from stageInfo.Minimum and Maximum.
    /// </summary>
    private int low;
    private int high;
    private GlobalRuntimeContext scriptContext;

    private RALNOFEN.Audio.IBGCStream stimulus;
    private Tone currentTone = Tone.Noise;
    private AdjustmentType adjustmentType;
    private bool[] trialSet = { true, };
    private bool oscillatorAdjustementIsActive = false;
    private int startingVolume = 0;
    /// <summary>
    /// Used to raise the oscillator level in frequency mode, and reset to 0 once a volume-mode
    /// trial starts.
    /// </summary>
    private int startingGain = -20;
    private int startingGainL = 0;
    private int startingGainR = 0;
    private List<int> presentationSteps = new List<int>();

    //Timing Variables
    private int trialNum;
    private int lastPlayback;
    private TaskState taskState;
    /// <summary>
    /// The state to switch to on the next transition; MAX means none is pending.
    /// </summary>
    private TaskState newTaskState;
    private float stateTimer;

    /*** Methods ***/

    //Awake
    private void Awake()
    {
        //Init Timing Vars
        taskState = TaskState.Menu;
        newTaskState = TaskState.MAX;
        trialNum = 0;
        lastPlayback = 0;

        //Init Button Callbacks
        quitButton.onClick.AddListener(QuitButtonPressed);
        submitButton.onClick.AddListener(SubmitClicked);
        rotateRightButton.Initialize(taskDial.RotateRightCallback);
        rotateLeftButton.Initialize(taskDial.RotateLeftCallback);

        if (PlayerData.GlobalData.IsLocked)
        {
            quitButton.gameObject.SetActive(false);
        }
    }


    private void Update()
    {
        //If we've transitioned to the Menu State.
        if (quitting || newTaskState != TaskState.MAX)
        {
            // A pending transition or a quit is applied before any state handler runs, so a state
            // queued by SubmitClicked is set up on the next frame.
            HandleTaskTransition();
            return;
        }

        //Depending on the current task state route to an appropriate handler
        switch (taskState)
        {
            case TaskState.ITI:
                // ITI AND TRIAL INIT HANDLER ------------------------------------
                //If we've hit the ISI time.
                if (Time.time > stateTimer)
                {
                    //End the Task.
                    if (algorithm.IsDone())
                    {
                        // The algorithm's output step is written into the stage before outputs are
                        // copied into the script context and logged.
                        double response = algorithm.GetOutputStepValue();
                        dialTask.SetOutputStepValue(response);
                        stageInfo.PopulateOutputs(scriptContext);
                        LogManager.LogControlled(stageInfo, taskStartTime, scriptContext.Serialize());
                        PlayerData.Save();
                        newTaskState = TaskState.Menu;
                        ContinuousClipPlayer.Stop();
                    }
                    //Start the Next Trial.
                    else
                    {
                        // The dial position at trial start becomes the first recorded presentation
                        // step, and Submit is enabled for this trial.
                        lastPlayback = taskDial.GetCurrentStep();
                        dialTask.SetStepValue(lastPlayback);
                        presentationSteps.Add(lastPlayback);
                        newTaskState = TaskState.AwaitingStimulus;
                        submitButton.interactable = true;
                    }
                }
                break;
            case TaskState.ISI:
                // ISI HANDLER ACTIVE STATE -----------------------------------
                //If we've hit the ISI timer.
                if (Time.time > stateTimer)
                {
                    //Deliver Stimulus.
                    lastPlayback = taskDial.GetCurrentStep();
                    dialTask.SetStepValue(lastPlayback);
                    presentationSteps.Add(lastPlayback);
                    newTaskState = TaskState.AwaitingStimulus;
                }
                break;
            case TaskState.AwaitingStimulus:
                // lastPlayback is reset here, so the first dial change in Stimulus is measured
                // from the position at entry.
                lastPlayback = taskDial.GetCurrentStep();
                newTaskState = TaskState.Stimulus;
                break;
            case TaskState.Stimulus:
                {
                    // STIMULUS PRESENTATION HANDLER ---------------------------------------
                    //Only respond if the dial position has been updated.
                    int step = taskDial.GetCurrentStep();
                    if (lastPlayback == step)
                        break;
                    // For example, moving from step 10 to step 13 gives diff 3. Re-entering
                    // Stimulus makes the transition handler apply the new value.
                    diff = step - lastPlayback;
                    lastPlayback = step;
                    newTaskState = TaskState.Stimulus;
                    break;
                }
            case TaskState.Menu:
                // MENU HANDLER ----------------------------------------------------
                //Currently just waits for a state transition.
                break;
            default:
                Debug.LogError($"Unexpected TaskState: {taskState}");
                break;
        }

        // Transition next frame if needed
        if (newTaskState != TaskState.MAX)
        {
            HandleTaskTransition();
        }
    }

    private OscillatorPresentation GetOscillatorPresentation(int levelSPL, double frequency)
    {
        // Builds a puretone on both channels lasting 300000 ms (five minutes). Per-channel
        // attenuation is estimated from the Pod_Measured calibration for this frequency and level.
        OscillatorPresentation.Builder builder = new(frequency);
        builder.DurationMS(300000);
        builder.LevelSPL(AudioChannel.Both, levelSPL);
        builder.LeftFilterType(OscillatorFilterType.Puretone).RightFilterType(OscillatorFilterType.Puretone);

        double leftAttenuation = AudiometricCalibration.EstimateAttenuation(
                AudiometricCalibration.Source.HEARO,
                AudiometricCalibration.CalibrationSet.Pod_Measured,
                frequency,
                levelSPL);

        double rightAttenuation = AudiometricCalibration.EstimateAttenuation(
            AudiometricCalibration.Source.HEARO,
            AudiometricCalibration.CalibrationSet.Pod_Measured,
            frequency,
            levelSPL,
            AudioChannel.Right);

        builder.Attenuation(AudioChannel.Left, leftAttenuation);
        builder.Attenuation(AudioChannel.Right, rightAttenuation);

        return builder.Build();
    }

    // awaits until PodManager has an oscilattor playing and sets the gain to respond to the dialknob
    private async void ApplyAdjustmentsAndPlay(int newValue)
    {
        while (oscillatorAdjustementIsActive)
        {
            await Task.Delay(1);
        }

        // Unmutes only if InitializePODAt0Gain has not already cleared initialMute.
        if (initialMute)
        {
            await PodManager.SetMuteStateAsync(AudioChannel.Both, false);
            initialMute = false;
        }

        PodStateBatchUpdater updater = PodManager.CreateBatchUpdater();

        if (adjustmentType == AdjustmentType.Volume)
        {
            // On a high percieved sound the device is playing at 0 in order to get the greatest amount of attenuation possible.
            // In order to modify the preamp gain based off what the dial is at and the min/max PercievedLevel, one first needs to find
            // the total amount of attenuation that we need to move. Simply subtracting the max PercievedLevel value from the new value
            // from the dial accomplishes this.
            int totalAttenuation = newValue - high;

            // For example, with high 80 and a dial value of 65, the pre-amp gain becomes -15; at
            // the maximum it is 0.
            PodManager.SetPreAmpGain(updater, AudioChannel.Both, totalAttenuation);
        }
        else if (adjustmentType == AdjustmentType.Frequency)
        {
            PodManager.SetFrequency(updater, newValue);

            // in this case, since the frequency can be changed, there needs to be methods in AudiometricCalibration 
            // that interpret the EAR mask attenuation for a given frequency, and subtract their respective amounts from 
            // LeftAttenuation and RightAttenuation while keeping the mask level constant

            int adjustedLeftAttenuation = PodManager.PodStream().LeftAttenuation 
                - (int)(10 * AudiometricCalibration.GetOscillatorAttenuation(volume, newValue, AudioChannel.Left, AudiometricCalibration.Source.HEARO));

            int adjustedRightAttenuation = PodManager.PodStream().RightAttenuation 
                - (int)(10 * AudiometricCalibration.GetOscillatorAttenuation(volume, newValue, AudioChannel.Right, AudiometricCalibration.Source.HEARO));

            // The attenuations are scaled by 10 and then integer-divided by 5, so an adjusted
            // value of 12 adds 2 to the starting gain.
            PodManager.SetPreAmpGain(updater, AudioChannel.Left, startingGainL + adjustedLeftAttenuation / 5);
            PodManager.SetPreAmpGain(updater, AudioChannel.Right, startingGainR + adjustedRightAttenuation / 5);
        }

        // Send and wait to eliminate crossfade
        await updater.Send(wait: true);
    }

    /// <summary>
    /// Mutes, loads an oscillator at levelSPL with gain 0, then sends the pre-amp gain (volume -
    /// high) in a second batch before unmuting. The first audible sound is therefore already at the
    /// trial's starting level; for example, high 80 and volume 62 give -18. The volume parameter
    /// hides the field of the same name.
    /// </summary>
    public async void InitializePODAt0Gain(int levelSPL, int frequency, int volume)
    {
        AudioChannel audioChannelToModify = AudioChannel.Both;

        await PodManager.SetMuteStateAsync(audioChannelToModify, true);

        PodStateBatchUpdater updater = PodManager.CreateBatchUpdater();
        PodManager.SetPodOscillatorFeaturesFromPresentation(updater, GetOscillatorPresentation(levelSPL, frequency));
        PodManager.SetGain(updater, audioChannelToModify, 0);

        await updater.Send();

        PodStateBatchUpdater gainUpdater = PodManager.CreateBatchUpdater();
        PodManager.SetPreAmpGain(gainUpdater, audioChannelToModify, volume - high);
        await gainUpdater.Send(wait: true);
        // Set here so the next ApplyAdjustmentsAndPlay does not unmute a second time.
        initialMute = false;

        await PodManager.SetMuteStateAsync(audioChannelToModify, false);
    }

    public async void InitializePODAtFrequency(int levelSPL, int frequency)
    {
        await PodManager.SetMuteStateAsync(AudioChannel.Both, true);

        PodStateBatchUpdater updater = PodManager.CreateBatchUpdater();
        PodManager.SetGain(updater, AudioChannel.Left, startingGainL);
        PodManager.SetGain(updater, AudioChannel.Right, startingGainR);

        // startingGain is subtracted twice, so at -20 a level of 60 is sent as 100.
        int adjustedLevelSPL = levelSPL - (startingGain * 2);

        PodManager.SetPodOscillatorFeaturesFromPresentation(updater, GetOscillatorPresentation(adjustedLevelSPL, frequency));

        await updater.Send(wait: true);

        await PodManager.SetMuteStateAsync(AudioChannel.Both, false);
    }

    //State Transition Handler
    public void HandleTaskTransition()
    {
        if (quitting)
        {
            // A quit overrides whatever state was pending.
            newTaskState = TaskState.Menu;
        }

        switch (newTaskState)
        {
            case TaskState.Menu:
                // Menu commits its state itself and returns early, so the shared commit at the end
                // is skipped. A quit aborts the battery; otherwise the battery advances.
                taskState = newTaskState;
                newTaskState = TaskState.MAX;
                if (quitting)
                {
                    quitting = false;
                    BatteryManager.AbortBattery();
                    return;
                }
                else
                {
                    BatteryManager.AdvanceBatteryStage();
                    return;
                }
            case TaskState.ITI:
                // SET UP ITI  --------------------------------------------------
                //Set the next state timer.
                stateTimer = Time.time + (float)dialTask.InterTrialDuration;

                // Stop the routine here if we're done running
                if (algorithm.IsDone())
                {
                    break;
                }

                //Randomize the Starting Step on each TrialSide
                int startingStep = dialTask.InitialStepValue;
                // One random fraction sets both the starting value and the matching dial step. For
                // example, 0.25 with low 40, high 80 and StepRange 100 gives value 50 and step 25.
                float newFractionalValue = UnityEngine.Random.value;
                int newValue = (int)((high - low) * newFractionalValue + low);
                startingStep = (int)(dialTask.StepRange * newFractionalValue);

                if (adjustmentType == AdjustmentType.Volume)
                {
                    // Volume mode starts the oscillator at level high and lowers it to newValue
                    // through the pre-amp.
                    this.InitializePODAt0Gain(high, (int)frequency, newValue);

                    this.startingGain = 0;
                    this.volume = newValue;
                }
                else if (adjustmentType == AdjustmentType.Frequency)
                {
                    // Frequency mode keeps the level fixed and starts both channels at
                    // startingGain.
                    this.startingGainL = startingGain;
                    this.startingGainR = startingGain;
                    this.frequency = newValue;

                    this.InitializePODAtFrequency((int)this.volume, (int)this.frequency);
                }

                this.startingVolume = (int)this.volume;

                // The dial is reset to the random step so that its position matches the sound just
                // set up.
                taskDial.Initialize(dialTask.MaskBounds, dialTask.StepRange, startingStep, dialTask.RotationsPerStep);
                break;
            case TaskState.ISI:
                // SET UP ISI  ----------------------------------------------------
                //Set the next state timer.
                stateTimer = Time.time + (float)dialTask.InterStimulusDuration;
                break;
            case TaskState.Stimulus:
                // SET UP STIMULUS  -----------------------------------------------

                //If the step value has changed apply the new value, otherwise no.
                if (Mathf.Abs(diff) > 0)
                {
                    // value = low + (high - low) * T(); for example, low 40, high 80 and a T() of
                    // 0.5 give 60.
                    int adjustedValue = (int)(((high - (float)low) * taskDial.T()) + low);
                    if (adjustmentType == AdjustmentType.Volume)
                    {
                        this.volume = adjustedValue;
                    }
                    else if (adjustmentType == AdjustmentType.Frequency)
                    {
                        this.frequency = adjustedValue;
                    }
                    ApplyAdjustmentsAndPlay(adjustedValue);
                }
                // Cleared so that an unmoved dial applies nothing on a later Stimulus transition.
                diff = 0;

                break;
            case TaskState.AwaitingStimulus:
                break;
            default:
                Debug.LogError($"Unexpected TaskState: {newTaskState}");
                break;
        }

        //Set the task state.
        taskState = newTaskState;
        newTaskState = TaskState.MAX;
    }

    public void BeginTask(PodDialTaskStageInfo assessmentInfo, GlobalRuntimeContext scriptContext)
    {
        this.scriptContext = scriptContext;
        this.stageInfo = assessmentInfo.Clone();

        //Apply parameters from the Assessment.
        stageInfo.InitializeParameters(scriptContext);
        //Activate the appropriate Dial from options; assign control
        int index = (int)stageInfo.DialType;
        if (index < dialOptions.Count)
        {
            dialOptions[index].SetActive(true);
            taskDial.dialKnob = dialOptions[index].GetComponentInChildren<DialKnob>();
        }

        this.dialTask = stageInfo;

        this.adjustmentType = stageInfo.AdjustmentType;
        // Whichever quantity the dial does not adjust is fixed to Constant.
        if (this.adjustmentType == AdjustmentType.Frequency)
        {
            this.volume = stageInfo.Constant;
        }
        if (this.adjustmentType == AdjustmentType.Volume)
        {
            this.frequency = stageInfo.Constant;
        }

        //If the assessment was null fail.
        if (dialTask == null)
        {
            ModalDialog.ShowSimpleModal(
                ModalDialog.Mode.OK,
                "Unknown Failure",
                "DialTask received inappropriate Stimulus type.  Report to developer.",
                _ => BatteryManager.AdvanceBatteryStage());
            return;
        }

        //Perform some Test Initialization.
        stageInfo.InitializeScripts(scriptContext);

        algorithm = dialTask.GetAlgorithm();
        algorithm.Initialize();

        stageInfo.Initialize();

        trialNum = 0;
        taskStartTime = Epoch.Time;
        trialLog = LogManager.CreateGeneralLog("PodDialTask", stageInfo.Serialize(), scriptContext.Serialize(), null);

        //Transition into the Task.
        newTaskState = TaskState.ITI;

        titleText.text = dialTask.TitleText;
        increaseText.text = dialTask.IncreaseText;
        decreaseText.text = dialTask.DecreaseText;

        low = stageInfo.Minimum;
        high = stageInfo.Maximum;
    }

    /*** UI Callbacks ***/
    private void QuitButtonPressed()
    {
        // Only a YES answer quits; NO leaves the task running.
        ModalDialog.ShowSimpleModal(
            ModalDialog.Mode.YESNO,
            "Confirm Quit",
            "Are you sure you want to quit the current battery?",
            response =>
            {
                switch (response)
                {
                    case ModalDialog.Response.YES:
                        ConfirmQuit();
                        break;
                    case ModalDialog.Response.NO:
                        break;
                    default:
                        Debug.LogError($"Unexpected ModalDialog.Response: {response}");
                        break;
                }
            });
    }

    private void ConfirmQuit()
    {
        // Stops playback, flags the quit so the next Update goes to Menu and aborts the battery,
        // and starts muting the device without waiting.
        clipPlayer.Stop(false);
        ContinuousClipPlayer.Stop();

        quitting = true;
        PodManager.SetMuteStateAsync(AudioChannel.Both, true);
    }

    public void SubmitClicked()
    {
        PodManager.SetMuteStateAsync(AudioChannel.Both, true);
        // Submit stays disabled until the next trial starts in the ITI handler.
        submitButton.interactable = false;

        // The logged value is the quantity being adjusted: volume in Volume mode, frequency
        // otherwise.
        double currentValue = frequency;

        if (this.adjustmentType == AdjustmentType.Volume)
        {
            currentValue = volume;
        }

        //Log the Submission.
        trialLog.LogJsonObject(new JsonObject
        {
            { "Trial", trialNum },
            { "SubmissionTime", Epoch.Time },
            { "PresentationSteps", presentationSteps.ToJsonArray() },
            { "Adjustment Type", adjustmentType.ToString() },
            { "Value", currentValue },
            { "Parameters", stageInfo.GetLoggedParameters() }
        });

        //Pass the Result to the Algorithm
        algorithm.SubmitTrialResult(lastPlayback);
        newTaskState = TaskState.ITI;
        trialNum++;
        // Cleared after logging so that the next trial records only its own steps.
        presentationSteps.Clear();
    }

    public override void FocusAcquired()
    {
        /* No Op */
    }

    public override void FocusLost()
    {
        // Releases per-task state; BeginTask must run again before another task can start.
        presentationSteps.Clear();
        clipPlayer.Clear();
        ContinuousClipPlayer.Clear();
        stageInfo.Cleanup();

        trialLog = null;

        stimulus = null;
        stageInfo = null;
        algorithm = null;
        dialTask = null;
    }

    public void OnApplicationQuit()
    {
        // Closing the application follows the same path as a confirmed quit.
        ConfirmQuit();
    }
}
