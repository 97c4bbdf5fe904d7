/*
 * Sets the star thresholds for this game: one "Default" section with four ascending score
 * thresholds, where higher scores count as better.
 */
using UnityEngine;

namespace LANRATIX.ACE.Games.TNT
{
    public class StarsCalculator : GameStarsCalculator
    {
        public override void Load ()
        {
            Values = new System.Collections.Generic.Dictionary<string, float[]>
            {
                {"Default", new float[]{10000f, 15000f, 25000f,40000f}}
            };

            DefaultSection = "Default";
            theHigherTheBetter = true;
        }
    }
}
