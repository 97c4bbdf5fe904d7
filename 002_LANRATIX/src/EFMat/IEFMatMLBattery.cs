/*
 * Contracts for stepping through a series of batteries, each pairing a config with a result. A
 * runner set up through Configure, which returns a runner, moves among its batteries with
 * Previous, Current and Next. It takes results through Update, reports Count and IsDone, and can
 * Reset. LoadNext hands the runner to a callback once loading is done.
 */
using System;
using System.Collections.Generic;

namespace EFMat
{
    public interface IEFMatMLBattery
    {
        IEFMatMLBatteryConfig Config { get; set; }
        IEFMatMLBatteryResult Result { get; set; }
    }

    public interface IEFMatMLBatteryResult
    {
    }

    public interface IEFMatMLBatteryRunnerConfig
    {
    }

    public interface IEFMatMLBatteryRunner
    {
        List<IEFMatMLBattery> Batteries();
        IEFMatMLBatteryRunner Configure(IEFMatMLBatteryRunnerConfig config);
        bool IsDone();
        int Count();
        void Reset();
        IEFMatMLBattery Previous();
        IEFMatMLBattery Current();
        IEFMatMLBattery Next();
        void Update(IEFMatMLBatteryResult result);
        void LoadNext(Action<IEFMatMLBatteryRunner> loadDone);
    }
}
