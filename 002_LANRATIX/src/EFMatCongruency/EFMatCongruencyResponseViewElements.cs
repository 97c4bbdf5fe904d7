/*
 * Response elements type; adds nothing to the general base.
 */
using UnityEngine;
using TaskPattern;

namespace EFMatCongruency
{
public class EFMatCongruencyResponseViewElements : GeneralTaskResponseViewElements
{
    
}
}
