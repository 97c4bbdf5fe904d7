/*
 * Runs the local admin screen in two stages. First, a coroutine started in Awake polls until the
 * serialized tab list and panel container are wired. It then caches their button and panel
 * children and the toggles under the user info panel, and seeds those toggles from GlobalConfig.
 * Start waits for that ready flag and opens the first panel by sending OnClick to its button,
 * which sets _initialized. OpenPanel switches tabs. Full admin, demo, stats and fullscreen changes
 * each run as coroutines that wait until the screen is initialized or admin is configured before
 * changing shared UI state or writing to GlobalConfig.
 */
using LANRATIX.ACE.Core;
using LANRATIX.ACE.Utility;
using UnityEngine;
using LANRATIX.ACE.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;

namespace LANRATIX.ACE.LocalAdmin
{
    public class AdminMainScreenCtrl : BaseComponent
    {

        /// <summary>
        /// Parent of the tab buttons; it also holds the GamesSettingsList child that full admin and
        /// demo mode show or hide.
        /// </summary>
        [SerializeField]
        Transform _panelButtonList;
        /// <summary>
        /// Not serialized; the Awake coroutine finds it by name under _panelButtonList.
        /// </summary>
        Transform _gamesSettingsList;

        [SerializeField]
        Transform _panelsContainer;

        [SerializeField]
        GameObject _cronometer;


        /// <summary>
        /// Filled from children of _panelButtonList that carry a UIButton, in child order;
        /// OpenPanelAtIndex indexes into this list.
        /// </summary>
        List<UIButton> _panelButtons;
        /// <summary>
        /// Holds every child of _panelsContainer; OpenPanel activates the one matching its argument
        /// and deactivates the rest.
        /// </summary>
        List<GameObject> _panels;

        /// <summary>
        /// Stored before EnableFullAdminCoroutine waits, so a demo toggle change made in the
        /// meantime already reads the requested mode.
        /// </summary>
        bool _fullAdminMode;
        /// <summary>
        /// Set once the first panel is open; the full admin coroutine waits on it, and the toggle
        /// coroutines wait on it or _adminConfigured.
        /// </summary>
        bool _initialized;
        /// <summary>
        /// Tells StartCor that buttons, panels and toggles have been cached.
        /// </summary>
        bool _awakeReady;

        /// <summary>
        /// Set once full admin mode has been applied; it also releases the toggle coroutines' wait
        /// loops.
        /// </summary>
        bool _adminConfigured;

        protected override void Awake()
        {
            base.Awake();
            StartCoroutine(AwakeCoroutine());
        }

        /// <summary>
        /// Each loop polls once per fixed update, so an unassigned serialized list stalls setup
        /// rather than throwing. The lists are created here but only filled after every lookup has
        /// finished.
        /// </summary>
        IEnumerator AwakeCoroutine()
        {
            while (_panelButtonList == null)
            {
                yield return new WaitForFixedUpdate();
            }
            while (_panelButtons == null)
            {
                _panelButtons = new List<UIButton>(_panelButtonList.childCount);
                yield return new WaitForFixedUpdate();
            }
            while (_gamesSettingsList == null)
            {
                _gamesSettingsList = _panelButtonList.Find("GamesSettingsList");
                yield return new WaitForFixedUpdate();
            }
            while (_panels == null)
            {
                _panels = new List<GameObject>(_panelsContainer.childCount);
                yield return new WaitForFixedUpdate();
            }

            UIToggle demoToggle = null;
            while (demoToggle == null)
            {
                demoToggle = _panelsContainer.Find("UserInfoPanel/Scrolled/DemoToggle").GetComponent<UIToggle>();
                yield return new WaitForFixedUpdate();
            }

            UIToggle StatsToggle = null;
            while (StatsToggle == null)
            {
                StatsToggle = _panelsContainer.Find("UserInfoPanel/Scrolled/StatsToggle").GetComponent<UIToggle>();
                yield return new WaitForFixedUpdate();
            }


            UIToggle FullScreenToggle = null;
            while (FullScreenToggle == null)
            {
                FullScreenToggle = _panelsContainer.Find("UserInfoPanel/Scrolled/FullscreenToggle").GetComponent<UIToggle>();
                // The fullscreen toggle is hidden as soon as it is found, but its value is still
                // seeded from GlobalConfig below.
                FullScreenToggle.gameObject.SetActive(false);
                yield return new WaitForFixedUpdate();
            }

            // Children without a UIButton are skipped, so a button's list index can differ from
            // its child index.
            for (int i = 0; i < _panelButtonList.childCount; i++)
            {
                UIButton button = _panelButtonList.GetChild(i).GetComponent<UIButton>();
                if (button != null)
                {
                    _panelButtons.Add(button);
                }
            }
            for (int i = 0; i < _panelsContainer.childCount; i++)
            {
                Transform panel = _panelsContainer.GetChild(i);
                _panels.Add(panel.gameObject);
            }

            // The value is assigned before the call because EnableDemoMode later reads
            // toggle.value and writes it back to GlobalConfig. The stored setting therefore
            // round-trips, and the games settings list is updated to match.
            demoToggle.value = GlobalConfig.DemoMode;
            EnableDemoMode(demoToggle);

            StatsToggle.value = GlobalConfig.ActiveStats;
            ActiveStats(StatsToggle);

            // No handler runs for fullscreen here, so GlobalConfig.PlayOnFullscreen keeps the
            // value just read.
            FullScreenToggle.value = GlobalConfig.PlayOnFullscreen;

            _awakeReady = true;
            yield return null;
        }

