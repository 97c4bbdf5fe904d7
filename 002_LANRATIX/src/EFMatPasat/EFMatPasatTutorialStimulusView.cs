/*
 * Tutorial stimulus view that adds no behaviour to the general task view.
 */
using UnityEngine;
using EFMat;
using TaskPattern;

namespace EFMatPasat
{
    public class EFMatPasatTutorialStimulusView : GeneralTaskView
    {
    }
}
