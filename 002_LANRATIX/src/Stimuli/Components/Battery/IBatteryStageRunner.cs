using System.Threading.Tasks;

namespace Stimuli
{
    // Runs the stages of a battery one after the other (BatteryManager holds the one that runs)
    public interface IBatteryStageRunner
    {
        // Starts the next stage; false once there is none left
        Task<bool> RunNextStage();

        // Ends the battery, with any sub-battery it runs
        Task Abort();

        // Ends the sub-battery being run, if any; false if there was none
        bool PopSubBattery();

        // Releases what the runner holds; safe to call more than once
        void Cleanup();

        bool HasConfiguration<T>() where T : class, IBatteryStageConfiguration;

        // The configuration of type T that a configuration stage applied, or null
        T GetConfiguration<T>() where T : class, IBatteryStageConfiguration;
    }
}
