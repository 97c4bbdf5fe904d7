/*
 * Runs one stage of a word-list test battery at a time, such as instructions, timed word display,
 * spoken recall, yes/no recognition, audio prompts, word-pair training and recall, picture naming
 * and multiple choice. BeginTask stores the stage description, and PortraitAcquired dispatches to
 * the matching Start method, after which Update calls the stage's Update method every frame. Each
 * stage works as a small state machine that ends by setting finishTask. Update then stops any
 * microphone recording and waits for the background chain that writes compressed audio to finish.
 * FinishTask then writes a JSON log entry for the stage, queues recordings for upload and advances
 * or aborts the battery. Shared fields such as recordedClip, lastCompressTask and the continue
 * button are reused by several stage types, so only one stage may run at a time.
 */
using ACT;
using ACT.Utility;
using ACT.WordList;
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Audio.Synthesis;
using RALNOFEN.IO;
using RALNOFEN.Mathematics;
using RALNOFEN.Parameters;
using RALNOFEN.UI.Dialogs;
using RALNOFEN.Users;
using RALNOFEN.Utility;
using RALNOFEN.Web;
using LightJson;
using LightJson.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using static ACT.ACTLibrary;
using SerializationManager = Serialization.SerializationManager;
using RALNOFENScience = Study.RALNOFENScience;

/// <summary>
/// A panel that runs one battery stage at a time; the fields below hold the state of whichever
/// stage type is active and are re-initialised by that stage's Start method.
/// </summary>
public class WordListTaskEngine : PortraitModePanel
{
    /// <summary>
    /// The attributes declare each configurable text key with its display label and default value;
    /// each property below is bound to one of these keys by name through DisplayInputField.
    /// </summary>
    [PropertyChoiceTitle("Word List Options", "WordListOptions")]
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
    [StringFieldDisplay("InitializingStoryText", "Initializing Story Text", "Initializing: Please wait...")]
    [BoolDisplay("Landscape", "Landscape Orientation", false)]
    public class ConfigurationOptions : CommonPropertyGroup, Stimuli.IBatteryStageConfiguration
    {
        // Interface methods
        public string BatteryStageName { get { return "ACT: Word List"; } }

        // Object members
        [DisplayInputField("ContinueButtonText")]
        public string ContinueButtonText { get; set; }
        [DisplayInputField("TapArrowText")]
        public string TapArrowText { get; set; }
        [DisplayInputField("NextWordButtonText")]
        public string NextWordButtonText { get; set; }
        [DisplayInputField("YesButtonText")]
        public string YesButtonText { get; set; }
        [DisplayInputField("NoButtonText")]
        public string NoButtonText { get; set; }
        [DisplayInputField("TimesUpText")]
        public string TimesUpText { get; set; }
        [DisplayInputField("InstructionsTitleText")]
        public string InstructionsTitleText { get; set; }
        [DisplayInputField("ShowWordsTitleText")]
        public string ShowWordsTitleText { get; set; }
        [DisplayInputField("RecognitionTitleText")]
        public string RecognitionTitleText { get; set; }
        [DisplayInputField("InitializingStoryText")]
        public string InitializingStoryText { get; set; }
        [DisplayInputField("Landscape")]
        public bool Landscape { get; set; }
    }
    #region Inspector Fields
    /// <summary>
    /// Plays the audio streams used by the playback and word-pair stages; its IsPlaying flag is
    /// polled to detect when a clip has ended.
    /// </summary>
    [Header("Engine References")]
    [SerializeField]
    RALNOFENClipPlayer clipPlayer;

    [Header("Task Elements")]
    [SerializeField] RectTransform paperBackground;
    [SerializeField] Text titleText;
    [SerializeField] Text instructionsText;
    [SerializeField] Text wordText;
    [SerializeField] Text wordCenterText;
    [SerializeField] Text recordStatusText;
    [SerializeField] Text timesUpText;
    [SerializeField] Text multipleChoiceInstructionsText;
    [SerializeField] Text multipleChoicePromptText;
    [SerializeField] Button continueButton;
    [SerializeField] Button yesButton;
    [SerializeField] Button noButton;
    [SerializeField] Button quitButton;
    [SerializeField] Button skipButton;
    /// <summary>
    /// Buttons for the multiple-choice stage; each trial fills the first N of them, where N is the
    /// number of choices, so the array must be at least as long as the largest choice list.
    /// </summary>
    [SerializeField] Button[] answerButtons;
    [SerializeField] RawImage stimulusImage;
    [SerializeField] Image recordingDotImage;

    [Header("Prefabs")]
    [SerializeField] GameObject arrowPrefab;

    /// <summary>
    /// Passed to the Bouncer that animates the arrow hint; length is the bounce distance and speed
    /// the rate.
    /// </summary>
    [Header("Instructions")]
    [SerializeField] float arrowBounceLength = 75f;
    [SerializeField] float arrowBounceSpeed = 2f;
    #endregion Inspector Fields

    /// <summary>
    /// Sample rate in hertz used both for the microphone capture and for the Ogg compressor, so
    /// captured samples and encoded output agree.
    /// </summary>
    const int microphoneFreq = 44100;
    /// <summary>
    /// Token returned by the framerate manager in FocusAcquired and handed back in FocusLost; -1
    /// means no request has been made yet.
    /// </summary>
    int framerateChangeRequestToken = -1;
    /// <summary>
    /// Stays true from BeginTask until PortraitAcquired has run the stage's Start method, so Update
    /// never drives a stage whose state has not been set up.
    /// </summary>
    bool starting = true;

    GameObject arrowGameObject;
    Bouncer arrowBouncer;
    DownloadCache downloadCache;

    WordListBaseStageInfo baseStageInfo;

    ConfigurationOptions configurationOptions;

    /// <summary>
    /// Epoch.Time when BeginTask ran; instruction timeouts are measured from it and it is the
    /// timestamp of the stage's log entry.
    /// </summary>
    double taskStartTime;
    bool quitting;
    /// <summary>
    /// Set by any stage when it completes; Update then tears down recording and calls FinishTask
    /// once the compression chain is idle.
    /// </summary>
    bool finishTask;
    bool abortSubBattery;
    /// <summary>
    /// While true, Update will not finish the task, so an open error dialog from StartRecording is
    /// shown before the battery moves on.
    /// </summary>
    bool isModalShowing;

    // Recording
    double startRecordingTimestamp;
    /// <summary>
    /// Sample index inside the looping microphone clip up to which samples have already been handed
    /// to the compressor.
    /// </summary>
    int recordingOffset;
    /// <summary>
    /// Tail of a chain of background tasks that open, feed and close the current Ogg file; each
    /// queued step continues from this task and it is set to null only once the chain has
    /// completed.
    /// </summary>
    Task<RecordingState> lastCompressTask;
    /// <summary>
    /// Looping microphone clip while a recording is active, null otherwise; several stages test it
    /// to tell whether recording is in progress.
    /// </summary>
    AudioClip recordingClip;

    /// <summary>
    /// Describes one recording file; endTime is refreshed each time new samples are compressed, so
    /// it stays 0 if no samples were ever captured.
    /// </summary>
    struct RecordedClipInfo
    {
        public double startTime;
        public double endTime;
        public string clipName;
        public string filePath;

        /// <summary>
        /// Builds the log summary of the recording; RecordingLength is endTime minus startTime in
        /// Epoch.Time units, and filePath is left out because only the file name is logged.
        /// </summary>
        public JsonObject Serialized
        {
            get
            {
                return new JsonObject
                {
                    ["RecordingStart"] = startTime,
                    ["RecordingEnd"] = endTime,
                    ["RecordingLength"] = endTime - startTime,
                    ["RecordingFilename"] = clipName
                };
            }
        }
    }
    /// <summary>
    /// The recording in progress or last finished; stages that keep several recordings copy it into
    /// their own list and reset it to default, so FinishTask's upload of it finds no path and does
    /// nothing.
    /// </summary>
    RecordedClipInfo recordedClip;

    // Countdown
    double countdownRate;
    /// <summary>
    /// Texts shown one after another before recording starts; null when the stage has no Countdown
    /// configured.
    /// </summary>
    List<string> countdownWords;

    // WordsToRemember
    ShowWordsState showWordsState;
    /// <summary>
    /// Epoch.Time of the last show-words state change; the word and blank durations are measured
    /// from it.
    /// </summary>
    double showWordsStateTimstamp;
    List<ShowWordsLogEntry> showWordsLogList;
    /// <summary>
    /// Shared by the show-words and recognition stages; Current always holds the word on screen,
    /// and MoveNext returning false ends the stage.
    /// </summary>
    IEnumerator<string> taskWordsEnumerator;
    /// <summary>
    /// Compared directly with Epoch.Time differences, so WordShowTime and WordBlankTime are taken
    /// in Epoch.Time units without scaling.
    /// </summary>
    double wordShowTime;
    double wordBlankTime;
    RecallState recallState;
    double recallStateTimstamp;

    Color yesButtonTextColor;
    Color noButtonTextColor;
    /// <summary>
    /// Epoch.Time of the last yes/no answer while the next word is held back; 0 means no lockout is
    /// active.
    /// </summary>
    double lastButtonPressTime;
    /// <summary>
    /// Epoch.Time when the current recognition word became visible; reaction times are measured
    /// from it.
    /// </summary>
    double lastWordDisplayTime;

    /// <summary>
    /// One yes/no answer: the word, when it appeared, when it was answered, whether the answer
    /// matched the word's expected status and whether the user pressed yes.
    /// </summary>
    struct RecognitionWordResult
    {
        public readonly string word;
        public readonly double displayTime;
        public readonly double answerTime;
        public readonly bool isCorrect;
        public readonly bool isYes;

        public RecognitionWordResult(string word, double displayTime, double answerTime, bool isCorrect, bool isYes)
        {
            this.word = word;
            this.displayTime = displayTime;
            this.answerTime = answerTime;
            this.isCorrect = isCorrect;
            this.isYes = isYes;
        }
    }
    /// <summary>
    /// Collects recognition answers and keeps running timing statistics split by correct/incorrect
    /// and yes/no; each answer is appended to three accumulators, one in each of the overall,
    /// correctness and yes/no groups.
    /// </summary>
    class RecognitionStats
    {
        public List<RecognitionWordResult> WordResults { get; } = new List<RecognitionWordResult>();

        /// <summary>
        /// 0 until the first answer arrives; RecordAnswer uses 0 as the "not set yet" marker.
        /// </summary>
        public double FirstAnswerTime { get; private set; }
        public double LastAnswerTime { get; private set; }

        public StatsAccumulator TimeBeforeAnswerStats { get; private set; } = new StatsAccumulator();
        public StatsAccumulator TimeCorrectAnswerStats { get; private set; } = new StatsAccumulator();
        public StatsAccumulator TimeIncorrectAnswerStats { get; private set; } = new StatsAccumulator();

        public StatsAccumulator TimeBeforeYesAnswerStats { get; private set; } = new StatsAccumulator();
        public StatsAccumulator TimeBeforeNoAnswerStats { get; private set; } = new StatsAccumulator();
        public StatsAccumulator TimeBeforeCorrectYesAnswerStats { get; private set; } = new StatsAccumulator();
        public StatsAccumulator TimeBeforeCorrectNoAnswerStats { get; private set; } = new StatsAccumulator();
        public StatsAccumulator TimeBeforeIncorrectYesAnswerStats { get; private set; } = new StatsAccumulator();
        public StatsAccumulator TimeBeforeIncorrectNoAnswerStats { get; private set; } = new StatsAccumulator();

