// Stands for the absent psychophysical (PL) task engines (AB, yes/no, periphery, TL, Landolt C): see AbsentPanels.cs.
using AbsentParts;
using RALNOFEN.Scripting;
using Stimuli.PL;

namespace PL
{
    public class ABTaskEngine : AbsentEngine
    {
        /// <summary>
        /// The assessment and context are ignored and no trial runs, unlike the real PL engines,
        /// which would present the assessment first.
        /// </summary>
        public void BeginTask(PLAssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The PL AB task engine");
    }

    public class YesNoTaskEngine : AbsentEngine
    {
        public void BeginTask(PLAssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The PL yes/no task engine");
    }
}

namespace PL.Periphery
{
    public class PeripheryTaskEngine : AbsentEngine
    {
        public void BeginTask(PLAssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The PL periphery task engine");
    }
}

namespace PL.TL
{
    public class TLTaskEngine : AbsentEngine
    {
        public void BeginTask(PLAssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The PL TL task engine");
    }
}

namespace PL.LandoltC
{
    public class LandoltCTaskEngine : AbsentEngine
    {
        public void BeginTask(PLAssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The PL Landolt C task engine");
    }
}
