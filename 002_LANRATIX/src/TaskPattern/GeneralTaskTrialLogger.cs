/*
 * Trial logger that keeps added records in a list created on the first AddRecord; AddResults and
 * Finalize are empty virtual hooks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TaskPattern
{
    public class GeneralTaskTrialLogger : ITaskTrialLogger
    {
        // ---  Properties  ---
        protected List<ITaskTrialLoggerRecord> _trialRecords;

        // ---  AddRecord  ---
        public virtual void AddRecord(ITaskTrialLoggerRecord record)
        {
            // The list is created lazily, so TrialRecords returns null until a record has been
            // added.
            if (_trialRecords == null)
            {
                _trialRecords = new List<ITaskTrialLoggerRecord>();
            }
            
            // Null and duplicate records are stored as given, in insertion order.
            _trialRecords.Add(record);
        }

        // ---  AddResults  ---
        // ---  Add Results  ---

        public virtual void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {}
        
        // ---  TrialRecords  ---
        
        public List<ITaskTrialLoggerRecord> TrialRecords()
        {
            return _trialRecords;
        }
        
        // ---  Finalize  ---

        public virtual void Finalize()
        {}
    }
}
