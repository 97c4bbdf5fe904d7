/*
 * Settings passed into MagnitudeComparisonController, which reads only viewElements.
 */
using RALNOFEN.Scripting;
using RALNOFEN.Study;
using Stimuli;

public class MagnitudeComparisonControllerConfig
{
	public MagnitudeComparisonControllerViewElements viewElements;
	public MagnitudeComparisonTaskStageInfo baseStageInfo;
	public bool studyMode;
	public GlobalRuntimeContext scriptContext; 
}
