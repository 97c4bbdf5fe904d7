/*
 * Shows a read-only table of pod calibration levels, where the user picks a signal type and then a
 * frequency. A public View method picks an IViewPodCalibration strategy, or the empty one when its
 * input is null. FinishSetup then fills the type dropdown and drives TypeSelectionChanged, which
 * fills the frequency dropdown and drives FrequencySelectionChanged to fill the rows and the
 * largest-error readout. Both handlers read the shared viewPodCalibration and frequencies fields,
 * so a View method must run before the dropdowns are used.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Audio.Audiometry;
using RALNOFEN.UI.Panels;
using UnityEngine;
using UnityEngine.UI;

namespace Pod
{
    public class ViewPodCalibrationPanel : ModePanel
    {
        #region EDITOR EXPOSED FIELDS

        [Header("Panel UI")]
        [SerializeField] private Button backButton;
        [SerializeField] private Dropdown typeDropdown;
        [SerializeField] private Dropdown frequencyDropdown;
        [SerializeField] private Text calibrationDateText;
        [SerializeField] private Text largestErrorText;
        [SerializeField] private RectTransform tableContent;

        [Header("Prefabs")]
        [SerializeField] private GameObject freqRowPrefab;

        #endregion

        #region PRIVATE MEMBERS

        private MenuManager menuManager;

        private readonly List<GameObject> tableRowObjects = new List<GameObject>();

        private IViewPodCalibration viewPodCalibration;
        private List<double> frequencies;

        #endregion

        #region INITIALIZATION

        private void Awake()
        {
            // The lambda reads menuManager at click time, so Initialize may run after Awake but
            // must run before the first click.
            backButton.onClick.AddListener(() => { menuManager.PopWindowState(); });
            typeDropdown.onValueChanged.AddListener(TypeSelectionChanged);
            frequencyDropdown.onValueChanged.AddListener(FrequencySelectionChanged);
        }

        public void Initialize(MenuManager menuManager)
        {
            this.menuManager = menuManager;
        }

        #endregion

        #region CALIBRATION VIEWING

        private void ViewNoCalibration()
        {
            viewPodCalibration = new ViewNoPodCalibration();
            // Passing false keeps the type dropdown's current options. TypeSelectionChanged(0)
            // still runs, so the empty strategy decides what index 0 shows.
            FinishSetup(false);
        }

        public void ViewSingleCalibration(CalibrationProfile calibrationProfile)
        {
            if (calibrationProfile == null)
            {
                ViewNoCalibration();
                return;
            }

            viewPodCalibration = new ViewPodSingleCalibration(calibrationProfile);
            FinishSetup(true);
        }

        public void ViewCompareCalibration(CalibrationProfile calibrationProfile1,
            CalibrationProfile calibrationProfile2)
        {
            if (calibrationProfile1 == null || calibrationProfile2 == null)
            {
                ViewNoCalibration();
                return;
            }

            viewPodCalibration = new ViewPodCompareCalibration(calibrationProfile1, calibrationProfile2);
            FinishSetup(true);
        }

        public void ViewValidation(ValidationResults validationResults)
        {
            if (validationResults == null)
            {
                ViewNoCalibration();
                return;
            }

            viewPodCalibration = new ViewPodValidation(validationResults);
            FinishSetup(true);
        }

        private void FinishSetup(bool standardTypes)
        {
            if (standardTypes)
            {
                typeDropdown.ClearOptions();
                // The option order is the FrequencySource order: the dropdown index is cast
                // straight to that enum, from 0 for Pure Tone to 3 for Oscillator.
                typeDropdown.AddOptions(new List<string> { "Pure Tone", "Narrowband", "Broadband", "Oscillator" });
                typeDropdown.value = 0;
            }

            calibrationDateText.text = viewPodCalibration.GetCalibrationDate();
            // Called explicitly because setting value to the index it already holds raises no
            // change event, and the table would otherwise not refresh.
            TypeSelectionChanged(0);
        }

        #endregion

        #region DROPDOWN SELECTIONS

        private void TypeSelectionChanged(int newIndex)
        {
            frequencyDropdown.ClearOptions();

            var frequencyList = viewPodCalibration.GetFrequencies((FrequencySource)newIndex);
            // A null list leaves the frequency dropdown empty and leaves the table rows and error
            // text as they were.
            if (frequencyList == null)
            {
                return;
            }

            if (frequencyList.Count > 0)
            {
                // Copied to a list so FrequencySelectionChanged can index it. For example, 250 and
                // 1000 become the options "250 Hz" and "1000 Hz".
                frequencies = frequencyList.ToList();
                frequencyDropdown.AddOptions(frequencies.Select(d => $"{d} Hz").ToList());
                frequencyDropdown.value = 0;
                FrequencySelectionChanged(0);
            }
            else if (newIndex == 2) // Narrowband type has multiple frequencies, broadband just has one "frequency"
            {
                // Index 2 is Broadband in the standard options. When it has no frequencies it gets
                // one placeholder 0, which GetLevels and GetLargestError receive as the frequency.
                frequencies = new List<double> { 0 };
                frequencyDropdown.AddOptions(new List<string> { "Broadband" });
                frequencyDropdown.value = 0;
                FrequencySelectionChanged(0);
            }
            else
            {
                frequencies = null;
                frequencyDropdown.AddOptions(new List<string> { "n/a" });
                frequencyDropdown.value = 0;
                // Passing -1 makes FrequencySelectionChanged hide every row and return before it
                // touches the error text.
                FrequencySelectionChanged(-1);
            }
        }

        private void FrequencySelectionChanged(int newIndex)
        {
            // Rows are pooled: all are hidden first, then only the first levelList.Count rows are
            // refilled and shown.
            foreach (var tableRow in tableRowObjects)
            {
                tableRow.SetActive(false);
            }

            if (viewPodCalibration == null || frequencies == null || newIndex < 0 || newIndex >= frequencies.Count)
            {
                return;
            }

            var frequency = frequencies[newIndex];
            var levelList = viewPodCalibration.GetLevels((FrequencySource)typeDropdown.value, frequency);

            while (tableRowObjects.Count < levelList.Count)
            {
                // The pool grows but never shrinks. New rows start hidden and are parented under
                // tableContent without keeping their world position.
                var newRow = Instantiate(freqRowPrefab, tableContent, false);
                newRow.SetActive(false);
                tableRowObjects.Add(newRow);
            }

            for (var i = 0; i < levelList.Count; i++)
            {
                var (gain, soundPressureLevel, actualPressureLevel) = levelList[i];
                var tableRow = tableRowObjects[i];

                // Each row prefab needs Text components on its first three children, in this
                // order: gain, sound pressure level, actual pressure level.
                var gainText = tableRow.transform.GetChild(0).GetComponent<Text>();
                var soundPressureLevelText = tableRow.transform.GetChild(1).GetComponent<Text>();
                var actualPressureLevelText = tableRow.transform.GetChild(2).GetComponent<Text>();

                gainText.text = gain;
                soundPressureLevelText.text = soundPressureLevel;
                actualPressureLevelText.text = actualPressureLevel;

                tableRow.SetActive(true);
            }

            var largestError = viewPodCalibration.GetLargestError((FrequencySource)typeDropdown.value, frequency);
            // F1 rounds to one decimal, so 1.26 shows as "1.3 dB".
            largestErrorText.text = $"{largestError:F1} dB";

            // A value equal to the threshold already counts as failing and shows red.
            largestErrorText.color = largestError >= AudiometricCalibration.GetCalibrationErrorThreshold()
                ? Color.red
                : Color.green;
        }

        #endregion

        #region CALLBACKS

        public override void FocusAcquired() { }

        public override void FocusLost()
        {
            // With the strategy cleared, FrequencySelectionChanged returns early if a dropdown
            // event fires before the next View call. Table rows are not hidden here.
            viewPodCalibration = null;
            typeDropdown.ClearOptions();
            frequencyDropdown.ClearOptions();
        }

        #endregion
    }
}
