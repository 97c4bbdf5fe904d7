// Stands for the absent audio task engines that MenuManager.InitiateTask hands assessments to (QAAQ, spatial release,
// pipes, Space Race, swipe, dichotic sentences, digit sequence, dial, yes/no, open interval, custom selection): see AbsentPanels.cs.
using AbsentParts;
using RALNOFEN.Scripting;
using Stimuli;

public class QAAQTaskEngine : AbsentEngine
{
    /// <summary>
    /// Every engine in this file ignores the assessment and the script context and plays no trial,
    /// whereas the real engine would present the assessment before its stage ends.
    /// </summary>
    public void BeginTask(AssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The QAAQ task engine");
}

public class PipesTaskEngine : AbsentEngine
{
    public void BeginTask(AssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The Pipes task engine");
}

public class SpaceRaceEngine : AbsentEngine
{
    public void BeginTask(AssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The Space Race engine");
}

public class SwipeTaskEngine : AbsentEngine
{
    public void BeginTask(AssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The swipe task engine");
}

public class DichoticSentencesTaskEngine : AbsentEngine
{
    public void BeginTask(AssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The dichotic sentences task engine");
}

public class DigitSequenceEngine : AbsentEngine
{
    public void BeginTask(AssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The digit sequence engine");
}

public class DialTaskEngine : AbsentEngine
{
    public void BeginTask(AssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The dial task engine");
}

public class YesNoTaskEngine : AbsentEngine
{
    public void BeginTask(AssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The yes/no task engine");
}

public class OpenIntervalTaskEngine : AbsentEngine
{
    public void BeginTask(AssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The open interval task engine");
}

public class CustomSelectionTaskEngine : AbsentEngine
{
    public void BeginTask(AssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The custom selection task engine");
}

namespace SR.Databased
{
    public class SpatialReleaseEngine : AbsentEngine
    {
        public void BeginTask(AssessmentInfo assessment, GlobalRuntimeContext scriptContext) => EndStage("The spatial release (CRM grid) engine");
    }
}
