using UnityEngine;

namespace EFMatCongruency
{
/// <summary>
/// The task data contains the set of all trial setups
/// </summary>
public class EFMatCongruencyDataset
{
    /// <summary>
    /// Only this class and its subclasses can set Count, and it stays 0 unless a subclass assigns
    /// it.
    /// </summary>
    public int Count { get; protected set; }
}
}
