/*
 * Logs trials: adds records and results, returns the record list, and finalizes the log.
 */
using System.Collections.Generic;

namespace TaskPattern
{
    public interface ITaskTrialLogger
    {
        void AddRecord(ITaskTrialLoggerRecord record);

        void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput);

        List<ITaskTrialLoggerRecord> TrialRecords();

        void Finalize();
    }
}
