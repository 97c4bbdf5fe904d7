/*
 * Runs the comparison task as a state machine, ticked each frame from Update once PARTStart has
 * wired the buttons and dropdown. Entry fires Init, and Init passes straight to Instructions.
 * Instructions waits for the start click, then Task watches the task's trial counter, practice
 * score, completion and a per-trial time limit. End logs and reports back. Button listeners only
 * raise flags, which the state updates consume. A practice round of two trials with any mistake
 * earns one remedial round; after that, scored trials follow whatever the result.
 */
using System;
using System.Collections;
using EFMatMagnitude;
using RALNOFEN.StateMachine;
using RALNOFEN.Utility;
using RALNOFEN.Audio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using static RALNOFEN.Audio.SFXConstants;

public partial class MagnitudeComparisonEngine : MonoBehaviour
{
    [SerializeField] private Button startButton;
    [SerializeField] private TMP_Text startButtonText;
    [SerializeField] private Button quitButton;
    [SerializeField] private Button submitButton;
    [SerializeField] private GameObject optionsPanel;
    [SerializeField] private GameObject instructionsPanel;
    [SerializeField] private GameObject taskPanel;
    [SerializeField] private GameObject donePanel;
    [SerializeField] private TMP_Text instructionsText;
    [SerializeField] private Toggle submitButtonModeToggle;
    [SerializeField] private Toggle touchToStartModeToggle;
    [SerializeField] private Toggle clickAndDragModeToggle;
    [SerializeField] private TMP_Dropdown numberSetDropdown;
    [SerializeField] private MagnitudeComparisonTask task;
    [SerializeField] private Sprite customCardImage;
    [SerializeField] private Sprite happyFeedback;
    [SerializeField] private Sprite sadFeedback;
    [SerializeField] private Image feedbackZone;
    [SerializeField] private GameObject feedbackPanel;

    /// <summary>
    /// Set by the start button listener and cleared by the state update that acts on it, so one
    /// click advances one state.
    /// </summary>
    private bool startButtonClicked;
    private MagnitudeComparisonNumberSets.NumberSet numberSet;
    /// <summary>
    /// True during the single extra practice round; cleared when the stage moves on to scored
    /// trials.
    /// </summary>
    private bool remedial;
    /// <summary>
    /// TaskUpdate compares lastTrialNumber with the task's counter and restarts this clock whenever
    /// the counter moves.
    /// </summary>
    private float currentTrialTime;
    private int lastTrialNumber;

    /// <summary>
    /// Seconds a trial may stay open before TaskUpdate burns it.
    /// </summary>
    private const float trialTimeLimit = 15f;

    private enum StateTrigger
    {
        Init,
        Instructions,
        Task,
        End
    }

    private const string entryStateName = "Entry";
    private const string initStateName = "Init";
    private const string instructionsStateName = "Instructions";
    private const string taskStateName = "Task";
    private const string endStateName = "End";

    private StateMachine<StateBool, StateTrigger> stateMachine;

    /// <summary>
    /// Starts true and is set false by TaskUpdate when practice ends; TaskEnter passes it to the
    /// task.
    /// </summary>
    public bool IsPracticeStage { get; protected set; } = true;
    public bool SubmitClicked { get; set; } = false;
    public bool SubmitMode { get; protected set; } = false;

    /// <summary>
    /// Length of a practice round, and also the number of correct answers needed to skip the
    /// remedial round.
    /// </summary>
    int NumOfPracticeTrials
    {
        get { return 2; }
    }

    bool _hasPARTStarted;
    Action _engineDone;

    /// <summary>
    /// Must run first: stateMachine is built here, and only afterwards does Update start ticking
    /// it. A second call would add every listener again.
    /// </summary>
    public void PARTStart(Action engineDone)
    {
        _engineDone = engineDone;

        startButton.onClick.AddListener(StartButtonClicked);
        submitButton.onClick.AddListener(SubmitButtonClicked);

        numberSetDropdown.onValueChanged.AddListener(a => HandleNumberSetDropDownValueChange());

        stateMachine = ConstructStateMachine();
        stateMachine.Start();

        _hasPARTStarted = true;
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        // stateMachine is null until PARTStart runs.
        if (!_hasPARTStarted) return;

        stateMachine.Update();
    }

