using System;
using System.IO;
using RALNOFEN.Users;
using UnityStandIn;
using Xunit;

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
    }
}
