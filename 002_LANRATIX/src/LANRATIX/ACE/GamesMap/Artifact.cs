/*
 * Shows one game's crystal on the games map and sets its look from the current user's progress.
 * Awake hides the crystals and shadows, then starts LoadGameState. That coroutine waits for the
 * user and the global config, then shows either the cleared crystal or the playable crystal with
 * its shadows, lock state and tap area. When a game is finished, DeEnergize plays a particle
 * burst. Once the crystal's position tween ends, it fades the playable crystal out and brings the
 * cleared crystal in. LockCrystal can be called from outside, but it only affects games the config
 * reports as active.
 */
using System.Collections;
using I2.Loc;
using UnityEngine;
using LANRATIX.ACE;
using LANRATIX.ACE.Analytics;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Users;

namespace LANRATIX.ACE.GamesMap
{
    public class Artifact : BaseComponent
    {
        [SerializeField]
        private string _gameName;

        [SerializeField]
        private GameObject _gameCrystal, _clearedCrystal, _farShadow, _closeShadow, _artifact;

        [SerializeField]
        private UISprite _lockedCrystal;

        [SerializeField]
        private GameObject _particleSystemPref;

        private Platform _platform;

        private GameButton _gameButton;

        private Context _context;

        public string GameName
        {
            get { return _gameName; }
        }

        protected override void Awake()
        {
            base.Awake();
            _context = Context.Get();
            _gameButton  = GetComponentInChildren<GameButton>();
            // This must happen before any tap, because GameButton opens the popup by this name.
            _gameButton.GameName = _gameName;
            _gameCrystal.SetActive(false);
            _clearedCrystal.SetActive(false);
            _farShadow.SetActive(false);
            _artifact.SetActive(false);
            // The coroutine starts in Awake, so the initial visuals are settled without waiting
            // for Start.
            StartCoroutine(LoadGameState());

        }

        protected override void Start()
        {
            base.Start();
            // The platform is found by its scene path, and only TestDeEnergize uses it here.
            _platform = GameObject.Find("UI Root/Platform").GetComponent<Platform>();
        }

        #region PUBLIC_METHODS

        private void SetBoxcolliderSize()
        {
            var boxCollider = _gameCrystal.GetComponent<BoxCollider>();
            // The crystal's tap area takes this widget's size and is centred on the crystal.
            boxCollider.size = GetComponent<UIWidget>().localSize;
            boxCollider.center = Vector3.zero;
            
        }
        
        public void LockCrystal(bool lockCrystal)
        {
            // Inactive games keep their hidden state, so lock requests for them are ignored.
            if (!GlobalConfig.Get().IsGameActive(GameName)) return;
            // Locking hides the playable sprite and its collider and shows the locked sprite in
            // their place; unlocking does the reverse.
            _gameCrystal.GetComponent<BoxCollider>().enabled = ! lockCrystal;
            _gameCrystal.GetComponent<UISprite>().enabled = ! lockCrystal;
            _lockedCrystal.gameObject.SetActive(lockCrystal);
        }

        #endregion

        #region PRIVATE_METHODS

