/*
 * Supplies battery stages fetched in batches from a server. Whenever the current batch runs out,
 * AdvanceToNextStage shows a wait overlay and sends the session id and the run history of every
 * stage served so far. It turns the returned JSON into a BatteryInfo and enumerates its
 * preprocessing stages followed by its stages. Each stage handed out gets a SwitchboardBatteryRun
 * entry, and a log monitor registered in the constructor appends log records to the newest entry
 * until Cleanup unregisters it. A server error ends the battery after a single instructions stage
 * showing the message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RALNOFEN.Scripting;
using RALNOFEN.Users;
using RALNOFEN.Web;
using RALNOFEN.Web.RequestModels;
using LightJson;
using Stimuli;
using Serialization;

namespace Stimuli.Components.Battery
{
    public class MatMLBatteryStageRunner: BaseBatteryStageRunner
    {
        /// <summary>
        /// Created once per runner and sent with every request, so all batches belong to one
        /// session.
        /// </summary>
        private readonly Guid _sessionGUID = Guid.NewGuid();
        /// <summary>
        /// Grows by one entry per stage served, and the whole list is sent with each request.
        /// </summary>
        private readonly List<SwitchboardBatteryRun> _runs = new List<SwitchboardBatteryRun>();
        private IEnumerator<BatteryStageInfo> _batteryStageEnumerator;
        private readonly int _logMonitorId;
        /// <summary>
        /// Once set, every later AdvanceToNextStage call returns null, so the error instructions
        /// stage is the last stage run.
        /// </summary>
        private bool _isErrorState;
        private readonly string primerBatteryFilename;

        public MatMLBatteryStageRunner(GlobalRuntimeContext scriptContext, MenuManager menuManager, string primerBatteryFilename)
            : base(scriptContext, menuManager)
        {
            // The returned id is kept so Cleanup can unregister this exact monitor.
            _logMonitorId = LogManager.RegisterLogMonitor(ReceieveLogData);
            this.primerBatteryFilename = primerBatteryFilename;
        }

        protected override async Task<BatteryStageInfo> AdvanceToNextStage()
        {
            if (_isErrorState)
            {
                return null;
            }

            // Stages left in the current batch are served before the server is asked for more.
            var stage = AdvanceExistingBattery();
            if (stage != null)
            {
                return stage;
            }

            var userName = PlayerData.UserName;
            var org = "";
            var versionString = "";
            var params1 = new GeneralPartLog("FakeMLLog", null);

            // show the overlay
            SimpleOverlayUI.Show("Please wait while we prepare your next task...", 0.5f, true);

            var batteryResponse = await AWSServer.GetSwitchboardBatteryFromMatMlAsync(
                userName, org, _sessionGUID, params1.FilenamePrefix, versionString, primerBatteryFilename, params1.Headers, _runs);

            // hide the loading overlay
            SimpleOverlayUI.Hide();

            if (batteryResponse.HasError)
            {
                _isErrorState = true;
                // The server's message is shown in an instructions stage; it is not recorded in
                // _runs.
                return new InstructionsStageInfo("Server Communication Error", batteryResponse.ErrorMessage);
            }

            var batteryJson = batteryResponse.Value;

            // if the battery response indicates no battery at all...
            if (batteryJson == null || batteryJson.Count == 0)
            {
                // An empty response ends the battery, and the base runner then cleans up.
                return null;
            }

            BatterySerialization.ApplyBatteryDataUpdates(batteryJson);
            var batteryInfo = new BatteryInfo(batteryJson, BatteryFolder.User);

            var stages = batteryInfo.Stages;

            if (stages.Count == 0)
            {
                return null;
            }

            if (!BatteryManager.PreprocessAndVerifyBattery(batteryInfo, out var preProcessStages))
            {
                // A battery that fails verification also ends the battery.
                return null;
            }

            if (preProcessStages != null && preProcessStages.Count > 0)
            {
                // Preprocessing stages run before the batch's own stages.
                _batteryStageEnumerator = preProcessStages.Concat(batteryInfo.Stages).GetEnumerator();
            }
            else
            {
                _batteryStageEnumerator = batteryInfo.Stages.GetEnumerator();
            }

            // The batch's first stage goes through the same path, so it is recorded in _runs like
            // every other stage.
            return AdvanceExistingBattery();
        }

        private BatteryStageInfo AdvanceExistingBattery()
        {
            if (_batteryStageEnumerator != null && _batteryStageEnumerator.MoveNext())
            {
                var stage = _batteryStageEnumerator.Current;

                // Recorded when handed out, even if the base runner then skips the stage because
                // its run condition is false.
                _runs.Add(new SwitchboardBatteryRun(stage.Serialize(), new Dictionary<string, List<JsonObject>>()));

                return stage;
            }

            // Clearing the enumerator makes the next AdvanceToNextStage call fetch a new batch.
            _batteryStageEnumerator = null;
            return null;
        }

        private void ReceieveLogData(string logName, JsonObject data)
        {
            // Records are attributed to the most recently served stage's entry, and a new list is
            // created for the first record of each log name.
            var log = _runs[_runs.Count - 1].Logs;

            if (!log.ContainsKey(logName))
            {
                log[logName] = new List<JsonObject>() { data };
            }
            else
            {
                log[logName].Add(data);
            }
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Unregisters after the base cleanup, so logs stop being collected once child runners
            // are released.
            LogManager.UnregisterLogMonitor(_logMonitorId);
        }
    }
}
