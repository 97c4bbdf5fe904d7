/*
 * Drives the number-line game through a state machine with Entry, Init, Instructions, Task and End
 * states. Update advances the machine once per frame, but only after PARTStart has wired the
 * buttons and built it. Button handlers only set flags, startButtonClicked and SubmitClicked,
 * which the state methods read and clear. The Task state hands each round to NumberLineTask and
 * watches its TrialNumber, NumCorrect and Done. It sends the player back to Instructions between
 * the practice and main stages, and on to End, which calls the completion callback. A trial left
 * unanswered for more than trialTimeLimit seconds is burned.
 */
using System;
using RALNOFEN.StateMachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatNumberLine
{
    public partial class NumberLineEngine : MonoBehaviour
    {

        [SerializeField] private Button startButton;
        [SerializeField] private Button quitButton;
        [SerializeField] private Button submitButton;

        [SerializeField] private GameObject optionsPanel;
        [SerializeField] private GameObject instructionsPanel;
        [SerializeField] private GameObject taskPanel;
        [SerializeField] private GameObject donePanel;

        [SerializeField] private TMP_Text instructionsText;
        [SerializeField] private Toggle submitButtonModeToggle;
        [SerializeField] private TMP_Dropdown numberSetDropdown;

        [SerializeField] private NumberLineTask task;
        [SerializeField] private Sprite customCardImage;

        /// <summary>
        /// The Start button sets this and whichever of Entry or Instructions reads it first
        /// consumes it. Clearing it on read keeps one click from also skipping a later Instructions
        /// screen.
        /// </summary>
        private bool startButtonClicked;

        /// <summary>
        /// The Submit button raises this and NumberLineTask clears it. The task acts on it only
        /// after a card has been dropped on the line.
        /// </summary>
        public bool SubmitClicked { get; set; }

        public bool SubmitMode { get; protected set; }

        /// <summary>
        /// This stays WholeNumbers (enum value 0) until the dropdown changes.
        /// </summary>
        private NumberLineNumberSets.NumberSet numberSet;

        /// <summary>
        /// This is true only during the one extra practice round given after a first practice round
        /// with any miss.
        /// </summary>
        private bool remedial;
        // timer to track time on the current trial
        private float currentTrialTime;
        /// <summary>
        /// This holds the last TrialNumber seen from the task. A different value means a new trial
        /// began, so the timer restarts.
        /// </summary>
        private int lastTrialNumber;
        private const float trialTimeLimit = 15; // 15 seconds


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

        private bool _hasPARTStarted = false;
        private Action _engineDone;

        public bool IsPracticeStage
        {
            get;
            protected set;
        } = true;

        private int NumOfPracticeTrials
        {
            get => 3;
        }

        /// <summary>
        /// This must be called for anything to happen. Update does nothing until _hasPARTStarted is
        /// set here, and that flag is set only after the state machine is built and started.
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
            if (!_hasPARTStarted)
                return;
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

        private void HandleNumberSetDropDownValueChange()
        {
            // The dropdown index is compared against the enum values, so the dropdown options must
            // be in NumberSet order. An index of 2 (MAX) or above falls back to WholeNumbers.
            switch (numberSetDropdown.value)
            {
                case (int)NumberLineNumberSets.NumberSet.WholeNumbers:
                    numberSet = NumberLineNumberSets.NumberSet.WholeNumbers;
                    break;
                case (int)NumberLineNumberSets.NumberSet.Fractions:
                    numberSet = NumberLineNumberSets.NumberSet.Fractions;
                    break;
                default:
                    numberSet = NumberLineNumberSets.NumberSet.WholeNumbers;
                    Debug.Log($"Dropdown value {numberSetDropdown.value} not found.");
                    break;
            }
        }

        private void Init()
        {
            stateMachine.ActivateTriggerImmediate(StateTrigger.Init);
        }

        private void Instructions()
        {
            stateMachine.ActivateTriggerImmediate(StateTrigger.Instructions);
        }

        private void Cue()
        {
            stateMachine.ActivateTriggerImmediate(StateTrigger.Task);
        }

        private void End()
        {
            stateMachine.ActivateTriggerImmediate(StateTrigger.End);
        }

        private void EntryEnter()
        {
            // Submit mode is switched on unconditionally, and Init is then triggered at once on
            // entering Entry. If Start is clicked while still in Entry, EntryUpdate triggers Init
            // as well.
            SubmitMode = true;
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
            optionsPanel.SetActive(false);
        }


        /// <summary>
        /// Init does no work of its own. It returns the Instructions trigger, which matches its
        /// only outgoing transition.
        /// </summary>
        private StateTrigger? InitEnter()
        {
            return StateTrigger.Instructions;
        }

        private void InstructionsEnter()
        {
            instructionsPanel.SetActive(true);


            // The text depends on the stage: the first practice round, a remedial practice round,
            // or the main stage once IsPracticeStage is false.
            if (IsPracticeStage && !remedial)
            {
                instructionsText.text = "For this game, you are going to mark numbers where they belong on a number line. Drag the numbers to their spot. Let's practice! The white mark will show your estimation and the green mark will show you where the number actually belongs. When you're ready to see the next number, press the Submit button. Press Start to begin.";
            }
            else if (remedial)
            {
                instructionsText.text = "Let's try another practice!\n\nRemember: drag the numbers to where they belong on the line.";
            }
            else
            {
                instructionsText.text = "Now let’s start the game! Drag the numbers to their spot on the number line. This time, there will be no green mark to tell you where the number actually belongs. Press Start to begin";
            }

            startButton.gameObject.SetActive(true);
        }

        private void InstructionsUpdate()
        {
            if (startButtonClicked)
            {
                startButtonClicked = false;
                Cue();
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

            // The trial timer restarts on each entry to Task. TaskUpdate also restarts it whenever
            // the task's TrialNumber changes.
            currentTrialTime = 0;

            // IsPracticeStage makes the task load either the three practice cards or the 22
            // main-stage cards. numberSet is whatever the dropdown last set.
            task.StartTask(customCardImage, IsPracticeStage, numberSet);
        }

        private void TaskUpdate()
        {
            currentTrialTime += Time.deltaTime;
            if (task.TrialNumber != lastTrialNumber)
            {
                lastTrialNumber = task.TrialNumber;
                currentTrialTime = 0;
            }

            // Practice ends after NumOfPracticeTrials trials, which must match the three practice
            // cards NumberLineTask loads. With all 3 correct, the main stage follows. With fewer,
            // for example 2 of 3, a remedial practice round runs first, and after it the main
            // stage follows whatever the score. Every path goes back through Instructions, and the
            // next entry to Task calls StartTask again.
            if (IsPracticeStage && task.TrialNumber >= NumOfPracticeTrials)
            {
                if (task.NumCorrect != NumOfPracticeTrials)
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
                else
                {
                    IsPracticeStage = false;
                    remedial = false;
                    Instructions();
                }
            }
            else if (task.Done)
            {
                // The task sets Done only in the main stage, once its card stack is empty.
                End();
            }
            else if (currentTrialTime > trialTimeLimit)
            {
                // After more than 15 seconds on one trial, the trial is burned as no response. The
                // timer is zeroed here so the burn is not repeated on the next frame.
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
            // The completion callback runs on entering End, which has no outgoing transition.
            _engineDone?.Invoke();
        }

        private void EndUpdate()
        {
        }

        private void EndExit()
        {
        }

        private StateMachine<StateBool, StateTrigger> ConstructStateMachine()
        {
            // States are built from the enter, exit and update methods above. Task is the only
            // state with two exits: back to Instructions between stages, or on to End.
            var machine = new StateMachine<StateBool, StateTrigger>(false);
            var entryState = new UpdatingLambdaState(entryStateName, EntryEnter, EntryExit, EntryUpdate);
            var initState = new TriggeringLambdaState<StateTrigger>(initStateName, InitEnter);
            var instructionsState = new UpdatingLambdaState(instructionsStateName, InstructionsEnter, InstructionsExit,
                InstructionsUpdate);
            var taskState = new UpdatingLambdaState(taskStateName, TaskEnter, TaskExit, TaskUpdate);
            var endState = new UpdatingLambdaState(endStateName, EndEnter, EndExit, EndUpdate);

            machine.AddEntryState(entryState);
            machine.AddState(initState);
            machine.AddState(instructionsState);
            machine.AddState(taskState);
            machine.AddState(endState);


            machine.AddTransition(entryState, initState, machine.CreateTriggerCondition(StateTrigger.Init));
            machine.AddTransition(initState, instructionsState,
                machine.CreateTriggerCondition(StateTrigger.Instructions));
            machine.AddTransition(instructionsState, taskState, machine.CreateTriggerCondition(StateTrigger.Task));
            machine.AddTransition(taskState, instructionsState,
                machine.CreateTriggerCondition(StateTrigger.Instructions));
            machine.AddTransition(taskState, endState, machine.CreateTriggerCondition(StateTrigger.End));


            return machine;
        }
    }
}
