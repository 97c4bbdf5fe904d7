/*
 * Runs one play of the Numerical Stroop game as a state machine, stepped from Update once
 * PARTStart has wired the buttons and built it. Entry moves at once to Init and Init to
 * Instructions; Instructions waits for the start button, and Task goes back to Instructions when a
 * practice round ends or on to End when the task is done. Button clicks only set flags, which the
 * current state's update reads and clears. The engine keeps the practice and remedial flags and
 * the per-trial timer, while the NumericalStroopTask runs the trials and reports trialNumber,
 * numCorrect and Done.
 */
using System;
using System.Collections;
using RALNOFEN.StateMachine;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace NumericalStroop
{
    // The Numerical Stroop game: instructions, a practice round (with a remedial one after a mistake), then the
    // task; a pair that gets no answer within the time limit is burned. Same states as MagnitudeComparisonEngine.
    public class NumericalStroopEngine : MonoBehaviour
    {
        public enum StimType
        {
            Numbers
        }

        [SerializeField] private Button startButton;
        [SerializeField] private TMP_Text startButtonText;
        [SerializeField] private Button submitButton;
        [SerializeField] private GameObject optionsPanel;
        [SerializeField] private GameObject instructionsPanel;
        [SerializeField] private GameObject taskPanel;
        [SerializeField] private TMP_Text instructionsText;
        [SerializeField] private NumericalStroopTask task;
        [SerializeField] private StimType stimType;
        [SerializeField] private Sprite customCardImage;
        [SerializeField] private Sprite happyFeedback;
        [SerializeField] private Sprite sadFeedback;
        [SerializeField] private Image feedbackZone;
        [SerializeField] private GameObject feedbackPanel;

        /// <summary>
        /// Set by the start button's listener and cleared by InstructionsUpdate as it moves to
        /// Task, so one click starts one round.
        /// </summary>
        private bool startButtonClicked;
        /// <summary>
        /// True only during the second practice round, which follows a first round without every
        /// trial right.
        /// </summary>
        private bool remedial;
        /// <summary>
        /// Seconds since the current trial began; it resets whenever trialNumber changes or a trial
        /// is burned.
        /// </summary>
        private float currentTrialTime;
        private int lastTrialNumber;

        /// <summary>
        /// Counted in scaled game time, since TaskUpdate adds Time.deltaTime.
        /// </summary>
        private const float trialTimeLimit = 15f;
        private const int numOfPracticeTrials = 2;

        private enum StateTrigger
        {
            Init,
            Instructions,
            Task,
            End
        }

        private StateMachine<StateBool, StateTrigger> stateMachine;

        /// <summary>
        /// Starts true; in this class it turns false only in TaskUpdate, so the first Task round is
        /// always practice.
        /// </summary>
        public bool IsPracticeStage { get; protected set; } = true;
        public bool SubmitClicked { get; set; } = false;
        public bool SubmitMode { get; protected set; } = false;

        private bool _hasPARTStarted;
        private Action _engineDone;

        public void PARTStart(Action engineDone)
        {
            // The callback is stored for EndEnter, and Update does nothing until this method has
            // run.
            _engineDone = engineDone;

            startButton.onClick.AddListener(StartButtonClicked);
            submitButton.onClick.AddListener(SubmitButtonClicked);

            stateMachine = ConstructStateMachine();
            stateMachine.Start();

            _hasPARTStarted = true;
        }

        private void Update()
        {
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

        private void EntryEnter()
        {
            // Entry is passed through at once; its exit turns submit mode off and hides the
            // options panel.
            stateMachine.ActivateTriggerImmediate(StateTrigger.Init);
        }

        private void EntryExit()
        {
            SubmitMode = false;
            optionsPanel.SetActive(false);
        }

        private StateTrigger? InitEnter()
        {
            // This triggering state returns its trigger straight away, so the machine goes on to
            // Instructions.
            return StateTrigger.Instructions;
        }

        private void InstructionsEnter()
        {
            instructionsPanel.SetActive(true);

            // Three texts: first practice, remedial practice, and then the real game once
            // IsPracticeStage is false.
            if (IsPracticeStage && !remedial)
            {
                instructionsText.text = "Tap on the number that is worth more as fast as you can without making a mistake. " +
                                        "Do not look at how big the number is drawn.";
                startButtonText.text = "Let's Practice!";
            }
            else if (remedial)
            {
                instructionsText.text = "Let's try another practice!\n\nTap on the number that is worth more as fast as you " +
                                        "can without making a mistake. Do not look at how big the number is drawn.";
                startButtonText.text = "Let's Practice!";
            }
            else
            {
                instructionsText.text = "Now we will start the game! Remember, tap on the number that is worth more as fast " +
                                        "as you can without making a mistake.";
                startButtonText.text = "Let's Play!";
            }
            startButton.gameObject.SetActive(true);
        }

        private void InstructionsUpdate()
        {
            if (startButtonClicked)
            {
                startButtonClicked = false;
                stateMachine.ActivateTriggerImmediate(StateTrigger.Task);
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
            // The submit button shows only in submit mode, which EntryExit turns off.
            submitButton.gameObject.SetActive(SubmitMode);

            currentTrialTime = 0;
            // Both counters start at 0 each time Task is entered, so the timer never carries over
            // from the last round.
            lastTrialNumber = 0;
            task.StartTask(stimType, customCardImage, IsPracticeStage);
        }

        private void TaskUpdate()
        {
            currentTrialTime += Time.deltaTime;

            if (task.trialNumber != lastTrialNumber)
            {
                lastTrialNumber = task.trialNumber;
                currentTrialTime = 0;
            }

            // This check runs before Done. With 2 of 2 right, practice ends. With fewer right,
            // remedial becomes true and the instructions repeat. After the remedial round,
            // practice ends whatever the score, and remedial goes back to false.
            if (IsPracticeStage && task.trialNumber >= numOfPracticeTrials)
            {
                if (task.numCorrect == numOfPracticeTrials || remedial)
                {
                    IsPracticeStage = false;
                }

                remedial = IsPracticeStage;
                // Going back through Instructions means the next round needs another tap on the
                // start button.
                stateMachine.ActivateTriggerImmediate(StateTrigger.Instructions);
                return;
            }

            if (task.Done)
            {
                stateMachine.ActivateTriggerImmediate(StateTrigger.End);
                return;
            }

            // After 15 s with no new trial, the current one is burned. The timer is also reset
            // here, so the next burn waits another full 15 s even if trialNumber has not changed.
            if (currentTrialTime > trialTimeLimit)
            {
                task.BurnTrial();
                currentTrialTime = 0;
            }
        }

        private void TaskExit()
        {
            taskPanel.SetActive(false);
        }

        private void EndEnter()
        {
            task.LogEndOfTask();
            // End has no way out, so with a null callback the engine just stays in this state.
            _engineDone?.Invoke();
        }

        public void StartFeedbackCoroutine(bool correct)
        {
            // Calls are not queued: a second call within 1.5 s swaps the sprite, and the first
            // coroutine still hides the feedback at its own 1.5 s mark.
            StartCoroutine(ShowFeedbackThenHide(correct));
        }

        private IEnumerator ShowFeedbackThenHide(bool correct)
        {
            feedbackZone.sprite = correct ? happyFeedback : sadFeedback;
            feedbackZone.gameObject.SetActive(true);
            feedbackPanel.SetActive(true);
            yield return new WaitForSeconds(1.5f);
            feedbackPanel.SetActive(false);
            feedbackZone.gameObject.SetActive(false);
        }

        private StateMachine<StateBool, StateTrigger> ConstructStateMachine()
        {
            var machine = new StateMachine<StateBool, StateTrigger>(false);

            var entryState = new UpdatingLambdaState("Entry", EntryEnter, EntryExit, null);
            var initState = new TriggeringLambdaState<StateTrigger>("Init", InitEnter);
            var instructionsState = new UpdatingLambdaState("Instructions", InstructionsEnter, InstructionsExit, InstructionsUpdate);
            var taskState = new UpdatingLambdaState("Task", TaskEnter, TaskExit, TaskUpdate);
            var endState = new UpdatingLambdaState("End", EndEnter, null, null);

            machine.AddEntryState(entryState);
            machine.AddState(initState);
            machine.AddState(instructionsState);
            machine.AddState(taskState);
            machine.AddState(endState);

            // Every transition fires only on its trigger. Task is the one state with two exits,
            // and End has none.
            machine.AddTransition(entryState, initState, machine.CreateTriggerCondition(StateTrigger.Init));
            machine.AddTransition(initState, instructionsState, machine.CreateTriggerCondition(StateTrigger.Instructions));
            machine.AddTransition(instructionsState, taskState, machine.CreateTriggerCondition(StateTrigger.Task));
            machine.AddTransition(taskState, instructionsState, machine.CreateTriggerCondition(StateTrigger.Instructions));
            machine.AddTransition(taskState, endState, machine.CreateTriggerCondition(StateTrigger.End));

            return machine;
        }
    }
}
