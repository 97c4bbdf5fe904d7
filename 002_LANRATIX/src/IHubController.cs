/*
 * A contract that accepts a list of stage names and asynchronously returns the index of the next
 * stage.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

public interface IHubController
{
    void SetStageList(List<string> stageNames);
    Task<int> GetNextStageIndex();
}
