using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace LANRATIX.ACE.Core
{
    /// <summary>
    /// The app's configuration on this device, set from the local admin: which games are active and in which order,
    /// how many of them unlock one after the other, what the games show, and when a playthrough expires.
    /// Kept as JSON in PlayerPrefs; the admin toggles (demo mode, stats, fullscreen) are kept as PlayerPrefs flags.
    /// </summary>
    public class GlobalConfig
    {
        private const string PrefsKey = "GlobalConfig";
        private const string DemoModeKey = "DemoMode";
        private const string StatsKey = "Stats";
        private const string FullscreenKey = "Fullscreen";
        private const string BrtGame = "BRT";

        private static GlobalConfig _instance;

        private class ConfigData
        {
            [JsonProperty("config")]
            public ConfigDataStruct Config = new ConfigDataStruct { showScore = true, showStars = true };

            [JsonProperty("games")]
            public List<GamesListItem> Games = new List<GamesListItem>();

            [JsonProperty("fixedGames")]
            public List<FixedGamesItem> FixedGames = new List<FixedGamesItem>();

            [JsonProperty("playInOrderUntil")]
            public int PlayInOrderUntil = -1;

            [JsonProperty("minimunStars")]
            public int MinimunStars = 1;

            [JsonProperty("daysBeforeClossingSession")]
            public int DaysBeforeClossingSession = 1;

            [JsonProperty("gamesLockedAfterPlay")]
            public bool GamesLockedAfterPlay = true;

            [JsonProperty("responseTimeBuffer")]
            public int ResponseTimeBuffer;

            [JsonProperty("smokeTest")]
            public bool SmokeTest;
        }

        private ConfigData _data;

        public static GlobalConfig Get()
        {
            if (_instance == null)
            {
                _instance = new GlobalConfig();
                _instance.Reload();
            }

            return _instance;
        }

        public static void Save()
        {
            Get().Store();
        }

        public static bool DemoMode
        {
            get { return GetFlag(DemoModeKey); }
            set { SetFlag(DemoModeKey, value); }
        }

        public static bool ActiveStats
        {
            get { return GetFlag(StatsKey); }
            set { SetFlag(StatsKey, value); }
        }

        public static bool PlayOnFullscreen
        {
            get { return GetFlag(FullscreenKey); }
            set { SetFlag(FullscreenKey, value); }
        }

        /// <summary>
        /// Reads the stored configuration again; the first time, the games of GlobalSettings, all active, in their order.
        /// </summary>
        public void Reload()
        {
            string json = PlayerPrefs.GetString(PrefsKey);
            _data = string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<ConfigData>(json);
            if (_data == null)
            {
                _data = new ConfigData();
                string[] games = GlobalSettings.Get().Games;
                for (int i = 0; i < games.Length; i++)
                {
                    _data.Games.Add(new GamesListItem { Name = games[i], Enabled = true.ToString(), Order = i.ToString() });
                }
            }
        }

        /// <summary>
        /// The active games in their order (BRT first when it is played).
        /// </summary>
        public List<string> ActiveGames
        {
            get
            {
                return _data.Games.Where(IsEnabled).OrderBy(OrderOf).Select(g => g.Name).ToList();
            }
        }

        /// <summary>
        /// The games that are always active and come first in the order.
        /// </summary>
        public IEnumerable<string> MandatoryGames
        {
            get { return _data.FixedGames.OrderBy(g => ParseInt(g.Order)).Select(g => g.Name).ToList(); }
        }

        public bool PlayBrt
        {
            get { return IsGameActive(BrtGame); }
        }

        public bool ShowScore
        {
            get { return _data.Config.showScore; }
        }

        public bool ShowStars
        {
            get { return _data.Config.showStars; }
        }

        public bool IsSmokeTest
        {
            get { return _data.SmokeTest; }
        }

        public int MinimunStars
        {
            get { return _data.MinimunStars; }
        }

        /// <summary>
        /// How many of the active games, counted from the first, must be played one after the other
        /// before the rest open (0 or less: none).
        /// </summary>
        public int PlayInOrderUntil
        {
            get { return _data.PlayInOrderUntil; }
        }

        /// <summary>
        /// Milliseconds a game keeps waiting for an answer after the response window has closed.
        /// </summary>
        public int ResponseTimeBuffer
        {
            get { return _data.ResponseTimeBuffer; }
        }

        public int DaysBeforeClossingSession
        {
            get { return _data.DaysBeforeClossingSession; }
            set { _data.DaysBeforeClossingSession = value; }
        }

        /// <summary>
        /// Whether a game that was played in this playthrough stays closed until the next one.
        /// </summary>
        public bool GamesLockedAfterPlay
        {
            get { return _data.GamesLockedAfterPlay; }
            set { _data.GamesLockedAfterPlay = value; }
        }

        /// <summary>
        /// How many active games, counted from the first, the current user can open now: the games to play in order
        /// open one at a time, each once the one before it was played in this playthrough; after them all games are open.
        /// </summary>
        public int CurrentUnlockedGame
        {
            get
            {
                List<string> activeGames = ActiveGames;
                if (_data.PlayInOrderUntil <= 0)
                {
                    return activeGames.Count;
                }

                // BRT comes before the games of the admin's list and is not counted in PlayInOrderUntil.
                int inOrder = Mathf.Min(_data.PlayInOrderUntil + (PlayBrt ? 1 : 0), activeGames.Count);
                var user = Context.Get().CurrentUser;
                for (int i = 0; i < inOrder; i++)
                {
                    if (user == null || !user.HavePlayedGameForThisSession(activeGames[i]))
                    {
                        return i + 1;
                    }
                }

                return activeGames.Count;
            }
        }

        public bool IsGameActive(string gameName)
        {
            return _data.Games.Any(g => g.Name == gameName && IsEnabled(g));
        }

        public bool IsGameLocked(string gameName)
        {
            int index = ActiveGames.IndexOf(gameName);
            return index < 0 || index >= CurrentUnlockedGame;
        }

        public void SetGameActive(string gameName, bool active)
        {
            int index = IndexOf(gameName);
            GamesListItem game = _data.Games[index];
            game.Enabled = active.ToString();
            _data.Games[index] = game;
            Store();
        }

        /// <summary>
        /// Takes the admin's order of the games; the games not in the list (BRT) keep their place before them.
        /// </summary>
        public void RecalculateLockedGames(List<string> gameNames)
        {
            foreach (string gameName in gameNames)
            {
                IndexOf(gameName);
            }

            List<GamesListItem> others = _data.Games.Where(g => !gameNames.Contains(g.Name)).OrderBy(OrderOf).ToList();
            List<GamesListItem> ordered = gameNames.Select(name => _data.Games[IndexOf(name)]).ToList();
            _data.Games = others.Concat(ordered).ToList();
            for (int i = 0; i < _data.Games.Count; i++)
            {
                GamesListItem game = _data.Games[i];
                game.Order = i.ToString();
                _data.Games[i] = game;
            }

            Store();
        }

        public void SetPlayInOrderUntil(int value)
        {
            _data.PlayInOrderUntil = value;
            Store();
        }

        public void SetMinimunStars(int value)
        {
            _data.MinimunStars = value;
            Store();
        }

        private void Store()
        {
            PlayerPrefs.SetString(PrefsKey, JsonConvert.SerializeObject(_data));
        }

        // The index of the game in the list, adding it (inactive, last) if the list does not have it yet.
        private int IndexOf(string gameName)
        {
            int index = _data.Games.FindIndex(g => g.Name == gameName);
            if (index < 0)
            {
                _data.Games.Add(new GamesListItem { Name = gameName, Enabled = false.ToString(), Order = _data.Games.Count.ToString() });
                index = _data.Games.Count - 1;
            }

            return index;
        }

        private static bool IsEnabled(GamesListItem game)
        {
            bool enabled;
            return bool.TryParse(game.Enabled, out enabled) && enabled;
        }

        private static int OrderOf(GamesListItem game)
        {
            return ParseInt(game.Order);
        }

        private static int ParseInt(string value)
        {
            int result;
            return int.TryParse(value, out result) ? result : int.MaxValue;
        }

        private static bool GetFlag(string key)
        {
            bool value;
            return PlayerPrefs.HasKey(key) && bool.TryParse(PlayerPrefs.GetString(key), out value) && value;
        }

        private static void SetFlag(string key, bool value)
        {
            PlayerPrefs.SetString(key, value.ToString());
        }
    }
}