        /// <summary>
        /// Builds the summary object; the counts are read from the accumulators' Count values, so
        /// the correct and incorrect counts add up to NumAnswers, as do the yes and no counts.
        /// </summary>
        public JsonObject Serialized
        {
            get
            {
                return new JsonObject
                {
                    ["NumAnswers"] = TimeBeforeAnswerStats.Count,
                    ["NumCorrectAnswers"] = TimeCorrectAnswerStats.Count,
                    ["NumIncorrectAnswers"] = TimeIncorrectAnswerStats.Count,

                    ["NumYesAnswers"] = TimeBeforeYesAnswerStats.Count,
                    ["NumNoAnswers"] = TimeBeforeNoAnswerStats.Count,
                    ["NumCorrectYesAnswers"] = TimeBeforeCorrectYesAnswerStats.Count,
                    ["NumCorrectNoAnswers"] = TimeBeforeCorrectNoAnswerStats.Count,
                    ["NumIncorrectYesAnswers"] = TimeBeforeIncorrectYesAnswerStats.Count,
                    ["NumIncorrectNoAnswers"] = TimeBeforeIncorrectNoAnswerStats.Count,

                    ["TimeBeforeAnswerAvg"] = TimeBeforeAnswerStats.Mean,
                    ["TimeBeforeAnswerStdDev"] = TimeBeforeAnswerStats.StdDev,
                    ["TimeBeforeCorrectAnswerAvg"] = TimeCorrectAnswerStats.Mean,
                    ["TimeBeforeCorrectAnswerStdDev"] = TimeCorrectAnswerStats.StdDev,
                    ["TimeBeforeIncorrectAnswerAvg"] = TimeIncorrectAnswerStats.Mean,
                    ["TimeBeforeIncorrectAnswerStdDev"] = TimeIncorrectAnswerStats.StdDev,

                    ["TimeBeforeYesAnswerAvg"] = TimeBeforeYesAnswerStats.Mean,
                    ["TimeBeforeYesAnswerStdDev"] = TimeBeforeYesAnswerStats.StdDev,
                    ["TimeBeforeNoAnswerAvg"] = TimeBeforeNoAnswerStats.Mean,
                    ["TimeBeforeNoAnswerStdDev"] = TimeBeforeNoAnswerStats.StdDev,
                    ["TimeBeforeCorrectYesAnswerAvg"] = TimeBeforeCorrectYesAnswerStats.Mean,
                    ["TimeBeforeCorrectYesAnswerStdDev"] = TimeBeforeCorrectYesAnswerStats.StdDev,
                    ["TimeBeforeCorrectNoAnswerAvg"] = TimeBeforeCorrectNoAnswerStats.Mean,
                    ["TimeBeforeCorrectNoAnswerStdDev"] = TimeBeforeCorrectNoAnswerStats.StdDev,
                    ["TimeBeforeIncorrectYesAnswerAvg"] = TimeBeforeIncorrectYesAnswerStats.Mean,
                    ["TimeBeforeIncorrectYesAnswerStdDev"] = TimeBeforeIncorrectYesAnswerStats.StdDev,
                    ["TimeBeforeIncorrectNoAnswerAvg"] = TimeBeforeIncorrectNoAnswerStats.Mean,
                    ["TimeBeforeIncorrectNoAnswerStdDev"] = TimeBeforeIncorrectNoAnswerStats.StdDev,

                    ["WordResults"] = WordResultsSerialized
                };
            }
        }

        /// <summary>
        /// One JSON object per answer, kept in the order the answers were given.
        /// </summary>
        public JsonArray WordResultsSerialized
        {
            get
            {
                var resultArray = new JsonArray();
                foreach (var result in WordResults)
                {
                    resultArray.Add(new JsonObject
                    {
                        ["Word"] = result.word,
                        ["DisplayTime"] = result.displayTime,
                        ["AnswerTime"] = result.answerTime,
                        ["IsCorrect"] = result.isCorrect,
                        ["IsYes"] = result.isYes
                    });
                }
                return resultArray;
            }
        }

        /// <summary>
        /// Records one answer at the current time and files its reaction time by category. For
        /// example, a display at 10000 and an answer at 10850 gives 850, which is appended to
        /// TimeBeforeAnswerStats, then TimeCorrectAnswerStats and TimeBeforeCorrectYesAnswerStats
        /// for a correct yes, and then TimeBeforeYesAnswerStats.
        /// </summary>
        public void RecordAnswer(string word, double lastWordDisplayTime, bool isCorrect, bool isYes)
        {
            var now = Epoch.Time;

            WordResults.Add(new RecognitionWordResult(word, lastWordDisplayTime, now, isCorrect, isYes));

            if (FirstAnswerTime == 0)
                FirstAnswerTime = now;
            LastAnswerTime = now;

            var timeBeforeAnswer = now - lastWordDisplayTime;

            TimeBeforeAnswerStats.Append(timeBeforeAnswer);

            if (isCorrect)
            {
                TimeCorrectAnswerStats.Append(timeBeforeAnswer);
                if (isYes)
                    TimeBeforeCorrectYesAnswerStats.Append(timeBeforeAnswer);
                else
                    TimeBeforeCorrectNoAnswerStats.Append(timeBeforeAnswer);
            }
            else
            {
                TimeIncorrectAnswerStats.Append(timeBeforeAnswer);
                if (isYes)
                    TimeBeforeIncorrectYesAnswerStats.Append(timeBeforeAnswer);
                else
                    TimeBeforeIncorrectNoAnswerStats.Append(timeBeforeAnswer);
            }

            if (isYes)
                TimeBeforeYesAnswerStats.Append(timeBeforeAnswer);
            else
                TimeBeforeNoAnswerStats.Append(timeBeforeAnswer);
        }
    }
    RecognitionStats recognitionStats;
    /// <summary>
    /// Word currently shown in the recognition stage; it is logged with the answer and kept equal
    /// to wordText.text.
    /// </summary>
    string lastWord="";
    /// <summary>
    /// Chosen in StartRecognition; when true, correctness comes from the stage's own word entries
    /// instead of WordListPicker.
    /// </summary>
    bool recognitionUsesCustomWordList;

    // Playback
    PlaybackState playbackState;
    double playbackStateTimestamp;

    /// <summary>
    /// Look-ahead flag: true when the picture enumerator already holds an image that has not been
    /// shown yet, so the continue button can be labelled "next" or "continue".
    /// </summary>
    bool bostonNamingHasNext = true;

    // Word Pair
    WordPairTrainingState wordPairTrainingState;
    /// <summary>
    /// Yields pairs of audio streams with file names; the first is played, followed by silence and
    /// then the second.
    /// </summary>
    IEnumerator<(RALNOFENStreamInfo word1, RALNOFENStreamInfo word2)> wordPairTrainingEnum;
    /// <summary>
    /// Epoch.Time of the training stage start or of the end of the last pair's playback; the gap
    /// before the next pair is measured from it.
    /// </summary>
    double wordPairTrainingLastWordTime;
    JsonArray wordPairTrainingLogArray;

    WordPairRecallState wordPairRecallState;
    double wordPairRecallStateTimestamp;
    /// <summary>
    /// Yields the cue word to play and the expected answer's name, which is logged with the
    /// recording made after the cue.
    /// </summary>
    IEnumerator<(RALNOFENStreamInfo word, string expected)> wordPairRecallEnum;
    /// <summary>
    /// Every recording made in the word-pair recall stage, uploaded one by one in FinishTask.
    /// </summary>
    List<RecordedClipInfo> wordPairRecallRecordings;
    JsonArray wordPairRecallLogArray;

    List<RecordedClipInfo> bostonNamingRecordings;
    IEnumerator<Texture2D> bostonNamingEnumerator;
    JsonArray bostonNamingLogArray;
    /// <summary>
    /// Epoch.Time at which the current picture's recording should stop, so recording continues
    /// through the inter-trial interval; 0.0 means no stop is scheduled yet.
    /// </summary>
    double bostonNamingStopRecordingTime;

    /// <summary>
    /// Original label colour of the answer buttons, restored each trial; Awake takes it from the
    /// last non-null button in the array.
    /// </summary>
    Color answerButtonColor;
    /// <summary>
    /// Trials loaded from the stage's JSON URL; it stays null until the download callback runs, and
    /// UpdateMultipleChoice waits for that.
    /// </summary>
    JsonArray multipleChoiceData;
    bool multipleChoiceStarted;
    int multipleChoiceIndex;
    string multipleChoiceQuestion = string.Empty;
    string multipleChoiceCorrectAnswer = string.Empty;
    string multipleChoiceSelectedAnswer = string.Empty;
    /// <summary>
    /// Epoch.Time when the current trial was shown; each logged answer time is measured from it.
    /// </summary>
    double multipleChoicePresentAnswerTime;

    /// <summary>
    /// One logged multiple-choice response: elapsed time since the trial appeared, prompt, chosen
    /// label and whether it matched the correct label.
    /// </summary>
    struct MultipleChoiceAnswer
    {
        public readonly double answerTime;
        public readonly string question;
        public readonly string answer;
        public readonly bool isCorrect;

        public MultipleChoiceAnswer(double answerTime, string question, string answer, bool isCorrect)
        {
            this.answerTime = answerTime;
            this.question = question;
            this.answer = answer;
            this.isCorrect = isCorrect;
        }
    }
    readonly List<MultipleChoiceAnswer> multipleChoiceAnswers = new List<MultipleChoiceAnswer>();

    #region Initialization
    /// <summary>
    /// Wires the button handlers once, creates the arrow hint hidden and stores the yes/no label
    /// colours so recognition can restore them after greying them out.
    /// </summary>
    void Awake()
    {
        continueButton.onClick.AddListener(ContinueButtonPressed);
        quitButton.onClick.AddListener(QuitButtonPressed);
        yesButton.onClick.AddListener(YesButtonPressed);
        noButton.onClick.AddListener(NoButtonPressed);
        skipButton.onClick.AddListener(SkipButtonPressed);

        foreach (var button in answerButtons)
        {
            if (button != null)
            {
                // The lambda captures the button it was registered on, so each answer button
                // reports itself to AnswerButtonPressed.
                var btn = button;
                button.onClick.AddListener(() => AnswerButtonPressed(btn));
                answerButtonColor = button.GetComponentInChildren<Text>().color;
            }
        }
        arrowGameObject = Instantiate(arrowPrefab);
        arrowGameObject.transform.localScale = Vector3.one;
        arrowGameObject.SetActive(false);
        arrowBouncer = new Bouncer(arrowGameObject, arrowBounceLength, arrowBounceSpeed);

        yesButtonTextColor = yesButton.GetComponentInChildren<Text>().color;
        noButtonTextColor = noButton.GetComponentInChildren<Text>().color;

        //Hide skip and quit buttons in kiosk mode
        if (PlayerData.GlobalData.IsLocked)
        {
            // In locked mode the participant cannot quit or skip; QuitButtonPressed and
            // SkipButtonPressed are then unreachable.
            quitButton.gameObject.SetActive(false);
            skipButton.gameObject.SetActive(false);
        }
    }
    #endregion Initialization

    #region MonoBehaviour Methods
    /// <summary>
    /// Runs as a coroutine: waits for the microphone permission prompt, then aborts the battery
    /// through a dialog if permission was refused or no microphone device exists.
    /// </summary>
    System.Collections.IEnumerator Start()
    {
        yield return Application.RequestUserAuthorization(UserAuthorization.Microphone);
        if (!(Application.HasUserAuthorization(UserAuthorization.Microphone) && Microphone.devices.Length > 0))
            NoMicrophoneAbort();
    }

