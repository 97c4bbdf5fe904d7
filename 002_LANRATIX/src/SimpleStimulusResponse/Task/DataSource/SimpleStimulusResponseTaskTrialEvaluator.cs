using System.Linq;
using SimpleStimulusResponse.Task.ItemConfigurator;
using TaskPattern;

namespace SimpleStimulusResponse.Task.DataSource
{

/// <summary>
/// Trial evaluator that evaluates if a candidate was correct or not based on their response.
/// </summary>
public class SimpleStimulusResponseTaskTrialEvaluator : ITrialEvaluator
{
    /// <summary>
    /// selectedIndex indexes Responses, which holds only the responses whose labels were found. An
    /// index out of range throws from ElementAt.
    /// </summary>
    public bool Evaluate(SimpleStimulusResponseTaskItemConfigurator taskItemConfig, int selectedIndex)
    {
        return taskItemConfig.Responses.ElementAt(selectedIndex).responseData.isCorrect;   
    }
}
}
