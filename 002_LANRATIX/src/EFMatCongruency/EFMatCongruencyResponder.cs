using UnityEngine;
using TaskPattern;

namespace EFMatCongruency
{
///<summary>
/// The responder prepares a ResponderOutput which contains the result from
///device facing activity in the task.
///</summary>
public class EFMatCongruencyResponder : GeneralTaskResponder
{
    bool timedout = false;

    override protected bool CanTimeout()
    {
        return true;
    }

    /// <summary>
    /// The 3-second limit is fixed here. The responseTime of 15 in EFMatCongruencyTimingConfig is
    /// not read by this responder.
    /// </summary>
    override protected float TimeoutDurationInSeconds()
    {
        return 3f;
    }

    protected override void OnTimeout()
    {
    }


    /// <summary>
    /// Only the start and elapsed times are copied over. timedOut and responseTime keep their
    /// defaults of false and 0.
    /// </summary>
    protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
    {
        return new EFMatCongruencyResponderOutput()
        {
            startTime = _startTime,
            elapsedTime = _elapsedTime,
        };
    }
}
}
