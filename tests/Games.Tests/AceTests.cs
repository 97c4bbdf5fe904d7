using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LANRATIX.ACE;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Core.AdvancedCoroutine;
using LANRATIX.ACE.Core.FirebaseSyncBuffer;
using LANRATIX.ACE.Core.Sounds;
using LANRATIX.ACE.Games;
using LANRATIX.ACE.Games.Common;
using LANRATIX.ACE.Games.GenericGame;
using LANRATIX.ACE.Games.SAAT;
using LANRATIX.ACE.Games.TaskSwitch2;
using LANRATIX.ACE.Games.TNT;
using LANRATIX.ACE.Games.TNT.Drawing;
using LANRATIX.ACE.Introduction;
using LANRATIX.ACE.Modularization;
using LANRATIX.ACE.UI;
using RALNOFEN.Scripting;
using Stimuli;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;
using GamesMap = LANRATIX.ACE.GamesMap;
using Object = UnityEngine.Object;

namespace Games.Tests
{
    // The ACE scenes as the Unity scene files hold them: the objects the code finds by path, the stages linked in order,
    // and the app's managers that each scene carries. Fields left empty are filled with blank objects, as Scenes does.
    internal static class AceScenes
    {
        public static readonly Type[] Managers =
        {
            typeof(SyncBufferManager), typeof(CoroutineManagerComp), typeof(ActionButtonDebugMessage), typeof(UI_StatsManager),
            typeof(BgMusicManager), typeof(VoiceoverManager), typeof(TouchInputHelper)
        };

        // A game scene of the battery: the managers, the stand-alone manager (its default user, its log), the panel that
        // MenuManager shows, and the GameScene that holds the game.
        private static readonly Type[] GameRoots =
            Managers.Concat(new[] { typeof(StandaloneGameManager), typeof(ACEModePanel), typeof(GameScene) }).ToArray();

        public static void RegisterGames()
        {
            Scenes.Register("TaskSwitch2", GameRoots).Then(s => BuildGame(s, typeof(TaskSwitch2Game), BuildTaskSwitch2));
            Scenes.Register("SAAT", GameRoots).Then(s => BuildGame(s, typeof(SAATGame), BuildSAAT));
            Scenes.Register("TNT", GameRoots).Then(s => BuildGame(s, typeof(TNTGame), BuildTNT));
        }

        // The stand-alone app: RootScene waits for its preloading components and routes; the login form sits under a router;
        // the introduction is a sequence of the three demographic forms and a last frame that routes on; the games map holds the
        // platform with its lights and the close-session button.
        public static void RegisterApp()
        {
            Scenes.Register("RootScene", new[] { typeof(RootScene), typeof(PreLoadUser), typeof(CoroutineManagerComp), typeof(DefaultGameDefinitions),
                                                 typeof(ScoreStarsCalculator) }.Concat(Managers.Where(m => m != typeof(CoroutineManagerComp))).ToArray())
                  .Size("listOfComponentsToWait", 4);
            Scenes.Register("EngageAuthentication", typeof(UserStateRouter)).Then(BuildLogin);
            Scenes.Register("Introduction", typeof(UserStateRouter)).Then(BuildIntroduction);
            Scenes.Register("GamesMap", typeof(UserStateRouter)).Then(BuildGamesMap);
        }

        private static Component RootOf(Scene scene, Type type) =>
            scene.GetRootGameObjects().Select(r => r.GetComponent(type)).First(c => c != null);

        private static InputHelperComp Input(Component owner, string field)
        {
            var input = Field<InputHelperComp>(owner, field);
            Add<I2.Loc.Localize>(Child(input.transform, "ErrorMessage"), typeof(UILabel));
            return input;
        }

        private static void BuildLogin(Scene scene)
        {
            var router = RootOf(scene, typeof(UserStateRouter));
            var form = Add<LANRATIX.ACE.Authentication.LoginForm>(Child(router.transform, "LoginForm"));
            Input(form, "_usernameField").name = "Username";
            Input(form, "_passwordField").name = "Password";
            var submit = Button(form.transform, "Log in", null);
            EventDelegate.Add(submit.onClick, () => form.Submit(submit.gameObject));
        }

        private static void BuildIntroduction(Scene scene)
        {
            var router = (UserStateRouter)RootOf(scene, typeof(UserStateRouter));
            // The gender form sits on the sequence and opens its first frame when the scene wakes
            var sequence = Add<DialogSequence>(Child(router.transform, "Sequence"));
            var genderForm = sequence.gameObject.AddComponent<LANRATIX.ACE.Introduction.GenderFormSeqFrame>();
            var gender = Child(sequence.transform, "Gender");
            Add<UIWidget>(gender);
            Button(gender, "Female", genderForm.SubmitFemale);
            Button(gender, "Male", genderForm.SubmitMale);
            Button(gender, "Other", genderForm.SubmitOther);
            var age = Child(sequence.transform, "Age");
            var ageInput = Child(age, "AgeInput");
            Add<I2.Loc.Localize>(Child(ageInput, "ErrorMessage"), typeof(UILabel));
            Add<InputHelperComp>(ageInput);
            var ageForm = Add<LANRATIX.ACE.Introduction.AgeFormSeqFrame>(age, typeof(UIWidget));
            var ageSubmit = Button(age, "Submit", null);
            EventDelegate.Add(ageSubmit.onClick, () => ageForm.Submit(ageSubmit));
            var hand = Child(sequence.transform, "Handedness");
            var handForm = Add<LANRATIX.ACE.Introduction.HandednessFormSeqFrame>(hand, typeof(UIWidget));
            Button(hand, "Right", handForm.SubmitRight);
            Button(hand, "Left", handForm.SubmitLeft);
            var done = Child(sequence.transform, "Done");
            Add<UIWidget>(done);
            Button(done, "Continue", router.CheckUserAndReroute);
        }

