/*
 * Starts the NumericalStroopEngine held in the view elements and relays its completion to the
 * caller's callback. End fires the stored callback once and then clears it, so a later EngineDone
 * or a second End does nothing.
 */
using UnityEngine;
using RALNOFEN.Scripting;

namespace NumericalStroop
{
public class NumericalStroopControllerConfig
{
    public NumericalStroopControllerViewElements viewElements;
    public Stimuli.NumericalStroopTaskStageInfo baseStageInfo;
    public GlobalRuntimeContext scriptContext;
    public bool studyMode;
}

public class NumericalStroopControllerViewElements : MonoBehaviour
{
    public NumericalStroopEngine tempTaskEngine;
}

public class NumericalStroopController
{
    NumericalStroopControllerConfig _config;
    System.Action _controllerDone;

    public NumericalStroopController(NumericalStroopControllerConfig config) {
        _config = config;
    }

    public void Begin(System.Action controllerDone)
    {
        _controllerDone = controllerDone;
        _config.viewElements.tempTaskEngine.PARTStart(EngineDone);
    }

    void EngineDone() {
        End();
    }


    public void End()
    {
        _controllerDone?.Invoke();
    _controllerDone = null;
    }

}
}