    private void StartButtonClicked()
    {
        startButtonClicked = true;
    }

    private void SubmitButtonClicked()
    {
        SubmitClicked = true;
    }

    /// <summary>
    /// Index 0 means whole numbers, 1 means fractions, and any other index falls back to whole
    /// numbers. Until the dropdown changes, numberSet keeps its field default.
    /// </summary>
    private void HandleNumberSetDropDownValueChange()
    {
        switch (numberSetDropdown.value)
        {
            case 0:
                numberSet = MagnitudeComparisonNumberSets.NumberSet.WholeNumbers;
                break;
            case 1:
                numberSet = MagnitudeComparisonNumberSets.NumberSet.Fractions;
                break;
            default:
                numberSet = MagnitudeComparisonNumberSets.NumberSet.WholeNumbers;
                Debug.Log($"Dropdown value {numberSetDropdown.value} not found.");
                break;
        }
    }

    /// <summary>
    /// These wrappers fire a trigger at once; the transitions in ConstructStateMachine decide
    /// whether it leads anywhere from the current state.
    /// </summary>
    private void Init()
    {
        stateMachine.ActivateTriggerImmediate(StateTrigger.Init);
    }

    private void Instructions()
    {
        stateMachine.ActivateTriggerImmediate(StateTrigger.Instructions);
    }

    private void Task()
    {
        stateMachine.ActivateTriggerImmediate(StateTrigger.Task);
    }

    private void End()
    {
        stateMachine.ActivateTriggerImmediate(StateTrigger.End);
    }

    /// <summary>
    /// Entry fires Init as soon as it is entered; EntryUpdate only covers a start click while still
    /// in Entry.
    /// </summary>
    private void EntryEnter()
    {
        Init();
    }

    private void EntryUpdate()
    {
        if (startButtonClicked)
        {
            startButtonClicked = false;
            Init();
        }
    }

    private void EntryExit()
    {
        // change buttons
        SubmitMode = false;

        // dropdowns background selector
        optionsPanel.SetActive(false);
    }

    
    /// <summary>
    /// Init does no work of its own, and returning this trigger moves straight on to instructions.
    /// </summary>
    private StateTrigger? InitEnter()
    {
        return StateTrigger.Instructions;
    }


    /// <summary>
    /// Three cases: first practice (practice and not remedial), the remedial retry, or the scored
    /// stage once IsPracticeStage is false.
    /// </summary>
    private void InstructionsEnter()
    {
        instructionsPanel.SetActive(true);
        startButton.gameObject.SetActive(true);

        if (IsPracticeStage && !remedial)
        {
            instructionsText.text = $"Tap on the higher number as fast as you can without making a mistake. " +
                                    $"Press the Submit button when you’re done to keep playing.";
            startButtonText.text = "Let's Practice!";
        }
        else if (remedial)
        {
            instructionsText.text = $"Let's try another practice!\n\nTap on the higher number as fast as you " +
                                    $"can without making a mistake. " +
                                    $"Press the Submit button when you’re done to keep playing.";
            startButtonText.text = "Let's Practice!";
        }
        else
        {
            instructionsText.text = $"Now we will start the game! Remember, tap on the higher number as fast as you can without making a mistake. " +
                                    $"Press the Submit button for the next pair.";
            startButtonText.text = "Let's Play!";
        }
        startButton.gameObject.SetActive(true);
    }

    private void InstructionsUpdate()
    {
        // Clearing the flag first keeps the same click from being read again after the state
        // changes.
        if (startButtonClicked)
        {
            startButtonClicked = false;
            Task();
        }
    }

    private void InstructionsExit()
    {
        instructionsPanel.SetActive(false);
        startButton.gameObject.SetActive(false);
    }

    private void TaskEnter()
    {
        taskPanel.SetActive(true);
        if (SubmitMode)
        {
            submitButton.gameObject.SetActive(true);
        }
        else
        {
            submitButton.gameObject.SetActive(false);
        }
        
        // The trial clock restarts here, and the task gets the current stage and number set.
        currentTrialTime = 0;
        task.StartTask(customCardImage, IsPracticeStage, numberSet);
    }