        private static void BuildGamesMap(Scene scene)
        {
            var router = RootOf(scene, typeof(UserStateRouter));
            SetField(router, "_checkOnAwake", false);
            var root = Child(router.transform, "Root");
            var ui = Child(root, "UI Root");
            Add<UIWidget>(Child(ui, "Background")).width = 1000;
            var platformObject = Child(ui, "Platform");
            var lights = Add<UIWidget>(Child(platformObject, "Lights"));
            lights.width = 400;
            lights.height = 200;
            Add<GamesMap.Platform>(platformObject);
            Field<GameObject>(platformObject.GetComponent<GamesMap.Platform>(), "_lightPrefab").AddComponent<UIWidget>();

            // The close-session button and its confirmation popup
            var closeObject = Child(ui, "CloseSession");
            closeObject.gameObject.AddComponent<UIWidget>();
            var close = closeObject.gameObject.AddComponent<LANRATIX.ACE.Authentication.CloseSession>();
            var popup = Add<UIPanel>(Child(closeObject, "ConfirmationPopup"));
            SetField(close, "_ConfirmationPopup", popup);
            SetField(close, "_confirmBtn", Button(popup.transform, "Log out", close.AcceptCloseSessionBtn));
            SetField(close, "_cancelBtn", Button(popup.transform, "Cancel", close.CancelCloseSessionBtn));
            foreach (var b in popup.GetComponentsInChildren<UIButton>(true)) b.gameObject.AddComponent<UISprite>();
            SetField(close, "_synchStatusLocalize", Add<I2.Loc.Localize>(Child(popup.transform, "SyncStatus"), typeof(UILabel), typeof(TweenAlpha)));
            SetField(close, "_smallCloseBtn", Button(closeObject, "Close session", close.LogoutButtonPressed).gameObject);
            FillAll(closeObject);
        }

        // The local admin screen (an overlay that no code of this version opens): its panel list and the user panel's toggles
        public static LANRATIX.ACE.LocalAdmin.AdminMainScreenCtrl BuildAdmin(Transform parent)
        {
            var adminObject = Child(parent, "LocalAdmin");
            adminObject.gameObject.SetActive(false);
            var admin = Add<LANRATIX.ACE.LocalAdmin.AdminMainScreenCtrl>(adminObject);
            var panels = Field<Transform>(admin, "_panelsContainer");
            var userPanel = Child(panels, "UserInfoPanel");
            var scrolled = Child(userPanel, "Scrolled");
            var demo = Add<UIToggle>(Child(scrolled, "DemoToggle"));
            var stats = Add<UIToggle>(Child(scrolled, "StatsToggle"));
            var fullscreen = Add<UIToggle>(Child(scrolled, "FullscreenToggle"));
            var list = Field<Transform>(admin, "_panelButtonList");
            Child(list, "GamesSettingsList");
            var open = Button(list, "User", null);
            EventDelegate.Add(open.onClick, () => admin.OpenPanel(userPanel.gameObject, open.gameObject));
            EventDelegate.Add(demo.onChange, () => admin.EnableDemoMode(demo));
            EventDelegate.Add(stats.onChange, () => admin.ActiveStats(stats));
            EventDelegate.Add(fullscreen.onChange, () => admin.EnableFullScreenMode(fullscreen));
            return admin;
        }

