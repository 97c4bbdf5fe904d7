/*
 * Scene references for the fluency task tutorial; adds nothing to the base set.
 */
using EFMat;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatFluency
{
    public class EFMatFluencyTaskTutorialViewElements : EFMatTaskTutorialViewElements
    {

    }
}