    private void TaskUpdate()
    {
        // Time accumulates every frame but resets whenever the task moves to a new trial number.
        currentTrialTime += Time.deltaTime;

        if (task.trialNumber != lastTrialNumber)
        {
            lastTrialNumber = task.trialNumber;
            currentTrialTime = 0;
        }

        // Example: after trial 2 with 2 correct, play goes straight to scored trials. With 1
        // correct, remedial becomes true and instructions repeat. If the remedial round also has a
        // mistake, scored trials start anyway.
        if (IsPracticeStage && task.trialNumber >= NumOfPracticeTrials)
        {
            if (task.numCorrect == NumOfPracticeTrials)
            {
                IsPracticeStage = false;
                remedial = false;
                Instructions();
            }
            else
            {
                if (remedial)
                {
                    IsPracticeStage = false;
                    remedial = false;
                    Instructions();
                }
                else
                {
                    remedial = true;
                    Instructions();
                }
            }
            // Each branch returns, so a stage change, the end check and a burned trial never
            // happen in the same frame.
            return;
        }

        if (task.Done)
        {
            End();
            return;
        }

        // Example: a trial still open at 15.02 s is burned and timed again from zero.
        if (currentTrialTime > trialTimeLimit)
        {
            task.BurnTrial();
            currentTrialTime = 0;
        }
    }

    private void TaskExit()
    {
        taskPanel.gameObject.SetActive(false);
    }

    private void EndEnter()
    {
        // Logs the task end, then reports completion; End has no transitions out, so the machine
        // stays here.
        task.LogEndOfTask();
        _engineDone?.Invoke();
    }

    private void EndUpdate()
    {
        
    }

    private void EndExit()
    {
        
    }


    // --------------------------------------------- Feedback and Sfx -----------------------------------------------
    public void StartFeedbackCoroutine(bool correct)
    {
        StartCoroutine(ShowFeedbackThenHide(correct));
    }

    /// <summary>
    /// Shows the happy or sad sprite, waits 1.5 seconds of scaled time, then hides the image and
    /// its panel.
    /// </summary>
    public IEnumerator ShowFeedbackThenHide(bool correct)
    {
        ShowFeedback(correct);
        yield return new WaitForSeconds(1.5f);
        HideFeedback();
    }

    private void ShowFeedback(bool correct)
    {
        feedbackZone.sprite = correct ? happyFeedback : sadFeedback;
        feedbackZone.gameObject.SetActive(true);
        feedbackPanel.SetActive(true);
    }

    private void HideFeedback()
    {
        feedbackPanel.SetActive(false);
        feedbackZone.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Entry leads to Init, Init to Instructions, and Instructions to Task. Task returns to
    /// Instructions for another practice or the scored stage, or goes on to End.
    /// </summary>
    private StateMachine<StateBool, StateTrigger> ConstructStateMachine()
	{
		var stateMachine = new StateMachine<StateBool, StateTrigger>(false);

		var entryState = new UpdatingLambdaState(entryStateName, EntryEnter, EntryExit, EntryUpdate);
		var initState = new TriggeringLambdaState<StateTrigger>(initStateName, InitEnter);
		var instructionsState = new UpdatingLambdaState(instructionsStateName, InstructionsEnter, InstructionsExit, InstructionsUpdate);
		var taskState = new UpdatingLambdaState(taskStateName, TaskEnter, TaskExit, TaskUpdate);
		var endState = new UpdatingLambdaState(endStateName, EndEnter, EndExit, EndUpdate);
		
		stateMachine.AddEntryState(entryState);
		stateMachine.AddState(initState);
		stateMachine.AddState(instructionsState);
		stateMachine.AddState(taskState);
		stateMachine.AddState(endState);
		
		stateMachine.AddTransition(entryState, initState, stateMachine.CreateTriggerCondition(StateTrigger.Init));
		stateMachine.AddTransition(initState, instructionsState, stateMachine.CreateTriggerCondition(StateTrigger.Instructions));
		stateMachine.AddTransition(instructionsState, taskState, stateMachine.CreateTriggerCondition(StateTrigger.Task));
		stateMachine.AddTransition(taskState, instructionsState, stateMachine.CreateTriggerCondition(StateTrigger.Instructions));
		stateMachine.AddTransition(taskState, endState, stateMachine.CreateTriggerCondition(StateTrigger.End));

		return stateMachine;
	}
}
