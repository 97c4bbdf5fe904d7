/*
 * Star scoring setup with a single Default section of four thresholds, where higher values rank
 * better.
 */
using System.Collections.Generic;

namespace LANRATIX.ACE.Games.TaskSwitch2 {
    public class StarsCalculator : GameStarsCalculator {
        public override void Load()
        {
            Values = new Dictionary<string, float[]>()
            {
                { "Default", new float[]{ 15000, 20000, 30000, 50000 } },
            };
            DefaultSection = "Default";
            theHigherTheBetter = true;
        }
    }
}
