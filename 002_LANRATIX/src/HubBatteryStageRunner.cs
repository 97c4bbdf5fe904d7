/*
 * Runs a hub stage. Each advance loads the hub scene, gives its IHubController the display names
 * of the non-configuration stages, and awaits the index the user picks. That index counts only
 * non-configuration stages, so it is mapped back onto the full list. Every configuration stage
 * placed before the chosen stage is then applied in order. A negative or out-of-range index, or a
 * missing controller, marks the hub complete and returns null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RALNOFEN.Parameters;
using Stimuli;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HubBatteryStageRunner : BaseBatteryStageRunner
{
	private readonly HubBatteryStageInfo _hubStageInfo;

	private readonly List<BatteryStageInfo> _batteryStages;
	private bool _isComplete;

	public HubBatteryStageRunner(
		HubBatteryStageInfo hubStageInfo,
		IEnumerable<BatteryStageInfo> batteryStages,
		RALNOFEN.Scripting.GlobalRuntimeContext scriptContext,
		MenuManager menuManager
	) : base(scriptContext, menuManager)
	{
		_hubStageInfo = hubStageInfo;
		// Copied to a list so that the name list, the index lookup and the configuration pass all
		// walk the same order.
		_batteryStages = batteryStages.ToList();
	}

	protected override async Task<BatteryStageInfo> AdvanceToNextStage()
	{
		var scene = await menuManager.InitiateHub(_hubStageInfo.HubSceneName);

		var stageNames = _batteryStages
			.Where(stage => stage is not ConfigurationStageInfo)
			.Select(stage => stage.DisplayName).ToList();

		// Grab a link to the hub controller
		var hubController = GetHubController(scene);
		if (hubController == null)
		{
			Debug.LogError($"Failed to find IHubController in scene {_hubStageInfo.HubSceneName}");
			_isComplete = true;
			return null;
		}

		hubController.SetStageList(stageNames);

		var index = await hubController.GetNextStageIndex();
		var nextStage = GetStageInfoByIndex(index);
		if (nextStage == null)
		{
			_isComplete = true;
			return null;
		}

		ApplyConfigurationForStage(nextStage);
		return nextStage;
	}

	private BatteryStageInfo GetStageInfoByIndex(int index)
	{
		// Negative indexes, such as the -1 sent by Quit, end the hub.
		if (index < 0)
		{
			return null;
		}

		var stageCount = 0;

		foreach (var stage in _batteryStages)
		{
			if (stage is not ConfigurationStageInfo)
			{
				// For stages [Config A, Task X, Config B, Task Y], index 1 skips A, counts X as 0,
				// skips B, and returns Y.
				if (stageCount == index)
				{
					return stage;
				}

				stageCount++;
			}
		}

		return null;
	}

	private void ApplyConfigurationForStage(BatteryStageInfo nextStage)
	{
		// Configuration is rebuilt from scratch on each selection. For Y in that example, A and
		// then B are applied, and stages after Y are never reached.
		ClearConfiguration();

		// Loop through all battery stages in order and apply configurations for configuration stages
		// until we reach the next stage
		foreach (var batteryStage in _batteryStages)
		{
			if (batteryStage == nextStage)
			{
				break;
			}

			if (batteryStage is ConfigurationStageInfo configStage && configStage.BatteryStageConfiguration != null)
			{
				// Each configuration has its parameters initialized from the script context, is
				// applied, and then writes its outputs back to the context, in that order.
				configStage.BatteryStageConfiguration.InitializeParameters(scriptContext);
				ApplyConfiguration(configStage.BatteryStageConfiguration);
				configStage.BatteryStageConfiguration.PopulateScriptContextOutputs(scriptContext);
			}
		}
	}

	private IHubController GetHubController(Scene scene)
	{
		foreach (var obj in scene.GetRootGameObjects())
		{
			// Passing true includes inactive objects in the search.
			var controller = obj.GetComponentInChildren<IHubController>(true);
			if (controller != null)
			{
				return controller;
			}
		}

		return null;
	}

	public override async Task<bool> Abort(bool fromParent)
	{
		if (_isComplete)
		{
			// If we have completed the Hub Stage we can simply abort.
			return await base.Abort(fromParent);
		}

		// Before completion, aborting only aborts the child runner and pops every sub-battery; it
		// still reports false.
		if (subBatteryRunner != null)
		{
			var aborted = await subBatteryRunner.Abort(true);
			// If the child runner refuses to abort, the sub-battery stack is left as it is.
			if (!aborted)
			{
				return false;
			}
		}

		while (PopSubBattery())
		{
		}

		return false;
	}
}
