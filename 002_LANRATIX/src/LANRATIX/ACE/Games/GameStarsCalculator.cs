/*
 * Turns a score into a star count by counting thresholds passed, using only as many of the last
 * thresholds as the star range allows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LANRATIX.ACE.Games {
  public abstract class GameStarsCalculator : IGameStarsCalculator {
    public abstract void Load();

    public bool theHigherTheBetter { get; protected set; }
    protected Dictionary<string, float[]> Values;
    protected string DefaultSection;

    public int GetStarsFromScore(float score, string section, int MinimunStars, int MaximunStars)
    {
      
      if (!Values.ContainsKey(section)) {
        section = DefaultSection;
      }
      var thresholds = Values[section];
      var diffFromActualToMinimun = 0;
      var diferenceMinusMinimun = MaximunStars - MinimunStars;
      if (diferenceMinusMinimun < thresholds.Length) {

        diffFromActualToMinimun = (thresholds.Length - diferenceMinusMinimun);
      }
      var newThresholds = thresholds.Skip(diffFromActualToMinimun).ToArray();
      var direction = theHigherTheBetter ? 1 : -1;
      // Counting stops at the first threshold not strictly beaten, so thresholds must be ordered.
      // Example: thresholds [10,20,30,40,50], stars 3 to 5, higher is better, and score 45 keep
      // [40,50] and give 3+1 = 4 stars.
      var stars = newThresholds.TakeWhile(threshold => direction * score > direction * threshold).Count();

      return MinimunStars + stars;
    }
  }
}
