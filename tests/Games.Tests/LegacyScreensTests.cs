/*
 * Runs five legacy panels directly: each test loads the panel's scene, calls BeginTask with a
 * stage info from Stage<T>, then answers with card taps, drags, or clicks on named buttons until
 * the shared runner records one advance, or for EFMat PASAT+ one abort. Begin, Named and TapCard
 * are the shared steps. Begin loads and steps the scene before the panel lookup, Named finds one
 * component by its GameObject name, and TapCard waits for a tappable pair before choosing a card.
 * Text on Screen() is checked between phases to confirm which instruction or prompt is up.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using EFMatNumberLine;
using NumericalStroop;
using PasatPlusTraining;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using Stimuli;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

namespace Games.Tests
{
    // The legacy screens that no menu routes to (Numerical Stroop, Magnitude Comparison, Number Line, PASAT+ Training, EFMat
    // PASAT+), each run from its panel's BeginTask in its scene of the start's table and answered by clicks until the panel
    // ends the stage.
    public class LegacyScreensTests : StandInTestBase
    {
        /// <summary>
        /// A new instance per fact, so each test counts its own advances and aborts from zero.
        /// </summary>
        private readonly RecordingRunner runner = RecordingRunner.Install();

        // The panel's scene from the start's table
        private static T Begin<T>(string scene) where T : MonoBehaviour
        {
            // Scenes are registered before loading, and one engine step runs after the load, so
            // the panel is looked up only after the loaded scene has been stepped.
            Program.RegisterScenes();
            SceneManager.LoadScene(scene);
            Engine.Step();
            return Object.FindObjectOfType<T>();
        }

        private static T Named<T>(string name) where T : Component
        {
            // Single throws unless exactly one component of type T has the name, so a missing or
            // duplicated object fails the test at once.
            return Object.FindObjectsOfType<T>().Single(c => c.name == name);
        }

        /// <summary>
        /// One empty pointer event with no EventSystem, reused for every card tap and drag start.
        /// </summary>
        private static readonly PointerEventData Pointer = new PointerEventData(null);

        // Taps the larger (or, when asked, the smaller) of the two cards once both are up and tappable
        private static void TapCard(Func<Card> left, Func<Card> right, Func<Card, float> value, bool larger)
        {
            // Requires both cards to be present and enabled, and the left one active in the
            // hierarchy, within the limit of 200 given to RunUntil; otherwise the assert fails.
            Assert.True(Engine.RunUntil(() => left() != null && right() != null && !left().Disabled && !right().Disabled
                                              && left().gameObject.activeInHierarchy, 200));
            // E.g. left 7 and right 3 with larger true taps left, and with larger false taps
            // right. On equal values leftIsLarger is false, so asking for the larger taps the
            // right card.
            bool leftIsLarger = value(left()) > value(right());
            (leftIsLarger == larger ? left() : right()).OnPointerClick(Pointer);
            // Two engine runs after the tap, before the caller checks the screen or taps again.
            Engine.Run(2);
        }

        [Fact]
        public void NumericalStroopGivesARemedialPracticeAfterAMistakeThenRunsSixtyPairs()
        {
            var panel = Begin<NumericalStroopTaskModePanel>("NumericalStroopScene");
            panel.BeginTask(Stage<NumericalStroopTaskStageInfo>(), new GlobalRuntimeContext());
            Engine.Run(2);

            var left = Named<NumericalStroopCardStack>("leftCardStack");
            var right = Named<NumericalStroopCardStack>("rightCardStack");
            var task = Object.FindObjectOfType<NumericalStroopTask>();
            Func<Card> l = () => left.TopCard, r = () => right.TopCard;
            // Stroop cards are compared by NumericalStroopCard.Value through a cast, while
            // Magnitude uses Card.Value directly.
            Func<Card, float> value = c => ((NumericalStroopCard)c).Value;

            Assert.Contains("Do not look at how big the number is drawn.", Screen());
            Click("startButton");
            TapCard(l, r, value, true);
            // Tapping the smaller card is the one practice mistake that brings the second
            // practice.
            TapCard(l, r, value, false);
            Assert.True(Engine.RunUntil(() => Screen().Contains("Let's try another practice!"), 100));
            // The engine runs on for a second after the prompt shows, before the start button is
            // clicked.
            Engine.RunFor(1f);
            Click("startButton");
            TapCard(l, r, value, true);
            TapCard(l, r, value, true);
            Assert.True(Engine.RunUntil(() => Screen().Contains("Now we will start the game!"), 100));
            Engine.RunFor(1f);
            Click("startButton");

            for (int i = 0; i < 60; i++)
            {
                // Checked before each tap, so the stage must not end before all 60 pairs have been
                // answered.
                Assert.Equal(0, runner.Advanced);
                // Every tenth pair (i = 0, 10, ... 50) gets the smaller card, so 6 of 60 are
                // wrong: numCorrect 54 and numIncorrect 6.
                TapCard(l, r, value, i % 10 != 0);
            }
            Assert.True(Engine.RunUntil(() => runner.Advanced == 1, 100));
            Assert.Equal(54, task.numCorrect);
            Assert.Equal(6, task.numIncorrect);
            Assert.Equal(0, runner.Aborted);
        }

        [Fact]
        public void MagnitudeComparisonMovesFromPracticeToTwentyFourPairsAndEnds()
        {
            var panel = Begin<MagnitudeComparisonTaskModePanel>("MagnitudeComparisonScene");
            panel.BeginTask(Stage<MagnitudeComparisonTaskStageInfo>(), new GlobalRuntimeContext());
            Engine.Run(2);

            var left = Named<MagnitudeComparisonCardStack>("leftCardStack");
            var right = Named<MagnitudeComparisonCardStack>("rightCardStack");
            Func<Card> l = () => left.TopCard, r = () => right.TopCard;
            Func<Card, float> value = c => c.Value;

            Assert.Contains("Tap on the higher number", Screen());
            Click("startButton");
            // the practice pairs in their order: 850 or 175, then 25 or 70
            Assert.Contains("850", Screen());
            TapCard(l, r, value, true);
            // The second practice pair is awaited by its 70 before the tap.
            Assert.True(Engine.RunUntil(() => Screen().Contains("70"), 100));
            TapCard(l, r, value, true);
            Assert.True(Engine.RunUntil(() => Screen().Contains("Now we will start the game!"), 100));
            Engine.RunFor(1f);
            Click("startButton");

            for (int i = 0; i < 24; i++)
            {
                Assert.Equal(0, runner.Advanced);
                // All 24 game pairs are answered with the larger card.
                TapCard(l, r, value, true);
            }
            Assert.True(Engine.RunUntil(() => runner.Advanced == 1, 100));
            Assert.Equal(0, runner.Aborted);
        }

        [Fact]
        public void NumberLineTakesADraggedCardOnSubmitAndEndsAfterItsPairs()
        {
            var panel = Begin<NumberLineTaskModePanel>("NumberLineScene");
            panel.BeginTask(Stage<NumberLineTaskStageInfo>(), new GlobalRuntimeContext());
            Engine.Run(2);

            var stack = Object.FindObjectOfType<NumberLineCardStack>();
            var line = Object.FindObjectOfType<NumberLine>();

            Assert.Contains("mark numbers where they belong on a number line", Screen());
            int cards = 0;
            // The cap of 40 stops a run that never ends; 25 cards are expected.
            while (runner.Advanced == 0 && cards < 40)
            {
                // A startButton entry in the screen text means an instruction screen is up; it is
                // clicked and the loop checks again.
                if (Screen().Contains("] startButton"))
                {
                    Click("startButton");
                    continue;
                }
                // Since && binds tighter than ||, the end of the stage alone also stops the wait;
                // otherwise the top card must have text that is shown on screen.
                Assert.True(Engine.RunUntil(() => stack.TopCard != null && stack.TopCard.TextValue.Length > 0
                                                  && Screen().Contains(stack.TopCard.TextValue) || runner.Advanced > 0, 400));
                if (runner.Advanced > 0)
                {
                    break;
                }
                var card = (NumberLineCard)stack.TopCard;
                card.OnBeginDrag(Pointer);
                Engine.Run(1);
                // The drag delta is the card's fraction of UpperBound times 1000: e.g. value 25 on
                // a line to 100 drags 250.
                card.OnDrag(new PointerEventData(null) { delta = new Vector2(card.Value / line.UpperBound * 1000, 0) });
                card.OnEndDrag(new PointerEventData(null));
                Engine.Run(1);
                Click("submitButton");
                // The three-argument Assert.Equal compares to one decimal place, so Selection must
                // match the card's value that closely.
                Assert.Equal(card.Value, line.Selection, 1);
                cards++;
                // The engine runs on for 2.1 before the next card is looked for.
                Engine.RunFor(2.1f);
            }

            // three practice cards, all on their spots, so no remedial round, then the 22 cards of the game
            Assert.Equal(25, cards);
            Assert.Equal(1, runner.Advanced);
        }

        [Fact]
        public void PasatPlusTrainingRunsIntroTutorialAndBlocksUntilTheStageEnds()
        {
            var panel = Begin<PasatPlusTrainingModePanel>("PasatPlusTrainingScene");
            panel.BeginTask(Stage<PasatPlusTrainingStageInfo>(), new GlobalRuntimeContext());
            Engine.Run(2);

            Click("bntStart");
            // Four instruction pages, each showing the same instruction and each left with
            // btnNext.
            for (int i = 0; i < 4; i++)
            {
                Assert.Contains("Add the number you just saw to the one before it.", Screen());
                Click("btnNext");
            }

            var elements = Object.FindObjectOfType<PasatPlusStimulusAffordanceElements>();
            int answered = 0, explanations = 0;
            for (int step = 0; step < 80 && runner.Advanced == 0; step++)
            {
                // the answer buttons come back once the next number has dropped in
                Assert.True(Engine.RunUntil(() => Regex.IsMatch(Screen(), @"\] (5|btnContinue)\r?\n") || runner.Advanced > 0, 500));
                if (runner.Advanced > 0)
                {
                    break;
                }
                if (Screen().Contains("] btnContinue"))
                {
                    explanations++;
                    Click("btnContinue");
                    continue;
                }
                // The answer is the sum of the two shown labels: e.g. 3 and 4 clicks the button
                // named 7. int.Parse throws if a label is not a number.
                int sum = int.Parse(elements.numberLeft.label.text) + int.Parse(elements.numberRight.label.text);
                Click(sum.ToString());
                answered++;
            }
            Assert.Equal(1, runner.Advanced);
            // six practice sums right, the explanation before the game, then the game's block of ten
            Assert.Equal(16, answered);
            Assert.Equal(1, explanations);
        }

        [Fact]
        public void EFMatPasatPlusOffersOnlyItsQuitButtonWhichAbortsTheBatteryOnceConfirmed()
        {
            StartMenu();
            // The additive load puts this scene beside the ones already loaded instead of
            // replacing them.
            SceneManager.LoadScene("EFMatPasatPlusTaskScene", LoadSceneMode.Additive);
            Engine.Step();
            Object.FindObjectOfType<EFMatPasatPlusTaskModePanel>().BeginTask(Stage<EFMatPasatPlusTaskStageInfo>(), new GlobalRuntimeContext());
            Engine.Run(2);

            // its controller has no task to run: the quit button, then the dialog's confirmation, abort the battery
            Click("btnQuit");
            // Quit alone aborts nothing; only Confirm in the dialog does.
            Assert.Equal(0, runner.Aborted);
            Click("Confirm");
            Assert.Equal(1, runner.Aborted);
            // The abort is not counted as an advance.
            Assert.Equal(0, runner.Advanced);
        }
    }
}
