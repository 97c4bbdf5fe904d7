/*
 * Animates the games-played counter label on the games map. Start waits for the global config and
 * reads the number of active games. After _delay seconds, the target is set from the user's played
 * games. The count then rises by one every _wait seconds until it reaches that target. With
 * PlayBrt set, both the target and the displayed total are one lower.
 */
using System.Collections;
using LANRATIX.ACE.Core;
using UnityEngine;

namespace LANRATIX.ACE.GamesMap
{
    public class GameCounter : BaseComponent
    {
        private Context _context;

        [SerializeField]
        private float _delay = 0.5f;
        
        [SerializeField]
        private float _wait = 0.1f;

        private UILabel _countLabel;
        [SerializeField] private string _template = "{0}/{1}";

        private int _totalgames;

        /// <summary>
        /// -1 means the target has not been computed yet.
        /// </summary>
        private int _gamesCount = -1;
        private int _currentCount;

        protected override void Awake()
        {
            base.Awake();
            _context = Context.Get();
            _countLabel = GetComponentInChildren<UILabel>();
        }

        protected IEnumerator Start()
        {
            yield return new WaitUntil(()=> GlobalConfig.Get()!=null);
            _totalgames = GlobalConfig.Get().ActiveGames.Count;
            _countLabel.text = "";
            StartCoroutine(_StartCounter());
        }

        private IEnumerator _StartCounter()
        {
            yield return new WaitForSeconds(_delay);
            if (_gamesCount == -1)
            {
                // Minus because the current game is not completed yet
                if (GlobalConfig.Get().PlayBrt)
                {
                    _gamesCount = _context.CurrentUser.GamesPlayedCount() - 1;
                }
                else
                {
                    _gamesCount = _context.CurrentUser.GamesPlayedCount();
                }
            }
            UpdateCount();
            StartCoroutine(_IncreaseCounter());
        }

        /// <summary>
        /// Restarts itself after each step rather than looping. It stops once _currentCount reaches
        /// the target, so a target of 0 or less shows 0 right away.
        /// </summary>
        private IEnumerator _IncreaseCounter()
        {
            if (_gamesCount <= _currentCount)
            {
                yield break;
            }

            yield return new WaitForSeconds(_wait);
            ++_currentCount;
            UpdateCount();
            StartCoroutine(_IncreaseCounter());
        }

        private void UpdateCount()
        {
            if (GlobalConfig.Get().PlayBrt)
            {
                // For example, with 8 active games, PlayBrt set and 5 played, the target is 4. The
                // default template then shows 0/7 rising to 4/7.
                _countLabel.text = string.Format(_template, _currentCount, _totalgames-1);
            }
            else
            {
                _countLabel.text = string.Format(_template, _currentCount, _totalgames);
            }
        }
    }
}
