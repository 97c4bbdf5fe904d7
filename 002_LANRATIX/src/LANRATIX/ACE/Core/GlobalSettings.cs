using System;
using UnityEngine;

namespace LANRATIX.ACE.Core
{
    /// <summary>
    /// Settings of the app build, an asset in Resources: the games it holds, the endings a playthrough rotates
    /// through, the sections of the conclusion's scores and the scene that lists the games.
    /// </summary>
    [CreateAssetMenu(fileName = "GlobalSettings", menuName = "ScriptableObjects/GlobalSettings", order = 1)]
    public class GlobalSettings : ScriptableObject
    {
        private const string ResourcePath = "GlobalSettings";

        [Serializable]
        public class GameSection
        {
            public string name;
            public string[] games = new string[0];
        }

        public string[] Games = { "TaskSwitch2", "SAAT", "TNT" };

        public string[] Endings = { "Default" };

        public GameSection[] Sections = new GameSection[0];

        public string GameSelectionScenario = "GamesMap";

        private static GlobalSettings _instance;

        public static GlobalSettings Get()
        {
            if (_instance == null)
            {
                _instance = Resources.Load<GlobalSettings>(ResourcePath);
            }

            return _instance;
        }

        /// <summary>
        /// The section of that name; a section that is not set has no games.
        /// </summary>
        public GameSection GetSection(string sectionName)
        {
            GameSection section = Array.Find(Sections, s => s.name == sectionName);
            return section ?? new GameSection { name = sectionName };
        }
    }
}
