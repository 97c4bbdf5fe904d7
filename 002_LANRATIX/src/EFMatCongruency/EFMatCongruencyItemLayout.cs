using System.Collections.Generic;
using UnityEngine;

namespace EFMatCongruency
{
///<summary>
/// Apply layout rules to items.
///</summary>
public class EFMatCongruencyItemLayout
{
    /// <summary>
    /// Virtual and empty, so the items are left exactly where they are unless a subclass overrides
    /// this.
    /// </summary>
    public virtual void LayoutItems(List<Transform> items)
    {

    }
}
}
