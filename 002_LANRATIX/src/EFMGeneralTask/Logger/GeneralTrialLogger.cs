/*
 * Collects trial records in a list that is created on the first AddRecord and handed out as-is by
 * TrialRecords.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMGeneralTask.Logger
{
    public class GeneralTrialLogger : IGeneralTrialLogger
    {

        List<IGeneralTrialLoggerRecord> _trialRecords;
        
        public void AddRecord(IGeneralTrialLoggerRecord record)
        {
            if (this._trialRecords == null)
            {
                _trialRecords = new List<IGeneralTrialLoggerRecord>();
            }
            _trialRecords.Add(record);
        }


        /// <summary>
        /// Returns null until a record has been added, and callers get the list itself rather than
        /// a copy.
        /// </summary>
        public List<IGeneralTrialLoggerRecord> TrialRecords()
        {
            return _trialRecords;
        }

        public virtual void Finalize()
        {
            
        }
    }

    public class GeneralTrialLoggerRecord : IGeneralTrialLoggerRecord
    {
        public IGeneralTrialOutput trialOutput;
    }
}