        protected override void Start()
        {
            base.Start();
            StartCoroutine(StartCor());
        }

        /// <summary>
        /// Opening index 0 goes through the button's own OnClick, so the first panel opens by the
        /// same path as a user click.
        /// </summary>
        IEnumerator StartCor()
        {
            while (!_awakeReady)
            {
                yield return new WaitForFixedUpdate();
            }

            OpenPanelAtIndex(0);

            _initialized = true;
            yield return null;
        }

        /// <summary>
        /// index must lie within _panelButtons; SendMessage calls OnClick on every component of the
        /// button's object that defines it.
        /// </summary>
        void OpenPanelAtIndex(int index)
        {
            _panelButtons[index].SendMessage("OnClick");
        }

        /// <summary>
        /// Only the button whose object is buttonGO is disabled, and only the panel equal to
        /// panelToOpen is activated. A panel that is not in _panels leaves every panel hidden.
        /// </summary>
        public void OpenPanel(GameObject panelToOpen, GameObject buttonGO)
        {
            foreach (UIButton button in _panelButtons)
            {
                button.IsEnabled = buttonGO != button.gameObject;
            }

            foreach (GameObject panel in _panels)
            {
                panel.SetActive(panel == panelToOpen);
            }
        }

        /// <summary>
        /// Unloads the whole scene this controller belongs to, tearing down the admin screen
        /// asynchronously.
        /// </summary>
        public void Close()
        {
            SceneManager.UnloadSceneAsync(this.gameObject.scene);
        }

        public void EnableFullAdmin(bool enableFullAdmin)
        {
            StartCoroutine(EnableFullAdminCoroutine(enableFullAdmin));
        }
        /// <summary>
        /// The mode flag is set at once, but the settings list is only shown or hidden after
        /// _initialized; _adminConfigured is set last.
        /// </summary>
        IEnumerator EnableFullAdminCoroutine(bool enableFullAdmin)
        {
            _fullAdminMode = enableFullAdmin;

            while (!_initialized)
            {
                yield return new WaitForFixedUpdate();
            }

            DebugX.LogWarning("Enable FullMode: " + enableFullAdmin);
            _gamesSettingsList.gameObject.SetActive(enableFullAdmin);

            _adminConfigured = true;
            yield return null;
        }

        public void ActiveStats(UIToggle toggle)
        {
            StartCoroutine(EnableStatsCoroutine(toggle));
        }
        /// <summary>
        /// Waits for the screen and for GlobalConfig before persisting. Turning stats on creates
        /// the _cronometer prefab only when ActionButtonDebugMessage.Get returns null and otherwise
        /// re-enables the existing time display. Turning stats off only hides the time display if
        /// one exists.
        /// </summary>
        IEnumerator EnableStatsCoroutine(UIToggle toggle)
        {
            while (!_initialized && !_adminConfigured)
            {
                yield return new WaitForFixedUpdate();
            }
            while (GlobalConfig.Get() == null)
            {
                yield return new WaitForFixedUpdate();
            }

            GlobalConfig.ActiveStats = toggle.value;

            ActionButtonDebugMessage timeScreen = ActionButtonDebugMessage.Get();
            if (toggle.value)
            {
                if (timeScreen == null)
                {
                    GameObject.Instantiate(_cronometer);
                }
                else
                {
                    timeScreen.EnableTimeOnScreen = true;
                }
            }
            else if (timeScreen != null)
            {
                timeScreen.EnableTimeOnScreen = false;
            }

            yield return null;
        }

        public void EnableDemoMode(UIToggle toggle)
        {
            StartCoroutine(EnableDemoModeCoroutine(toggle));
        }
        /// <summary>
        /// The games settings list shows only when demo mode is off and full admin is on. For
        /// example, demo on with full admin on gives false, and demo off with full admin on gives
        /// true. The list changes before the wait on GlobalConfig, so the screen updates even while
        /// the config is unavailable.
        /// </summary>
        IEnumerator EnableDemoModeCoroutine(UIToggle toggle)
        {
            while (!_initialized && !_adminConfigured)
            {
                yield return new WaitForFixedUpdate();
            }

            DebugX.LogWarning("Enable DemoMode: " + toggle.value);

            bool showGameConfigPanel = (!toggle.value && _fullAdminMode);
            _gamesSettingsList.gameObject.SetActive(showGameConfigPanel);

            while (GlobalConfig.Get() == null)
            {
                yield return new WaitForFixedUpdate();
            }

            GlobalConfig.DemoMode = toggle.value;

            yield return null;
        }

        public void EnableFullScreenMode(UIToggle toggle)
        {
            StartCoroutine(EnableFullScreenModeCoroutine(toggle));
        }
        /// <summary>
        /// Only stores the toggle's value in GlobalConfig; nothing on screen changes.
        /// </summary>
        IEnumerator EnableFullScreenModeCoroutine(UIToggle toggle)
        {
            while (!_initialized && !_adminConfigured)
            {
                yield return new WaitForFixedUpdate();
            }

            DebugX.LogWarning("Enable DemoMode: " + toggle.value);

            GlobalConfig.PlayOnFullscreen = toggle.value;

            yield return null;
        }
    }
}
