/*
 * Runs one questionnaire stage of a battery. It shows either a single question with a list of
 * answer rows, or several questions that share one answer set, either one at a time in the same
 * list or as a grid of choice buttons. BeginTask stores the stage and resets state, and
 * PortraitAcquired then builds the layout for the stage type. Answer presses record indices, and
 * the continue button writes script variables and raises a flag. Update turns that flag into
 * FinishTask, which logs the answers, saves and advances or aborts the battery. UI objects are
 * pooled in lists, reused across tasks and only grown.
 */
using ACT.Question;
using ACT.Utility;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Dialogs;
using RALNOFEN.Users;
using RALNOFEN.Utility;
using LightJson;
using LightJson.Serialization;
using Stimuli;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static RALNOFEN.UI.Dialogs.ModalDialog;

public class QuestionTaskEngine : PortraitModePanel
{
    [Header("Engine References")]
    [SerializeField] private RALNOFENClipPlayer clipPlayer;

    [Header("Task Elements")]
    [SerializeField] private Text titleText;
    [SerializeField] private GameObject singleQuestionTextContainer;
    [SerializeField] private Text singleQuestionText;
    [SerializeField] private RectTransform singleAnswerPanel;
    [SerializeField] private RectTransform singleAnswerScrollView;
    [SerializeField] private RectTransform multiAnswerPanel;
    [SerializeField] private RectTransform multiAnswerButtonPanel;
    [SerializeField] private RectTransform multiQuestionPanel;
    [SerializeField] private Button continueButton;
    [SerializeField] private Button quitButton;
    [SerializeField] private LinkedTextSize linkedTextSize;

    [Header("Instructions")]
    [SerializeField] private float arrowBounceLength = 75f;
    [SerializeField] private float arrowBounceSpeed = 2f;
    [SerializeField] private float arrowAdjustmentHorizontal = 0.1f;
    /// <summary>
    /// Holds -1 until FocusAcquired obtains a run-speed token; FocusLost hands the stored value
    /// back.
    /// </summary>
    private int framerateChangeRequestToken = -1;

    [Header("Prefabs")]
    [SerializeField] private QuestionnaireAnswerPanel answerPanelPrefab;
    [SerializeField] private GameObject gridAnswerTextPrefab;
    [SerializeField] private GameObject gridAnswerButtonPrefab;
    [SerializeField] private GameObject gridQuestionTextPrefab;
    [SerializeField] private GameObject arrowPrefab;
    private GameObject arrowGameObject;
    private Bouncer arrowBouncer;

    /// <summary>
    /// Pooled answer rows, where the list index equals the answer index each row's click listener
    /// captured; rows are never removed, only hidden and reused.
    /// </summary>
    private readonly List<GameObject> singleAnswerObjects = new List<GameObject>();
    /// <summary>
    /// Question title/text pairs of a multi-question stage, rebuilt in BeginMultiQuestionTask and
    /// cleared in ResetTask.
    /// </summary>
    private readonly List<QAInfo> multiQuestionStrings = new List<QAInfo>();
    private readonly List<QAInfo> multiAnswerStrings = new List<QAInfo>();
    private readonly List<GameObject> multiAnswerTextObjects = new List<GameObject>();
    /// <summary>
    /// Grid buttons indexed first by question row, then by answer column; a row's inner list must
    /// exist before CreateMultiAnswerButtonObject adds to it.
    /// </summary>
    private readonly List<List<GameObject>> multiAnswerButtonObjects = new List<List<GameObject>>();
    private readonly List<GameObject> multiQuestionTextObjects = new List<GameObject>();
    /// <summary>
    /// One entry per question, with -1 meaning not answered yet; list mode and grid mode both fill
    /// it, and GetAnswers and the script outputs read it.
    /// </summary>
    private readonly List<int> selectedMultiAnswerIndex = new List<int>();

    private MenuManager menuManager;

    private QuestionBaseStageInfo baseStageInfo;
    private GlobalRuntimeContext scriptContext;
    private ConfigurationOptions configurationOptions;
    private double taskStartTime;
    private bool quitting;
    private bool finishTask;

    private Button currSingleAnswerSelection;
    /// <summary>
    /// The button currently tinted green, so the next selection can restore it to white.
    /// </summary>
    private Button prevSingleAnswerSelection;
    private bool correctAnswerDisplayed;
    /// <summary>
    /// Epoch.Time stamp of when correct/incorrect feedback appeared; Update compares it against
    /// 2000, so the units are treated as milliseconds.
    /// </summary>
    private double correctAnswerDisplayedTime;