        // GameScene (with the scene's SceneMainComp) > Root (the game) > UI Root > the stages, header, content and dialogs.
        private static void BuildGame(Scene scene, Type gameType, Action<Component, Transform> buildContent)
        {
            var gameScene = scene.GetRootGameObjects().Select(r => r.GetComponent<GameScene>()).First(c => c != null);
            gameScene.gameObject.AddComponent<SceneMainComp>();
            var root = Child(gameScene.transform, "Root");
            var ui = Child(root, "UI Root");
            var header = Child(ui, "Header");
            Child(header, "EndPracticeBtn");
            var bar = Child(header, "ProgressBar");
            bar.gameObject.AddComponent<UISprite>();
            Add<ProgressIndicator>(Child(bar, "Progress"), typeof(UISprite));
            var content = Child(ui, "Content");
            Add<FixationSpriteComp>(Child(content, "Fixation"), typeof(UISprite));
            var score = Add<ScoreTrackerComp>(Child(content, "ScoreTracker"), typeof(UISprite));
            Add<UILabel>(Child(score.transform, "Label"));
            var streak = Add<StreakDisplayComp>(Child(content, "Streak"), typeof(UILabel), typeof(TweenAlpha));
            streak.GetComponent<UILabel>().ambigiousFont = Add<UIFont>(Child(streak.transform, "Font"));
            Add<HandednessHelper>(Child(content, "Handedness"));

            // The instructions dialog opens when a game shows it; its continue button accepts and closes it
            var dialog = Child(ui, "InstructionsDialog");
            var accept = Add<UIButton>(Child(dialog, "ContinueBtn"));
            Add<UILabel>(Child(accept.transform, "Label"), typeof(I2.Loc.Localize));
            dialog.gameObject.AddComponent<GameInstructions>();
            dialog.gameObject.AddComponent<ConfirmDialog>();
            dialog.gameObject.AddComponent<VoiceoverSpec>();
            SetField(dialog.GetComponent<GUIAcceptCancelComp>(), "_acceptButton", accept);
            SetField(dialog.GetComponent<GUIDescriptionComp>(), "descriptionLabel", Add<UILabel>(Child(dialog, "Description"), typeof(I2.Loc.Localize)));
            FillAll(dialog);
            EventDelegate.Add(accept.onClick, () => dialog.GetComponent<GUIPopup>().Close(false));
            dialog.gameObject.SetActive(false);

            // The stages wait inactive until GameScene starts them
            var interstitial = Add<GameInterstitial>(Child(ui, "GameInterstitial"), typeof(UIWidget));
            foreach (var panel in new[] { "_objectStartInitialTrial", "_RepeatStartingWindowTrials", "_ReadyToTest", "_InstructionsReminder", "_TimeIsOut" })
            {
                var panelObject = Field<GameObject>(interstitial, panel);
                Add<UILabel>(Child(panelObject.transform, "Title")).text = panel.TrimStart('_');
                Button(panelObject.transform, "Continue", interstitial.PlayNextStage);
                panelObject.SetActive(false);
            }
            interstitial.gameObject.SetActive(false);

            var tutorialObject = Child(ui, "Tutorial");
            foreach (var arrow in new[] { "ArrowBtn", "BackwardArrowBtn" })
            {
                var button = Child(tutorialObject, arrow);
                Add<UIWidget>(Child(button, "Foreground"));
                Add<UIWidget>(Child(button, "Background"), typeof(TweenAlpha));
                var sequenceButton = Add<SequenceButton>(button);
                SetField(sequenceButton, "_isNextButton", arrow == "ArrowBtn");
            }
            var tutorial = Add<GameTutorial>(tutorialObject);
            var sequence = Field<DialogSequence>(tutorial, "tutorialSequence");
            foreach (var frame in new[] { "Tutorial_1", "Tutorial_2" })
                Add<UILabel>(Child(sequence.transform, frame)).text = frame;
            tutorialObject.gameObject.SetActive(false);

            var scoreStage = Add<ScoreStage>(Child(ui, "ScoreStage"));
            Add<UILabel>(Child(scoreStage.transform, "ScoreValue"));
            Add<UILabel>(Child(scoreStage.transform, "ScoreLabel")).text = "Score";
            Add<UILabel>(Child(scoreStage.transform, "MessageP1"), typeof(I2.Loc.Localize));
            var stars = Field<Transform>(scoreStage, "_starsContainer");
            for (int i = 0; i < 5; i++)
                Add<TweenScale>(Child(Child(stars, "Star" + i), "Active"), typeof(AudioSource));
            Button(scoreStage.transform, "Continue", scoreStage.Continue);
            scoreStage.gameObject.SetActive(false);

            var game = Add(root, gameType);
            buildContent(game, content);

            // Every label is drawn in a font
            var font = Add<UIFont>(Child(gameScene.transform, "Font"));
            foreach (var label in gameScene.GetComponentsInChildren<UILabel>(true))
                label.ambigiousFont = font;

            // The stages in order: the game (which opens with its tutorial), the tutorial, the interstitial; the score ends it.
            SetField(gameScene, "nextGameStage", game);
            tutorial.nextStage = interstitial;
            interstitial.nextStage = (GameStage)game;
            scoreStage.nextStage = null;
            ((GameStage)game).nextStage = null;
        }

        private static void BuildTaskSwitch2(Component game, Transform content)
        {
            ActionButton(game, "_leftButton", content, "Sun");
            ActionButton(game, "_rightButton", content, "Moon");
            var stimulus = Child(content, "StimulusContainer");
            Add<UISprite>(Child(stimulus, "ShapeIndicator"));
            Add<UILabel>(Child(stimulus, "TypeLabel"), typeof(I2.Loc.Localize));
            Add<StimulusContainer>(stimulus);
        }

        private static void BuildSAAT(Component game, Transform content)
        {
            // The UFO game of the battery is the impulsive one, which reads its stage info
            SetField(game, "_impulsive", true);
            ActionButton(game, "_actionButton", content, "Fire");
            foreach (var symbol in new[] { "_topSymbolSprite", "_bottomSymbolSprite" })
                Field<UISprite>(game, symbol).transform.SetParent(content, false);
        }

