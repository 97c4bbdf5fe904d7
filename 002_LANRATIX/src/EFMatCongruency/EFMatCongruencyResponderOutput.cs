using UnityEngine;
using TaskPattern;

namespace EFMatCongruency
{
///<summary>
/// Contains output from the EFMatCongruency task responses.
///</summary>
public class EFMatCongruencyResponderOutput : GeneralTaskResponderOutput
{
    /// <summary>
    /// EFMatCongruencyResponder does not assign these fields, so from that responder they stay
    /// false and 0.
    /// </summary>
    public bool timedOut;
    public double responseTime;
}
}
