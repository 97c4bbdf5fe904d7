/*
 * Runs an on-screen debug panel that shows a fixed-time clock, the frame rate, a running mean
 * frame rate, and the timing of one touch as reported by two paths: NGUI and the NativeTouch
 * plugin. The first instance becomes the one Get returns, and later duplicates remove this
 * component in Awake. Callers pass timestamps to UpdateNativeTouch and UpdateNGUItime, which store
 * them as offsets from two reference clocks, and FixedUpdate prints the NGUI time and the
 * difference between the two. If the NGUI time comes out earlier than the native one, a flag makes
 * the next FixedUpdate start FixDelayBetweenTimes, which takes fresh references. Update feeds the
 * running mean, which ResetFPSMean clears and UpdateMeanFPS formats.
 */
using System.Collections;
using LANRATIX.ACE.Core;
using UnityEngine;
using UnityEngine.UI;

namespace LANRATIX.ACE.UI
{
    public class ActionButtonDebugMessage : BaseComponent
    {
        #region Private Fields
        [SerializeField] private Text _currentTime;
        [SerializeField] private Text _FPSLabel;
        [SerializeField] private Text _meanFPSLabel;
        [SerializeField] private Text _NGUITime;
        [SerializeField] private Text _nativeTouchPluginTime;
        [SerializeField] private Text _differenceLabel;
        [SerializeField] private GameObject _labelPanel;
        #endregion

        #region private references
        private string _nativeTouchTimeText = "0";
        private string _NGUItouchTimeText = "0";
        /// <summary>
        /// These three values use -1 to mean "no valid value yet" or "discarded". Both FixedUpdate
        /// and UpdateNGUItime test for that.
        /// </summary>
        private float _nativeTouchTimeValue = -1;
        private float _NGUItime = -1;
        private float _differenceTimeValue = -1;
        /// <summary>
        /// These are the zero points the touch times are measured from. They are set in Start and
        /// again by FixDelayBetweenTimes.
        /// </summary>
        private double _nativeTouchTimeReference;
        private double _unityTimeReference;
        private float _timeSinceLoadComponent;
        private double _NTtimeSinceLoadComponent;
        /// <summary>
        /// This is true while FixDelayBetweenTimes runs, so a second recalibration request does not
        /// start an overlapping coroutine.
        /// </summary>
        private bool _calibrating;
        private double _fixedTime;
        /// <summary>
        /// UpdateNGUItime sets this when the difference goes negative, and FixedUpdate consumes it.
        /// </summary>
        private bool _updateReferences;
        private bool _enableTimeOnScreen;
        /// <summary>
        /// Despite its name, this holds the real time of the previous Update frame and is used for
        /// the instantaneous FPS.
        /// </summary>
        private float _lastFixedUpdate;
        private float _fpsValue;
        private float _meanFPS;
        private float _frameCount;
        private float _lastFrameUpdateTime;
        /// <summary>
        /// This is the number of samples in the running mean. ResetFPSMean sets it back to zero.
        /// </summary>
        private long _updateCount;
        private string _meanFPSText;

        #endregion
        #region Static fields

        private static ActionButtonDebugMessage _instance;

        #endregion

        #region Built-In Methods
        protected override void Awake()
        {
            base.Awake();
            // A duplicate only destroys this component, not its GameObject, and leaves the stored
            // instance in place.
            if (_instance != null)
            {
                if (_instance != this)
                {
                    Destroy(this);
                }
            }
            else
            {
                _instance = this;
                DontDestroyOnLoad();
            }
        }

        protected override void Start()
        {
            base.Start();
            // The "Stats" preference is stored as text. bool.Parse accepts only "True" or "False"
            // (ignoring case and surrounding spaces) and throws on anything else.
            if (PlayerPrefs.HasKey("Stats"))
            {
                var value = bool.Parse(PlayerPrefs.GetString("Stats"));
                EnableTimeOnScreen = value;
            }
            else
            {
                EnableTimeOnScreen = false;
            }

            // Initiate only waits. Start does not wait for it, because StartCoroutine returns at
            // the first yield.
            StartCoroutine(Initiate());
            // The displayed clock counts from this moment.
            _unityTimeReference = Time.fixedTime;
            StartCoroutine(UpdateFPS());
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // On the first activation, Start runs after this and its preference-based value wins.
            // Later re-enables always show the panel.
            EnableTimeOnScreen = true;
        }

