/*
 * Checks parameter objects and a constrained random sequence. A DogsAndMonkeysStageInfo starts
 * from its property defaults, is copied through Serialize and Deserialize, and then takes a value
 * named by a key from a GlobalRuntimeContext. A name missing from the context throws. The sequence
 * test repeats generation so that the counts and the run limit are checked on many random draws.
 */
using System.Linq;
using Algorithm.RandomSequenceConstraint;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using Stimuli;
using Xunit;

namespace Games.Tests
{
    public class ParametersTests
    {
        private static DogsAndMonkeysStageInfo NewStage()
        {
            var stage = new DogsAndMonkeysStageInfo();
            ((IPropertyGroup)stage).InitializeProperties();
            return stage;
        }

        [Fact]
        public void StageInfoTakesDefaultsRoundTripsAndTakesScriptOverrides()
        {
            DogsAndMonkeysStageInfo stage = NewStage();
            Assert.Equal("Dogs and Monkeys", stage.StageLabel);
            Assert.Equal(12, stage.NumMixedLeftTargetRounds);
            Assert.False(stage.ShowEndingScore);

            stage.NumMixedLeftTargetRounds = 7;
            stage.StageLabel = "D&M";
            stage.ShowEndingScoreKey = "showScore";
            DogsAndMonkeysStageInfo copy = NewStage();
            copy.Deserialize(stage.Serialize());
            Assert.Equal(7, copy.NumMixedLeftTargetRounds);
            Assert.Equal("D&M", copy.StageLabel);
            Assert.Equal("showScore", copy.ShowEndingScoreKey);

            var context = new GlobalRuntimeContext();
            // The key set on the stage names this bool variable, and InitializeParameters reads it
            // into ShowEndingScore, so the default false becomes true.
            context.AddOrSetValue("showScore", typeof(bool), true);
            copy.InitializeParameters(context);
            Assert.True(copy.ShowEndingScore);
        }

        [Fact]
        public void MissingScriptVariableIsAnError()
        {
            DogsAndMonkeysStageInfo stage = NewStage();
            stage.ShowEndingScoreKey = "absent";
            Assert.Throws<ScriptRuntimeException>(() => stage.InitializeParameters(new GlobalRuntimeContext()));
        }

        [Fact]
        public void ConstrainedSequenceKeepsCountsAndMaxRun()
        {
            // Ten elements of type 0 and ten of type 1, with at most two equal elements in a row.
            var generator = new ConstrainedElementTypeSequenceGenerator(new[] { 10, 10 },
                new IRandomSequenceConstraint[] { new MaxConsecutiveConstraint { MaxConsecutive = 2 } });
            for (int attempt = 0; attempt < 20; attempt++)
            {
                var sequence = generator.GenerateFullList();
                Assert.Equal(10, sequence.Count(e => e == 0));
                Assert.Equal(10, sequence.Count(e => e == 1));
                for (int i = 2; i < sequence.Count; i++)
                {
                    // Starting at 2 checks every triple: no element may equal both of the two
                    // before it, so 0,0,0 fails while 0,0,1 passes.
                    Assert.False(sequence[i] == sequence[i - 1] && sequence[i] == sequence[i - 2]);
                }
            }
        }
    }
}