    /// <summary>
    /// Per-frame driver: a quit or skip request becomes finishTask, the stage update for the active
    /// stage type runs, and once finishing is allowed the recording is stopped and FinishTask waits
    /// for the compression chain.
    /// </summary>
    void Update()
    {
        // Routing quit and skip through finishTask makes them take the same teardown path as
        // normal completion, so open recordings are closed and logs are written.
        if (quitting || abortSubBattery)
            finishTask = true;

        arrowBouncer.Update();

        if (!starting)
        {
            switch(baseStageInfo)
            {
                case WordListInstructionsStageInfo instructionsStageInfo:
                    UpdateInstructions(instructionsStageInfo);
                    break;
                case WordListShowWordsStageInfo _:
                    UpdateShowingWords();
                    break;
                case WordListRecallStageInfo recallStageInfo:
                    UpdateRecall(recallStageInfo);
                    break;
                case WordListRecognitionStageInfo recognitionStageInfo:
                    UpdateRecognition(recognitionStageInfo);
                    break;
                case WordListPlayAudioStageInfo playAudioStageInfo:
                    UpdatePlayback(playAudioStageInfo);
                    break;
                case WordListWordPairStageInfo trainWordPairStageInfo:
                    UpdateTrainWordPair(trainWordPairStageInfo);
                    break;
                case WordListWordPairRecallStageInfo recallWordPairStageInfo:
                    UpdateRecallWordPair(recallWordPairStageInfo);
                    break;
                case WordListBostonImagesStageInfo bostonImagesStageInfo:
                    UpdateBostonNaming(bostonImagesStageInfo);
                    break;
                case WordListMultipleChoiceStageInfo multipleChoiceStageInfo:
                    UpdateMultipleChoice(multipleChoiceStageInfo);
                    break;
            }
        }

        // This block runs every frame until the chain is idle. StopRecording and HideAllUI do
        // nothing on later passes, and FinishTask is called only after CheckLastCompressTask has
        // cleared lastCompressTask.
        if (finishTask && !isModalShowing)
        {
            HideAllUI();

            // stop recording and finish processing saving it before actually finishing the task
            StopRecording();
            CheckLastCompressTask();
            if (lastCompressTask == null)
                FinishTask();
        }
    }
    #endregion MonoBehaviour Methods

    #region Battery Task
    /// <summary>
    /// Prepares a new stage: stores its description and download cache, reloads configuration,
    /// clears the previous recording and hides all UI. The stage's own Start method runs later,
    /// from PortraitAcquired.
    /// </summary>
    public void BeginTask(WordListBaseStageInfo baseStageInfo, DownloadCache downloadCache)
    {
        this.downloadCache = downloadCache;
        this.baseStageInfo = baseStageInfo;
        starting = true;
        isModalShowing = false;

        ApplyConfiguration();

        taskStartTime = Epoch.Time;
        recordedClip = default(RecordedClipInfo);

        HideAllUI();
        AttachArrowGameObject();
        AllowPortraitAcquired = true;
    }

    /// <summary>
    /// Reads the configuration again on each query instead of using configurationOptions, so it
    /// does not depend on ApplyConfiguration having run.
    /// </summary>
    protected override bool WantPortrait
    {
        get
        {
            ConfigurationOptions options = BatteryManager.GetConfiguration<ConfigurationOptions>();
            return !options.Landscape;
        }
    }

    /// <summary>
    /// Starts the stage that matches the runtime type of baseStageInfo, then clears starting so
    /// that Update begins driving it.
    /// </summary>
    protected override void PortraitAcquired()
    {
        switch (baseStageInfo)
        {
            case WordListInstructionsStageInfo instructionsStageInfo:
                StartInstructions(instructionsStageInfo);
                break;
            case WordListShowWordsStageInfo showWordsStageInfo:
                StartShowingWords(showWordsStageInfo);
                break;
            case WordListRecallStageInfo recallStageInfo:
                StartRecall(recallStageInfo);
                break;
            case WordListRecognitionStageInfo recognizeStageInfo:
                StartRecognition(recognizeStageInfo);
                break;
            case WordListPlayAudioStageInfo playAudioStageInfo:
                StartPlayback(playAudioStageInfo);
                break;
            case WordListWordPairStageInfo trainWordPairStageInfo:
                StartTrainWordPair(trainWordPairStageInfo);
                break;
            case WordListWordPairRecallStageInfo recallWordPairStageInfo:
                StartRecallWordPair(recallWordPairStageInfo);
                break;
            case WordListBostonImagesStageInfo bostonImagesStageInfo:
                StartBostonNaming(bostonImagesStageInfo);
                break;
            case WordListMultipleChoiceStageInfo multipleChoiceStageInfo:
                StartMultipleChoice(multipleChoiceStageInfo);
                break;
        }
        starting = false;
    }