    /// <summary>
    /// Holds a title (`id`) and display text pair, for either a question or an answer, taken from
    /// the multi-stage elements.
    /// </summary>
    private readonly struct QAInfo
    {
        public readonly string id;
        public readonly string text;

        public QAInfo(string id, string text)
        {
            this.id = id;
            this.text = text;
        }
    }

    /// <summary>
    /// Button listeners are wired once here. The single arrow instance is created hidden and is
    /// later reparented onto whichever button it should point at. While the global player data is
    /// locked, the quit button is hidden.
    /// </summary>
    private void Awake()
    {
        continueButton.onClick.AddListener(ContinueButtonPressed);
        quitButton.onClick.AddListener(QuitButtonPressed);

        arrowGameObject = Instantiate(arrowPrefab);
        arrowGameObject.transform.localScale = Vector3.one;
        arrowGameObject.SetActive(false);
        // The bouncer animates the arrow object and is stepped every frame from Update.
        arrowBouncer = new Bouncer(arrowGameObject, arrowBounceLength, arrowBounceSpeed);

        if (PlayerData.GlobalData.IsLocked)
        {
            quitButton.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Finishing is requested after a confirmed quit, or once feedback has been visible for
        // more than 2000 units; for example, feedback shown at 10000 finishes on the first frame
        // after 12000.
        if (quitting || (correctAnswerDisplayed && Epoch.Time - correctAnswerDisplayedTime > 2000d)) // 2 seconds
        {
            finishTask = true;
        }

        arrowBouncer.Update();

        // ContinueButtonPressed also sets finishTask, so every normal finish runs from here on the
        // frame after the request.
        if (finishTask)
        {
            FinishTask();
        }
    }

    /// <summary>
    /// Prepares a new stage but builds no answers. The layout is built in PortraitAcquired, after
    /// AllowPortraitAcquired is set at the end of this method.
    /// </summary>
    public void BeginTask(QuestionBaseStageInfo baseStageInfo, GlobalRuntimeContext scriptContext, MenuManager menuManager)
    {
        this.menuManager = menuManager;
        this.baseStageInfo = baseStageInfo;
        this.scriptContext = scriptContext;
        quitting = false;
        finishTask = false;
        // Start back at the first answer so stale indices from the previous stage are not used.
        selectedAnswerIndex = 0;
        correctAnswerDisplayed = false;
        correctAnswerDisplayedTime = 0;

        // Parameters are initialized from the script context before the title is read and before
        // the configuration and start time are taken.
        baseStageInfo.InitializeParameters(scriptContext);
        ApplyConfiguration();
        // Recorded after setup; FinishTask uses it as the start time of the log entry.
        taskStartTime = Epoch.Time;

        titleText.text = baseStageInfo.TitleText;

        // Pooled rows and grid buttons from a previous run stay inactive until the new layout
        // turns on the ones it needs.
        HideAllUI();
        ResetSingleAnswerSelection();
        // Called with no button, the arrow goes to the continue button only when the stage asks
        // for it. This needs configurationOptions, which ApplyConfiguration has just set.
        AttachArrowGameObject();

        AllowPortraitAcquired = true;
    }

    /// <summary>
    /// Portrait is wanted unless the battery configuration selects landscape.
    /// </summary>
    protected override bool WantPortrait => !BatteryManager.GetConfiguration<ConfigurationOptions>().Landscape;
    protected override void PortraitAcquired()
    {
        // Stage types other than the two handled cases build no UI, which leaves everything
        // hidden.
        switch (baseStageInfo)
        {
            case QuestionSingleStageInfo questionSingleStageInfo:
                BeginSingleQuestionTask(questionSingleStageInfo);
                break;
            case QuestionMultiStageInfo questionMultiStageInfo:
                BeginMultiQuestionTask(questionMultiStageInfo);
                break;
        }
    }

    /// <summary>
    /// Shows the question text and one pooled row per answer. Each row's text is refreshed, it is
    /// made clickable again and earlier feedback images are hidden.
    /// </summary>
    private void BeginSingleQuestionTask(QuestionSingleStageInfo questionSingleStageInfo)
    {
        singleQuestionTextContainer.SetActive(true);
        singleQuestionText.text = questionSingleStageInfo.QuestionText;

        singleAnswerScrollView.gameObject.SetActive(true);
        singleAnswerPanel.gameObject.SetActive(true);

        for (int i = 0; i < questionSingleStageInfo.Answers.Count; ++i)
        {
            AnswerStageElement answer = questionSingleStageInfo.Answers[i];

            // The loop runs in order and the pool grows by one each time, so when this branch
            // runs, i equals the pool count and the new row lands at index i.
            if (i >= singleAnswerObjects.Count)
            {
                CreateSingleAnswerObject(i);
            }

            GameObject answerObject = singleAnswerObjects[i];
            // Set text
            answerObject.GetComponentInChildren<Text>().text = answer.AnswerText;
            // Enable button interactability
            answerObject.GetComponentInChildren<Button>().interactable = true;
            // Hide all images, including inactive ones
            foreach (var image in answerObject.GetComponentsInChildren<RawImage>(true))
            {
                // Hides the correct/incorrect markers that ContinueButtonPressed may have shown in
                // an earlier stage.
                image.gameObject.SetActive(false);
            }
            answerObject.SetActive(true);
        }
    }

    /// <summary>
    /// Creates a hidden row and stacks it below the previous ones at 1.25 row heights each; with a
    /// row height of 100, index 2 sits at y = -250. The listener captures the index, so a row
    /// always reports the same answer index.
    /// </summary>
    private void CreateSingleAnswerObject(int answerIndex)
    {
        QuestionnaireAnswerPanel newPanel = Instantiate(answerPanelPrefab);
        RectTransform rt = newPanel.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -answerIndex * (rt.rect.height * 1.25f));
        rt.localScale = Vector3.one;
        newPanel.gameObject.SetActive(false);
        newPanel.GetComponentInChildren<Button>().onClick.AddListener(() => SingleAnswerPressed(answerIndex));

        singleAnswerObjects.Add(newPanel.gameObject);

        // Passing false keeps the local position and scale set above, relative to the new parent.
        rt.SetParent(singleAnswerPanel, false);

        // Joins the row's text to the shared size group so all answer rows use a matching font
        // size.
        linkedTextSize.AddTextComponent(newPanel.text);
    }

