/*
 * Drives the games-map platform. It lays out one light per unlocked game on an ellipse around the
 * lights container and lights those for games already played. When the user's unacknowledged games
 * are acknowledged, it turns on new lights with a particle effect. Lights are drawn one frame
 * after Start and redrawn whenever the container changes, until Raise marks the platform
 * completed. Raise plays the finishing tweens and sound and keeps a callback that Raised invokes
 * later. PortalEscape ends the playthrough, saves the user and loads the conclusion scene after a
 * flash.
 */
using System;
using System.Collections;
using System.Linq;
using I2.Loc;
using JetBrains.Annotations;
using LANRATIX.ACE.Core;
using LANRATIX.ACE.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace LANRATIX.ACE.GamesMap {
    [RequireComponent(typeof(TweenPosition))]
    public class Platform : LANRATIX.ACE.Core.BaseComponent {
        // Platform sprites and game lights.
        [UnityEngine.SerializeField]
        private string _conclusionScene = "Conclusion";

        [UnityEngine.SerializeField]
        private UITweener[] _finishingTweeners;

        [UnityEngine.SerializeField]
        private UIPlaySound _finishingSound;

        [UnityEngine.SerializeField]
        private GameObject _particleAttractorPref;

        [UnityEngine.SerializeField]
        public LANRATIX.ACE.Utilities.AdaptiveScale _adaptativeScale;

        [UnityEngine.SerializeField]
        private LANRATIX.ACE.Utilities.AdaptiveScale _crystalAdaptativeScale;

        private UIWidget _backgroundWidget;

        [UnityEngine.SerializeField]
        private float _perspectiveSizeMultiplier = 2f;

        [UnityEngine.SerializeField]
        private float _minLightScale = 1f;

        [UnityEngine.SerializeField]
        private GameObject _lightPrefab;
        [UnityEngine.SerializeField]
        private float _scale;
        [UnityEngine.SerializeField]
        private float _radius;

        [UnityEngine.SerializeField]
        private UIWidget _background;

        // Context singleton.
        Context _context;

        // Array of lights and lights container
        UIWidget[] _lights;
        UIWidget _lightsContainer;

        // Tween component attached to the platform for raising/lowering.
        TweenPosition _tweenPosition;

        // Artifacts (to know the count).
        Artifact[] _artifacts;

        // Callback for raising.
        Action onRaised;

        // Has the animation completed?
        bool _completed;

        // Number of games that have been played.
        int _gamesCount = -1;

        // Are we in the middle of a lights reset?
        bool _destroyingLights;

        /// <summary>
        /// Lets PortalEscape act only on its first call.
        /// </summary>
        bool portalClicked = false;

        protected override void Awake() {
            base.Awake();

            _context = Context.Get();

            transform.Find("Lights");

            // Keep a reference.
            _tweenPosition = GetComponent<TweenPosition>();

            // Get artifacts.
            _artifacts = transform.parent.GetComponentsInChildren<Artifact>(true);
        }

        protected override void Start() {
            base.Start();

            // The background width found here feeds the adaptive scales used for light sizes and
            // particle range.
            var backgroundGameObject = GameObject.Find("Root/UI Root/Background");
            _backgroundWidget = backgroundGameObject.GetComponent<UIWidget>();
            StartCoroutine(_Start());
        }

        /// <summary>
        /// Waits one frame before drawing, then subscribes ResetLights to the container's onChange.
        /// _lightsContainer is only assigned inside DrawLights, so the subscription has to follow
        /// it.
        /// </summary>
        IEnumerator _Start() {
            yield return null;

            DrawLights();

            _lightsContainer.onChange += ResetLights;
        }

        /// <summary>
        /// DestroyImmediate removes the lights at once, so DrawLights in the same coroutine step
        /// rebuilds into an empty container.
        /// </summary>
        void DestroyLights() {
            var lightsCount = _lights.Length;
            for (int i = 0; i < lightsCount; i++) {
                DestroyImmediate(_lights[i].gameObject);
            }
        }

        /// <summary>
        /// Ignored once Raise has set _completed, and while a reset is pending, so several onChange
        /// events before the next frame cause one redraw.
        /// </summary>
        public void ResetLights() {
            if (_completed || _destroyingLights) {
                return;
            }

            _destroyingLights = true;
            StartCoroutine(ResetLightsCoroutine());
        }

        /// <summary>
        /// The rebuild happens one frame later, and _destroyingLights blocks new resets until it is
        /// done.
        /// </summary>
        IEnumerator ResetLightsCoroutine() {
            yield return null;
            DestroyLights();
            DrawLights();

            _destroyingLights = false;
        }

        public void DrawLights() {
            // Get current user.
            var user = _context.CurrentUser;

            // The lights' base scale follows the background width through the crystal adaptive
            // scale.
            _minLightScale = _crystalAdaptativeScale.GetCurrentScale(_backgroundWidget.width);

            // Calculate the sizes of the platform (bounds).
            _lightsContainer = GameObject.Find("Platform/Lights").GetComponent<UIWidget>();

            // With PlayBrt on, one is taken off the active-game count, the unlocked index and the
            // played count, so that many fewer lights exist and are lit.
            int playOffset = 1;
            if (!GlobalConfig.Get().PlayBrt) {
                playOffset = 0;
            }

            var totalLights = GlobalConfig.Get().ActiveGames.Count - playOffset;

            // Wrap it in a try block, since this may fail the first time around,
            // due to limitations with the NGUI plugin.
            try {
                CreateLights(GlobalConfig.Get().CurrentUnlockedGame - playOffset, totalLights);
            }
            catch (Exception ex) {
                DebugX.LogException(ex, null);
            }

            // Worked example: with PlayBrt on, 6 games played and 2 unacknowledged, _gamesCount is
            // 6 - 1 - 2 = 3, so lights 0 to 2 start lit and the two unacknowledged ones are lit
            // later by AcknowledgedGames.
            if (_gamesCount == -1) {
                _gamesCount = user.GamesPlayedCount();
                _gamesCount -= playOffset;
                _gamesCount -= user.UnacknowledgedGames.Count;
            }


            // Load the platform state, depending on how many games were played.
            for (var i = 0; i < _gamesCount && i < _lights.Length; i++) {
                _lights[i].alpha = 1f;
            }

            // Only do this once, in case we need to redraw.
            _gamesCount = -1;
            _lightsContainer.alpha = 1f;
        }

        public void Raise(Action done) {
            // Setting _completed stops later container changes from redrawing the lights.
            _completed = true;
            onRaised = done;
            StartCoroutine(_Raise());
        }

        /// <summary>
        /// For each unacknowledged game, the next unlit light is turned on and the artifact with
        /// that GameName has its button disabled. The list is then cleared and saved, so a second
        /// call does nothing until new games become unacknowledged.
        /// </summary>
        public void AcknowledgedGames() {
            // Get current user.
            var user = _context.CurrentUser;

            // Users that completed the game once will need to turn on the lights.
            foreach (var gameName in user.UnacknowledgedGames) {
                _TurnOnNewLight();

                // Find the appropriate artifact to energize
                var cArtifact = Array.Find(_artifacts, a => a.GameName == gameName);

                // Make the game button unpressable
                cArtifact.GetComponentInChildren<BasicButton>().enabled = false;

                // De-energize unless DemoMode
                if (!GlobalConfig.DemoMode) {
                    cArtifact.DeEnergize();
                }
            }

            user.UnacknowledgedGames.Clear();
            // The save runs as a coroutine and is not awaited.
            StartCoroutine(user.Save(true));
        }

        [UsedImplicitly]
        public void PortalEscape() {
            if (portalClicked) return;
            StartCoroutine(_PortalEscape());
            portalClicked = true;
        }

        /// <summary>
        /// Marking the playthrough ended, both saves and the analytics call all start without being
        /// awaited. The scene loads after the flash tween's delay plus duration.
        /// </summary>
        IEnumerator _PortalEscape() {
            var user = _context.CurrentUser;
            user.MarkCurrentPlaythroughAsEnded(true);

            StartCoroutine(user.Save(true));

            StartCoroutine(user.SaveToServer(_context.FbBasePath));
            AnalyticsManager.Get().PlaythroughEnded(user, true);

            var flash = transform.Find("TravelFlash").GetComponent<TweenAlpha>();
            flash.PlayForward();

            yield return new WaitForSeconds(flash.delay + flash.duration);
            SceneManager.LoadScene(_conclusionScene);
        }

        [UsedImplicitly]
        public void Raised() {
            // Invokes the callback stored by Raise, so Raise must have run before this is called.
            onRaised();
        }

        /// <summary>
        /// Places activeLights lights on an ellipse whose semi-axes are _radius times the
        /// container's width and height, stepping the angle by 2π / (totalLights - 1). With
        /// totalLights 5 the step is π/2, so lights 0 to 3 sit at angles 0, π/2, π and 3π/2,
        /// starting at the top (sin 0 = 0, cos 0 = 1) and going clockwise because x grows with the
        /// sine.
        /// </summary>
        void CreateLights(int activeLights, int totalLights) {
            _lights = new UIWidget[activeLights];

            if (totalLights < 0) {
                return;
            }

            var containerSize = GetLightContainerSize();

            var platformCenter = _lightsContainer.transform.position;

            var semiMajorAxis = _radius * new Vector2(containerSize.x, containerSize.y);
            var angleFraction = 2f * Mathf.PI / (totalLights - 1);

            for (var i = 0; i < activeLights; i++) {
                var position = new Vector2 {
                    x = semiMajorAxis.x * Mathf.Sin(angleFraction * i) + platformCenter.x,
                    y = semiMajorAxis.y * Mathf.Cos(angleFraction * i) + platformCenter.y
                };

                var newLight = Instantiate(_lightPrefab, _lightsContainer.transform).GetComponent<UIWidget>();
                newLight.transform.localPosition = position;
                newLight.name = "light" + i;
                newLight.transform.localScale = Vector3.one * CalculatePerspectiveScale(newLight.transform.localPosition, containerSize.y);

                // Each light starts invisible until DrawLights or _TurnOnNewLight shows it.
                newLight.alpha = 0;
                _lights[i] = newLight;
            }

            // When every light is active, the last one would land on angle 2π, the same spot as
            // light 0 (4 × π/2 with 5 lights), so it is moved to the container's center instead.
            if (activeLights == totalLights) {
                _lights[_lights.Length - 1].transform.localPosition = Vector3.zero;
            }
        }

        private Vector2 GetLightContainerSize() {
            return _lightsContainer.CalculateBounds().size;
        }

        private float CalculatePerspectiveScale(Vector3 position, float widgetHeight) {
            // Lights lower in the container get larger. With height 200, minimum scale 1 and
            // multiplier 2: y = 100 (top) gives 1, y = 0 gives 2, and y = -100 (bottom) gives 3.
            return _minLightScale + _perspectiveSizeMultiplier * (1f - (position.y + widgetHeight / 2f) / widgetHeight);
        }

        IEnumerator _Raise() {
            // Get the current user.
            var user = _context.CurrentUser;

            // Set the start point from where to delta to the destination (at the beginning, not during the animation).
            _tweenPosition.from = transform.localPosition;

            // Allow time for the wall to lower a bit.
            yield return new WaitForSeconds(1f);

            // Play "finishing" sequence.
            foreach (var tweener in _finishingTweeners) {
                tweener.PlayForward();
            }
            if (_finishingSound != null) {
                _finishingSound.Play();
            }
        }

        /// <summary>
        /// Picks the first light whose alpha is exactly 0, plays its tweens, and schedules a
        /// particle effect 1.3 seconds later for each tweener. Setting alpha to 0.001 marks the
        /// light as taken, so the next call moves on to the following light. If no light is unlit,
        /// nothing happens.
        /// </summary>
        void _TurnOnNewLight() {
            foreach (var light in _lights) {
                if (light.alpha != 0.0f) continue;

                foreach (UITweener uiTweener in light.GetComponents<UITweener>()) {
                    uiTweener.PlayForward();
                    StartCoroutine(StartEffectorCoroutine(1.3f, uiTweener.transform.position));
                }

                light.alpha = 0.001f;
                return;
            }
        }

        public void TestTurnOnNewLight() {
            if (_lights.Length < 1) {
                return;
            }
            // Replays the last light's alpha tween from its start, whatever its current state.
            var lightTween = _lights[_lights.Length - 1].GetComponent<TweenAlpha>();
            lightTween.enabled = true;
            lightTween.ResetToBeginning();
            lightTween.PlayForward();
            StartCoroutine(StartEffectorCoroutine(1.3f, lightTween.transform.position));
        }

        IEnumerator StartEffectorCoroutine(float delay, Vector3 position) {
            yield return new WaitForSeconds(delay);
            // The attractor is spawned under the platform at the light's world position. Its
            // endRange follows the background width, and it is destroyed 4 seconds later.
            var platformParticleAttractor = Instantiate(_particleAttractorPref, position, Quaternion.identity, transform);
            var particleForceField = platformParticleAttractor.GetComponent<ParticleSystemForceField>();
            var backgroundGameObject = GameObject.Find("Root/UI Root/Background");
            var bgWidget = backgroundGameObject.GetComponent<UIWidget>();
            particleForceField.endRange = _adaptativeScale.GetCurrentScale(bgWidget.width);
            Destroy(platformParticleAttractor, 4f);
        }

        protected override void OnDestroy() {
            // Unsubscribes so that container changes no longer call into this destroyed platform.
            if (_lightsContainer != null) {
                _lightsContainer.onChange -= ResetLights;
            }
            base.OnDestroy();
        }
    }
}