    /// <summary>
    /// Attaches the tap-arrow hint to the given button, otherwise to the continue button when the
    /// stage asks for a continue arrow, and otherwise hides it and resets its text. With false as
    /// the second argument, SetParent keeps the arrow's local layout relative to its new parent.
    /// </summary>
    void AttachArrowGameObject(UnityEngine.UI.Button button = null)
    {
        RectTransform newArrowParent = button != null ? button.GetComponent<RectTransform>()
            : baseStageInfo != null && baseStageInfo.ShowContinueArrow
            ? continueButton.GetComponent<RectTransform>() : null;

        if (newArrowParent != null)
        {
            arrowGameObject.transform.SetParent(newArrowParent, false);
            arrowGameObject.GetComponentInChildren<LocalizedText>(true).SetText(configurationOptions.TapArrowText);
            arrowGameObject.SetActive(true);
        }
        else
        {
            arrowGameObject.GetComponentInChildren<LocalizedText>(true).ResetText();
            arrowGameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Uploads the single-recording file, writes the stage's log entry under a per-stage name,
    /// saves player data, clears the stage and then either aborts the whole battery, aborts the
    /// sub-battery or advances. A quit request takes precedence over a skip.
    /// </summary>
    void FinishTask()
    {
        // Only stages that leave a file path in recordedClip (recall and playback) upload here;
        // stages with many recordings reset recordedClip to default and upload their lists below.
        UploadRecording(recordedClip);

        switch (baseStageInfo)
        {
            case WordListInstructionsStageInfo _:
                LogManager.GetBatteryLog().LogJsonObject("WordListInstructions", taskStartTime, new JsonObject
                {
                    ["Parameters"] = baseStageInfo.Serialize()
                });
                break;
            case WordListShowWordsStageInfo _:
                LogManager.GetBatteryLog().LogJsonObject("WordListShowWords", taskStartTime, new JsonObject
                {
                    ["Parameters"] = baseStageInfo.Serialize(),
                    ["WordList"] = SerializeShowWordLog()
                });
                break;
            case WordListRecallStageInfo _:
                LogManager.GetBatteryLog().LogJsonObject("Recording", taskStartTime, new JsonObject
                {
                    ["Parameters"] = baseStageInfo.Serialize(),
                    ["Summary"] = recordedClip.Serialized
                });
                break;
            case WordListRecognitionStageInfo _:
                LogManager.GetBatteryLog().LogJsonObject("WordListRecognition", taskStartTime, new JsonObject
                {
                    ["FirstAnswerTime"] = recognitionStats.FirstAnswerTime,
                    ["LastAnswerTime"] = recognitionStats.LastAnswerTime,
                    ["Parameters"] = baseStageInfo.Serialize(),
                    ["Summary"] = recognitionStats.Serialized
                });
                break;
            case WordListPlayAudioStageInfo _:
                LogManager.GetBatteryLog().LogJsonObject("VerbalQuestion", taskStartTime, new JsonObject
                {
                    ["RecordingStartTime"] = recordedClip.startTime,
                    ["RecordingEndTime"] = recordedClip.endTime,
                    ["RecordingName"] = recordedClip.clipName ?? "(none)",
                    ["Parameters"] = baseStageInfo.Serialize()
                });
                break;
            case WordListWordPairStageInfo _:
                LogManager.GetBatteryLog().LogJsonObject("WordPairTraining", taskStartTime, new JsonObject
                {
                    ["Parameters"] = baseStageInfo.Serialize(),
                    ["WordPairs"] = wordPairTrainingLogArray
                });
                // The log arrays are dropped after logging; the next Start method of that stage
                // type creates new ones.
                wordPairTrainingLogArray = null;
                break;
            case WordListWordPairRecallStageInfo _:
                LogManager.GetBatteryLog().LogJsonObject("WordPairRecall", taskStartTime, new JsonObject
                {
                    ["Parameters"] = baseStageInfo.Serialize(),
                    ["Recordings"] = wordPairRecallLogArray
                });
                wordPairRecallLogArray = null;
                foreach (var clip in wordPairRecallRecordings)
                    UploadRecording(clip);
                break;
            case WordListBostonImagesStageInfo _:
                LogManager.GetBatteryLog().LogJsonObject("ImagesRecall", taskStartTime, new JsonObject
                {
                    ["Parameters"] = baseStageInfo.Serialize(),
                    ["Recordings"] = bostonNamingLogArray
                });
                bostonNamingLogArray = null;
                foreach (var clip in bostonNamingRecordings)
                    UploadRecording(clip);
                break;
            case WordListMultipleChoiceStageInfo _:
                var multipleChoiceAnswerArray = new JsonArray();
                foreach (var answer in multipleChoiceAnswers)
                {
                    multipleChoiceAnswerArray.Add(new JsonObject
                    {
                        ["Prompt"] = answer.question,
                        ["Answer"] = answer.answer,
                        ["AnswerTime"] = answer.answerTime,
                        ["IsCorrect"] = answer.isCorrect
                    });
                }
                // Counts entries in multipleChoiceAnswers, which in practice mode also holds every
                // wrong attempt, not only the final answers.
                var numCorrect = multipleChoiceAnswers.Count(answer => answer.isCorrect);
                var numAnswers = multipleChoiceAnswers.Count;
                LogManager.GetBatteryLog().LogJsonObject("WordListMultipleChoice", taskStartTime, new JsonObject
                {
                    ["NumCorrect"] = numCorrect,
                    ["NumAnswers"] = numAnswers,
                    ["PercentCorrect"] = (double)numCorrect / numAnswers,
                    ["Parameters"] = baseStageInfo.Serialize(),
                    ["Answered"] = multipleChoiceAnswerArray
                });
                break;
        }

        // Saves before ResetTask clears baseStageInfo and before the battery manager moves to the
        // next stage.
        PlayerData.Save();

        ResetTask();

        // Disabled until the next stage or FocusAcquired enables it again, so a late tap cannot
        // trigger ContinueButtonPressed on a stage that is already finished.
        continueButton.interactable = false;
        if (quitting)
        {
            quitting = false;
            abortSubBattery = false;
            BatteryManager.AbortBattery();
        }
        else if (abortSubBattery)
        {
            abortSubBattery = false;
            BatteryManager.AbortSubBattery();
        }
        else
        {
            BatteryManager.AdvanceBatteryStage();
        }
        finishTask = false;
    }

    /// <summary>
    /// Uploads one recording only when logs are pushed and its file exists. The post call is given
    /// the player name, study fields and file path, and its callback moves the file from staging to
    /// the user's permanent directory on success. On failure it only logs the error, so the file
    /// stays in staging.
    /// </summary>
    void UploadRecording(RecordedClipInfo recording)
    {
        if (!RALNOFENScience.PushLogs || string.IsNullOrWhiteSpace(recording.filePath) || !File.Exists(recording.filePath))
            return;

        var name = PlayerData.LoggingName;
        var srcPath = recording.filePath;
        var filename = Path.GetFileName(recording.filePath);
        var permanentDirectory = LogDirectories.UserPermanentDirectory(name);
        var dstPath = Path.Combine(permanentDirectory, filename);
        AWSServer.PostFileToAWS(PlayerData.LoggingName, srcPath, RALNOFENScience.Organization, RALNOFENScience.Study, ApplicationData.Name, false,
            request =>
            {
                if (!request.HasError)
                    Utility.SafeMove(srcPath, dstPath);
                else
                    Debug.LogError($"Failed to upload \"{srcPath}\". Response Code: {request.StatusCode}, Error: {request.Error}");
            });
    }

    void ResetTask()
    {
        baseStageInfo = null;
        taskStartTime = 0;
    }
    #endregion Battery Task

    #region UI Methods
    /// <summary>
    /// Hides every stage element except the title; the recording dot stays visible while a
    /// microphone clip exists.
    /// </summary>
    void HideAllUI()
    {
        instructionsText.gameObject.SetActive(false);

        wordText.gameObject.SetActive(false);
        wordCenterText.gameObject.SetActive(false);

        recordStatusText.gameObject.SetActive(false);
        timesUpText.gameObject.SetActive(false);

        continueButton.gameObject.SetActive(false);
        yesButton.gameObject.SetActive(false);
        noButton.gameObject.SetActive(false);

        stimulusImage.gameObject.SetActive(false);

        multipleChoiceInstructionsText.gameObject.SetActive(false);
        multipleChoicePromptText.gameObject.SetActive(false);
        foreach (var answerButton in answerButtons)
            answerButton.gameObject.SetActive(false);

        recordingDotImage.gameObject.SetActive(recordingClip != null);
    }

    /// <summary>
    /// Routes a continue tap according to stage type and state. It first disables the button so
    /// that a second tap in the same frame is ignored. The stages not listed, such as instructions,
    /// recall and playback, fall to the default branch.
    /// </summary>
    void ContinueButtonPressed()
    {
        continueButton.interactable = false;
        switch (baseStageInfo)
        {
            case WordListShowWordsStageInfo _ when showWordsState == ShowWordsState.ShowingNextButton:
                SetShowingWordsState(ShowWordsState.Blank);
                break;
            case WordListBostonImagesStageInfo _:
                StopCurrentBostonNamingImage();
                break;
            case WordListMultipleChoiceStageInfo _:
                MultipleChoiceNextAnswer();
                break;
            case WordListWordPairRecallStageInfo _ when wordPairRecallState == WordListTaskEngine.WordPairRecallState.Recording:
                SetRecallWordPairState(WordListTaskEngine.WordPairRecallState.Saving);
                break;
            // A recall sequence that has left Init moves to Saving, which stops the recording; a
            // recallState still at Init ends the task at once.
            default:
                if (recallState != RecallState.Init)
                    SetRecallState(RecallState.Saving);
                else
                    finishTask = true;
                break;
        }
    }

    /// <summary>
    /// Asks for confirmation; only Ok quits, by way of ConfirmQuit, which sets quitting for the
    /// next Update to act on.
    /// </summary>
    void QuitButtonPressed()
    {
        ModalDialog.ShowSimpleModal(
            ModalDialog.Mode.OkCancel,
            "Confirm Quit",
            "Are you sure you want to quit the current battery?",
            response =>
            {
                switch (response)
                {
                    case ModalDialog.Response.Ok:
                        ConfirmQuit();
                        break;
                    case ModalDialog.Response.Cancel:
                        break;
                    default:
                        Debug.LogError($"Unexpected ModalDialog.Response: {response}");
                        break;
                }
            });
    }

    /// <summary>
    /// Sets abortSubBattery on Ok; Update turns it into finishTask and FinishTask then aborts only
    /// the sub-battery.
    /// </summary>
    void SkipButtonPressed()
    {
        ModalDialog.ShowSimpleModal(
            ModalDialog.Mode.OkCancel,
            "Confirm Skip",
            "Skip remaining word list recall steps?",
            response =>
            {
                switch (response)
                {
                    case ModalDialog.Response.Ok:
                        abortSubBattery = true;
                        break;
                    case ModalDialog.Response.Cancel:
                        break;
                    default:
                        Debug.LogError($"Unexpected ModalDialog.Response: {response}");
                        break;
                }
            });
    }

    /// <summary>
    /// Quits unconditionally once the dialog is closed, whatever the response.
    /// </summary>
    void NoMicrophoneAbort()
    {
        ModalDialog.ShowSimpleModal(
            ModalDialog.Mode.OkOnly,
            "Microphone Error",
            "This battery cannot be performed because no microphone has been dectected!",
            response =>
            {
                ConfirmQuit();
            });
    }

    /// <summary>
    /// Stops any playing audio at once; the rest of the teardown waits for the next Update, which
    /// sees quitting.
    /// </summary>
    void ConfirmQuit()
    {
        clipPlayer.Stop();
        quitting = true;
    }
    #endregion UI Methods

    #region Countdown
    /// <summary>
    /// Loads countdown texts and rate when the stage's countdown type is a Countdown and returns
    /// true; for any other type it clears them and returns false.
    /// </summary>
    bool SetCountdownInfo(ICountdownType countdownType)
    {
        if (countdownType is Countdown countdown)
        {
            countdownWords = countdown.GetCountdownTextList();
            countdownRate = countdown.CountdownRate;
            return true;
        }
        else
        {
            countdownWords = null;
            countdownRate = 0;
            return false;
        }
    }
    #endregion Countdown

    #region Instructions
    /// <summary>
    /// Shows the instruction text; with a timeout of 0 the user leaves by the continue button,
    /// otherwise UpdateInstructions ends the stage when the timeout elapses.
    /// </summary>
    void StartInstructions(WordListInstructionsStageInfo instructionsStageInfo)
    {
        titleText.text = configurationOptions.InstructionsTitleText;
        instructionsText.gameObject.SetActive(true);
        instructionsText.text = instructionsStageInfo.Instructions;

        if (instructionsStageInfo.Timeout == 0)
            continueButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// The timeout is compared with Epoch.Time elapsed since BeginTask without scaling, so it is in
    /// Epoch.Time units.
    /// </summary>
    void UpdateInstructions(WordListInstructionsStageInfo instructionsStageInfo)
    {
        if (instructionsStageInfo.Timeout > 0 && Epoch.Time - taskStartTime >= instructionsStageInfo.Timeout)
            finishTask = true;
    }
    #endregion Instructions

    #region Show Words
    /// <summary>
    /// Resets the show-words log, picks a custom or generated word list, and either shows the first
    /// word or, for an empty list, logs an error and ends the stage at once.
    /// </summary>
    void StartShowingWords(WordListShowWordsStageInfo showWordsStageInfo)
    {
        // initial setup
        showWordsState = ShowWordsState.Init;
        titleText.text = configurationOptions.ShowWordsTitleText;
        continueButton.GetComponent<LocalizedButton>().SetText(configurationOptions.NextWordButtonText);

        wordShowTime = showWordsStageInfo.WordShowTime;
        wordBlankTime = showWordsStageInfo.WordBlankTime;

        showWordsLogList = new List<ShowWordsLogEntry>(10);

        // get a task wordlist
        var wordOrderType = SerializationManager.ParseWordOrderType(showWordsStageInfo.WordOrder);
        if (wordOrderType == WordOrderType.Custom)
            taskWordsEnumerator = GetCustomWordList().GetEnumerator();
        else
            taskWordsEnumerator = WordListPicker.GetWordList(wordOrderType).GetEnumerator();
        // The first MoveNext puts the first word into Current before the ShowingWord state reads
        // it.
        if (!taskWordsEnumerator.MoveNext())
        {
            SetShowingWordsState(ShowWordsState.Done);
            finishTask = true;
            Debug.LogError("Show words task had empty word list, so it was skipped.");
            return;
        }

        SetShowingWordsState(ShowWordsState.ShowingWord);
    }

    /// <summary>
    /// Yields the words of the current show-words stage in order; ToList takes a snapshot of the
    /// list first, and it yields nothing if the current stage is another type.
    /// </summary>
    IEnumerable<string> GetCustomWordList()
    {
        if (baseStageInfo is WordListShowWordsStageInfo showWordsStageInfo)
        {
            foreach (var wordElement in showWordsStageInfo.Words.ToList())
                yield return wordElement.Word;
        }
    }

    /// <summary>
    /// Enters a show-words state and sets up its display. The cycle is ShowingWord, then Blank
    /// (directly when AutoProgress is on, otherwise through ShowingNextButton and a continue tap),
    /// then ShowingWord again until the list runs out. Some transitions call this method
    /// recursively to skip a state that would last no time.
    /// </summary>
    void SetShowingWordsState(ShowWordsState state)
    {
        showWordsState = state;
        showWordsStateTimstamp = Epoch.Time;
        HideAllUI();

        WordListShowWordsStageInfo showWordsStageInfo = baseStageInfo as WordListShowWordsStageInfo;

        switch (showWordsState)
        {
            case ShowWordsState.ShowingWord:
                wordCenterText.gameObject.SetActive(true);
                wordCenterText.text = taskWordsEnumerator.Current;
                LogShowWord(wordCenterText.text);
                break;
            case ShowWordsState.Blank:
                // Closes the log entry of the word that was just shown before the enumerator moves
                // on.
                LogHideWord();
                // go to next state if more words
                if (taskWordsEnumerator.MoveNext())
                {
                    // With a blank time of 0 or less the next word appears in the same call;
                    // otherwise UpdateShowingWords waits out wordBlankTime.
                    if (showWordsStageInfo.WordBlankTime <= 0)
                        SetShowingWordsState(ShowWordsState.ShowingWord);
                }
                else
                {
                    // both reached end of word list. done!
                    finishTask = true;
                    SetShowingWordsState(ShowWordsState.Done);
                }
                break;
            case ShowWordsState.ShowingNextButton:
                if (showWordsStageInfo.AutoProgress)
                    SetShowingWordsState(ShowWordsState.Blank);
                else
                {
                    // The word stays on screen with the button, and no new log entry is made, so
                    // its logged end time covers the wait until the tap.
                    wordCenterText.gameObject.SetActive(true);
                    wordCenterText.text = taskWordsEnumerator.Current;
                    continueButton.gameObject.SetActive(true);

                    continueButton.interactable = true;
                }
                break;
        }
    }

    /// <summary>
    /// Advances timed states only: ShowingWord after wordShowTime and Blank after wordBlankTime.
    /// ShowingNextButton waits for ContinueButtonPressed.
    /// </summary>
    void UpdateShowingWords()
    {
        double now = Epoch.Time;
        switch (showWordsState)
        {
            case ShowWordsState.ShowingWord:
                // after word shown
                if (now - showWordsStateTimstamp >= wordShowTime)
                {
                    // get next word. if none, finish trial
                    var showWordsStageInfo = baseStageInfo as WordListShowWordsStageInfo;
                    if(showWordsStageInfo != null && showWordsStageInfo.AutoProgress)
                        SetShowingWordsState(ShowWordsState.Blank);
                    else
                        SetShowingWordsState(ShowWordsState.ShowingNextButton);
                }
                break;
            case ShowWordsState.Blank:
                // after word blanked
                if (now - showWordsStateTimstamp >= wordBlankTime)
                    SetShowingWordsState(ShowWordsState.ShowingWord);
                break;
        }
    }

    /// <summary>
    /// Opens a log entry with endTime 0, which marks the word as still on screen.
    /// </summary>
    void LogShowWord(string word)
    {
        showWordsLogList.Add(new ShowWordsLogEntry { word = word, startTime = Epoch.Time });
    }

    /// <summary>
    /// Only closes an entry that is still open, so repeated calls keep the first end time.
    /// </summary>
    void LogHideWord()
    {
        if (showWordsLogList.Count > 0 && showWordsLogList.Last().endTime == 0)
            showWordsLogList.Last().endTime = Epoch.Time;
    }

    /// <summary>
    /// Closes a last entry still open at logging time, then converts every entry to a JSON object
    /// in display order.
    /// </summary>
    JsonArray SerializeShowWordLog()
    {
        if (showWordsLogList.Count > 0)
        {
            var lastEntry = showWordsLogList.Last();
            if (lastEntry.endTime == 0)
                lastEntry.endTime = Epoch.Time;
        }

        var logArray = new JsonArray();
        foreach (var entry in showWordsLogList)
        {
            logArray.Add(new JsonObject
            {
                ["Word"] = entry.word,
                ["StartTime"] = entry.startTime,
                ["EndTime"] = entry.endTime
            });
        }
        return logArray;
    }

    /// <summary>
    /// A reference type, so Last() returns the stored entry and setting endTime on it updates the
    /// list in place.
    /// </summary>
    class ShowWordsLogEntry
    {
        public string word;
        public double startTime;
        public double endTime;
    }
    #endregion Show Words

    #region Recall
    /// <summary>
    /// Enters a recall state and sets up its UI and recording. Re-entering the current state does
    /// nothing, so timers are not restarted. The timestamp and arrow are refreshed on each change,
    /// and recallState is assigned only after the switch has run.
    /// </summary>
    void SetRecallState(RecallState newRecallState)
    {
        if (recallState != newRecallState)
        {
            var now = Epoch.Time;
            recallStateTimstamp = now;
            HideAllUI();
            AttachArrowGameObject();

            var recallStageInfo = baseStageInfo as WordListRecallStageInfo;
            switch (newRecallState)
            {
                case RecallState.RecordingCountdown:
                    // Recording starts during the countdown, so the countdown is part of the file;
                    // if StartRecording fails, its error dialog leads to a quit.
                    if(StartRecording())
                        recordStatusText.GetComponent<LocalizedText>().SetText(countdownWords[0]);
                    break;
                case RecallState.Recording:
                    // Keeps the clip started during the countdown and starts a new one only when
                    // there is none.
                    if (recordingClip != null || StartRecording())
                        recordStatusText.GetComponent<LocalizedText>().SetText(recallStageInfo?.InstructionsText);
                    break;
                case RecallState.RecordingWithContinueButton:
                    continueButton.gameObject.SetActive(true);

                    continueButton.interactable = true;
                    recordStatusText.GetComponent<LocalizedText>().SetText(recallStageInfo?.InstructionsText);
                    break;
                case RecallState.TimesUp:
                    timesUpText.text = configurationOptions.TimesUpText;
                    timesUpText.gameObject.SetActive(true);
                    continueButton.gameObject.SetActive(true);

                    continueButton.interactable = true;
                    break;
                // Only stops the microphone and queues the file close; UpdateRecall moves to Done
                // once the compression chain is idle.
                case RecallState.Saving:
                    StopRecording();
                    break;
                case RecallState.Done:
                    finishTask = true;
                    break;
            }
            recallState = newRecallState;
        }
    }

    /// <summary>
    /// Sets recallState to Init directly so that the following SetRecallState is a real transition.
    /// It then starts with a countdown only when a Countdown with at least one text is configured,
    /// and otherwise records at once.
    /// </summary>
    void StartRecall(WordListRecallStageInfo recallStageInfo)
    {
        titleText.text = recallStageInfo.TitleText;
        recallState = RecallState.Init;
        recallStateTimstamp = 0;

        if (SetCountdownInfo(recallStageInfo.CountdownType))
        {
            if (countdownWords != null && countdownWords.Count > 0)
                SetRecallState(RecallState.RecordingCountdown);
            else
                SetRecallState(RecallState.Recording);
        }
        else
            SetRecallState(RecallState.Recording);
    }

    /// <summary>
    /// Starts a new microphone recording into a new Ogg file. It blocks until any previous
    /// compression chain ends, opens a 3-second looping clip at microphoneFreq and names the file
    /// from the player name, battery and run numbers and local time. It then starts a new chain
    /// whose first task creates the file. On failure it shows an error dialog, sets isModalShowing
    /// and returns false.
    /// </summary>
    bool StartRecording()
    {
        //Ensure previous compression task completion
        if (lastCompressTask != null)
        {
            // Wait rethrows a fault of an earlier chain; it is logged and the chain is dropped so
            // that the new recording can start.
            try
            {
                lastCompressTask?.Wait();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            lastCompressTask = null;
        }

        startRecordingTimestamp = Epoch.Time;

        try
        {
            // Null selects the default device; the clip loops, so UpdateRecording must read it
            // before the write position comes round again within 3 seconds.
            recordingClip = UnityEngine.Microphone.Start(null, true, 3, microphoneFreq);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OkOnly, "Error",
                "Could not access the microphone.\n\n" + e.Message, response =>
                {
                    isModalShowing = false;
                    ConfirmQuit();
                });
            recordingClip = null;
            isModalShowing = true;
            return false;
        }
        recordingOffset = 0;

        //create filename
        string nameID = PlayerData.LoggingName;
        var now = DateTime.Now;
        var nowString = now.ToString("yy_MM_dd_HH_mm_ss");
        // For example, battery 7 and run 2 give "_007_002_" between the name and "_Recording_",
        // followed by a timestamp in year_month_day_hour_minute_second form.
        var datedFilename = $"{nameID}_{SettingsMenu.BatteryNumber:000}_{SettingsMenu.RunNumber:000}_Recording_{nowString}.ogg";

        // With log pushing on, files go to staging and UploadRecording moves them to the permanent
        // directory after upload; otherwise they are written straight to the permanent directory.
        var recordingDirectory = RALNOFENScience.PushLogs ? LogDirectories.UserStagingDirectory(nameID) : LogDirectories.UserPermanentDirectory(nameID);
        var filePath = Path.Combine(recordingDirectory, datedFilename);
        recordedClip = new RecordedClipInfo
        {
            startTime = Epoch.Time,
            endTime = 0,
            clipName = datedFilename,
            filePath = filePath
        };

        //show recording dot
        recordingDotImage.gameObject.SetActive(true);

        //start new compressing task
        lastCompressTask = Task.Run(() =>
        {
            var fileStream = new FileStream(filePath, FileMode.Create);
            var oggCompressor = new ACT.Utility.OggCompressor(fileStream, 1, microphoneFreq, .5f);
            return new RecordingState(fileStream, oggCompressor);
        });

        return true;
    }

    /// <summary>
    /// Copies the samples captured since the last call from the looping clip and queues them for
    /// compression. When the write position has wrapped, the count spans the end of the clip and
    /// its start. For example, with 132300 samples (3 s at 44100), offset 130000 and position 2000
    /// give 4300 new samples.
    /// </summary>
    void UpdateRecording()
    {
        if (recordingClip == null)
            return;
        // update ogg compressor by compressing the most recent portion of the recording clip
        int newClipOffset = UnityEngine.Microphone.GetPosition(null);
        int numNewSamples = 0;
        if (recordingOffset < newClipOffset)
            numNewSamples = newClipOffset - recordingOffset;
        else if (recordingOffset > newClipOffset) // if recording took so long to get from offset to end of recording clip
            numNewSamples = recordingClip.samples - recordingOffset + newClipOffset;
        if (numNewSamples > 0)
        {
            var recordedSamples = new float[numNewSamples];
            recordingClip.GetData(recordedSamples, recordingOffset);
            recordingOffset = newClipOffset;
            recordedClip.endTime = Epoch.Time;
            // The samples array is captured by the queued action, so each chunk is compressed
            // later on the pool thread, in queue order.
            Action<RecordingState> compressData = recordingState => recordingState.OggCompressor.CompressSamples(recordedSamples);
            QueueCompressTask(compressData);
        }
    }

    /// <summary>
    /// Ends the microphone capture and frees the clip, then queues disposal of the compressor and
    /// file after any chunks already queued. It does nothing when no recording is active.
    /// </summary>
    void StopRecording()
    {
        if (recordingClip != null)
        {
            UnityEngine.Microphone.End(null);
            Destroy(recordingClip);
            recordingClip = null;

            // clear recording dot
            recordingDotImage.gameObject.SetActive(false);

            //end compression task
            QueueCompressTask(recordingState => recordingState.Dispose());
        }
    }

    /// <summary>
    /// Holds the open file and compressor for one recording; it is passed along the compression
    /// chain so that each step works on the same encoder.
    /// </summary>
    class RecordingState : IDisposable
    {
        public RecordingState(FileStream fileStream, ACT.Utility.OggCompressor oggCompressor)
        {
            FileStream = fileStream;
            OggCompressor = oggCompressor;
        }

        /// <summary>
        /// Disposes the compressor while the file stream is still open, then closes the stream;
        /// setting both to null makes a second call do nothing.
        /// </summary>
        public void Dispose()
        {
            OggCompressor?.Dispose();
            OggCompressor = null;
            FileStream?.Dispose();
            FileStream = null;
        }

        public FileStream FileStream { get; private set; }
        public ACT.Utility.OggCompressor OggCompressor { get; private set; }
    }

    /// <summary>
    /// Clears lastCompressTask once the chain has completed, logging the exception when a step
    /// failed; a task still running is left in place so callers can keep polling.
    /// </summary>
    void CheckLastCompressTask()
    {
        if (lastCompressTask == null || !lastCompressTask.IsCompleted)
            return;

        if (lastCompressTask.IsFaulted)
            Debug.LogException(lastCompressTask.Exception);
        lastCompressTask = null;
    }

    /// <summary>
    /// Feeds the recording every frame and moves recall through its timed states: countdown,
    /// recording, recording with a continue button, times up, and saving until the file is closed.
    /// </summary>
    void UpdateRecall(WordListRecallStageInfo recallStageInfo)
    {
        UpdateRecording();

        var now = Epoch.Time;

        switch (recallState)
        {
            case RecallState.RecordingCountdown:
                // For example, with countdownRate 1 and three texts, 2500 ms after the state
                // change gives index 2 (the third text), and at 3000 ms the index reaches 3, so
                // the last text stays and recording starts.
                int countdownIndex = (int)((now - recallStateTimstamp) / (countdownRate * 1000));
                if (countdownIndex < countdownWords.Count)
                    recordStatusText.GetComponent<LocalizedText>().SetText(countdownWords[countdownIndex]);
                else
                {
                    recordStatusText.GetComponent<LocalizedText>().SetText(countdownWords[countdownWords.Count - 1]);
                    SetRecallState(RecallState.Recording);
                }
                break;
            case RecallState.Recording:
                // ShowDoneButtonDelay is in seconds and is converted to milliseconds before it is
                // compared with Epoch.Time differences.
                if (now - recallStateTimstamp > (recallStageInfo.ShowDoneButtonDelay * 1000))
                    SetRecallState(RecallState.RecordingWithContinueButton);
                break;
            case RecallState.RecordingWithContinueButton:
                // Measured from the start of recording, so time spent in the countdown counts
                // against RecallTimeLimit.
                if (now - startRecordingTimestamp > (recallStageInfo.RecallTimeLimit * 1000))
                    SetRecallState(RecallState.TimesUp);
                break;
            case RecallState.Saving:
                // wait until the writer task is finished before finishing overall task
                CheckLastCompressTask();
                if (lastCompressTask == null)
                    SetRecallState(RecallState.Done);
                break;
        }
    }

    /// <summary>
    /// Appends a step to the compression chain. Each continuation takes the RecordingState produced
    /// by the step before it, runs the action and passes the state on. Because of
    /// OnlyOnRanToCompletion, a failed step cancels every step after it, and CheckLastCompressTask
    /// still treats the cancelled chain as complete. It needs a non-null lastCompressTask, which
    /// StartRecording sets.
    /// </summary>
    void QueueCompressTask(Action<RecordingState> action)
    {
        lastCompressTask = lastCompressTask.ContinueWith(prevTask =>
        {
            var recordingState = prevTask.Result;
            action(recordingState);
            return recordingState;
        }, TaskContinuationOptions.RunContinuationsAsynchronously | TaskContinuationOptions.OnlyOnRanToCompletion);
    }
    #endregion Recall

    #region Recognition
    /// <summary>
    /// Resets the recognition statistics, picks a custom or generated word list and shows the first
    /// word with yes/no buttons; an empty or missing list ends the stage at once.
    /// </summary>
    void StartRecognition(WordListRecognitionStageInfo recognitionStageInfo)
    {
        titleText.text = configurationOptions.RecognitionTitleText;
        recognitionStats = new RecognitionStats();

        lastWord = "";
        lastWordDisplayTime = 0;
        lastButtonPressTime = 0;

        var recognitionWordOrder = SerializationManager.ParseRecognitionWordOrderType(recognitionStageInfo.WordOrder);
        recognitionUsesCustomWordList = recognitionWordOrder == RecognitionWordOrderType.Custom;

        if (recognitionUsesCustomWordList)
            taskWordsEnumerator = GetCustomRecognitionWordList().GetEnumerator();
        else
            taskWordsEnumerator = WordListPicker.GetRecognitionWordList(recognitionWordOrder).GetEnumerator();

        if (taskWordsEnumerator != null && taskWordsEnumerator.MoveNext())
        {
            wordText.gameObject.SetActive(true);
            yesButton.gameObject.SetActive(true);
            noButton.gameObject.SetActive(true);
            wordText.text = lastWord = taskWordsEnumerator.Current;
            lastWordDisplayTime = Epoch.Time;
        }
        else
            finishTask = true;
    }

    /// <summary>
    /// Yields the words of the current recognition stage from a snapshot, or nothing if the current
    /// stage is another type.
    /// </summary>
    IEnumerable<string> GetCustomRecognitionWordList()
    {
        if (baseStageInfo is WordListRecognitionStageInfo recognitionStageInfo)
        {
            foreach (var wordElement in recognitionStageInfo.Words.ToList())
                yield return wordElement.Word;
        }
    }

    /// <summary>
    /// Gives the word's expected answer: for generated lists WordListPicker decides; for custom
    /// lists the first entry with exactly that text decides; a word that is not found counts as
    /// false.
    /// </summary>
    bool IsCorrectRecognitionWord(string word)
    {
        if (!recognitionUsesCustomWordList)
            return WordListPicker.IsFixedWord(word);

        if (baseStageInfo is WordListRecognitionStageInfo recognitionStageInfo)
        {
            foreach (var wordElement in recognitionStageInfo.Words)
            {
                if (wordElement.Word == word)
                    return wordElement.IsCorrect;
            }
        }
        return false;
    }

    /// <summary>
    /// After an answer the next word is hidden and the buttons are greyed out for 500 ms; once that
    /// time has passed the word and buttons come back and the display time is reset, so reaction
    /// time counts from when the word reappears.
    /// </summary>
    void UpdateRecognition(WordListRecognitionStageInfo recognitionStageInfo)
    {
        if (lastButtonPressTime > 0 && Epoch.Time - lastButtonPressTime > 500)
        {
            yesButton.interactable = true;
            noButton.interactable = true;
            yesButton.GetComponentInChildren<Text>().color = yesButtonTextColor;
            noButton.GetComponentInChildren<Text>().color = noButtonTextColor;
            wordText.gameObject.SetActive(true);
            lastWordDisplayTime = Epoch.Time;
            lastButtonPressTime = 0;
        }
    }

    void YesButtonPressed()
    {
        ContinueRecognition(true);
    }

    void NoButtonPressed()
    {
        ContinueRecognition(false);
    }

    /// <summary>
    /// Logs the answer and shows the next word after the lockout, or ends the stage after the last
    /// word. Correctness is whether the answer matches the word's status: yes to a target word or
    /// no to a non-target word is correct.
    /// </summary>
    void ContinueRecognition(bool isYes)
    {
        // which is correct, yes or no
        bool isCorrect = isYes == IsCorrectRecognitionWord(wordText.text);

        // log values
        recognitionStats.RecordAnswer(lastWord, lastWordDisplayTime, isCorrect, isYes);

        // if theres another word
        if (taskWordsEnumerator.MoveNext())
        {
            // update word and timestamp
            yesButton.interactable = false;
            // The next word is loaded now but kept hidden; UpdateRecognition shows it 500 ms after
            // lastButtonPressTime.
            noButton.interactable = false;
            yesButton.GetComponentInChildren<Text>().color = Color.gray;
            noButton.GetComponentInChildren<Text>().color = Color.gray;
            wordText.text = lastWord = taskWordsEnumerator.Current;
            wordText.gameObject.SetActive(false);
            lastButtonPressTime = Epoch.Time;
        }
        else
        {
            wordText.gameObject.SetActive(false);
            yesButton.gameObject.SetActive(false);
            noButton.gameObject.SetActive(false);
            finishTask = true;
        }
    }
    #endregion Recognition

    #region Verbal Questionnaire
    /// <summary>
    /// Runs as async void: when the story library needs loading it shows the loading text and
    /// awaits it, while Update goes on with nothing to do in that state. It then plays the stage's
    /// audio, or logs an error and finishes at once when there is no stream.
    /// </summary>
    async void StartPlayback(WordListPlayAudioStageInfo playAudioStageInfo)
    {
        playbackState = PlaybackState.Init;
        titleText.text = playAudioStageInfo.TitleText;
        SetCountdownInfo(playAudioStageInfo.CountdownType);

        if (ACTLibrary.NeedInitializeStory)
        {
            SetPlaybackState(PlaybackState.InitializingLibrary);
            await ACTLibrary.InitializeStoryAsync();
        }

        IBGCStream audioStream = playAudioStageInfo.AudioType.AudioStream;
        if (audioStream == null)
        {
            Debug.LogError("Failed to load audio stream for playback!");
            SetPlaybackState(PlaybackState.Done);
            // Calls FinishTask directly instead of setting finishTask, so the stage is logged and
            // advanced within this continuation.
            FinishTask();
        }
        else
        {
            clipPlayer.PlayStream(audioStream);
            SetPlaybackState(PlaybackState.PlayingClip);
        }
    }

    /// <summary>
    /// Enters a playback state and sets up its UI. Recording starts at the countdown, or at
    /// Recording when there is no countdown, and Done shows the completed text with a continue
    /// button and stops the recording.
    /// </summary>
    void SetPlaybackState(PlaybackState state)
    {
        playbackState = state;
        playbackStateTimestamp = Epoch.Time;
        HideAllUI();

        WordListPlayAudioStageInfo playAudioStageInfo = baseStageInfo as WordListPlayAudioStageInfo;

        switch (playbackState)
        {
            case PlaybackState.InitializingLibrary:
                recordStatusText.GetComponent<LocalizedText>().SetText(configurationOptions.InitializingStoryText);
                break;
            case PlaybackState.PlayingClip:
                recordStatusText.GetComponent<LocalizedText>().SetText(playAudioStageInfo.PlaybackText);
                break;
            case PlaybackState.RecordingCountdown:
                // As in recall, recording starts with the countdown and the Recording state keeps
                // that clip.
                if (StartRecording())
                    recordStatusText.GetComponent<LocalizedText>().SetText(countdownWords[0]);
                break;
            case PlaybackState.Recording:
                if (recordingClip != null || StartRecording())
                    recordStatusText.GetComponent<LocalizedText>().SetText(playAudioStageInfo.RecordingText);
                break;
            case PlaybackState.RecordingWithContinueButton:
                continueButton.gameObject.SetActive(true);

                continueButton.interactable = true;
                recordStatusText.GetComponent<LocalizedText>().SetText(playAudioStageInfo.RecordingText);
                break;
            case PlaybackState.Done:
                timesUpText.text = playAudioStageInfo.CompletedText;
                timesUpText.gameObject.SetActive(true);
                continueButton.gameObject.SetActive(true);

                continueButton.interactable = true;
                StopRecording();
                break;
        }
    }

    /// <summary>
    /// Drives playback: when the clip ends it goes to the countdown or to recording, advances the
    /// countdown texts, shows the continue button after MinimumRecordingTime and ends after
    /// MaximumRecordingTime counted from the start of recording, both in seconds.
    /// </summary>
    void UpdatePlayback(WordListPlayAudioStageInfo playAudioStageInfo)
    {
        UpdateRecording();

        var now = Epoch.Time;
        switch (playbackState)
        {
            case PlaybackState.PlayingClip:
                if (!clipPlayer.IsPlaying)
                {
                    // The countdown is used only when the stage has a Countdown and
                    // SetCountdownInfo returned at least one text, since the countdown code
                    // indexes countdownWords.
                    if (playAudioStageInfo.CountdownType is Countdown && countdownWords != null && countdownWords.Count > 0)
                        SetPlaybackState(PlaybackState.RecordingCountdown);
                    else
                        SetPlaybackState(PlaybackState.Recording);
                }
                break;
            case PlaybackState.RecordingCountdown:
                int countdownIndex = (int)((now - playbackStateTimestamp) / (countdownRate * 1000));
                if (countdownIndex < countdownWords.Count)
                    recordStatusText.GetComponent<LocalizedText>().SetText(countdownWords[countdownIndex]);
                else
                {
                    recordStatusText.GetComponent<LocalizedText>().SetText(countdownWords[countdownWords.Count - 1]);
                    SetPlaybackState(PlaybackState.Recording);
                }
                break;
            case PlaybackState.Recording:
                if (now - playbackStateTimestamp > playAudioStageInfo.MinimumRecordingTime * 1000)
                    SetPlaybackState(PlaybackState.RecordingWithContinueButton);
                break;
            case PlaybackState.RecordingWithContinueButton:
                if (now - startRecordingTimestamp > playAudioStageInfo.MaximumRecordingTime * 1000)
                    SetPlaybackState(PlaybackState.Done);
                break;
        }
    }
    #endregion Verbal Questionare

    #region Word Pair
    /// <summary>
    /// Prepares word-pair training: shows the playback text, builds the pair enumerator for the
    /// configured order and starts a new log; the first pair plays after TimeBetweenPairsMS.
    /// </summary>
    void StartTrainWordPair(WordListWordPairStageInfo trainWordPairStageInfo)
    {
        wordPairTrainingState = WordPairTrainingState.Init;
        titleText.text = trainWordPairStageInfo.TitleText;
        recordStatusText.GetComponent<LocalizedText>().SetText(trainWordPairStageInfo.PlaybackText);

        wordPairTrainingLastWordTime = Epoch.Time;
        wordPairTrainingEnum = ACTLibrary.GetTrainingWordPairs(ACTLibrary.GetWordPairOrderIndex(trainWordPairStageInfo.WordPairOrder)).GetEnumerator();

        wordPairTrainingLogArray = new JsonArray();
    }

    /// <summary>
    /// Alternates between playing one pair and waiting TimeBetweenPairsMS after it ends, and
    /// finishes when no pairs are left.
    /// </summary>
    void UpdateTrainWordPair(WordListWordPairStageInfo trainWordPairStageInfo)
    {
        if (wordPairTrainingState == WordPairTrainingState.Done || finishTask)
            return;
        double now = Epoch.Time;
        switch(wordPairTrainingState)
        {
            case WordPairTrainingState.Init:
            case WordPairTrainingState.WaitingBetweenWords:
                // play next set of pairs
                if ((now - wordPairTrainingLastWordTime) >= trainWordPairStageInfo.TimeBetweenPairsMS)
                {
                    if(!PlayNextWordPair(trainWordPairStageInfo))
                    {
                        wordPairTrainingState = WordPairTrainingState.Done;
                        finishTask = true;
                        return;
                    }
                }
                break;
            case WordPairTrainingState.PlayingWords:
                if(!clipPlayer.IsPlaying)
                {
                    // wait for second between pairs wait time
                    wordPairTrainingState = WordPairTrainingState.WaitingBetweenWords;
                    wordPairTrainingLastWordTime = Epoch.Time;
                }
                break;
        }
    }

    /// <summary>
    /// Plays the next pair as one stream of first word, silence and second word, and logs both
    /// words with their expected start times; returns false, with the enumerator cleared, when no
    /// pairs remain.
    /// </summary>
    bool PlayNextWordPair(WordListWordPairStageInfo trainWordPairStageInfo)
    {
        if (wordPairTrainingEnum == null || !wordPairTrainingEnum.MoveNext())
        {
            wordPairTrainingEnum = null;
            return false;
        }

        var nextWordPair = wordPairTrainingEnum.Current;
        var wordStream = nextWordPair.word1.stream;
        var expectedStream = nextWordPair.word2.stream;

        // play both words with silence between
        double word1Duration = wordStream.Duration();
        // Sets the time from the start of the first word to the start of the second: for example,
        // 2000 ms with a 0.8 s first word gives 1.2 s of silence. The gap never drops below 0.1 s,
        // even when the first word is longer.
        double betweenWordDuration = Math.Max(trainWordPairStageInfo.TimeBetweenWordsMS / 1000.0 - word1Duration, 0.1); //at least 100ms

        // For example, 1.2 s at 44100 Hz gives 52920 silent samples, using the first word's
        // channel count.
        int samplesBetweenWords = (int)(wordStream.SamplingRate * betweenWordDuration);
        var waitStream = new SilenceStream(wordStream.Channels, samplesBetweenWords);
        var concatStream = new StreamConcatenator(new[] { wordStream, waitStream, expectedStream });

        clipPlayer.PlayStream(concatStream, false);
        wordPairTrainingState = WordPairTrainingState.PlayingWords;

        wordPairTrainingLogArray.Add(new JsonObject
        {
            ["Word1"] = ExtractWordPairName(nextWordPair.word1.filename),
            ["Word1Timestamp"] = Epoch.Time,
            ["Word2"] = ExtractWordPairName(nextWordPair.word2.filename),
            ["Word2Timestamp"] = Epoch.Time + word1Duration * 1000 + betweenWordDuration * 1000
        });

        return true;
    }

    /// <summary>
    /// Returns the part after the first dash, so "12-apple" gives "apple"; a name without a dash is
    /// returned unchanged.
    /// </summary>
    static string ExtractWordPairName(string filename)
    {
        var dash = filename.IndexOf('-');
        if (dash < 0)
            return filename;
        else
            return filename.Substring(dash + 1);
    }

    /// <summary>
    /// Prepares word-pair recall with the cue enumerator for the configured order and empty
    /// recording and log lists, then plays the first cue.
    /// </summary>
    void StartRecallWordPair(WordListWordPairRecallStageInfo recallWordPairStageInfo)
    {
        wordPairRecallState = WordPairRecallState.Init;
        titleText.text = recallWordPairStageInfo.TitleText;
        recordStatusText.GetComponent<LocalizedText>().SetText(recallWordPairStageInfo.PlaybackText);

        wordPairRecallEnum = ACTLibrary.GetRecallWords(ACTLibrary.GetWordPairOrderIndex(recallWordPairStageInfo.WordPairOrder)).GetEnumerator();
        wordPairRecallRecordings = new List<RecordedClipInfo>(8);
        wordPairRecallLogArray = new JsonArray();

        SetRecallWordPairState(WordPairRecallState.PlayingWord);
    }

    /// <summary>
    /// Enters a recall state. When it leaves Recording it first logs the current recording with its
    /// expected answer, moves it into the recording list, clears recordedClip and stops the
    /// microphone. That is the only place these recordings are kept, so every exit from Recording
    /// must pass through here.
    /// </summary>
    void SetRecallWordPairState(WordPairRecallState state)
    {
        if (wordPairRecallState == WordPairRecallState.Recording)
        {
            //store info about recorded word
            var recording = recordedClip;
            wordPairRecallLogArray.Add(new JsonObject
            {
                ["Type"] = "Record",
                ["StartTime"] = recording.startTime,
                ["EndTime"] = recording.endTime,
                ["Name"] = recording.clipName,
                ["ExpectedWord"] = ExtractWordPairName(wordPairRecallEnum.Current.expected)
            });
            wordPairRecallRecordings.Add(recording);
            recordedClip = default(RecordedClipInfo);

            StopRecording();
        }

        wordPairRecallState = state;
        wordPairRecallStateTimestamp = Epoch.Time;
        HideAllUI();

        var recallWordPairStageInfo = baseStageInfo as WordListWordPairRecallStageInfo;
        switch (wordPairRecallState)
        {
            case WordPairRecallState.PlayingWord:
                // Recording starts before the cue plays, so each file covers the silence, the cue
                // and the answer; running out of cues or failing to record both end the stage.
                if (wordPairRecallEnum == null || !wordPairRecallEnum.MoveNext() || !StartRecording())
                {
                    wordPairRecallEnum = null;
                    // Returns from the recursive call with the state already Done, and the break
                    // skips the playback setup below.
                    SetRecallWordPairState(WordPairRecallState.Done);
                    break;
                }

                recordStatusText.GetComponent<LocalizedText>().SetText(recallWordPairStageInfo.PlaybackText);

                // play silence, then word
                var word = wordPairRecallEnum.Current.word;
                var stream = word.stream;
                double playbackSilenceDuration = recallWordPairStageInfo.PlaybackSilenceTime / 1000.0;
                int silenceSampleCount = (int)(stream.SamplingRate * playbackSilenceDuration);
                var waitStream = new SilenceStream(stream.Channels, silenceSampleCount);
                var concatStream = new StreamConcatenator(new[] { waitStream, stream });

                clipPlayer.PlayStream(concatStream, false);

                wordPairRecallLogArray.Add(new JsonObject
                {
                    ["Type"] = "Play",
                    ["StartTime"] = Epoch.Time,
                    ["EndTime"] = Epoch.Time + stream.Duration() * 1000.0,
                    ["Word"] = ExtractWordPairName(word.filename)
                });
                break;
            case WordPairRecallState.Recording:
                recordStatusText.GetComponent<LocalizedText>().SetText(recallWordPairStageInfo.RecordingText);
                break;
            case WordPairRecallState.ITI:
                recordStatusText.GetComponent<LocalizedText>().SetText("");
                break;
            case WordPairRecallState.Done:
                finishTask = true;
                break;
        }
    }

    /// <summary>
    /// Polls the word-pair recall states: it waits for the cue to finish, waits RecordTime before
    /// saving or showing the continue button, waits for the file to close, and waits
    /// PostContinueWaitTime before the next cue.
    /// </summary>
    void UpdateRecallWordPair(WordListWordPairRecallStageInfo recallWordPairStageInfo)
    {
        if (finishTask)
            return;
        UpdateRecording();
        double now = Epoch.Time;
        switch(wordPairRecallState)
        {
            case WordPairRecallState.Init:
            case WordPairRecallState.Done:
                break;
            case WordPairRecallState.PlayingWord:
                // wait for word to play, then advance
                if(!clipPlayer.IsPlaying)
                {
                    SetRecallWordPairState(WordPairRecallState.Recording);
                }
                break;
            case WordPairRecallState.Recording:
                // wait for record time to pass, then display next button if configured to do so
                // otherwise move on to saving immediately
                bool immediateBetweenPairsBehavior = recallWordPairStageInfo.BetweenPairsBehavior is BetweenPairsBehaviorImmediate;
                // RecordTime is compared with Epoch.Time differences directly, so it is in
                // Epoch.Time units.
                if ((now - wordPairRecallStateTimestamp) >= recallWordPairStageInfo.RecordTime)
                {
                    if(immediateBetweenPairsBehavior)
                        SetRecallWordPairState(WordPairRecallState.Saving);
                    else
                    {
                        continueButton.gameObject.SetActive(true);
                        continueButton.interactable = true;
                    }
                }
                break;
            case WordPairRecallState.Saving:
                // wait for saving to finish before moving to next behavior in between pairs
                CheckLastCompressTask();
                if(lastCompressTask == null)
                {
                    // With the continue-button behaviour, the state passes through ITI, where
                    // PostContinueWaitTime is waited out; any other behaviour goes straight to the
                    // next cue.
                    if(recallWordPairStageInfo.BetweenPairsBehavior is BetweenPairsBehaviorContinueButton)
                        SetRecallWordPairState(WordPairRecallState.ITI);
                    else
                        SetRecallWordPairState(WordPairRecallState.PlayingWord);
                }
                break;
            
            case WordPairRecallState.ITI:
                // wait for necessary time passes before moving to next word pair
                var btn = recallWordPairStageInfo.BetweenPairsBehavior as BetweenPairsBehaviorContinueButton;
                if(btn != null)
                {
                    if((now - wordPairRecallStateTimestamp) >= btn.PostContinueWaitTime)
                        SetRecallWordPairState(WordPairRecallState.PlayingWord);
                }
                else
                {
                    // shouldn't happen
                    SetRecallWordPairState(WordPairRecallState.PlayingWord);
                }
                break;
        }
    }
    #endregion Word Pair

    #region Boston Naming
    /// <summary>
    /// Loads the configured image set and reads the first image, so bostonNamingHasNext tells
    /// whether there is anything to show. It then shows it and starts recording, or ends the stage
    /// when there is no image or recording fails.
    /// </summary>
    void StartBostonNaming(WordListBostonImagesStageInfo bostonImagesStageInfo)
    {
        titleText.text = bostonImagesStageInfo.TitleText;

        // initial setup
        var boston_set_index = GetBostonSetIndex(bostonImagesStageInfo.ImageSet);
        bostonNamingEnumerator = ACTLibrary.GetBostonImages(boston_set_index, bostonImagesStageInfo.UseNewImages).GetEnumerator();
        bostonNamingHasNext = bostonNamingEnumerator != null && bostonNamingEnumerator.MoveNext();
        // Capacity only; the list grows if the set has more images.
        bostonNamingRecordings = new List<RecordedClipInfo>(23);
        bostonNamingLogArray = new JsonArray();

        if (!SetNextBostonNamingImage(bostonImagesStageInfo))
            finishTask = true;
    }

    /// <summary>
    /// While recording, it shows the continue button after MinRecordTime, stops the trial at
    /// MaxRecordTime when the trial ends by timeout, and stops recording once the scheduled stop
    /// time arrives. Once recording has stopped and the file is closed, it shows the next image or
    /// ends the stage.
    /// </summary>
    void UpdateBostonNaming(WordListBostonImagesStageInfo bostonImagesStageInfo)
    {
        if (finishTask)
            return;
        UpdateRecording();

        if (recordingClip != null)
        {
            if (bostonNamingStopRecordingTime != 0.0)
            {
                // wait for proper time to stop recording.
                if (Epoch.Time >= bostonNamingStopRecordingTime)
                    StopCurrentBostonNamingRecording();
            }
            else
            {
                // start next button appearing after minrecord time
                var now = Epoch.Time;
                var elapsed = now - startRecordingTimestamp;
                if (elapsed >= bostonImagesStageInfo.MinRecordTime)
                {
                    // Checking activeSelf sets the label and shows the button only once per image
                    // instead of every frame.
                    if (!continueButton.gameObject.activeSelf)
                    {
                        if (bostonNamingHasNext)
                            continueButton.GetComponent<LocalizedButton>().SetText(bostonImagesStageInfo.NextButtonText);
                        else
                            continueButton.GetComponent<LocalizedButton>().SetText(configurationOptions.ContinueButtonText);

                        continueButton.gameObject.SetActive(true);

                        continueButton.interactable = true;
                    }
                }
                // end trial when time reaches max if ending by timeout
                var endTrialTimeout = bostonImagesStageInfo.EndTrialType as EndTrialTypeTimeout;
                if (endTrialTimeout != null && elapsed >= endTrialTimeout.MaxRecordTime)
                    StopCurrentBostonNamingImage();
            }
        }
        // Checked again after the block above because StopCurrentBostonNamingRecording may have
        // just cleared recordingClip in this frame.
        if (recordingClip == null)
        {
            CheckLastCompressTask();
            if (lastCompressTask == null && !SetNextBostonNamingImage(bostonImagesStageInfo))
                finishTask = true;
        }
    }

    /// <summary>
    /// Shows the current image, shrinks it from the top when a caption would not fit below it,
    /// starts recording and then moves the enumerator one ahead to refresh bostonNamingHasNext.
    /// </summary>
    bool SetNextBostonNamingImage(WordListBostonImagesStageInfo bostonImagesStageInfo)
    {
        if (!bostonNamingHasNext)
            return false;

        stimulusImage.texture = bostonNamingEnumerator.Current;
        stimulusImage.gameObject.SetActive(true);

        // size image inside available area, maximum size allowed
        var rt = stimulusImage.GetComponent<RectTransform>();
        // Resets the top-right offset so that each image starts at the full available size before
        // any caption adjustment.
        rt.offsetMax = Vector2.zero;

        // move image up if necessary to fit caption underneath
        if (!string.IsNullOrWhiteSpace(bostonImagesStageInfo.ImageCaption))
        {
            timesUpText.text = bostonImagesStageInfo.ImageCaption;
            timesUpText.gameObject.SetActive(true);

            var imageBounds = RectTransformUtility.CalculateRelativeRectTransformBounds(paperBackground, rt);
            float imageHeight = imageBounds.size.y;
            var captionRT = timesUpText.GetComponent<RectTransform>();
            var captionBounds = RectTransformUtility.CalculateRelativeRectTransformBounds(paperBackground, captionRT);
            float captionHeight = captionBounds.size.y;

            float remainingHeight = paperBackground.rect.height - imageHeight;
            // For example, with a 1000-unit background, a 900-unit image and a 150-unit caption,
            // 100 units remain, so the top edge moves down by 50 to make room.
            if (remainingHeight < captionHeight)
                rt.offsetMax = new Vector2(0, remainingHeight - captionHeight);
        }
        else
            timesUpText.gameObject.SetActive(false);

        bool startedRecording = StartRecording();
        bostonNamingHasNext = bostonNamingEnumerator.MoveNext();
        return startedRecording;
    }

    /// <summary>
    /// Ends the visible part of a trial: it hides the UI and schedules the recording to stop after
    /// IntertrialInterval, so the recording continues through that interval.
    /// </summary>
    void StopCurrentBostonNamingImage()
    {
        if (recordingClip != null)
        {
            this.bostonNamingStopRecordingTime = Epoch.Time + ((WordListBostonImagesStageInfo)baseStageInfo).IntertrialInterval;
            HideAllUI();
        }
    }

    /// <summary>
    /// Logs the finished recording with the image name and moves it into the list before stopping
    /// the microphone; clearing the stop time lets the next image schedule its own.
    /// </summary>
    void StopCurrentBostonNamingRecording()
    {
        if(recordingClip != null)
        {
            // store the recording data
            var recording = recordedClip;
            bostonNamingLogArray.Add(new JsonObject
            {
                ["StartTime"] = recording.startTime,
                ["EndTime"] = recording.endTime,
                ["Image"] = ExtractWordPairName(stimulusImage.texture.name),
                ["RecordingName"] = recording.clipName
            });
            bostonNamingRecordings.Add(recording);
            recordedClip = default(RecordedClipInfo);

            StopRecording();

            bostonNamingStopRecordingTime = 0.0;
        }
    }
    #endregion Boston Naming
    
    #region Multiple Choice
    /// <summary>
    /// Re-enables every answer button, hides their correct and incorrect markers and hides continue
    /// until an answer is chosen.
    /// </summary>
    void ResetAnswerButtons()
    {
        foreach (var btn in answerButtons)
        {
            btn.interactable = true;
            var textTransform = btn.transform.Find("Incorrect");
            if (textTransform != null)
                textTransform.gameObject.SetActive(false);

            textTransform = btn.transform.Find("Correct");
            if (textTransform != null)
                textTransform.gameObject.SetActive(false);
        }
        continueButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Compares the chosen button's label with the correct answer. In practice mode a wrong choice
    /// is logged, marked with the correct button shown, disabled, and continue stays hidden until
    /// another choice is made. Otherwise continue is enabled and the answer is logged only when
    /// continue is pressed, so the last selection counts.
    /// </summary>
    void AnswerButtonPressed(Button selectedButton)
    {
        var mcinfo = baseStageInfo as WordListMultipleChoiceStageInfo;
        var practice = mcinfo != null && mcinfo.Practice;
        multipleChoiceSelectedAnswer = selectedButton.GetComponentInChildren<Text>().text;
        var isCorrect = multipleChoiceSelectedAnswer == multipleChoiceCorrectAnswer;

        if (practice && !isCorrect)
        {
            continueButton.interactable = false;
            continueButton.gameObject.SetActive(false);

            foreach (var btn in answerButtons)
            {
                var text = btn.GetComponentInChildren<Text>();
                var incorrectTransform = btn.transform.Find("Incorrect");
                if (incorrectTransform != null)
                    incorrectTransform.gameObject.SetActive(btn == selectedButton);
                var correctTransform = btn.transform.Find("Correct");
                if (correctTransform != null)
                    correctTransform.gameObject.SetActive(text.text == multipleChoiceCorrectAnswer);
                btn.interactable = btn != selectedButton;
            }
            multipleChoiceAnswers.Add(new MultipleChoiceAnswer(Epoch.Time - multipleChoicePresentAnswerTime, multipleChoiceQuestion, multipleChoiceSelectedAnswer, multipleChoiceCorrectAnswer == multipleChoiceSelectedAnswer));
        }
        else
        {
            foreach (var btn in answerButtons)
            {
                btn.interactable = btn != selectedButton;
                var textTransform = btn.transform.Find("Incorrect");
                if (textTransform != null)
                    textTransform.gameObject.SetActive(false);
                textTransform = btn.transform.Find("Correct");
                if (textTransform != null)
                    textTransform.gameObject.SetActive(false);
            }
            continueButton.interactable = true;
            continueButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Resets the multiple-choice state and starts downloading the trial JSON; the callback stores
    /// its "words" array, and a download error ends the stage.
    /// </summary>
    void StartMultipleChoice(WordListMultipleChoiceStageInfo multipleChoiceStageInfo)
    {
        titleText.text = multipleChoiceStageInfo.TitleText;
        if (!string.IsNullOrWhiteSpace(multipleChoiceStageInfo.InstructionsText))
        {
            multipleChoiceInstructionsText.text = multipleChoiceStageInfo.InstructionsText;
            multipleChoiceInstructionsText.gameObject.SetActive(true);
        }
        multipleChoiceData = null;
        multipleChoiceStarted = false;
        multipleChoiceIndex = 0;
        multipleChoiceAnswers.Clear();

        downloadCache.GetURL(multipleChoiceStageInfo.WordsJsonURL, data =>
        {
            var jsonData = Encoding.UTF8.GetString(data);
            // Expects an object with a "words" array whose entries hold "prompt", "correct" and a
            // "choices" array of strings.
            var parsedData = (JsonObject)JsonReader.Parse(jsonData);
            multipleChoiceData = (JsonArray)parsedData["words"];
        }, 
        s =>
        {
            Debug.LogError(s);
            finishTask = true;
        });
    }

    /// <summary>
    /// Waits until the download callback has filled multipleChoiceData, then shows the first trial
    /// exactly once; later trials are started by MultipleChoiceNextAnswer.
    /// </summary>
    void UpdateMultipleChoice(WordListMultipleChoiceStageInfo multipleChoiceStageInfo)
    {
        if (finishTask)
            return;
        if (multipleChoiceData == null)
            return;
        if(!multipleChoiceStarted)
        {
            MultipleChoiceApplyAnswers((JsonObject)multipleChoiceData[0]);
            multipleChoiceIndex = 0;
            multipleChoiceStarted = true;
        }
    }

    /// <summary>
    /// Shows the prompt in bold, records the correct label, starts the answer timer and fills one
    /// button per choice, restoring the label colour. The buttons are then reset so none keeps a
    /// state from the previous trial.
    /// </summary>
    void MultipleChoiceApplyAnswers(JsonObject trial)
    {
        multipleChoiceQuestion = trial["prompt"].AsString;
        multipleChoicePromptText.text = $"<b>{multipleChoiceQuestion}</b>";
        multipleChoicePromptText.gameObject.SetActive(true);
        multipleChoiceCorrectAnswer = (string)trial["correct"];
        multipleChoiceSelectedAnswer = string.Empty;
        multipleChoicePresentAnswerTime = Epoch.Time;

        var choices = (JsonArray)trial["choices"];
        var count = choices.Count;
        for(int i=0; i<count; i++)
        {
            var btn = answerButtons[i];
            var txt = btn.GetComponentInChildren<Text>();
            txt.color = answerButtonColor;
            txt.text = (string)choices[i];
            btn.gameObject.SetActive(true);
        }
        ResetAnswerButtons();
    }

    /// <summary>
    /// Logs the selected answer with the time since the trial appeared, then shows the next trial
    /// or ends the stage after the last one.
    /// </summary>
    void MultipleChoiceNextAnswer()
    {
        multipleChoiceAnswers.Add(new MultipleChoiceAnswer(Epoch.Time - multipleChoicePresentAnswerTime, multipleChoiceQuestion, multipleChoiceSelectedAnswer, multipleChoiceCorrectAnswer == multipleChoiceSelectedAnswer));

        multipleChoiceIndex++;
        if(multipleChoiceIndex < multipleChoiceData.Count)
        {
            MultipleChoiceApplyAnswers((JsonObject)multipleChoiceData[multipleChoiceIndex]);
        }
        else
        {
            finishTask = true;
        }
    }
    #endregion Multiple Choice

    /// <summary>
    /// Loads the configuration for this stage and applies the continue and yes/no labels; the
    /// show-words stage and picture naming may later replace the continue label.
    /// </summary>
    void ApplyConfiguration()
    {
        configurationOptions = BatteryManager.GetConfiguration<ConfigurationOptions>();
        continueButton.GetComponent<LocalizedButton>().SetText(configurationOptions.ContinueButtonText);
        yesButton.GetComponentInChildren<Text>().text = configurationOptions.YesButtonText;
        noButton.GetComponentInChildren<Text>().text = configurationOptions.NoButtonText;
    }

    #region FocusAndPause
    /// <summary>
    /// Requests the idle run speed while this panel has focus and keeps the token for FocusLost; it
    /// also re-enables continue, which FinishTask had disabled.
    /// </summary>
    public override void FocusAcquired()
    {
        base.FocusAcquired();
        framerateChangeRequestToken = FramerateManager.instance.RequestRunSpeed(FramerateManager.ApplicationRunSpeed.Idle);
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
    #endregion FocusAndPause

    #region States
    /// <summary>
    /// States of the audio prompt stage, in the order SetPlaybackState normally moves through them.
    /// </summary>
    enum PlaybackState
    {
        Init,
        InitializingLibrary,
        PlayingClip,
        RecordingCountdown,
        Recording,
        RecordingWithContinueButton,
        Done
    }

    /// <summary>
    /// Recall states; Saving lasts until the compression chain is idle, and Done then ends the
    /// stage.
    /// </summary>
    enum RecallState
    {
        Init,
        RecordingCountdown,
        Recording,
        RecordingWithContinueButton,
        TimesUp,
        Saving,
        Done
    }

    /// <summary>
    /// Show-words states; ShowingNextButton is skipped when AutoProgress is on.
    /// </summary>
    enum ShowWordsState
    {
        Init,
        ShowingWord,
        ShowingNextButton,
        Blank,
        Done
    }

    /// <summary>
    /// Word-pair recall states; ITI is used only with the continue-button behaviour between pairs.
    /// </summary>
    enum WordPairRecallState
    {
        Init,
        PlayingWord,
        Recording,
        Saving,
        ITI,
        Done
    }

    /// <summary>
    /// Word-pair training states; Init and WaitingBetweenWords behave the same in
    /// UpdateTrainWordPair.
    /// </summary>
    enum WordPairTrainingState
    {
        Init,
        PlayingWords,
        WaitingBetweenWords,
        Done
    }
    #endregion States
}