    /// <summary>
    /// Creates one hidden column header for the grid and parents it under the answer header panel.
    /// </summary>
    private void CreateMultiAnswerTextObject()
    {
        GameObject newObject = Instantiate(gridAnswerTextPrefab);
        RectTransform rt = newObject.GetComponent<RectTransform>();
        rt.localScale = Vector3.one;
        newObject.SetActive(false);

        multiAnswerTextObjects.Add(newObject);

        rt.SetParent(multiAnswerPanel, false);

        // Add to linked text size if able
        if (multiAnswerPanel.TryGetComponent(out LinkedTextSize linkedTextSize))
        {
            linkedTextSize.AddTextComponent(newObject.GetComponentInChildren<Text>());
        }
    }

    /// <summary>
    /// Creates one hidden grid cell. Its listener captures both indices, so a press reports the row
    /// and column it was built for.
    /// </summary>
    private void CreateMultiAnswerButtonObject(int questionIndex, int answerIndex)
    {
        GameObject newObject = Instantiate(gridAnswerButtonPrefab);
        RectTransform rt = newObject.GetComponent<RectTransform>();
        rt.localScale = Vector3.one;
        newObject.SetActive(false);
        newObject.GetComponentInChildren<Button>().onClick.AddListener(() => MultiAnswerPressed(questionIndex, answerIndex));

        multiAnswerButtonObjects[questionIndex].Add(newObject);

        rt.SetParent(multiAnswerButtonPanel, false);
    }

    /// <summary>
    /// Creates one hidden question label for a grid row.
    /// </summary>
    private void CreateMultiQuestionTextObject()
    {
        GameObject newObject = Instantiate(gridQuestionTextPrefab);
        RectTransform rt = newObject.GetComponent<RectTransform>();
        rt.localScale = Vector3.one;
        newObject.SetActive(false);

        multiQuestionTextObjects.Add(newObject);

        rt.SetParent(multiQuestionPanel, false);

        // Add to linked text size if able
        if (multiQuestionPanel.TryGetComponent(out LinkedTextSize linkedTextSize))
        {
            linkedTextSize.AddTextComponent(newObject.GetComponentInChildren<Text>());
        }
    }

    /// <summary>
    /// Index of the chosen row. For single-question stages it selects the answer in GetAnswers and
    /// ContinueButtonPressed.
    /// </summary>
    private int selectedAnswerIndex = 0;
    /// <summary>
    /// Handles rows in both single-question stages and list-mode multi-question stages. Any press
    /// makes continue available and moves the green highlight.
    /// </summary>
    private void SingleAnswerPressed(int answerIndex)
    {
        selectedAnswerIndex = answerIndex;

        continueButton.gameObject.SetActive(true);

        ChangeSelectedColor();

        // Single-question stages leave selectedMultiAnswerIndex empty, so only list-mode multi
        // stages record the choice for the current question here.
        if (multiQuestionCurrentIndex < selectedMultiAnswerIndex.Count)
            selectedMultiAnswerIndex[multiQuestionCurrentIndex] = answerIndex;
    }

