using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RALNOFEN.Audio;
using RALNOFEN.MonoUtility;
using RALNOFEN.MonoUtility.Interpolation;
using RALNOFEN.Scripting;
using UnityEngine.SceneManagement;
using RALNOFEN.UI.Panels;
using Stimuli;
using RALNOFEN.UI.Dialogs;
using Cognitive.CorsiBlocks;
using ACT.Drawing;
using ACT.TrailMaking;
using ACT.WordList;
using ACT.Question;
using SR.Databased;
using Cognitive.MatrixReasoning;
using Cognitive.DogsAndMonkeys;
using Lameback;
using Cognitive;
using LANRATIX.ACE.Modularization;
using Stimuli.PL;
using PL;
using PL.Periphery;
using PL.TL;
using PL.LandoltC;
using Vision;
using Stimuli.Pod;
using Pod;
using LANRATIX.ACE.Games.TaskSwitch2;
using LANRATIX.ACE.Games.SAAT;
using LANRATIX.ACE.Games.TNT;
using KnowledgeBuilder;

public class MenuManager : MonoBehaviour
{
	public enum WindowState
	{
		Title,
		Battery,
		Assessments,
		QAAQTask,
		QCCQTask,
		SRTask,
		DSITask,
		DigitSequenceTask,
		DialTask,
		YesNoTask,
		OpenInvervalTask,
		REABXTask,
		Settings,
		Manage,
		ViewReports,
		Break,
		Input,
		Survey,
		Instructions,
		SoundLevelWarning,
		Report,
		Visualization,
		MatrixReasoning,
		DogsAndMonkeys,
		CorsiBlocks,
		DrawingTask,
		TrailMakingTask,
		WordListTask,
		QuestionTask,
		PodInitialization,
		CustomSelectionTask,
		PipesTask,
		Avdat,
		ReadingSpeed,
		SpaceRace,
		SpaceRaceTutorial,
		CancellationTask,
		LetterNumberTask,
		NBackTask,
		FlankerTask,
		RuleSwitchTask,
		PL_Assessments,
		PL_ABTask,
		PL_YesNoTask,
		PL_PeripheryTask,
		PL_TLTask,
		PL_LandoltCTask,
		PL_Luminance,
		Pod_ViewCalibration,
		PasatPlusTask,
		EFMatHubTask,
		EFMatCancellationTask,
		EFMatCountermandingTask,
		EFMatFlankerTask,
		EFMatRuleSwitchTask,
		EFMatMagnitudeTask,
		EFMatStroopTask,
		EFMatCorsiTask,
		EFMatCorsiDistractorTask,
		EFMatNumberLineTask,
		EFMatPasatTask,
		GaborContourTask,
		GaborContourTutorial,
		ER40Task,
		Pod_YesNoTask,
		Pod_OpenIntervalTask,
		Pod_CustomSelectionTask,
		Pod_AmbientNoiseMonitoring,
		ControlledEditor,
		SunAndMoonTask,
		UFOTask,
		TriangleTraceTask,
		KnowledgeBuildersTask,

		/// <summary>
		/// MAX is not a window. It is the value of currentWindowState before any window is shown,
		/// and both GetScene and PreAwakeSceneInitialization throw for it.
		/// </summary>
		MAX,
	}

	private struct WindowStackEntry
	{
		public readonly Scene scene;
		public readonly WindowState windowState;

		/// <summary>
		/// Keeps the loaded scene together with its state, so a pop restores the same scene
		/// instance and whatever UI state it held.
		/// </summary>
		public WindowStackEntry( Scene scene, WindowState windowState )
		{
			this.scene = scene;
			this.windowState = windowState;
		}
	}

	/// <summary>
	/// A deferred SetWindowState call, replayed in arrival order once the running transition
	/// finishes.
	/// </summary>
	private struct SetWindowParams
	{
		public WindowState windowState;
		public ShowPanelMode mode;
		public Nullable<Scene> scene;
		public Action<Scene> initializationCallback;
	}

	[Header( "Engine References" )]
	[SerializeField] private DownloadCache downloadCache;

	[Header( "Modals" )]
	[SerializeField] private ModalDialog modalDialog;
	[SerializeField] private ModalListDialog modalListDialog;
	[SerializeField] private RALNOFEN.MonoUtility.StatusPanel statusPanel;

	/// <summary>
	/// Both the copy panel and the new panel slide along this one axis.
	/// </summary>
	[SerializeField] private Axis panelAxis;
	[SerializeField] private CopyPanel copyPanel;

	/// <summary>
	/// The same duration is given to the copy panel and the new panel, so both slides start and
	/// finish together.
	/// </summary>
	[SerializeField] private float flipTime = 0.3f;

	/// <summary>
	/// MAX marks that no window has been shown yet. SetWindow uses it to skip the reveal slide for
	/// the first window.
	/// </summary>
	private WindowState currentWindowState = WindowState.MAX;
	private Nullable<Scene> currentScene;
	private readonly Stack<WindowStackEntry> windowStack = new Stack<WindowStackEntry>();
	private readonly string ACETaskComponents = "StandaloneRequiredComponents";

	private bool subvertNextWindowPush = false;
	/// <summary>
	/// -1 means no run-speed request has been made. Only one token is held at a time:
	/// StartCopyPanel overwrites it, and the end of each copy-panel slide releases it.
	/// </summary>
	private int framerateChangeRequestToken = -1;

	private CoroutineStatus activeSetWindowCoroutine;
	private readonly Queue<SetWindowParams> pendingSetWindowQueue = new Queue<SetWindowParams>();

	/// <summary>
	/// The dialogs are initialized before the first window is requested. The Settings window opens
	/// first and is not put on the window stack.
	/// </summary>
	private void Awake()
	{
		modalDialog.Initialize();
		modalListDialog.Initialize();
		SetWindowState( WindowState.Settings ) ;
	}

	private void Start()
	{
		// The flag is cleared before the dialog opens so the notice appears only once.
		// CheckVersion runs only after the dialog is closed.
		if ( Calibration.RecalibrationNeeded )
		{
			Calibration.RecalibrationNeeded = false;

			ModalDialog.ShowSimpleModal( ModalDialog.Mode.OK, 
										 "Recalibration",
										 "The calibration procedures and data have changed. It is recommended you recalibrate.",
										 _ => CheckVersion() );
		}
		else
		{
			CheckVersion();
		}
	}

	private void CheckVersion()
	{
		statusPanel.gameObject.SetActive( false );
	}

	/// <summary>
	/// Sets the active window state and tears down any pre-existing
	/// </summary>
	/// <param name="windowState">New window state to activate</param>
	public void SetWindowState( WindowState windowState, ShowPanelMode mode = ShowPanelMode.NORMAL,
								Nullable<Scene> scene = null,
								Action<Scene> initializationCallback = null )
	{
		// Only one transition runs at a time. A request made while one is in progress is stored
		// and later replayed by the running coroutine, so two SetWindow coroutines never load or
		// unload scenes at the same moment.
		if ( activeSetWindowCoroutine != null && !activeSetWindowCoroutine.IsComplete )
		{
			pendingSetWindowQueue.Enqueue( new SetWindowParams()
			{
				windowState = windowState,
				mode = mode,
				scene = scene,
				initializationCallback = initializationCallback,
			} );

			return;
		}

		activeSetWindowCoroutine = new CoroutineStatus( SetWindow( windowState,
																  mode,
																  scene,
																  initializationCallback ) );

		// SetWindow runs synchronously up to its first yield. If a scene is supplied, nothing is
		// unloaded and the queue is empty, the whole transition finishes before this call returns.
		StartCoroutine( activeSetWindowCoroutine.RunCoroutine() );
	}