        private IEnumerator LoadGameState()
        {
            var refTime = Time.fixedTime;
            // Each of these two waits gives up after 3 seconds of fixed time. The loop further
            // down still waits for a user with no limit.
            yield return new WaitUntil(()=> Context.Get().CurrentUser != null || Time.fixedTime - refTime > 3);
            
            refTime = Time.fixedTime;
            yield return new WaitUntil(()=> GlobalConfig.Get() != null || Time.fixedTime - refTime > 3);
            
            if (! GlobalConfig.Get().IsGameActive(GameName))
            {
                // An inactive game shows no crystal at all, so its close shadow is hidden too.
                _closeShadow.SetActive(false);
                yield break;
            }

            while (_context.CurrentUser == null)
            {
                yield return null;
            }

            var gConfig = GlobalConfig.Get();
            bool rePlayable = !GlobalConfig.Get().GamesLockedAfterPlay;
            var user = _context.CurrentUser;
            bool gamePlayedInSession = user.HavePlayedGameForThisSession(_gameName);
            bool hasUnackGame = user.HasUnacknowledgedGame(_gameName);
            
            // In demo mode every game counts as unplayed this session, so its crystal stays
            // playable.
            if (GlobalConfig.DemoMode)
            {
                gamePlayedInSession = false;
            }

            // The cleared crystal appears only when all three hold: games lock after play, this
            // game was played this session, and that play has been acknowledged. With locking
            // turned off, the playable crystal is always shown.
            if (!rePlayable && gamePlayedInSession && !hasUnackGame)
            {
                _clearedCrystal.SetActive(true);
            }
            else
            {
                _gameCrystal.SetActive(true);
                _farShadow.SetActive(true);
                _closeShadow.SendMessage("PlayForward");
                LockCrystal(gConfig.IsGameLocked(_gameName));
                
                SetBoxcolliderSize();
            }
        }

        public void DeEnergize()
        {
            WaitToFinishPositionAnimation();
        }

        [ContextMenu("DeEnergize")]
        public void TestDeEnergize()
        {
            _platform.TestTurnOnNewLight();
            WaitToFinishPositionAnimation();
        }
        
        private void WaitToFinishPositionAnimation()
        {
            // When games stay replayable, finishing one leaves the crystal unchanged.
            if (!GlobalConfig.Get().GamesLockedAfterPlay)
            {
                return;
            }
            
            StartCoroutine(ParticleBehaviourCoroutine());
            
            var gPos = _gameCrystal.GetComponent<TweenPosition>();
            gPos.style = UITweener.Style.Once;
            _clearedCrystal.GetComponent<UIPlaySound>().Play();
            // Style.Once makes the position tween end rather than repeat. The fade-out starts only
            // after that tween has finished.
            gPos.AddOnFinished(() => { DEnergize(); });
        }

        private IEnumerator ParticleBehaviourCoroutine()
        {
            // Particles appear 0.2 seconds in and stop emitting 0.8 seconds later. The object is
            // destroyed 6 seconds after it spawns, so the particles already out have time to drift
            // away.
            yield return new WaitForSeconds(0.2f);
            
            var particleSystemGO = Instantiate(_particleSystemPref, transform);
            particleSystemGO.transform.localPosition = Vector3.zero;
            var emitter = particleSystemGO.GetComponent<ParticleSystem>().emission;
            Destroy(particleSystemGO, 6f);
            
            yield return new WaitForSeconds(0.8f);

            emitter.enabled = false;
            var velLimit = particleSystemGO.GetComponent<ParticleSystem>().limitVelocityOverLifetime;
            // With drag set to zero, the particles already emitted keep their speed.
            velLimit.drag = 0f;
            
            yield return null;
        }

        private void DEnergize()
        {
            StartCoroutine(DeEnergizeCoroutine());
        }

        private IEnumerator DeEnergizeCoroutine()
        {
            var gAlpha = _gameCrystal.GetComponent<TweenAlpha>();
            // The game crystal and far shadow are hidden only when the alpha tween finishes, so
            // the fade stays visible.
            gAlpha.AddOnFinished(() =>
            {
                _gameCrystal.SetActive(false);
                _farShadow.SetActive(false);
            });
            var fAlpha = _farShadow.GetComponent<TweenAlpha>();
            fAlpha.style = UITweener.Style.Once;
            fAlpha.PlayReverse();
            gAlpha.PlayForward();
            // The close shadow is reset and its alpha tween disabled, so it stays down once the
            // crystal is cleared.
            _closeShadow.SendMessage("ResetToBeginning");
            _closeShadow.GetComponent<TweenAlpha>().enabled = false;
            _clearedCrystal.SetActive(true);
            _clearedCrystal.SendMessage("PlayForward");
            
            yield return null;
        }
        #endregion
         
    }
}
