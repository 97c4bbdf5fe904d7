/*
 * Response view that shows its container, clears the selection on presentation, and stamps the tap
 * time before the base handles a button tap.
 */
using UnityEngine;
using RALNOFEN.Utility;

using TaskPattern;

namespace EFMatCongruency
{
///<summary>
/// Container for resposne for the trial.
///</summary>
public class EFMatCongruencyResponseView : GeneralTaskResponseView
{
    private EFMatCongruencyResponseViewElements _elements
    {
        get { return Elements as EFMatCongruencyResponseViewElements; }
    }
    double _responseTime;

    override protected bool DoPresent()
    {
        _elements.container.gameObject.SetActive(true);
        // Reset on each presentation so a previous trial's choice is not carried over.
        _selectedButtonNum = -1;
            
        return false;
    }

    override protected void AddListeners()
    {
        RemoveListeners();
        EnableButtons(true);
    }

    override protected void RemoveListeners()
    {
        EnableButtons(false);
    }

    void EnableButtons(bool enable)
    {
    }

    override protected void TappedButton(int index)
    {
        // Taken before base.TappedButton runs, so it marks the tap itself; GetResponseTime keeps
        // returning it until the next tap.
        _responseTime = Epoch.Time;
        EnableButtons(false);
        base.TappedButton(index);
    }
    public double GetResponseTime()
    {
        return _responseTime;
    }
}
}