	/// <summary>
	/// Pushes current window state to the stack and change the currently active window state
	/// </summary>
	/// <param name="windowState">New window state to activate</param>
	public void PushWindowState( WindowState windowState, Action<Scene> initializationCallback = null )
	{
		// The current window must be recorded before the transition starts. StartCoroutine runs
		// SetWindow synchronously up to its first yield, and the stack check that keeps the
		// outgoing scene loaded happens in that part. Swapping these two calls would unload the
		// scene the new stack entry refers to.
		PushCurrentWindowState();

		SetWindowState( windowState, ShowPanelMode.PUSH_EFFECT, null, initializationCallback );
	}

	/// <summary>
	/// Subverting the next window push, issued during instructions
	/// </summary>
	public void SubvertNextWindowPush()
	{
		subvertNextWindowPush = true;
	}

	/// <summary>
	/// Pushes the currently active window state onto the window state stack
	/// </summary>
	public void PushCurrentWindowState()
	{
		// A subversion applies to the next push only. That push records nothing, so the scene
		// being left is unloaded unless the stack top already holds its state.
		if ( subvertNextWindowPush )
		{
			subvertNextWindowPush = false;
			return;
		}
		
		// Nothing is recorded before the first window exists, or while a running transition has
		// cleared currentScene.
		if(currentScene != null)
			windowStack.Push( new WindowStackEntry( currentScene.Value, currentWindowState ) );
	}

	/// <summary>
	/// Pops last window state on the window stack and sets it as the active one
	/// NOTE: Essentially follows a back contract
	/// </summary>
	public void PopWindowState()
	{
		// Popping an empty stack does nothing; there is no fallback window.
		if ( windowStack.Count == 0 )
			return;

		WindowStackEntry windowStackEntry = windowStack.Pop();

		// The stored scene is passed in so SetWindow reuses it instead of loading a new copy.
		// POP_EFFECT slides in the reverse direction of a push.
		SetWindowState( windowStackEntry.windowState,
						ShowPanelMode.POP_EFFECT,
						windowStackEntry.scene );
	}

	/// <summary>
	/// Clears current window stack
	/// </summary>
	public void ClearWindowStack()
	{
		windowStack.Clear();
	}

	/// <summary>
	/// Pushes a request to the editor to open category by the string name
	/// </summary>
	/// <param name="batteryName">Battery categoery</param>
	public void PushBatteryToEditor( string batteryName )
	{
		// The callback fills the battery after the editor's Initialize in
		// PreAwakeSceneInitialization has run. The current window is pushed, so a later pop
		// returns to it.
		PushWindowState( WindowState.Battery,
						 scene => scene.GetMonoBehaviour<BatteryCustomizationUI>().FillSelectedBattery( batteryName ) );
	}

	/// <summary>
	/// Coroutine to load and switch windows
	/// </summary>
	/// <param name="windowState">Window state to transition to</param>
	/// <param name="mode">Mode for how we are handling the transition</param>
	/// <param name="scene">
	/// The scene to transition to (can be null, which means scene is loaded). The user of the API
	/// is resposible for not losing track of a transitioned window.
	/// </param>
	/// <param name="initializationCallback">Callback alerting user interface has been loaded and is being displayed</param>
	/// <returns></returns>
	private IEnumerator SetWindow( WindowState windowState,
								   ShowPanelMode mode,
								   Nullable<Scene> scene,
								   Action<Scene> initializationCallback )
	{
		// currentWindowState holds MAX only before the first transition. So only the very first
		// window, Settings from Awake, appears without the reveal slide.
		bool isTitleTransition = currentWindowState == WindowState.MAX;

		// A snapshot is only taken when a window is showing and the change is animated. It covers
		// the swap while the old scene is hidden and the new one loads.
		bool transitionFromCurrentWindow = currentScene.HasValue && mode != ShowPanelMode.NORMAL_DONT_ANIMATE;
		if ( transitionFromCurrentWindow )
		{
			//save off our current rect position (disable anim too?)
			StartCopyPanel();
		}

		Nullable<Scene> sceneToUnload = null;
		bool willClearScene = false;

		//inactive most recent window
		if ( currentScene.HasValue )
		{
			// The old scene is unloaded unless the top of the window stack holds the same window
			// state as the one being left. PushCurrentWindowState puts exactly that entry on the
			// stack just before a push. So a pushed-over scene stays loaded but inactive, and
			// PopWindowState can later hand it back without reloading. A plain SetWindowState with
			// no matching stack entry discards the old scene.
			if ( windowStack.Count == 0 ||
				 windowStack.Peek().windowState != currentWindowState )
				willClearScene = true;

			sceneToUnload = currentScene;
			// The outgoing scene is deactivated at once, before any load starts. currentScene is
			// cleared so it reads empty while the new scene is loading.
			currentScene.Value.SetActive( false );
			currentScene = null;
		}

		currentWindowState = windowState;

		if ( scene.HasValue )
			currentScene = scene;
		else
		{
			string sceneName = GetScene( windowState );

			//load window - match state with its scene name
			Scene? loadedScene = null;
			// Subscribe before starting the load so the event for this scene cannot be missed. The
			// handler ignores scenes with other names and removes itself once it sees the
			// requested one. loadedScene is only ever set through it.
			SceneManager.sceneLoaded += LoadCallback;

			yield return SceneManager.LoadSceneAsync( sceneName, LoadSceneMode.Additive );

			// Reached once the async load has completed. If no sceneLoaded event carried the
			// requested name, the name is treated as wrong.
			if ( !loadedScene.HasValue )
				throw new ArgumentException( "Cannot find scene named " + sceneName );

			currentScene = loadedScene;

			void LoadCallback( Scene loadScene,
							   LoadSceneMode loadMode )
			{
				if ( loadScene.name != sceneName )
					return;

				loadedScene = loadScene;
				SceneManager.sceneLoaded -= LoadCallback;
			}
		}

		// NORMAL_DONT_ANIMATE keeps the default of true, but neither slide below runs in that
		// mode, so the value is not used then. When true, the new panel enters from LEFT_DOWN
		// while the old copy leaves toward RIGHT_UP; pops reverse both directions.
		bool newInferior = true;
		switch ( mode )
		{
			case ShowPanelMode.NORMAL:
			case ShowPanelMode.PUSH_EFFECT:
			case ShowPanelMode.INITIAL_STATE:
				newInferior = true;
				break;

			case ShowPanelMode.POP_EFFECT:
			case ShowPanelMode.REVERSE_POP_EFFECT:
				newInferior = false;
				break;

			case ShowPanelMode.NORMAL_DONT_ANIMATE:
				break;

			default:
				newInferior = true;
				Debug.LogError( "Unrecognized ShowPanelMode: " + mode );
				break;
		}

		//opposite direction for the panel copy - reveal new panel
		if ( transitionFromCurrentWindow )
		{
			// The copy panel leaves in the direction opposite to the one the new panel enters
			// from, so the two appear to move as one. When it finishes, the realtime run-speed
			// request taken in StartCopyPanel is released and the copy loses focus.
			copyPanel.LerpHandler.Activate( flipTime,
											new ModePanelTranslator( Direction.HIDE,
																	 panelAxis,
																	 newInferior ? Orientation.RIGHT_UP : Orientation.LEFT_DOWN,
																	 10.0f ),
											null,
											panel =>
											{
												FramerateManager.instance.ReleaseRunSpeed( framerateChangeRequestToken );
												panel.FocusLost();
											});
		}

		currentScene.Value.SetActive( true );

		PreAwakeSceneInitialization( windowState, currentScene.Value );

		// The old panel loses focus only after the new scene is active and initialized, and before
		// its scene may be unloaded below.
		if ( sceneToUnload != null )
			sceneToUnload.Value.GetMonoBehaviour<ModePanel>().FocusLost();

		ModePanel newPanel = currentScene.Value.GetMonoBehaviour<ModePanel>();
		newPanel.FocusAcquired();

		// The unload is awaited before the reveal slide starts. The new panel's animation and the
		// callback therefore run only after the old scene is gone.
		if ( willClearScene )
		{
			//unload scene - appears this handles calling cleanup methods in scripts
			yield return SceneManager.UnloadSceneAsync( sceneToUnload.Value );
		}

		ILerpAction<ModePanel> translatorEffect = null;
		if ( mode != ShowPanelMode.NORMAL_DONT_ANIMATE &&
			 !isTitleTransition )
		{
			translatorEffect = new ModePanelTranslator( Direction.REVEAL,
														panelAxis,
														newInferior ? Orientation.LEFT_DOWN : Orientation.RIGHT_UP,
														10.0f );

			newPanel.LerpHandler.Activate( flipTime,
										   translatorEffect,
										   null,
										   null,
										   null );

			translatorEffect.CallAction( 0.0f ); //must be done, so we're not initially black
		}
		else
		{
			// This branch covers the first window and NORMAL_DONT_ANIMATE. No slide runs, so the
			// panel is put in place at once.
			newPanel.RectTransform.localPosition = Vector2.zero;
		}

		//new stuff to fill in the title can be done
		try
		{
			// A failing callback is logged rather than rethrown. The transition still completes
			// and queued requests still run, even though the window is left showing without its
			// setup.
			initializationCallback?.Invoke( currentScene.Value );
		}
		catch ( Exception e )
		{
			Debug.LogException( e );
		}

		//check for more window initializations to do
		if ( pendingSetWindowQueue.Count > 0 )
		{
			// Queued requests are drained here, one per nested call, in the order they arrived.
			// Each nested SetWindow checks the queue again at its end. The outer coroutine only
			// completes after the nested ones, so activeSetWindowCoroutine stays incomplete and
			// any request arriving meanwhile is also queued rather than started alongside.
			SetWindowParams queuedWindowParams = pendingSetWindowQueue.Dequeue();

			yield return SetWindow( queuedWindowParams.windowState,
									queuedWindowParams.mode,
									queuedWindowParams.scene,
									queuedWindowParams.initializationCallback );
		}
	}