        // The stimulus container holds the drawing area: the figures to trace (sprites whose children are the paths and
        // their vertices), the marker that follows the trace, the figure sprite, counter and feedback.
        private static void BuildTNT(Component game, Transform content)
        {
            ActionButton(game, "_discriminationButton", content, "Tap");
            var stimulus = Child(content, "StimulusContainer");
            var drawings = Child(stimulus, "DrawingsContainer");
            var marker = Add<UIWidget>(Child(drawings, "DrawingMarker"));
            Child(marker.transform, "Direction").localPosition = new Vector3(1, 0, 0);
            var figures = Add<FigureDefList>(Child(drawings, "FigureDefList"));
            foreach (var name in new[] { "triangle", "square" })
            {
                var figure = Add<UISprite>(Child(figures.transform, name));
                figure.height = 100;
                var path = Child(figure.transform, "Path");
                var corners = name == "triangle" ? new[] { (0, 0), (50, 80), (100, 0), (0, 0) } : new[] { (0, 0), (0, 100), (100, 100), (100, 0), (0, 0) };
                foreach (var (x, y) in corners)
                    Child(path, "Vertex").localPosition = new Vector3(x, y, 0);
            }
            drawings.gameObject.AddComponent<DrawingsContainer>();
            SetField(drawings.GetComponent<DrawingsContainer>(), "_drawingMarker", marker);
            SetField(drawings.GetComponent<DrawingsContainer>(), "_figureDefList", figures);
            SetField(drawings.GetComponent<DrawingsContainer>(), "_appearTween", Add<TweenAlpha>(Child(drawings, "Figure"), typeof(UISprite)));
            SetField(drawings.GetComponent<DrawingsContainer>(), "_figureSprite", drawings.Find("Figure").GetComponent<UISprite>());
            SetField(drawings.GetComponent<DrawingsContainer>(), "_correctFeedbackTweener", Add<TweenScale>(Child(drawings, "CorrectFeedback")));
            FillAll(drawings);

            // The cues: rows of sprites above and at both sides of the drawing area
            var cues = Field<LANRATIX.ACE.Games.TNT.Discrimination.CuesContainer>(game, "_cuesContainer");
            cues.transform.SetParent(content, false);
            foreach (var (field, width, height, direction) in new[] { ("_upperContainer", 400, 50, 0), ("_leftContainer", 50, 300, 1), ("_rightContainer", 50, 300, 1) })
            {
                var row = Field<UIWidget>(cues, field);
                row.width = width;
                row.height = height;
                row.gameObject.AddComponent<TweenAlpha>();
                var array = Add<LANRATIX.ACE.Games.TNT.Discrimination.CuesArrayComp>(row.transform);
                var directionField = FieldOf(array.GetType(), "_direction");
                directionField.SetValue(array, Enum.ToObject(directionField.FieldType, direction));
            }
        }

        // The game's buttons sit in the content, which shows while a match is played
        private static void ActionButton(Component game, string field, Transform content, string text)
        {
            var button = Field<BasicButton>(game, field);
            button.transform.SetParent(content, false);
            button.name = text;
            Add<UILabel>(Child(button.transform, "Label")).text = text;
        }

        // ----- building blocks -----

        public static Transform Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        public static T Add<T>(Transform at, params Type[] alongside) where T : Component => (T)Add(at, typeof(T), alongside);

        public static Component Add(Transform at, Type type, params Type[] alongside)
        {
            foreach (var t in alongside)
                if (at.GetComponent(t) == null) at.gameObject.AddComponent(t);
            var c = at.GetComponent(type) ?? at.gameObject.AddComponent(type);
            FillAll(at);
            return c;
        }

        public static void FillAll(Transform at)
        {
            foreach (var each in at.GetComponents<Component>()) Fill(each, 0);
        }

        private static UIButton Button(Transform parent, string text, EventDelegate.Callback onClick)
        {
            var button = Add<UIButton>(Child(parent, text.Replace(" ", "") + "Btn"));
            Add<UILabel>(Child(button.transform, "Label")).text = text;
            if (onClick != null) EventDelegate.Add(button.onClick, onClick);
            return button;
        }

        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Assembly Program = typeof(BaseComponent).Assembly;

        // Null serialized fields declared by the program's own classes get blank objects: a child holding the component,
        // an empty array or list, a new serializable instance (events), a blank asset.
        private static void Fill(object target, int depth)
        {
            for (var t = target.GetType(); t != null && t.Assembly == Program; t = t.BaseType)
                foreach (var f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    var value = f.GetValue(target);
                    if (value == null || (value is Object o && o == null))
                    {
                        value = Make(f.FieldType, f.Name, (target as Component)?.transform, depth);
                        if (value != null) f.SetValue(target, value);
                    }
                }
        }