        protected override void FixedUpdate()
        {
            base.FixedUpdate();
            // For example, a fixedTime of 12.5 with a reference of 10.0 displays "2.500".
            _fixedTime = Time.fixedTime - _unityTimeReference;
            _currentTime.text = _fixedTime.ToString("#0.000");

            // The flag is cleared before the coroutine starts, so each request starts at most one
            // calibration, and none while one is running. The NGUI and difference labels are
            // skipped on this step.
            if (_updateReferences)
            {
                _updateReferences = false;
                if(!_calibrating)
                    StartCoroutine(FixDelayBetweenTimes());
                return;
            }
            _NGUITime.text =  "NGUI: "+ _NGUItouchTimeText;
            // The -1 sentinel gives "--". Multiplying by 1000 does not change the sign.
            if (_differenceTimeValue * 1000 >= 0)
            {
                _differenceLabel.text = "Difference: " + _differenceTimeValue.ToString("#0.000");
            }
            else
            {
                _differenceLabel.text = "Difference: --";
            }
        }

        protected override void Update()
        {
            CalculateMeanFPS();
            // For example, 0.016 s between frames gives 62.5. On the first frame the previous time
            // is 0, so the value is taken from startup.
            _fpsValue = 1 / (Time.realtimeSinceStartup - _lastFixedUpdate);
            _lastFixedUpdate = Time.realtimeSinceStartup;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Setting this only shows or hides the label panel.
        /// </summary>
        public bool EnableTimeOnScreen
        {
            get { return _enableTimeOnScreen; }
            set { _labelPanel.SetActive(value); }
        }

        public float NGUITime
        {
            get { return _NGUItime;}
        }

        public float NativeTouchTime
        {
            get { return _nativeTouchTimeValue; }
        }

        public float DifferenceNGUI_NT
        {
            get { return _differenceTimeValue; }
        }

        
        #endregion

        #region Coroutines

        /// <summary>
        /// After one second and the next physics step, this takes Unity fixed time and native touch
        /// time as the new zero points, so later touches on both paths are measured from the same
        /// moment. The second wait and the readings after it do not change the references.
        /// _calibrating is cleared at the end.
        /// </summary>
        private IEnumerator FixDelayBetweenTimes()
        {
            _calibrating = true;
            yield return new WaitForSeconds(1);
            yield return new WaitForFixedUpdate();
            _unityTimeReference = Time.fixedTime;
            _nativeTouchTimeReference = E7.Native.NativeTouch.GetNativeTouchTime();
            yield return new WaitForSeconds(1);
            yield return new WaitForFixedUpdate();
            var ntDifference = E7.Native.NativeTouch.GetNativeTouchTime() - _nativeTouchTimeReference;
            var unityDifference = Time.fixedTime - _unityTimeReference;
            var unityFT = Time.fixedTime;
            var NTFT = E7.Native.NativeTouch.GetNativeTouchTime();
            _calibrating = false;
        }

        /// <summary>
        /// Waits two seconds, then waits until Context, its CurrentUser and GlobalConfig are all
        /// available.
        /// </summary>
        private IEnumerator Initiate()
        {
            yield return new WaitForSeconds(2f);
            yield return new WaitWhile(() => Context.Get() == null);
            yield return new WaitWhile(() => Context.Get().CurrentUser == null);
            yield return new WaitWhile(() => GlobalConfig.Get() == null);
        }

        #endregion

        #region Public methods

        public static ActionButtonDebugMessage Get()
        {
            return _instance;
        }

        public void UpdateNGUItime(double time)
        {
            // For example, time 3.14159 with a reference of 1 gives 2.14159, which rounds to
            // 2.142.
            _NGUItime = (float)(time - _unityTimeReference);
            _NGUItime = Mathf.Round(_NGUItime * 1000) * .001f;
            _NGUItouchTimeText = _NGUItime.ToString("#0.000");
            

            // With no native time recorded, there is nothing to compare against, so both texts
            // show "--" and the difference is marked invalid.
            if (_nativeTouchTimeValue < 0)
            {
                if(_nativeTouchTimeValue<0)
                    _nativeTouchTimeValue = -1;

                _differenceTimeValue = -1;
                _nativeTouchTimeText = "--";
                _NGUItouchTimeText = "--";
        
            }
            else
            {

                // For example, NGUI 2.142 minus native 2.100 gives 0.042.
                _differenceTimeValue = _NGUItime - _nativeTouchTimeValue;

                // A negative difference means the two clocks have drifted apart. Every value is
                // discarded and a recalibration is requested for the next FixedUpdate.
                if (_differenceTimeValue < 0)
                {
                    _updateReferences = true;

                    _NGUItime = -1;
                    _nativeTouchTimeValue = -1;
                    _differenceTimeValue = -1;
                    _nativeTouchTimeText = "--";
                    _NGUItouchTimeText = "--";
                    return;
                }
            }
        }

        public void UpdateNativeTouch(double time)
        {
            // The native offset is scaled by .001 and then rounded to three decimals. For example,
            // time 5123.4 with a reference of 3000 gives 2.1234, which becomes 2.123.
            _nativeTouchTimeValue = (float)(time - _nativeTouchTimeReference) * .001f;
            _nativeTouchTimeValue = Mathf.Round(_nativeTouchTimeValue * 1000) * .001f;
            // The difference is not recomputed here. It is updated on the next UpdateNGUItime
            // call, so the native value must arrive first for a difference to appear.
            if (_NGUItime < 0)
            {
                _NGUItouchTimeText = "--";
            }
            _nativeTouchTimeText = _nativeTouchTimeValue.ToString("#0.000");
            
        }

        public void ResetFPSMean()
        {
            // Zeroing the count makes the next sample start a new average.
            _meanFPS = 0;
            _updateCount = 0;
        }

        public void UpdateMeanFPS(string game, int trial)
        {
            // For example, "Run", 3 and a mean of 58.127 give "Run; Trial: 3; Mean: 58.13".
            _meanFPSText = string.Format("{0}; Trial: {1}; Mean: {2}", game, trial, _meanFPS.ToString("#0.00"));
        }
       
        #endregion

        #region Private methods

        private void EnableMessages(bool enable)
        {
            _labelPanel.SetActive(enable);
            // Disabling stops every coroutine on this component, not only the FPS label loop.
            if (enable)
                StartCoroutine(UpdateFPS());
            else
                StopAllCoroutines();
        }

        /// <summary>
        /// Refreshes the label every 0.4 s rather than every frame, so the number stays readable.
        /// </summary>
        private IEnumerator UpdateFPS()
        {
            while (true)
            {
                _FPSLabel.text = "FPS: " + _fpsValue.ToString("#0.00");
                yield return new  WaitForSeconds(.4f);
            }
        }
        private void CalculateMeanFPS()
        {
            // The running average uses mean += (x - mean) / n. For example, a mean of 60 over 2
            // samples plus a new sample of 63 gives 60 + 3/3 = 61.
            var currentTime = Time.realtimeSinceStartup;
            var timeDiff = currentTime - _lastFrameUpdateTime;
            var fpsValue = 1 / timeDiff;
            _lastFrameUpdateTime = currentTime;


            // Two frames with the same timestamp give a difference of 0 and an infinite rate,
            // which is skipped so it does not poison the mean.
            if (_updateCount < 0 || float.IsInfinity(fpsValue)){
                return;
            }

            _updateCount++;
            float delta = fpsValue - _meanFPS;
            _meanFPS += delta / _updateCount;

        }
        #endregion
        private void OnDisable()
        {
            _labelPanel.gameObject.SetActive(false);
            base.OnDisable();
        }
    }
}
