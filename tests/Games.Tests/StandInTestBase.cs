using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using EFMat;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Parameters;
using RALNOFEN.Users;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Games.Tests
{
    // Each test starts with a fresh stand-in engine and an empty data folder.
    public abstract class StandInTestBase : IDisposable
    {
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "games-tests-" + Guid.NewGuid().ToString("N"));

        protected StandInTestBase()
        {
            LogManager.ClearAllLogs();
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataFolder);
            Engine.Reset();
            PlayerPrefsStore.Reload();
        }

        public void Dispose()
        {
            PlayerData.LogOut();
            RecordingRunner.Remove();
            Engine.Reset();
            LogManager.ClearAllLogs();
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }

        // The start's scenes, its first scene loaded: the MenuManager that a battery hands its stages to
        protected static MenuManager StartMenu()
        {
            Program.RegisterScenes();
            SceneManager.LoadScene("Main");
            Engine.Run(3);
            return Object.FindObjectOfType<MenuManager>();
        }

        // A stage with its own defaults, as the battery editor makes it
        protected static T Stage<T>() where T : IPropertyGroup, new()
        {
            var stage = new T();
            stage.InitializeProperties();
            return stage;
        }

        protected static bool Clickable(Component button) => button != null && ((IScreenButton)button).ScreenClickable;

        // The controller that the shown EFMat task panel runs, if one is shown
        protected static EFMatGeneralTaskController PanelController()
        {
            var panel = Object.FindObjectOfType<EFMatTaskModePanel>();
            return panel == null ? null
                : (EFMatGeneralTaskController)typeof(EFMatTaskModePanel).GetField("_controller", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
        }

        // The lines of the logs whose file names end in _<name>_<date>, oldest first, without their header line
        protected List<List<JsonObject>> Logs(string name)
        {
            LogManager.ClearAllLogs();
            return Directory.GetFiles(DataFolder, "*_" + name + "_*.jsonl", SearchOption.AllDirectories)
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => File.ReadAllLines(f).Skip(1).Select(l => JsonReader.Parse(l).AsJsonObject).ToList())
                .ToList();
        }

        // The battery-log summaries of one log name, oldest first
        protected List<JsonObject> BatteryEntries(string logName)
        {
            return Logs("Battery").SelectMany(lines => lines).Where(e => e["Log"].AsString == logName)
                .Select(e => e["Data"].AsJsonObject).ToList();
        }

        protected static List<JsonObject> Trials(List<JsonObject> log) => log.Where(e => e["Event"].AsString == "Trial").ToList();

        protected static int Number(JsonObject o, string key) => (int)o[key].AsNumber;
    }
}
