/*
 * Trial logger that keeps records in a list created on the first AddRecord. TrialRecords returns
 * that list, or null before any record is added. Finalize does nothing and can be overridden.
 */
using System.Collections.Generic;

namespace GeneralTask.Logger
{
	using Trial;
	
	public class GeneralTrialLogger : IGeneralTrialLogger
	{
		private List<IGeneralTrialLoggerRecord> _trialRecords;

		public void AddRecord(IGeneralTrialLoggerRecord record)
		{
			if (this._trialRecords == null)
			{
				this._trialRecords = new List<IGeneralTrialLoggerRecord>();
			}

			this._trialRecords.Add(record);
		}

		public List<IGeneralTrialLoggerRecord> TrialRecords()
		{
			return this._trialRecords;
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