	/// <summary>
	/// Initializes the instructions window
	/// </summary>
	/// <param name="instructionsStageInfo">Description of the stage of the experiment</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateInstructions( InstructionsStageInfo instructionsStageInfo, GlobalRuntimeContext scriptContext )
	{
		// Like the other Initiate methods, this uses the push slide but does not record the
		// current window on the stack. The previous scene is unloaded unless the stack top holds
		// its state. The engine is set up in the callback, after the scene is active and focused.
		SetWindowState( WindowState.Instructions, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<InstructionsPanelUI>().ShowInstructions( instructionsStageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the Sound level warning window
	/// </summary>
	public void InitiateSoundLevelWarning()
	{
		SetWindowState( WindowState.SoundLevelWarning, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<SoundLevelDialog>().Show() );
	}

	/// <summary>
	/// Initializes the space race tutorial window
	/// </summary>
	/// <param name="tutorialStageInfo">Description of the stage of the experiment</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateSpaceRaceTutorial( SpaceRaceTutorialStageInfo tutorialStageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.SpaceRaceTutorial, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<SpaceRaceEngineTutorial>().StartSpaceRaceInstructions( tutorialStageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the survey window
	/// </summary>
	/// <param name="surveyStageInfo">Description of the stage of the experiment</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateSurvey( SurveyStageInfo surveyStageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.Survey, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<SurveyPanelUI>().StartSurvey( surveyStageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the visualization selection window
	/// </summary>
	/// <param name="assessmentInfo">Assessment to initiate for visualization</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateVisualization( AssessmentInfo assessmentInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.Visualization, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<VisualizationPanelUI>().ShowVisualization( assessmentInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the matrix reasoning task UI
	/// NOTE: Initiates a stage
	/// </summary>
	/// <param name="matrixReasoningStageInfo">Info and parameters for the trial</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateMatrixReasoning( MatrixReasoningStageInfo matrixReasoningStageInfo,
										GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.MatrixReasoning, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<MatrixReasoningEngine>().PrepareMRAssessment( matrixReasoningStageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the DogsAndMonkeysEngine task UI
	/// NOTE: Initiates a stage
	/// </summary>
	/// <param name="dogsAndMonkeysStageInfo">Info and parameters for the trial</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateDogsAndMonkeys( DogsAndMonkeysStageInfo dogsAndMonkeysStageInfo,
											 GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.DogsAndMonkeys, ShowPanelMode.PUSH_EFFECT, null,
			_ => _.GetMonoBehaviour<DogsAndMonkeysEngine>().PrepareAssessment( dogsAndMonkeysStageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the Corsi Blocks task UI
	/// NOTE: Initiates a stage
	/// </summary>
	/// <param name="corsiBlocksStageInfo">Info and parameters for the trial</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateCorsiBlocks( CorsiBlocksStageInfo corsiBlocksStageInfo,
										 GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.CorsiBlocks, ShowPanelMode.PUSH_EFFECT, null,
			_ => _.GetMonoBehaviour<NeoCorsiBlocksEngine>().PrepareAssessment( corsiBlocksStageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the DrawingTask
	/// </summary>
	/// <param name="stageInfo">The drawing task configuration/stage info</param>
	/// <param name="scriptContext">The context modifying the task presentation</param>
	public void InitiateDrawingTask( DrawingBaseStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.DrawingTask, ShowPanelMode.PUSH_EFFECT, null,
			_ => _.GetMonoBehaviour<DrawingTaskEngine>().BeginTask( stageInfo, scriptContext, downloadCache ) );
	}

	/// <summary>
	/// Initializes the TrailMakingTask
	/// </summary>
	/// <param name="stageInfo">The trail making task configuration/stage info</param>
	/// <param name="scriptContext">The context modifying the task presentation</param>
	public void InitiateTrailMakingTask( TrailMakingBaseStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.TrailMakingTask, ShowPanelMode.PUSH_EFFECT, null,
			_ => _.GetMonoBehaviour<TrailMakingTaskEngine>().BeginTask( stageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the WordListTask
	/// </summary>
	/// <param name="stageInfo">The word list task configuration/stage info</param>
	/// <param name="scriptContext">The context modifying the task presentation</param>
	public void InitiateWordListTask( WordListBaseStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.WordListTask, ShowPanelMode.PUSH_EFFECT, null,
			_ => _.GetMonoBehaviour<WordListTaskEngine>().BeginTask( stageInfo, downloadCache ) );
	}

	public void InitiateQuestionTask( QuestionBaseStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.QuestionTask, ShowPanelMode.PUSH_EFFECT, null,
			_ => _.GetMonoBehaviour<QuestionTaskEngine>().BeginTask( stageInfo, scriptContext, this ) );
	}

	/// <summary>
	/// Initializes the avdaTask UI
	/// NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateAvdatTask( AvdatStageInfo stageInfo,
										   GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.Avdat, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<AvdatTaskEngine>().BeginTask( stageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the reading speed task UI NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateReadingSpeedTask( ReadingSpeedStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.ReadingSpeed, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<ReadingSpeedTaskEngine>().BeginTask( stageInfo, scriptContext ) );
	}
    
    /// <summary>
    /// Initializes the cancellation task UI NOTE: Initiates a stage
    /// </summary>
    /// <param name="stageInfo">Info and parameters for the stage</param>
    /// <param name="scriptContext">Context to continue script from</param>
    public void InitiateCancellationTask(CancellationTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext)
	{
		SetWindowState( WindowState.CancellationTask, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<D2Engine>().BeginTask( stageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the letter number task UI NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateLetterNumberTask( LetterNumberStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.LetterNumberTask, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<LetterNumberSpanEngine>().BeginTask( stageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the Flanker task UI NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateFlankerTask( FlankerStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.FlankerTask, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<FlankerEngine>().BeginTask( stageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the N Back task UI NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateNBackTask( NBackStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.NBackTask, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<LameBackBase>().BeginNBackTask( stageInfo, scriptContext ));
	}

	/// <summary>
	/// Initializes the Rule Switch task UI NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateRuleSwitchTask( RuleSwitchStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.RuleSwitchTask, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<RuleSwitchEngine>().BeginTask( stageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the PasatPlusEngine UI NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiatePasatPlusTask( PasatPlusStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.PasatPlusTask, ShowPanelMode.PUSH_EFFECT, null,
			_ => _.GetMonoBehaviour<PasatPlusEngine>().BeginTask( stageInfo, scriptContext ) );
	}

    public void InitiateEFMatHubTask(EFMatHubTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext)
    {
        SetWindowState(WindowState.EFMatHubTask, ShowPanelMode.PUSH_EFFECT, null, 
            _ => _.GetMonoBehaviour<EFMatHubTaskModePanel>().BeginTask(stageInfo, scriptContext));
    }

    public void InitiateEFMatFlankerTask(EFMatFlankerTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext)
    {
        SetWindowState(WindowState.EFMatFlankerTask, ShowPanelMode.PUSH_EFFECT, null,
            _ => _.GetMonoBehaviour<EFMatFlankerTaskModePanel>().BeginTask(stageInfo, scriptContext));
    }

    public void InitiateEFMatRuleSwitchTask(EFMatRuleSwitchTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext)
    {
        SetWindowState(WindowState.EFMatRuleSwitchTask, ShowPanelMode.PUSH_EFFECT, null,
            _ => _.GetMonoBehaviour<EFMatRuleSwitchTaskModePanel>().BeginTask(stageInfo, scriptContext));
    }

    public void InitiateEFMatCountermandingTask(EFMatCountermandingTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext)
    {
        SetWindowState(WindowState.EFMatCountermandingTask, ShowPanelMode.PUSH_EFFECT, null,
            _ => _.GetMonoBehaviour<EFMatCountermandingTaskModePanel>().BeginTask(stageInfo, scriptContext));
    }

    public void InitiateEFMatCancellationTask(EFMatCancellationTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext)
    {
        SetWindowState(WindowState.EFMatCancellationTask, ShowPanelMode.PUSH_EFFECT, null,
            _ => _.GetMonoBehaviour<EFMatCancellationTaskModePanel>().BeginTask(stageInfo, scriptContext));
    }

    public void InitiateEFMatCorsiTask(EFMatCorsiTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext)
    {
        SetWindowState(WindowState.EFMatCorsiTask, ShowPanelMode.PUSH_EFFECT, null,
            _ => _.GetMonoBehaviour<EFMatCorsiTaskModePanel>().BeginTask(stageInfo, scriptContext));
    }

    public void InitiateEFMatCorsiDistractorTask(EFMatCorsiDistractorTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext)
    {
        SetWindowState(WindowState.EFMatCorsiDistractorTask, ShowPanelMode.PUSH_EFFECT, null,
            _ => _.GetMonoBehaviour<EFMatCorsiDistractorTaskModePanel>().BeginTask(stageInfo, scriptContext));
    }

    public void InitiateEFMatNumberLineTask(EFMatNumberLineTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext)
    {
        SetWindowState(WindowState.EFMatNumberLineTask, ShowPanelMode.PUSH_EFFECT, null,
            _ => _.GetMonoBehaviour<EFMatNumberLineTaskModePanel>().BeginTask(stageInfo, scriptContext));
    }

    public void InitiateEFMatPasatTask(EFMatPasatTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext)
    {
        SetWindowState(WindowState.EFMatPasatTask, ShowPanelMode.PUSH_EFFECT, null,
            _ => _.GetMonoBehaviour<EFMatPasatTaskModePanel>().BeginTask(stageInfo, scriptContext));
    }

    public void InitiateEFMatMagnitudeTask(EFMatMagnitudeTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext)
    {
        SetWindowState(WindowState.EFMatMagnitudeTask, ShowPanelMode.PUSH_EFFECT, null,
            _ => _.GetMonoBehaviour<EFMatMagnitudeTaskModePanel>().BeginTask(stageInfo, scriptContext));
    }

    public void InitiateEFMatStroopTask(EFMatStroopTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext)
    {
        SetWindowState(WindowState.EFMatStroopTask, ShowPanelMode.PUSH_EFFECT, null,
            _ => _.GetMonoBehaviour<EFMatStroopTaskModePanel>().BeginTask(stageInfo, scriptContext));
    }

    /// <summary>
    /// Initializes the VisionContourTask UI NOTE: Initiates a stage
    /// </summary>
    /// <param name="stageInfo">Info and parameters for the stage</param>
    /// <param name="scriptContext">Context to continue script from</param>
    public void InitiateGaborContourTask( GaborContourTaskStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.GaborContourTask, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<GaborContourTaskEngine>().BeginTask( stageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the VisionContourTutorial UI NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateGaborContourTutorial(GaborContourTutorialStageInfo stageInfo, GlobalRuntimeContext scriptContext)
	{
		SetWindowState(WindowState.GaborContourTutorial, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<GaborContourTutorialEngine>().BeginTask(stageInfo, scriptContext));
	}

	/// <summary>
	/// Initializes the Emotion Recognition Task (ER-40) UI NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateER40Task(ER40StageInfo stageInfo, GlobalRuntimeContext scriptContext)
	{
		SetWindowState(WindowState.ER40Task, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<ER40Engine>().BeginTask(stageInfo, scriptContext));
	}

	/// <summary>
	/// Initializes the pod yes/no task UI NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiatePodYesNoTask( PodYesNoStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.Pod_YesNoTask, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<PodYesNoTaskEngine>().BeginTask( stageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the pod open interval task UI NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiatePodOpenIntervalTask( PodOpenIntervalStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.Pod_OpenIntervalTask, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<PodOpenIntervalTaskEngine>().BeginTask( stageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the pod custom selection task UI NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiatePodCustomSelectionTask( PodCustomSelectionStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.Pod_CustomSelectionTask, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<PodCustomSelectionTaskEngine>().BeginTask( stageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the Sun and Moon game UI NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateSunAndMoonTask( SunAndMoonStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		// The task type is set as soon as the request is made, before the scene loads. It is set
		// even if the request is queued behind a running transition.
		StandaloneGameManager.currentTaskType = ACETaskType.SunAndMoonTask;
		SetWindowState( WindowState.SunAndMoonTask, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<TaskSwitch2Game>().PARTInitialize( stageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the UFO game UI NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateUFOTask( UFOStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		StandaloneGameManager.currentTaskType = ACETaskType.UFOTask;
		SetWindowState( WindowState.UFOTask, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<SAATGame>().PARTInitialize( stageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the Triangle Trace game UI NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateTriangleTraceTask( TriangleTraceStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		StandaloneGameManager.currentTaskType = ACETaskType.TriangleTraceTask;
		SetWindowState( WindowState.TriangleTraceTask, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<TNTGame>().PARTInitialize( stageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the Knowledge Builders task UI NOTE: Initiates a stage
	/// </summary>
	/// <param name="stageInfo">Info and parameters for the stage</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateKnowledgeBuildersTask( KBStageInfo stageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.KnowledgeBuildersTask, ShowPanelMode.PUSH_EFFECT, null,
					   _ => _.GetMonoBehaviour<KBModePanel>().BeginTask( stageInfo, downloadCache ) );
	}

    /// <summary>
    /// Start or Resume a Psychophysical Assessment
    /// </summary>
    /// <param name="assessment"></param>
    /// <param name="scriptContext"></param>
    /// <param name="hideTransition"></param>
    public void InitiatePLTask( PLAssessmentInfo assessment, GlobalRuntimeContext scriptContext, bool hideTransition )
    {
        // hideTransition selects NORMAL_DONT_ANIMATE, which skips both the copy-panel snapshot and
        // the reveal slide.
        ShowPanelMode transitionMode = ( hideTransition ? ShowPanelMode.NORMAL_DONT_ANIMATE : ShowPanelMode.PUSH_EFFECT );
        switch ( assessment.TaskType )
        {
        case PLTaskType.ABTask:
            SetWindowState( WindowState.PL_ABTask, transitionMode, null,
                            _ => _.GetMonoBehaviour<ABTaskEngine>().BeginTask( assessment, scriptContext ) );
            break;
        case PLTaskType.YesNoTask:
            SetWindowState( WindowState.PL_YesNoTask, transitionMode, null,
                            _ => _.GetMonoBehaviour<PL.YesNoTaskEngine>().BeginTask( assessment, scriptContext ) );
            break;
        case PLTaskType.PeripheryTask:
            SetWindowState( WindowState.PL_PeripheryTask, transitionMode, null,
                            _ => _.GetMonoBehaviour<PeripheryTaskEngine>().BeginTask( assessment, scriptContext ) );
            break;
        case PLTaskType.TLTask:
            SetWindowState( WindowState.PL_TLTask, transitionMode, null,
                            _ => _.GetMonoBehaviour<TLTaskEngine>().BeginTask( assessment, scriptContext ) );
            break;
        case PLTaskType.LandoltCTask:
            SetWindowState( WindowState.PL_LandoltCTask, transitionMode, null,
                            _ => _.GetMonoBehaviour<LandoltCTaskEngine>().BeginTask( assessment, scriptContext ) );
            break;
        default:
            Debug.LogError( String.Format( "Unexpected TaskType: {0}", assessment.TaskType ) );
            // An unknown task type opens an error break instead of a task window, with the script
            // context handed on. The break lasts 6, does not end automatically and can be skipped.
            InitiateErrorBreak( String.Format( "Unexpected PLTaskType ({0}) for Task: {1}", assessment.TaskType, assessment.Name ), 6, false, true, scriptContext );
            break;
        }
    }

    /// <summary>
    /// NOTE: Initiates a stage
    /// </summary>
    /// <param name="ambientNoiseStageInfo">Info and parameters for the stage</param>
    /// <param name="scriptContext">Context to continue script from</param>
    public void InitiateAmbientMonitoring( AmbientNoiseStageInfo ambientNoiseStageInfo,
											 GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.Pod_AmbientNoiseMonitoring, ShowPanelMode.PUSH_EFFECT, null,
						_ => _.GetMonoBehaviour<AmbientNoiseMonitorPanelUI>()
							  .ShowAmbientNoiseMonitoring( ambientNoiseStageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the lockdown window
	/// NOTE: If finished with the task, we keep the window lockdown window up
	/// </summary>
	/// <param name="message">Message to display</param>
	/// <param name="showQuitButton">Whether quit is allowed</param>
	public void InitiateLockdown( string message, bool showQuitButton )
	{
		// The lockdown reuses the instructions scene, with a fixed "Session Completed" title.
		SetWindowState( WindowState.Instructions, ShowPanelMode.PUSH_EFFECT, null,
						_ => _.GetMonoBehaviour<InstructionsPanelUI>().ShowLockdown( "Session Completed",
																					 message,
																					 showQuitButton ) );
	}

	/// <summary>
	/// Initializes the mandatory break screen
	/// NOTE: Initiates a stage
	/// </summary>
	/// <param name="breakStageInfo">Info and parameters for the break</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateBreak( BreakStageInfo breakStageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.Break, ShowPanelMode.PUSH_EFFECT, null,
						_ => _.GetMonoBehaviour<BreakPanelUI>().StartBreak( breakStageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes an error based break window, so we don't irreparable the device state with
	/// our own bugs or exceptions
	/// NOTE: Initiates a stage
	/// </summary>
	/// <param name="breakText">The instruction text for the break</param>
	/// <param name="breakDuration"> The duration of the break</param>
	/// <param name="automaticallyEnd">Whether the break automatically ends at the end
	/// of the duration. Some breaks require the participant to manually end the break</param>
	/// <param name="allowSkip">Whether the study administrator can skip the break</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateErrorBreak( string breakText, int breakDuration, bool automaticallyEnd, bool allowSkip,
									GlobalRuntimeContext scriptContext )
	{
		// The error is logged after the request is made, so it is logged even when the break is
		// queued behind another transition.
		SetWindowState( WindowState.Break, ShowPanelMode.PUSH_EFFECT, null,
						_ => _.GetMonoBehaviour<BreakPanelUI>().StartBreak( breakText, breakDuration, automaticallyEnd, allowSkip, scriptContext ) );

		Debug.LogError( "Error break initiated with message: " + breakText );
	}

	/// <summary>
	/// Initializes the pod initialization
	/// NOTE: Initiates a stage
	/// </summary>
	/// <param name="podInitializationStageInfo">Info and parameters for the initialization</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiatePodInitialization( PodInitializationStageInfo podInitializationStageInfo,
										   GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.PodInitialization, ShowPanelMode.PUSH_EFFECT, null,
						_ => _.GetMonoBehaviour<PodInitializationPanelUI>()
							  .StartPodInitialization( podInitializationStageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initializes the input screen
	/// NOTE: Initiates a stage
	/// </summary>
	/// <param name="inputStageInfo">Info and parameters for the input</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateInput( InputStageInfo inputStageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.Input, ShowPanelMode.PUSH_EFFECT, null,
						_ => _.GetMonoBehaviour<InputPanelUI>().StartInput( inputStageInfo, scriptContext ) );
	}

	/// <summary>
	/// Initiate the report window
	/// NOTE: Initiates a stage
	/// </summary>
	/// <param name="reportStageInfo">A description of the fields on the report</param>
	/// <param name="scriptContext">Context to continue script from</param>
	public void InitiateReport( ReportStageInfo reportStageInfo, GlobalRuntimeContext scriptContext )
	{
		SetWindowState( WindowState.Report, ShowPanelMode.PUSH_EFFECT, null,
						_ => _.GetMonoBehaviour<ReportPanelUI>().ShowReport( reportStageInfo, scriptContext ) );
	}

	/// <summary>
	/// Start the active room copy panel - needs to be used before other animations
	/// to transition content swapping in a fashion that hides transitions
	/// </summary>
	private void StartCopyPanel()
	{
		// The snapshot must be taken while the old content is still showing. The copy is then
		// placed at the origin so it covers the live panel exactly.
		copyPanel.TakeSnapshot();
		copyPanel.FocusAcquired();
		copyPanel.RectTransform.localPosition = Vector2.zero;

		// Every outstanding run-speed request is dropped before asking for realtime, so the slide
		// runs at full rate. The returned token is released when the copy panel finishes hiding.
		FramerateManager.instance.ReleaseAllRunSpeedRequests();
		framerateChangeRequestToken = FramerateManager.instance.RequestRunSpeed( FramerateManager.ApplicationRunSpeed.Realtime );
	}

	/// <summary>
	/// Simulates swiping to a new panel, meaning a copy is made to simulate transitioning 
	/// to a new panel, the new panel is set underneath, and the active panel is animated out
	/// in selected direction
	/// </summary>
	/// <param name="panel">Active panel to swipe from</param>
	/// <param name="betweenSwipeAction">Action taken on panel while copy panel is transitioning out</param>
	/// <param name="afterSwipeAction">Action taken on the panel once it has swiped in</param>
	/// <param name="newPanelInferior">Whether the new panel is moving in toward the user or receding away into depth</param>
	public void SimulatePanelSwipe( ModePanel panel, Action betweenSwipeAction = null,
									Action<ModePanel> afterSwipeAction = null,
									bool newPanelInferior = true )
	{
		//bring a copy over the panel and get the panel log stuff ready
		StartCopyPanel();
		
		//cause panel to switch
		betweenSwipeAction?.Invoke();
		
		//transition copy panel off of our backbuffer panel
		copyPanel.LerpHandler.Activate( flipTime,
		                                new ModePanelTranslator( Direction.HIDE,
		                                                         panelAxis,
		                                                         newPanelInferior
			                                                         ? Orientation.RIGHT_UP
			                                                         : Orientation.LEFT_DOWN,
		                                                         10.0f ),
		                                null,
		                                copy =>
		                                {
			                                FramerateManager.instance.ReleaseRunSpeed( framerateChangeRequestToken );
			                                copy.FocusLost();
		                                } );
		
		//now place the new panel in the opposite direction that goes INTO the position the copy is leaving
		ILerpAction<ModePanel> translator = new ModePanelTranslator( Direction.REVEAL,
		                                                          panelAxis,
		                                                          newPanelInferior
			                                                          ? Orientation.LEFT_DOWN
			                                                          : Orientation.RIGHT_UP,
		                                                          10.0f );
		panel.LerpHandler.Activate( flipTime,
		                            translator,
		                            null,
		                            afterSwipeAction );
		
		//synchronize the transition start
		translator.CallAction( 0.0f );
	}

	/// <summary>
	/// Pushes a request to the editor to open the given assessment
	/// </summary>
	/// <param name="assessment">Assessment to open in the editor</param>
	public void PushSharedAssessmentToEditor( AssessmentInfo assessment )
	{
		// Runs after AssessmentSettingsUI.Initialize, so the editor already has its menu reference
		// when the assessment is loaded.
		PushWindowState( WindowState.Assessments,
						 scene => scene.GetMonoBehaviour<AssessmentSettingsUI>().LoadAssessmentInfo( assessment ) );
	}

	/// <summary>
	/// Pushes a request to the editor to open the previously modified assessment
	/// </summary>
	public void PushLocalAssessmentToEditor( LocalAssessmentStageInfo localAssessmentStageInfo )
	{
		PushWindowState( WindowState.Assessments,
						 scene => scene.GetMonoBehaviour<AssessmentSettingsUI>()
									   .LoadLocalAssessmentInfo( localAssessmentStageInfo ) );
	}

	/// <summary>
	/// Pushes a request to the editor to open the previously modified psychophysical assessment
	/// </summary>
	public void PushLocalPLAssessmentToEditor( LocalPLAssessmentStageInfo localPLAssessmentStageInfo )
	{
		PushWindowState( WindowState.PL_Assessments,
						 scene => scene.GetMonoBehaviour<PLAssessmentSettingsUI>()
									   .LoadLocalAssessmentInfo( localPLAssessmentStageInfo ) );
	}

	/// <summary>
	/// Pushes a request to the editor to open the previously modified stage
	/// </summary>
	public void PushControlledStageInfoToEditor( ControlledStageInfo controlledStageInfo )
	{
		PushWindowState( WindowState.ControlledEditor,
						 scene => scene.GetMonoBehaviour<ControlledSettingsUI>()
									   .LoadControlledStageInfo( controlledStageInfo ) );
	}

	/// <summary>
	/// Makes any initialzation to caching queues of user interfaces
	/// </summary>
	/// <param name="windowState">Window state which will soon appear</param>
	/// <param name="scene">Scene which must be active and awake afterward</param>
	private void PreAwakeSceneInitialization( WindowState windowState, Scene scene )
	{
		// Runs after the scene is activated, before its ModePanel gets FocusAcquired and before
		// the caller's initialization callback. Editor and menu windows receive their references
		// here, while task windows are configured later by the callback.
		switch ( windowState )
		{
			case WindowState.Settings:
				scene.GetMonoBehaviour<SettingsInnerPanel>().Initialize( this, downloadCache, statusPanel );
			    break;
			case WindowState.Title:
				scene.GetMonoBehaviour<TitleScreenUI>().Initialize( this );
				break;

			case WindowState.Assessments:
				scene.GetMonoBehaviour<AssessmentSettingsUI>().Initialize( this );
				break;

			case WindowState.Battery:
				scene.GetMonoBehaviour<BatteryCustomizationUI>().Initialize( this );
				break;

			case WindowState.Manage:
				scene.GetMonoBehaviour<ManagePanelUI>().Initialize( this );
				break;

			case WindowState.ViewReports:
				scene.GetMonoBehaviour<ViewReportsPanelUI>().Initialize( this );
				break;

			case WindowState.Instructions:
				scene.GetMonoBehaviour<InstructionsPanelUI>().Initialize( statusPanel );
				break;

            case WindowState.PL_Assessments:
                scene.GetMonoBehaviour<PLAssessmentSettingsUI>().Initialize(this);
                break;

            case WindowState.PL_Luminance:
                scene.GetMonoBehaviour<LuminanceCalibrationUI>().Initialize(this);
                break;

            case WindowState.Pod_ViewCalibration:
                scene.GetMonoBehaviour<ViewPodCalibrationPanel>().Initialize(this);
                break;

            case WindowState.ControlledEditor:
				scene.GetMonoBehaviour<ControlledSettingsUI>().Initialize( this );
				break;

			//task windows need no initialization before waking
			case WindowState.QAAQTask:
			case WindowState.QCCQTask:
			case WindowState.SRTask:
			case WindowState.DSITask:
			case WindowState.DigitSequenceTask:
			case WindowState.DialTask:
			case WindowState.YesNoTask:
			case WindowState.OpenInvervalTask:
			case WindowState.REABXTask:
			case WindowState.Break:
			case WindowState.Input:
			case WindowState.Survey:
			case WindowState.SoundLevelWarning:
			case WindowState.Report:
			case WindowState.Visualization:
			case WindowState.MatrixReasoning:
			case WindowState.DogsAndMonkeys:
			case WindowState.CorsiBlocks:
			case WindowState.DrawingTask:
			case WindowState.TrailMakingTask:
			case WindowState.WordListTask:
			case WindowState.QuestionTask:
			case WindowState.PodInitialization:
			case WindowState.CustomSelectionTask:
			case WindowState.PipesTask:
			case WindowState.Avdat:
			case WindowState.ReadingSpeed:
			case WindowState.SpaceRace:
			case WindowState.SpaceRaceTutorial:
			case WindowState.CancellationTask:
			case WindowState.LetterNumberTask:
			case WindowState.NBackTask:
			case WindowState.FlankerTask:
			case WindowState.RuleSwitchTask:
			case WindowState.PL_ABTask:
			case WindowState.PL_YesNoTask:
			case WindowState.PL_PeripheryTask:
			case WindowState.PL_TLTask:
			case WindowState.PL_LandoltCTask:
			case WindowState.PasatPlusTask:
			case WindowState.EFMatHubTask:
			case WindowState.EFMatCancellationTask:
			case WindowState.EFMatCountermandingTask:
			case WindowState.EFMatFlankerTask:
			case WindowState.EFMatRuleSwitchTask:
			case WindowState.EFMatMagnitudeTask:
			case WindowState.EFMatStroopTask:
			case WindowState.EFMatCorsiTask:
			case WindowState.EFMatCorsiDistractorTask:
			case WindowState.EFMatNumberLineTask:
			case WindowState.EFMatPasatTask:
			case WindowState.GaborContourTask:
			case WindowState.GaborContourTutorial:
			case WindowState.ER40Task:
			case WindowState.Pod_YesNoTask:
			case WindowState.Pod_OpenIntervalTask:
			case WindowState.Pod_CustomSelectionTask:
			case WindowState.Pod_AmbientNoiseMonitoring:
			case WindowState.SunAndMoonTask:
			case WindowState.UFOTask:
			case WindowState.TriangleTraceTask:
			case WindowState.KnowledgeBuildersTask:
				break;

			// Any state not listed, including MAX, throws. Because this runs inside the SetWindow
			// coroutine, the exception ends that transition after the new scene is already active
			// but before focus, animation and the callback.
			default:
				throw new Exception( "WindowState Unsupported: " + windowState );
		}
	}

	/// <summary>
	/// Gets the scene associated with the window
	/// </summary>
	/// <param name="windowState">Window state used to query for scene</param>
	/// <returns>Name of the scene</returns>
	private string GetScene( WindowState windowState )
	{
		// These strings must match the scene names exactly, because the load callback in SetWindow
		// compares them with Scene.name. A state with no case here throws, so every new
		// WindowState needs an entry here and in PreAwakeSceneInitialization.
		switch ( windowState )
		{
			case WindowState.Title:
				return "TitleScene";

			case WindowState.Settings:
				return "SettingsMenuScene";

			case WindowState.Battery:
				return "BatteryEditorScene";

			case WindowState.Assessments:
				return "AssessmentEditorScene";

            case WindowState.Manage:
				return "ManageEditorScene";

			case WindowState.ViewReports:
				return "ViewReportsScene";

			case WindowState.Instructions:
				return "InstructionsScene";

			case WindowState.SoundLevelWarning:
				return "SoundLevelWarningScene";

			case WindowState.Input:
				return "InputScene";

			case WindowState.Break:
				return "BreakScene";

			case WindowState.Report:
				return "ReportScene";

			case WindowState.PodInitialization:
				return "PodInitializationScene";

			case WindowState.Visualization:
				return "VisualizationScene";

			case WindowState.QAAQTask:
				return "QAAQTaskScene";

			case WindowState.QCCQTask:
				return "QCCQTaskScene";

            case WindowState.SRTask:
				return "CRMGridTaskScene";

			case WindowState.REABXTask:
				return "SwipeTaskScene";

			case WindowState.DialTask:
				return "DialTaskScene";

			case WindowState.DSITask:
				return "DichoticSentencesTaskScene";

			case WindowState.DigitSequenceTask:
				return "DigitSequenceTaskScene";

			case WindowState.YesNoTask:
				return "YesNoTaskScene";

			case WindowState.OpenInvervalTask:
				return "OpenIntervalTaskScene";

			case WindowState.CustomSelectionTask:
				return "CustomSelectionTaskScene";

			case WindowState.CorsiBlocks:
				return "CorsiTaskScene";

			case WindowState.MatrixReasoning:
				return "MatrixReasoningTaskScene";

			case WindowState.DogsAndMonkeys:
				return "DogsAndMonkeysTaskScene";

			case WindowState.Survey:
				return "SurveyScene";

			case WindowState.WordListTask:
				return "WordListScene";

			case WindowState.DrawingTask:
				return "DrawingScene";

			case WindowState.TrailMakingTask:
				return "TrailMakingScene";

			case WindowState.QuestionTask:
				return "QuestionScene";

			case WindowState.PipesTask:
                return "PipesScene";

			case WindowState.Avdat:
				return "AvdatScene";

			case WindowState.ReadingSpeed:
				return "ReadingSpeedScene";
			    
			case WindowState.SpaceRace:
				return "SpaceRaceScene";

			case WindowState.SpaceRaceTutorial:
				return "SpaceRaceTutorialScene";

			case WindowState.CancellationTask:
				return "D2";

			case WindowState.LetterNumberTask:
				return "LetterNumberSpan";

			case WindowState.FlankerTask:
				return "Flanker";

			case WindowState.NBackTask:
				return "nearTransferTask";

            case WindowState.RuleSwitchTask:
				return "RuleSwitch";

            case WindowState.PL_Assessments:
                return "PLAssessmentEditorScene";

            case WindowState.PL_ABTask:
                return "PLABTaskScene";

			case WindowState.PL_YesNoTask:
				return "PLYesNoTaskScene";

            case WindowState.PL_PeripheryTask:
                return "PLPeripheryTaskScene";

            case WindowState.PL_TLTask:
                return "PLTLTaskScene";

            case WindowState.PL_LandoltCTask:
                return "PLLandoltCTaskScene";

            case WindowState.PL_Luminance:
                return "PLLuminanceScene";

            case WindowState.Pod_ViewCalibration:
                return "PodViewCalibrationScene";

            case WindowState.PasatPlusTask:
                return "PASATPlusScene";

            case WindowState.EFMatHubTask:
                return "EFMatHubTaskScene";

            case WindowState.EFMatFlankerTask:
                return "EFMatFlankerTaskScene";

            case WindowState.EFMatCountermandingTask:
                return "EFMatCountermandingTaskScene";

            case WindowState.EFMatRuleSwitchTask:
                return "EFMatRuleSwitchTaskScene";

            case WindowState.EFMatCancellationTask:
                return "EFMatCancellationTaskScene";

            case WindowState.EFMatMagnitudeTask:
                return "EFMatMagnitudeTaskScene";

            case WindowState.EFMatStroopTask:
                return "EFMatStroopTaskScene";

            case WindowState.EFMatCorsiTask:
                return "EFMatCorsiTaskScene";

            case WindowState.EFMatCorsiDistractorTask:
                return "EFMatCorsiDistractorTaskScene";

            case WindowState.EFMatNumberLineTask:
                return "EFMatNumberLineTaskScene";

            case WindowState.EFMatPasatTask:
                return "EFMatPasatTaskScene";

            case WindowState.GaborContourTask:
				return "VisionContourTaskScene";

			case WindowState.GaborContourTutorial:
				return "VisionContourTutorialScene";

			case WindowState.ER40Task:
				return "ER40Scene";
			    
			case WindowState.Pod_YesNoTask:
				return "PodYesNoTaskScene";

			case WindowState.Pod_OpenIntervalTask:
				return "PodOpenIntervalTaskScene";

			case WindowState.Pod_CustomSelectionTask:
				return "PodCustomSelectionTaskScene";

			case WindowState.Pod_AmbientNoiseMonitoring:
				return "PodAmbientNoiseMonitoringScene";

			case WindowState.ControlledEditor:
				return "ControlledEditorScene";
			    
			case WindowState.SunAndMoonTask:
				return "TaskSwitch2";

			case WindowState.UFOTask:
				return "SAAT";
			    
			case WindowState.TriangleTraceTask:
				return "TNT";

			case WindowState.KnowledgeBuildersTask:
				return "KnowledgeBuildersScene";
			    
            default:
				throw new Exception( "WindowState Unsupported: " + windowState );
		}
	}

	/// <summary>
	/// Initiates an assessment task according to its task type
	/// </summary>
	/// <param name="assessment">Assessment to initiate</param>
	/// <param name="scriptContext">Context to continue script from</param>
	/// <param name="hideTransition">If true, don't animate the transition</param>
	public void InitiateTask( AssessmentInfo assessment, GlobalRuntimeContext scriptContext, bool hideTransition )
	{
		// hideTransition selects NORMAL_DONT_ANIMATE, which skips both the copy-panel snapshot and
		// the reveal slide.
		ShowPanelMode transitionMode = ( hideTransition ? ShowPanelMode.NORMAL_DONT_ANIMATE : ShowPanelMode.PUSH_EFFECT );
		switch ( assessment.TaskType )
		{
			// These two task types open an error break rather than a task window.
			case TaskType._4I2C:
				InitiateErrorBreak( "Four Interval Choice Tasks\n\n" + "Not Yet Fully Implemented: " + assessment.Name, 6, false, true, scriptContext );
				break;
			case TaskType._3I2A:
				InitiateErrorBreak( "Three Interval Tasks\n\n" + "Not Yet Fully Implemented: " + assessment.Name, 6, false, true, scriptContext );
				break;
			case TaskType._4I2A:
				SetWindowState( WindowState.QAAQTask, transitionMode, null,
				                _ => _.GetMonoBehaviour<QAAQTaskEngine>().BeginTask( assessment, scriptContext ) );
				break;
			case TaskType.CRMGrid:
				SetWindowState( WindowState.SRTask, transitionMode, null,
				                _ => _.GetMonoBehaviour<SpatialReleaseEngine>().BeginTask( assessment, scriptContext ) );
				break;
			case TaskType.CRMPipes:
				SetWindowState( WindowState.PipesTask, transitionMode, null,
				                _ => _.GetMonoBehaviour<PipesTaskEngine>().BeginTask( assessment, scriptContext ) );
				break;
			case TaskType.SpaceRacePipes:
				SetWindowState( WindowState.SpaceRace, transitionMode, null,
				                _ => _.GetMonoBehaviour<SpaceRaceEngine>().BeginTask( assessment, scriptContext ) );
				break;
			case TaskType.REABX:
				SetWindowState( WindowState.REABXTask, transitionMode, null,
				                _ => _.GetMonoBehaviour<SwipeTaskEngine>().BeginTask( assessment, scriptContext ) );
				break;
			case TaskType.DSI:
				SetWindowState( WindowState.DSITask, transitionMode, null,
				                _ => _.GetMonoBehaviour<DichoticSentencesTaskEngine>().BeginTask( assessment, scriptContext ) );
				break;
			case TaskType.DigitSequence:
				SetWindowState( WindowState.DigitSequenceTask, transitionMode, null,
				                _ => _.GetMonoBehaviour<DigitSequenceEngine>().BeginTask( assessment, scriptContext ) );
				break;
			case TaskType.DialTask:
				SetWindowState( WindowState.DialTask, transitionMode, null,
				                _ => _.GetMonoBehaviour<DialTaskEngine>().BeginTask( assessment, scriptContext ) );
				break;
			case TaskType.YesNo:
				SetWindowState( WindowState.YesNoTask, transitionMode, null,
				                _ => _.GetMonoBehaviour<YesNoTaskEngine>().BeginTask( assessment, scriptContext ) );
				break;
			case TaskType.OpenInterval:
				SetWindowState( WindowState.OpenInvervalTask, transitionMode, null,
				                _ => _.GetMonoBehaviour<OpenIntervalTaskEngine>().BeginTask( assessment, scriptContext ) );
				break;
			case TaskType.CustomSelection:
				SetWindowState( WindowState.CustomSelectionTask, transitionMode, null,
				                _ => _.GetMonoBehaviour<CustomSelectionTaskEngine>().BeginTask( assessment, scriptContext ) );
				break;
			default:
				Debug.LogError( String.Format( "Unexpected TaskType: {0}", assessment.TaskType ) );
				InitiateErrorBreak( String.Format( "Unexpected TaskType ({0}) for Task: {1}", assessment.TaskType, assessment.Name ), 6, false, true, scriptContext );
				break;
		}
	}
}