    /// <summary>
    /// Records a grid choice for one row and moves that row's circle marker to the pressed cell.
    /// </summary>
    private void MultiAnswerPressed(int questionIndex, int answerIndex)
    {
        selectedMultiAnswerIndex[questionIndex] = answerIndex;

        var answerButtons = multiAnswerButtonObjects[questionIndex];
        foreach (var button in answerButtons)
        {
            SetCircleImageActive(button, false);
        }
        SetCircleImageActive(answerButtons[answerIndex], true);

        // Continue appears only once no row is left at -1; for example, choices [0, -1, 2] keep it
        // hidden.
        if (!selectedMultiAnswerIndex.Contains(-1))
            continueButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Clears the green tint when a task starts and between list-mode questions, so no earlier
    /// choice appears selected.
    /// </summary>
    private void ResetSingleAnswerSelection()
    {
        if (prevSingleAnswerSelection != null)
        {
            prevSingleAnswerSelection.image.color = Color.white;
            prevSingleAnswerSelection = null;
        }
    }

    /// <summary>
    /// Tints the newly chosen row green and restores the previous one to white; the first press of
    /// a task has no previous row to restore.
    /// </summary>
    private void ChangeSelectedColor()
    {
        currSingleAnswerSelection = singleAnswerObjects[selectedAnswerIndex].GetComponentInChildren<Button>();
        if (prevSingleAnswerSelection == null)
        {
            prevSingleAnswerSelection = currSingleAnswerSelection;
            currSingleAnswerSelection.image.color = Color.green;
        }
        else
        {
            prevSingleAnswerSelection.image.color = Color.white;
            prevSingleAnswerSelection = currSingleAnswerSelection;
            currSingleAnswerSelection.image.color = Color.green;
        }
    }

    /// <summary>
    /// Searches inactive children too, toggles only the first Image named "CircleImage", and does
    /// nothing if there is none.
    /// </summary>
    private void SetCircleImageActive(GameObject buttonObject, bool active)
    {
        var images = buttonObject.GetComponentsInChildren<Image>(true);
        foreach (var i in images)
        {
            if (i.gameObject.name == "CircleImage")
            {
                i.gameObject.SetActive(active);
                break;
            }
        }
    }

    #region Multi Question

    /// <summary>
    /// Current question in list mode; ContinueButtonPressed advances it and BeginMultiQuestionTask
    /// resets it.
    /// </summary>
    int multiQuestionCurrentIndex = 0;
    /// <summary>
    /// Decided per task and read again in ContinueButtonPressed to pick list or grid handling.
    /// </summary>
    private bool isGridLayout = false;
    private void BeginMultiQuestionTask(QuestionMultiStageInfo questionMultiStageInfo)
    {
        multiQuestionStrings.Clear();
        multiAnswerStrings.Clear();
        multiQuestionCurrentIndex = 0;
        // Sorts the elements into question and answer lists, keeping their order; any other
        // element type is logged and skipped.
        foreach (var propertyGroup in questionMultiStageInfo.QuestionsAndAnswers)
        {
            switch (propertyGroup)
            {
                case MultiQuestionStageElement questionStageElement:
                    multiQuestionStrings.Add(new QAInfo(questionStageElement.QuestionTitle, questionStageElement.QuestionText));
                    break;
                case MultiAnswerStageElement answerStageElement:
                    multiAnswerStrings.Add(new QAInfo(answerStageElement.AnswerTitle, answerStageElement.AnswerText));
                    break;
                default:
                    Debug.LogError("Unexpected propertyGroup: " + propertyGroup.GetType().Name);
                    break;
            }
        }

        // With no questions or no answers nothing can be shown, so the stage is logged and the
        // battery advances at once.
        if (multiQuestionStrings.Count == 0 || multiAnswerStrings.Count == 0)
        {
            FinishTask();
            return;
        }

        // Window is in portrait
        var isPortrait = ((float)Screen.width / Screen.height) < 0.7f;
        isGridLayout = !isPortrait && questionMultiStageInfo.GridLayout;
        selectedMultiAnswerIndex.Clear();

        if (!isGridLayout)
        {
            singleQuestionTextContainer.SetActive(true);
            singleQuestionText.text = multiQuestionStrings[0].text;

            singleAnswerPanel.gameObject.SetActive(true);
            singleAnswerScrollView.gameObject.SetActive(true);

            // Every question shares the same answers, so the rows are filled once and only the
            // question text changes between questions.
            for (int i = 0; i < multiAnswerStrings.Count; ++i)
            {
                if (i >= singleAnswerObjects.Count)
                {
                    CreateSingleAnswerObject(i);
                }

                var answerObject = singleAnswerObjects[i];
                answerObject.GetComponentInChildren<Text>().text = multiAnswerStrings[i].text;
                answerObject.SetActive(true);
            }

            // Populate for single selection
            for (int i = 0; i < multiQuestionStrings.Count; ++i)
            {
                selectedMultiAnswerIndex.Add(-1);
            }
        }
        else
        {
            // The instructions reuse the single question text box, which stays hidden when the
            // stage gives none.
            if (!string.IsNullOrEmpty(questionMultiStageInfo.GridInstructions))
            {
                singleQuestionTextContainer.SetActive(true);
                singleQuestionText.text = questionMultiStageInfo.GridInstructions;
            }
            else
            {
                singleQuestionTextContainer.SetActive(false);
            }

            singleAnswerPanel.gameObject.SetActive(false);
            singleAnswerScrollView.gameObject.SetActive(false);
            multiAnswerPanel.gameObject.SetActive(true);
            multiAnswerButtonPanel.gameObject.SetActive(true);
            multiQuestionPanel.gameObject.SetActive(true);

            // Each answer gets an equal column and the button fills 90% of it; with 4 answers,
            // column 2 spans 0.5 to 0.725 of the width.
            float horizontalSectionWidth = 1f / multiAnswerStrings.Count;
            float buttonWidthMultiplier = .9f / multiAnswerStrings.Count;
            for (int answerColIndex = 0; answerColIndex < multiAnswerStrings.Count; ++answerColIndex)
            {
                // Create them if they don't exist
                if (answerColIndex >= multiAnswerTextObjects.Count)
                {
                    CreateMultiAnswerTextObject();
                }
                var answerTextObject = multiAnswerTextObjects[answerColIndex];
                answerTextObject.GetComponentInChildren<Text>().text = multiAnswerStrings[answerColIndex].text;
                answerTextObject.SetActive(true);

                RectTransform rt = answerTextObject.GetComponent<RectTransform>();
                rt.anchorMin = new Vector2(horizontalSectionWidth * answerColIndex, 0);
                rt.anchorMax = new Vector2(rt.anchorMin.x + buttonWidthMultiplier, 1);
            }

            for (int questionRow = 0; questionRow < multiQuestionStrings.Count; ++questionRow)
            {
                // Populate for grid selection
                selectedMultiAnswerIndex.Add(-1);

                // Create them if they don't exist
                if (questionRow >= multiAnswerButtonObjects.Count)
                {
                    // Gives this row its own button list before any cell for the row is created.
                    multiAnswerButtonObjects.Add(new List<GameObject>());
                }

                // Create them if they don't exist
                if (questionRow >= multiQuestionTextObjects.Count)
                {
                    CreateMultiQuestionTextObject();
                }
                var questionTextObject = multiQuestionTextObjects[questionRow];
                questionTextObject.GetComponentInChildren<Text>().text = multiQuestionStrings[questionRow].text;
                questionTextObject.SetActive(true);

                // Row height is capped at 0.2 of the panel, and each row fills the top 90% of its
                // slot; with 3 questions, row 1 spans 0.62 to 0.8.
                float questionHeight = Math.Min(1f / multiQuestionStrings.Count, 0.2f);
                float verticalPadding = questionHeight * 0.9f;
                RectTransform rtq = questionTextObject.GetComponent<RectTransform>();
                rtq.anchorMin = new Vector2(0, 1 - (questionHeight * questionRow + verticalPadding));
                rtq.anchorMax = new Vector2(1, 1 - (questionHeight * questionRow));

                for (int answerColIndex = 0; answerColIndex < multiAnswerStrings.Count; ++answerColIndex)
                {
                    // Create them if they don't exist
                    if (answerColIndex >= multiAnswerButtonObjects[questionRow].Count)
                    {
                        CreateMultiAnswerButtonObject(questionRow, answerColIndex);
                    }
                    var answerButtonObject = multiAnswerButtonObjects[questionRow][answerColIndex];
                    // Cells show the answer title, while the full answer text appears in the
                    // column headers.
                    answerButtonObject.GetComponentInChildren<Text>().text = multiAnswerStrings[answerColIndex].id;
                    // Clears circle markers left from an earlier grid, since every row starts
                    // unanswered.
                    SetCircleImageActive(answerButtonObject, false);
                    answerButtonObject.SetActive(true);

                    RectTransform rt = answerButtonObject.GetComponent<RectTransform>();
                    rt.anchorMin = new Vector2(horizontalSectionWidth * answerColIndex, 1 - (questionHeight * questionRow + verticalPadding));
                    rt.anchorMax = new Vector2(rt.anchorMin.x + buttonWidthMultiplier, 1 - (questionHeight * questionRow));
                }
            }
        }
    }

    #endregion

    #region UI Elements

    /// <summary>
    /// Adds see-n-say style tap arrow to the provided button, or to
    /// the continue button if no button is provided and the stage shows the continue arrow.
    /// </summary>
    /// <param name="button">Button to highlight with the arrow</param>
    private void AttachArrowGameObject(Button button = null)
    {
        RectTransform buttonTransform = null;
        if (button != null)
        {
            buttonTransform = button.GetComponent<RectTransform>();
        }
        else if (baseStageInfo != null && baseStageInfo.ShowContinueArrow)
        {
            buttonTransform = continueButton.GetComponent<RectTransform>();
        }

        if (buttonTransform != null)
        {
            arrowGameObject.transform.SetParent(buttonTransform, false);
            // Widens the arrow's right anchor so it sits beside the target button.
            arrowGameObject.GetComponent<RectTransform>().anchorMax += new Vector2(arrowAdjustmentHorizontal, 0);
            // The arrow label comes from the battery configuration, which is read at BeginTask.
            arrowGameObject.GetComponentInChildren<LocalizedText>().SetText(configurationOptions.TapArrowText);
            arrowGameObject.SetActive(true);
        }
        else
        {
            arrowGameObject.GetComponentInChildren<LocalizedText>().ResetText();
            arrowGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds one JSON entry per question. A single stage yields one entry built from
    /// selectedAnswerIndex, with IsCorrect only when the stage uses a correct-answer check. A multi
    /// stage yields one entry per question, with "n/a" for questions left at -1.
    /// </summary>
    private JsonArray GetAnswers()
    {
        JsonArray answers = new JsonArray();
        if (baseStageInfo is QuestionSingleStageInfo singleStageInfo)
        {
            JsonObject answer = new JsonObject();
            answer["QuestionIndex"] = 0;
            answer["QuestionText"] = singleStageInfo.QuestionText;
            answer["AnswerIndex"] = selectedAnswerIndex;
            answer["AnswerTitle"] = singleStageInfo.Answers[selectedAnswerIndex].AnswerTitle;
            answer["AnswerText"] = singleStageInfo.Answers[selectedAnswerIndex].AnswerText;
            if (singleStageInfo.AnswerCheckType is CorrectAnswerCheckType checkAnswers)
            {
                bool correctAnswerSelected = checkAnswers.CorrectAnswerTitle == singleStageInfo.Answers[selectedAnswerIndex].AnswerTitle;
                answer["IsCorrect"] = correctAnswerSelected;
            }
            answers.Add(answer);
        }
        else if (baseStageInfo is QuestionMultiStageInfo)
        {
            for (int i = 0; i < multiQuestionStrings.Count; i++)
            {
                JsonObject answer = new JsonObject();
                answer["QuestionIndex"] = i;
                answer["QuestionTitle"] = multiQuestionStrings[i].id;
                answer["QuestionText"] = multiQuestionStrings[i].text;

                int answerIndex = selectedMultiAnswerIndex[i];
                answer["AnswerIndex"] = answerIndex;
                answer["AnswerTitle"] = answerIndex >= 0 ? multiAnswerStrings[answerIndex].id : "n/a";
                answer["AnswerText"] = answerIndex >= 0 ? multiAnswerStrings[answerIndex].text : "n/a";

                answers.Add(answer);
            }
        }

        return answers;
    }

    #endregion

    #region Event Listeners

    /// <summary>
    /// The order matters here. Logging reads baseStageInfo and taskStartTime before ResetTask
    /// clears them, and outputs are put into the script context before player data is saved. A
    /// confirmed quit aborts the battery; otherwise the battery moves to its next stage.
    /// </summary>
    private void FinishTask()
    {
        // Log the task parameters in the battery log
        var batteryLog = LogManager.GetBatteryLog();
        var logTitle = "Questionnaire";
        var logStart = taskStartTime;
        var logData = new JsonObject();

        logData.Add("Parameters", baseStageInfo.Serialize());
        logData.Add("Answers", GetAnswers());

        batteryLog.LogJsonObject(logTitle, logStart, logData);

        // Populate the context with the runtime outputs.
        baseStageInfo.PopulateScriptContextOutputs(scriptContext);

        // Save player data, which now contains our post-task changes.
        PlayerData.Save();

        ResetTask();
        // Continue stays disabled until FocusAcquired enables it again for the next stage.
        continueButton.interactable = false;

        if (quitting)
        {
            quitting = false;
            BatteryManager.AbortBattery();
        }
        else
        {
            BatteryManager.AdvanceBatteryStage();
        }

        // Cleared last so Update does not finish the same task again on the next frame.
        finishTask = false;
    }

    /// <summary>
    /// Clears per-task data only; pooled UI objects are kept, hidden by HideAllUI and reused by the
    /// next stage.
    /// </summary>
    private void ResetTask()
    {
        baseStageInfo = null;
        taskStartTime = 0;

        multiQuestionStrings.Clear();
        multiAnswerStrings.Clear();

        selectedMultiAnswerIndex.Clear();
        correctAnswerDisplayed = false;
    }

    #endregion

    #region UI Callbacks

    /// <summary>
    /// Hides all answer panels and buttons.
    /// </summary>
    private void HideAllUI()
    {
        // Drops the EventSystem selection so no button from an earlier stage keeps a selected
        // state.
        EventSystem.current.SetSelectedGameObject(null);

        continueButton.gameObject.SetActive(false);

        singleQuestionTextContainer.SetActive(false);

        singleAnswerPanel.gameObject.SetActive(false);
        singleAnswerScrollView.gameObject.SetActive(false);
        foreach (var answerObject in singleAnswerObjects)
        {
            answerObject.SetActive(false);
        }

        multiAnswerPanel.gameObject.SetActive(false);
        multiAnswerButtonPanel.gameObject.SetActive(false);
        multiQuestionPanel.gameObject.SetActive(false);

        // Only grid cells are switched off one by one; headers and question labels are hidden
        // because their parent panels are now inactive.
        foreach (var outerList in multiAnswerButtonObjects)
        {
            foreach (var answerObject in outerList)
                answerObject.SetActive(false);
        }
    }

    /// <summary>
    /// `finishTaskNow` starts true. A single stage with a correct-answer check shows feedback on
    /// its first press, locks the rows and leaves the finish to Update two seconds later. In list
    /// mode, each press moves to the next question and only the last one finishes.
    /// </summary>
    private void ContinueButtonPressed()
    {
        var finishTaskNow = true;
        if (baseStageInfo is QuestionSingleStageInfo questionSingleStageInfo)
        {
            // Script variables are written on every press, before FinishTask populates the
            // outputs.
            questionSingleStageInfo.AnswerVariable = questionSingleStageInfo.Answers[selectedAnswerIndex].AnswerTitle;
            questionSingleStageInfo.QuestionVariable = questionSingleStageInfo.QuestionText;
            if (!correctAnswerDisplayed)
            {
                if (questionSingleStageInfo.AnswerCheckType is CorrectAnswerCheckType checkAnswers)
                {
                    if (checkAnswers.CorrectAnswerTitle == questionSingleStageInfo.Answers[selectedAnswerIndex].AnswerTitle)
                    {
                        // Both markers are searched by name among inactive children; if the row
                        // has no marker, nothing is shown, but the two-second wait still applies.
                        RawImage correctImage = singleAnswerObjects[selectedAnswerIndex].GetComponentsInChildren<RawImage>(true).FirstOrDefault(image => image.gameObject.name == "CorrectImage");
                        if (correctImage != null)
                            correctImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        RawImage correctImage = singleAnswerObjects[selectedAnswerIndex].GetComponentsInChildren<RawImage>(true).FirstOrDefault(image => image.gameObject.name == "IncorrectImage");
                        if (correctImage != null)
                            correctImage.gameObject.SetActive(true);
                    }

                    // Locks every row so the shown feedback cannot be changed during the wait.
                    foreach (GameObject answerObject in singleAnswerObjects)
                    {
                        answerObject.GetComponentInChildren<Button>().interactable = false;
                    }

                    correctAnswerDisplayed = true;
                    finishTaskNow = false;
                    correctAnswerDisplayedTime = Epoch.Time;
                }
            }
        }
        else if (baseStageInfo is QuestionMultiStageInfo questionMultiStageInfo)
        {
            if (!isGridLayout)
            {
                multiQuestionCurrentIndex += 1;
                if (multiQuestionCurrentIndex < multiQuestionStrings.Count)
                {
                    // The index is already advanced, so the swipe callback shows the next question
                    // text and clears the selection.
                    menuManager.SimulatePanelSwipe(this, () =>
                    {
                        singleQuestionText.text = multiQuestionStrings[multiQuestionCurrentIndex].text;

                        EventSystem.current.SetSelectedGameObject(null);
                    });

                    // Continue stays hidden until a row is pressed for the new question.
                    continueButton.gameObject.SetActive(false);
                    ResetSingleAnswerSelection();

                    return;
                }

                AddMultiQAScriptOutputs();
            }
            else
            {
                AddMultiQAScriptOutputs();
            }

            // Builds parallel question and answer lists in question order, with "n/a" for
            // unanswered questions, and stores them on the stage.
            void AddMultiQAScriptOutputs()
            {
                List<string> questionVariables = new List<string>();
                List<string> answerVariables = new List<string>();
                for (var i = 0; i < multiQuestionStrings.Count; i++)
                {
                    questionVariables.Add(multiQuestionStrings[i].text);

                    int answerIndex = selectedMultiAnswerIndex[i];
                    answerVariables.Add(answerIndex >= 0 ? multiAnswerStrings[answerIndex].text : "n/a");
                }
                questionMultiStageInfo.QuestionsVariable = questionVariables;
                questionMultiStageInfo.AnswersVariable = answerVariables;
            }
        }

        // On the feedback path this still hides continue while finishTask stays false, so the
        // finish waits for the timer in Update.
        continueButton.interactable = false;
        continueButton.gameObject.SetActive(false);

        finishTask = finishTaskNow;
    }

    /// <summary>
    /// Asks for confirmation; only Okay quits, and Cancel leaves the task running.
    /// </summary>
    private void QuitButtonPressed()
    {
        ModalDialog.ShowSimpleModal(Mode.OkayCancel, "Confirm Quit", "Are you sure you want to quit the current battery?", delegate (Response response)
        {
            switch (response)
            {
                case Response.Okay:
                    ConfirmQuit();
                    break;
                case Response.Cancel:
                    break;
                default:
                    UnityEngine.Debug.LogError(string.Format("Unexpected ModalDialog.Response: {0}", response));
                    break;
            }
        });
    }

    /// <summary>
    /// Stops audio and sets the flag that Update turns into FinishTask, which then aborts the
    /// battery.
    /// </summary>
    private void ConfirmQuit()
    {
        clipPlayer.Stop();
        quitting = true;
    }

    #endregion

    #region Battery Configuration

    /// <summary>
    /// The attributes declare the editable option fields and their defaults. This class binds only
    /// three of them: continue text, arrow text and orientation.
    /// </summary>
    [PropertyChoiceTitle("Question Options", "QuestionOptions")]
    [StringFieldDisplay("ContinueButtonText", "Continue Button Text", "Continue")]
    [StringFieldDisplay("TapArrowText", "Tap Arrow Text", "TAP")]
    [StringFieldDisplay("NextWordButtonText", "Next Word Button Text", "Next Word")]
    [StringFieldDisplay("YesButtonText", "Yes Button Text", "YES")]
    [StringFieldDisplay("NoButtonText", "No Button Text", "NO")]
    [StringFieldDisplay("SayTheWordsText", "Say the Words Text", "Say the Words")]
    [StringFieldDisplay("TimesUpText", "Time's Up Text", "Time's up")]
    [StringFieldDisplay("InstructionsTitleText", "Instructions Title Text", "Instructions")]
    [StringFieldDisplay("ShowWordsTitleText", "Show Words Title Text", "Word List")]
    [StringFieldDisplay("RecognitionTitleText", "Recognition Title Text", "Word List Recognition")]
    [BoolDisplay("Landscape", "Landscape Orientation", false)]
    public class ConfigurationOptions : CommonPropertyGroup, IBatteryStageConfiguration
    {
        public string BatteryStageName => "Question";
        [DisplayInputField("ContinueButtonText")] public string ContinueButtonText { get; set; }
        [DisplayInputField("TapArrowText")] public string TapArrowText { get; set; }
        [DisplayInputField("Landscape")] public bool Landscape { get; set; }
    }

    /// <summary>
    /// Read at each BeginTask so the current battery settings label the continue button and the
    /// arrow.
    /// </summary>
    private void ApplyConfiguration()
    {
        this.configurationOptions = BatteryManager.GetConfiguration<ConfigurationOptions>();

        continueButton.GetComponent<LocalizedButton>().SetText(configurationOptions.ContinueButtonText);
    }

    #endregion

    #region Focus
    /// <summary>
    /// Asks for idle run speed while this panel has focus and keeps the token for release in
    /// FocusLost.
    /// </summary>
    public override void FocusAcquired()
    {
        base.FocusAcquired();

        framerateChangeRequestToken = FramerateManager.instance.RequestRunSpeed(FramerateManager.ApplicationRunSpeed.Idle);
        // Continue button active is enough to indicate resumption of user input
        continueButton.interactable = true;
    }

    /// <summary>
    /// Returns the run-speed request made in FocusAcquired.
    /// </summary>
    public override void FocusLost()
    {
        base.FocusLost();

        FramerateManager.instance.ReleaseRunSpeed(framerateChangeRequestToken);
    }
    #endregion
}
