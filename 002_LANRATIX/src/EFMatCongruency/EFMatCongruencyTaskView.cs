using UnityEngine;

using TaskPattern;
using EFMat;

namespace EFMatCongruency
{
///<summary>
/// Any view that COMPLETELY covers the game viewport that is managed
/// by the EFMatCongruencyTask should use this view.
///
/// This view is ideal for intermission views, scoreboards, instructions,
/// results etc.
///</summary>
public class EFMatCongruencyTaskView : GeneralTaskView
{
    private EFMatCongruencyTaskViewElements _elements
    {
        get { return Elements as EFMatCongruencyTaskViewElements; }
    }

    /// <summary>
    /// Requires Elements to be an EFMatCongruencyTaskViewElements with container assigned.
    /// Otherwise this line throws a NullReferenceException.
    /// </summary>
    override protected bool DoPresent()
    {
        _elements.container.gameObject.SetActive(true);
        return false;
    }
}
}