        private static object Make(Type type, string name, Transform owner, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type == typeof(GameObject)) return owner == null ? null : Child(owner, name).gameObject;
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (owner == null || type.IsAbstract || depth > 4 || type == typeof(Component) || type == typeof(MonoBehaviour)) return null;
                var child = Child(owner, name);
                var c = typeof(Transform).IsAssignableFrom(type) ? child : child.gameObject.AddComponent(type);
                foreach (var each in child.GetComponents<Component>()) Fill(each, depth + 1);
                return c;
            }
            if (typeof(Object).IsAssignableFrom(type)) return Placeholders.Asset(type, name);
            if (type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type)
                && type.GetConstructor(Declared, null, Type.EmptyTypes, null) != null)
            {
                var instance = Activator.CreateInstance(type, true);
                if (type.Assembly == Program && depth < 4) Fill(instance, depth + 1);
                return instance;
            }
            return null;
        }

        public static T Field<T>(object target, string name) => (T)FieldOf(target.GetType(), name).GetValue(target);

        public static void SetField(object target, string name, object value) => FieldOf(target.GetType(), name).SetValue(target, value);

        public static FieldInfo FieldOf(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(name, Declared);
                if (f != null) return f;
            }
            throw new MissingFieldException(type.Name, name);
        }
    }

    public class AceTests : StandInTestBase
    {
        public AceTests()
        {
            FirebaseStandIn.Reset();
            Context.Get().CurrentUser = null;
            GlobalConfig.Get().Reload();
        }

        // The component on the object of that name, active or not
        private static T Find<T>(string name) where T : Component =>
            Engine.AllGameObjects.Where(o => o.name == name).Select(o => o.GetComponent<T>()).First(c => c != null);

        private static void Click(Component button) => ((IScreenButton)button).ScreenClick();

        private static bool Clickable(Component button) => button != null && ((IScreenButton)button).ScreenClickable;

        private static Dictionary<string, object> OnlySession(string userKey)
        {
            var sessions = FirebaseStandIn.Get("appdata.example", "versions/standard__131Fke6K/sessions/" + userKey) as Dictionary<string, object>;
            Assert.NotNull(sessions);
            return (Dictionary<string, object>)Assert.Single(sessions.Values);
        }

        // Loads the game's scene and hands it the stage as MenuManager does once the scene is loaded. The smoke-test
        // configuration gives the games a fixed random seed.
        private static T StartGame<T>(string scene, GeneralBatteryStageInfo stageInfo) where T : BaseGame
        {
            PlayerPrefs.SetString("GlobalConfig", "{\"smokeTest\":true}");
            GlobalConfig.Get().Reload();
            AceScenes.RegisterGames();
            var load = SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
            Assert.True(Engine.RunUntil(() => load.isDone, 10));
            var game = SceneManager.GetSceneByName(scene).GetRootGameObjects().Select(r => r.GetComponentInChildren<T>(true)).First(g => g != null);
            game.PARTInitialize(stageInfo, new GlobalRuntimeContext());
            return game;
        }

        // Plays as a person would: goes through the tutorial, the interstitials and the instructions, and answers the trials.
        private static void Play(Func<bool> done, Func<bool> answer, int maxFrames)
        {
            for (int frame = 0; frame < maxFrames; frame++)
            {
                Engine.Step();
                if (done()) return;
                foreach (var name in new[] { "ArrowBtn", "ContinueBtn" })
                {
                    var button = Object.FindObjectsOfType<UIButton>().FirstOrDefault(b => b.name == name && Clickable(b));
                    if (button != null) { Click(button); break; }
                }
                answer();
            }
            Assert.True(done(), "the game did not reach its end");
        }

        [Fact]
        public void SunAndMoonPlaysItsTrialsAndRecordsTheSession()
        {
            StandaloneGameManager.currentTaskType = ACETaskType.SunAndMoonTask;
            var game = StartGame<TaskSwitch2Game>("TaskSwitch2",
                new SunAndMoonStageInfo { EnablePractice = false, NumberOfTrials = 8, SwitchRatio = 0.5, HintIntervalMs = 200 });
            var shape = Find<UISprite>("ShapeIndicator");
            var hint = Find<I2.Loc.Localize>("TypeLabel");
            var sun = Find<BasicButton>("Sun");
            var moon = Find<BasicButton>("Moon");
            bool answered = false;
            int answers = 0;
            Play(() => Find<ScoreStage>("ScoreStage").isActiveAndEnabled, () =>
            {
                if (!shape.gameObject.activeInHierarchy) { answered = false; return false; }
                if (answered) return false;
                // Shape: the sun is answered with the sun button; color: orange is answered with the sun button
                bool sunAnswer = hint.Term.EndsWith("Shape") ? shape.spriteName == "sun-glyph" : shape.color.b < 0.5f;
                Click(sunAnswer ? sun : moon);
                answered = true;
                answers++;
                return true;
            }, 5000);
            Engine.Run(10);

            // All eight trials answered right, the session pushed through the sync buffer, the score stage shown
            Assert.Equal(8, answers);
            var session = OnlySession(Context.Get().CurrentUser.Key);
            Assert.Equal("TASK_SWITCH_V2", session["gameType"]);
            Assert.Equal("Real", session["Key"]);
            Assert.Equal("RealComplete", session["FinishStatus"]);
            var details = ((List<object>)session["details"]).Cast<Dictionary<string, object>>().ToList();
            Assert.Equal(8, details.Count);
            Assert.All(details, d => Assert.Equal(1L, d["tapCount"]));
            Assert.True(Find<ScoreStage>("ScoreStage").isActiveAndEnabled);
            Assert.True(game.GetComponentInChildren<ScoreTrackerComp>(true).TotalScore > 0);
        }

        [Fact]
        public void UfoTapsForTheTargetsOnlyAndRecordsTheSession()
        {
            StandaloneGameManager.currentTaskType = ACETaskType.UFOTask;
            var game = StartGame<SAATGame>("SAAT", new UFOStageInfo { EnablePractice = false, NumberOfTrials = 10, TargetFrequency = 0.8 });
            var target = Find<UISprite>("_topSymbolSprite");
            var fire = Find<BasicButton>("Fire");
            bool answered = false;
            int taps = 0;
            Play(() => Find<ScoreStage>("ScoreStage").isActiveAndEnabled, () =>
            {
                if (!target.gameObject.activeInHierarchy) { answered = false; return false; }
                if (answered) return false;
                Click(fire);
                answered = true;
                taps++;
                return true;
            }, 5000);
            Engine.Run(10);

            var session = OnlySession(Context.Get().CurrentUser.Key);
            Assert.Equal("SAAT_IMPULSIVE", session["gameType"]);
            var details = ((List<object>)session["details"]).Cast<Dictionary<string, object>>().ToList();
            Assert.Equal(10, details.Count);
            Assert.Equal(8, details.Count(d => (bool)d["isTarget"]));
            Assert.Equal(8, taps);
            Assert.All(details, d => Assert.Equal(d["isTarget"], d["buttonPressed"]));
        }

        [Fact]
        public void TriangleTraceTapsTheTargetCuesWhileTracingAndRecordsTheSession()
        {
            StandaloneGameManager.currentTaskType = ACETaskType.TriangleTraceTask;
            var game = StartGame<TNTGame>("TNT", new TriangleTraceStageInfo
            {
                EnablePractice = false, TapTrialCount = 4, TntTrialCount = 4, TraceTrialCount = 1, PercentageOfTargetCues = 0.5, PercentageOfHclCues = 0.25
            });
            var tap = Find<BasicButton>("Tap");
            var drawings = Find<DrawingsContainer>("DrawingsContainer");
            bool answered = false, pressed = false;
            int taps = 0;
            Play(() => Find<ScoreStage>("ScoreStage").isActiveAndEnabled, () =>
            {
                // Traces the figure along its path, as the drawing tester does
                if (drawings.IsTracing)
                {
                    if (!pressed) drawings.SimulationOnPress();
                    pressed = true;
                    drawings.SimulationOnDrag("Root/UI Root/Content/StimulusContainer");
                }
                else pressed = false;

                bool targetShown = Engine.AllGameObjects.Any(o => o.activeInHierarchy && o.GetComponent<UISprite>() != null
                                                                  && o.GetComponent<UISprite>().spriteName == "circleGreen");
                if (!targetShown) { answered = false; return false; }
                if (answered || !Clickable(tap)) return false;
                Click(tap);
                answered = true;
                taps++;
                return true;
            }, 8000);
            Engine.Run(10);

            var session = OnlySession(Context.Get().CurrentUser.Key);
            Assert.Equal("TNT", session["gameType"]);
            var details = (Dictionary<string, object>)session["details"];
            List<Dictionary<string, object>> Trials(string stage, string task) =>
                ((List<object>)((Dictionary<string, object>)details[stage])[task]).Cast<Dictionary<string, object>>().ToList();
            var tapOnly = Trials("discriminationOnlyStage", "discrimination");
            var both = Trials("discriminationAndTraceStage", "discrimination");
            Assert.Equal(4, tapOnly.Count);
            Assert.Equal(4, both.Count);
            // Half the cues of each stage are targets; a tap answers each target and no other cue
            Assert.All(new[] { tapOnly, both }, stage => Assert.Equal(2, stage.Count(t => (bool)t["isValidCue"])));
            Assert.All(tapOnly.Concat(both), t => Assert.Equal(t["isValidCue"], t["buttonPressed"]));
            Assert.True(taps >= 4);
            // The figures traced while tapping and the one traced alone are recorded with their points
            Assert.NotEmpty(Trials("discriminationAndTraceStage", "trace"));
            var traced = Assert.Single(Trials("traceOnlyStage", "trace"));
            Assert.NotEmpty((List<object>)traced["samples"]);
        }

        // The longest run of items that hold the condition
        private static int MaxRun<T>(IEnumerable<T> items, Func<T, bool> condition)
        {
            int best = 0, run = 0;
            foreach (var item in items)
            {
                run = condition(item) ? run + 1 : 0;
                best = Math.Max(best, run);
            }
            return best;
        }

        // The longest run of items with equal keys
        private static int MaxRunOfEquals<T>(IList<T> items, Func<T, object> key) =>
            items.Count == 0 ? 0 : Enumerable.Range(0, items.Count).Max(i => MaxRun(items.Skip(i), t => Equals(key(t), key(items[i]))));

        [Fact]
        public void EachGameGeneratesItsTrialsByItsRules()
        {
            var clock = new AlriDex.Adapters.UnityTimeProvider();
            for (int seed = 1; seed <= 5; seed++)
            {
                // Sun and Moon: the color-only trials, then the shape-only ones, then the mixed ones, in which no answer, rule
                // or stimulus repeats more than allowed
                var sunAndMoon = new LANRATIX.ACE.Games.TaskSwitch2.Match.Controller(clock, new RandomGenerator(seed));
                sunAndMoon.StartMatch(new LANRATIX.ACE.Games.TaskSwitch2.GameDef("Real",
                    new SunAndMoonStageInfo { NumberOfTrials = 30, NumberOfColorOnlyTrials = 4, NumberOfShapeOnlyTrials = 3 }), false);
                var trials = sunAndMoon.Trials;
                Assert.Equal(37, trials.Length);
                Assert.All(trials.Take(4), t => Assert.Equal(LANRATIX.ACE.Games.TaskSwitch2.Match.TestType.Color, t.testType));
                Assert.All(trials.Skip(4).Take(3), t => Assert.Equal(LANRATIX.ACE.Games.TaskSwitch2.Match.TestType.Shape, t.testType));
                var mixed = trials.Skip(7).ToList();
                Assert.Contains(mixed, t => t.testType == LANRATIX.ACE.Games.TaskSwitch2.Match.TestType.Color);
                Assert.Contains(mixed, t => t.testType == LANRATIX.ACE.Games.TaskSwitch2.Match.TestType.Shape);
                Assert.All(mixed, t => Assert.Equal(t.testType == LANRATIX.ACE.Games.TaskSwitch2.Match.TestType.Shape
                    ? (t.shape == LANRATIX.ACE.Games.TaskSwitch2.Match.Shapes.Sun) : (t.color == LANRATIX.ACE.Games.TaskSwitch2.Match.Colors.Orange),
                    t.answer == LANRATIX.ACE.Games.TaskSwitch2.Match.SymbolResponse.OrangeSun));
                Assert.True(MaxRunOfEquals(mixed, t => t.answer) <= 3);
                Assert.True(MaxRunOfEquals(mixed, t => t.testType) <= 3);
                Assert.True(MaxRunOfEquals(mixed, t => (t.shape, t.color)) <= 2);

                // UFO: the no-go trials spread evenly over the blocks of ten trials, never more than three in a row
                var ufo = new LANRATIX.ACE.Games.SAAT.Match.Controller(clock, new RandomGenerator(seed), true);
                ufo.StartMatch(new LANRATIX.ACE.Games.SAAT.GameDef("Real", new UFOStageInfo { NumberOfTrials = 30, TargetFrequency = 0.8 }), false, false);
                var ufoTrials = ufo.Trials;
                Assert.Equal(30, ufoTrials.Length);
                Assert.Equal(24, ufoTrials.Count(t => t.isTarget));
                for (int block = 0; block < 3; block++)
                    Assert.Equal(2, ufoTrials.Skip(block * 10).Take(10).Count(t => !t.isTarget));
                Assert.True(MaxRun(ufoTrials, t => !t.isTarget) <= 3);

                // Triangle Trace: the share of target cues and of high-conflict lures, the rest low-conflict lures
                var tnt = new LANRATIX.ACE.Games.TNT.Discrimination.Controller(clock, new RandomGenerator(seed));
                tnt.StartMatch(new LANRATIX.ACE.Games.TNT.GameDef("Real",
                    new TriangleTraceStageInfo { TapTrialCount = 30, TntTrialCount = 20, PercentageOfTargetCues = 0.5, PercentageOfHclCues = 0.2 }), false, true);
                var cues = tnt.Trials.Select(t => t.testType).ToList();
                Assert.Equal(30, cues.Count);
                Assert.Equal(15, cues.Count(c => c == LANRATIX.ACE.Games.TNT.Discrimination.TestType.Target));
                Assert.Equal(6, cues.Count(c => c == LANRATIX.ACE.Games.TNT.Discrimination.TestType.HCL));
                Assert.Equal(9, cues.Count(c => c == LANRATIX.ACE.Games.TNT.Discrimination.TestType.LCL));
                tnt.StartMatch(tnt.GameDef, false, false);
                Assert.Equal(20, tnt.Trials.Length);
            }
        }

        [Fact]
        public void GlobalConfigLocksTheGamesToPlayInOrderAndKeepsTheAdminsOrder()
        {
            var config = GlobalConfig.Get();
            Assert.Equal(new[] { "TaskSwitch2", "SAAT", "TNT" }, config.ActiveGames);
            Assert.Equal(3, config.CurrentUnlockedGame);
            Assert.False(config.IsGameLocked("TNT"));

            // The first two games open one after the other; the rest once they were played in this playthrough
            var user = new LANRATIX.ACE.Users.User("player");
            Context.Get().CurrentUser = user;
            config.SetPlayInOrderUntil(2);
            Assert.Equal(1, config.CurrentUnlockedGame);
            Assert.False(config.IsGameLocked("TaskSwitch2"));
            Assert.True(config.IsGameLocked("SAAT"));
            Assert.True(config.IsGameLocked("TNT"));
            user.SetScoreForGame("TaskSwitch2", 100);
            Assert.Equal(2, config.CurrentUnlockedGame);
            Assert.True(config.IsGameLocked("TNT"));
            user.SetScoreForGame("SAAT", 100);
            Assert.False(config.IsGameLocked("TNT"));
            user.MarkCurrentPlaythroughAsEnded(true);
            Assert.Equal(1, config.CurrentUnlockedGame);

            // The admin's order and switches are kept in the device's preferences
            config.RecalculateLockedGames(new List<string> { "TNT", "TaskSwitch2", "SAAT" });
            config.SetGameActive("SAAT", false);
            config.Reload();
            Assert.Equal(new[] { "TNT", "TaskSwitch2" }, config.ActiveGames);
            Assert.False(config.IsGameActive("SAAT"));
            Assert.True(config.IsGameLocked("SAAT"));
            Assert.False(config.IsGameLocked("TNT"));
            Assert.True(config.IsGameLocked("TaskSwitch2"));
        }

        [Fact]
        public void TheSyncBufferKeepsWhatFailedToSendAndReplaysIt()
        {
            var manager = new GameObject("FirebaseSyncBuffer").AddComponent<SyncBufferManager>();
            manager.AutoSync = false;
            Engine.Run(2);
            var sessions = Context.Get().FbBasePath.Child("sessions").Child("player");
            var data = new Dictionary<string, object> { { "prefsKey", "session-1" }, { "gameType", "TNT" }, { "FinishStatus", "Given_for_finished" } };

            FirebaseStandIn.FailNext = 1;
            var push = manager.Push(sessions, data);
            Assert.True(Engine.RunUntil(() => !manager.PerformingPushAction, 100));
            Assert.Null(FirebaseStandIn.Get("appdata.example", "versions/standard__131Fke6K/sessions/player"));
            manager.StartCoroutine(manager.UpdateBuffer());
            Engine.Run(5);
            Assert.False(manager.BufferIsEmpty);

            var sync = manager.TryToSyncWithServer();
            Assert.True(Engine.RunUntil(() => sync.Value == SyncBufferManager.SyncResults.Successful, 200));
            var stored = (Dictionary<string, object>)FirebaseStandIn.Get("appdata.example", "versions/standard__131Fke6K/sessions/player/session-1");
            Assert.Equal("TNT", stored["gameType"]);
            Assert.False(stored.ContainsKey("prefsKey"));
            manager.StartCoroutine(manager.UpdateBuffer());
            Engine.Run(5);
            Assert.True(manager.BufferIsEmpty);
            var again = manager.TryToSyncWithServer();
            Assert.True(Engine.RunUntil(() => again.Value == SyncBufferManager.SyncResults.NothingToSync, 100));
        }

        [Fact]
        public void TheAppRoutesLogsInTakesTheDemographicsAndLogsOut()
        {
            AceScenes.RegisterApp();
            FirebaseStandIn.Set("appdata.example", "versions/standard__131Fke6K/participants/ada",
                new Dictionary<string, object> { { "username", "ada" }, { "createdAt", 1700000000L }, { "updatedAt", 1700000000L } });
            SceneManager.LoadScene("RootScene");
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "EngageAuthentication", 200));
            Engine.Run(5);
            var username = Find<UIInput>("Username");
            var submit = Find<UIButton>("LoginBtn");

            // A user the server does not hold is refused
            username.value = "nobody";
            Click(submit);
            Engine.Run(20);
            Assert.Null(Context.Get().CurrentUser);
            Assert.Equal("Auth_ErrorUserNotFound", Find<I2.Loc.Localize>("ErrorMessage").Term);

            // One it holds logs in and, lacking the demographics, goes to the introduction
            username.value = "Ada";
            Click(submit);
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Introduction", 200));
            Assert.Equal("ada", Context.Get().CurrentUser.Key);
            // The sequence takes a next step a second after the last one at the soonest
            Engine.Run(60);
            Click(Find<UIButton>("FemaleBtn"));
            Engine.Run(70);
            Find<UIInput>("AgeInput").value = "34";
            Click(Find<UIButton>("SubmitBtn"));
            Engine.Run(70);
            Click(Find<UIButton>("LeftBtn"));
            Engine.Run(70);
            Click(Find<UIButton>("ContinueBtn"));
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "GamesMap", 200));
            var stored = (Dictionary<string, object>)FirebaseStandIn.Get("appdata.example", "versions/standard__131Fke6K/participants/ada");
            Assert.Equal("FEMALE", stored["gender"]);
            Assert.Equal(34L, stored["age"]);
            Assert.Equal("LEFT", stored["handedness"]);

            // The games map lights a light for each game the user may open
            Engine.Run(10);
            Assert.Equal(3, Find<UIWidget>("Lights").transform.childCount);

            // The local admin's toggles set the device's configuration
            var admin = AceScenes.BuildAdmin(Find<UIWidget>("Background").transform);
            admin.gameObject.SetActive(true);
            Engine.Run(20);
            Find<UIToggle>("DemoToggle").value = true;
            Find<UIToggle>("StatsToggle").value = true;
            Engine.Run(10);
            Assert.True(GlobalConfig.DemoMode);
            Assert.True(GlobalConfig.ActiveStats);
            Find<UIToggle>("DemoToggle").value = false;
            Engine.Run(10);
            Assert.False(GlobalConfig.DemoMode);
            Object.Destroy(admin.gameObject);

            // The app boots again into the stored user's games map
            Engine.Reset();
            AceScenes.RegisterApp();
            AceScenes.SetField(Context.Get(), "_currentUser", null);
            PlayerPrefsStore.Reload();
            SceneManager.LoadScene("RootScene");
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "GamesMap", 300));
            Assert.Equal("FEMALE", Context.Get().CurrentUser.Gender);

            // Closing the session forgets the user and goes back to the log-in
            Engine.Run(10);
            Click(Find<UIButton>("ClosesessionBtn"));
            Engine.Run(2);
            Click(Find<UIButton>("LogoutBtn"));
            Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "EngageAuthentication", 300));
            Assert.Null(Context.Get().CurrentUser);
        }
    }
}
