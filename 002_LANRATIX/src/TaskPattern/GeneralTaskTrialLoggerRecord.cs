/*
 * Trial log record holding one trial output.
 */
using UnityEngine;

namespace TaskPattern
{
    public class GeneralTaskTrialLoggerRecord : ITaskTrialLoggerRecord
    {
        public ITaskTrialOutput trialOutput;
    }
}
