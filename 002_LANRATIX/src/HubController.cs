/*
 * Connects the hub UI to the stage runner. SetStageList stores the names for the panel.
 * GetNextStageIndex awaits the next OnNextStageSelected call, then swaps in a fresh completion
 * source so each selection is consumed once.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

public class HubController : MonoBehaviour, IHubController
{

    private TaskCompletionSource<int> _nextStageCompletionSource = new();
    private List<string> _stageNames;
    public List<string> StageNames => _stageNames;
    public void SetStageList(List<string> stageNames) => _stageNames = stageNames;

    public async Task<int> GetNextStageIndex()
    {
        var result = await _nextStageCompletionSource.Task;
        _nextStageCompletionSource = new TaskCompletionSource<int>();
        return result;
    }

    public void OnNextStageSelected(int nextStageIndex)
    {
        // TrySetResult ignores any further selection until the awaiting call has swapped in a new
        // source.
        _nextStageCompletionSource.TrySetResult(nextStageIndex);
    }

}
