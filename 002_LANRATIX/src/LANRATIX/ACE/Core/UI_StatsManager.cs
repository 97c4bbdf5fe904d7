/*
 * Keeps one persistent instance reachable through Get, and any later copy destroys its own
 * GameObject in Awake. ShowMessage has an empty body, so calls to it have no effect.
 */
using LANRATIX.ACE.Core.PlatformSpecifics;
using LANRATIX.ACE.Core.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace LANRATIX.ACE.Core
{
    public class UI_StatsManager : BaseComponent
    {
        public static UI_StatsManager Get { get; private set; }
        public Text TimerText;
        public Text[] Labels;
        GameObject _canvas;

        int _activeMessages = 0;
        float _timeStart;
        float _timeCount;

        private const float _dpiMultiplier = 0.1f;

        private Coroutine _showingMessageCoroutine;

        private bool _enableMessages;

        protected override void Awake()
        {
            base.Awake();

            // The check runs after base.Awake, so a duplicate still runs the base setup before it
            // is destroyed.
            if (Get != null)
            {
                DestroyImmediate(gameObject);
                return;
            }

            Get = this;

            DontDestroyOnLoad();
        }

        public void ShowMessage(string message)
        {
        }
    }
}
