/*
 * Inputs for the training controller: scene view references, a stage info, a scripting runtime
 * context and a study-mode flag.
 */
using RALNOFEN.Scripting;
using EFMGeneralTask.Algorithm;
using PasatPlusTraining;
using UnityEngine;

namespace PasatPlusTraining {
public class PasatPlusTrainingControllerConfig
{
    public PasatPlusTrainingControllerViewElements viewElements;
    public Stimuli.PasatPlusTrainingStageInfo baseStageInfo;
    public GlobalRuntimeContext scriptContext;
    public bool studyMode;
}

}
