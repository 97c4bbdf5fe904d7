/*
 * The sustained-mode SAAT game definition: it reuses the base SAAT definition and only changes the
 * path prefix its settings are loaded from.
 */
using UnityEngine;
using LANRATIX.ACE.Other;
using LANRATIX.ACE.Core;
using LightJson;
using LightJson.Serialization;
using LANRATIX.ACE.Core.AssetManagement;

namespace LANRATIX.ACE.Games.SAAT.Sustained
{
    public class GameDef : LANRATIX.ACE.Games.SAAT.GameDef
    {
        public GameDef(string key) : base(key) {}
        public GameDef() : base() { }

        protected override string GetPath()
        {
            return "GameDefinitions.SAAT.Sustained.";
        }

    }
}
