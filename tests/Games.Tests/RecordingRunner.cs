using System.Reflection;
using System.Threading.Tasks;
using Stimuli;

namespace Games.Tests
{
    // Stands for the battery that handed a stage to a screen run from its own entry: counts the stages it is asked to
    // advance past and the aborts (BatteryManager.AdvanceBatteryStage/AbortBattery reach it)
    public sealed class RecordingRunner : IBatteryStageRunner
    {
        /// <summary>
        /// This is the private static field BatteryManager reads; if it is renamed, GetField
        /// returns null and Install throws.
        /// </summary>
        private static readonly FieldInfo RunnerField =
            typeof(BatteryManager).GetField("batteryStageRunner", BindingFlags.Static | BindingFlags.NonPublic);

        public int Advanced, Aborted;

        /// <summary>
        /// The field is static: one runner serves all of BatteryManager until Remove or the next
        /// Install.
        /// </summary>
        public static RecordingRunner Install()
        {
            var runner = new RecordingRunner();
            RunnerField.SetValue(null, runner);
            return runner;
        }

        public static void Remove() => RunnerField.SetValue(null, null);

        public Task<bool> RunNextStage() { Advanced++; return Task.FromResult(true); }
        public Task Abort() { Aborted++; return Task.CompletedTask; }
        /// <summary>
        /// No sub-battery to return to, so an advance always lands in RunNextStage.
        /// </summary>
        public bool PopSubBattery() => false;
        public void Cleanup() { }
        public bool HasConfiguration<T>() where T : class, IBatteryStageConfiguration => false;
        public T GetConfiguration<T>() where T : class, IBatteryStageConfiguration => null;
    }
}
