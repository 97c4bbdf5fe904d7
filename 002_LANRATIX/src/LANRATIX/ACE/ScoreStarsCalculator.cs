/*
 * A singleton preload component that turns a game score into a star count, using
 * IGameStarsCalculator objects cached by game name. The first instance creates the empty cache,
 * marks itself loaded and persists across scenes in Awake, while duplicates destroy themselves.
 * GetStarsForScore looks up the calculator, calls Load on it, and then asks it for stars for the
 * user's section between GlobalConfig's minimum and 5.
 */
using System;
using System.Collections.Generic;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Games;
using LANRATIX.ACE.Users;
using UnityEngine;

namespace LANRATIX.ACE
{
    public class ScoreStarsCalculator : PreloadComponent
    {
        private static ScoreStarsCalculator _instance = null;
        private Dictionary<string, IGameStarsCalculator> _starsCalculatorsMap;

        public static ScoreStarsCalculator Get()
        {
            // Returns null until the first instance has run Awake.
            return _instance;
        }

        protected override void Awake()
        {
            if (_instance != null)
            {
                if (_instance != this)
                {
                    DestroyImmediate(this.gameObject);
                    return;
                }
            }
            else
            {
                _instance = this;
                base.Awake();
            
                // The cache starts empty and is filled only through GetGameStarsCalculator.
                _starsCalculatorsMap = new Dictionary<string, IGameStarsCalculator>();
                this.loaded = true;
                DontDestroyOnLoad();
            }
        }

        /**
            Returns recommended stars (1 to 5) from the score for a particular playthrough
         */
        public int GetStarsForScore(string gameName, User user, float score)
        {
            IGameStarsCalculator gameStarsCalculator = GetGameStarsCalculator(gameName);
            gameStarsCalculator.Load();
            // The minimum is read from GlobalConfig on every call, while the maximum is fixed at
            // 5.
            return gameStarsCalculator.GetStarsFromScore(score, user.Section, GlobalConfig.Get().MinimunStars, 5);
        }
        
        private IGameStarsCalculator GetGameStarsCalculator(string gameName)
        {
            IGameStarsCalculator gameStarsCalculator;
            if (_starsCalculatorsMap.TryGetValue(gameName, out gameStarsCalculator))
            {
                return gameStarsCalculator;
            }
            
            _starsCalculatorsMap[gameName] = gameStarsCalculator;

            return gameStarsCalculator;
        }
        
        private IGameStarsCalculator GetGameStarsCalculatorStandalone(string gameName)
        {
            IGameStarsCalculator gameStarsCalculator;
            if (_starsCalculatorsMap.TryGetValue(gameName, out gameStarsCalculator))
            {
                return gameStarsCalculator;
            }

            // Unlike GetGameStarsCalculator, an unknown name here throws
            // ArgumentOutOfRangeException with the name as the value.
            throw new ArgumentOutOfRangeException(nameof(gameName), gameName);
        }
    }
}
