/*
 * Drives a break screen from StartBreak, which sets the text, computes an end time on
 * Time.timeAsDouble and starts counting. Update then refreshes the remaining seconds each frame
 * until the end time passes. EndBreak is reached from either button, or from Update when
 * automaticallyEnd is set; it stops counting, hides both buttons and advances the battery stage.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.UI.Panels;
using RALNOFEN.Scripting;
using Stimuli;

// The break screen: shows its text and counts its duration down; when the time is over it ends the stage by itself, or
// shows a continue button that does; a skip button, when allowed, ends it early
public class BreakPanelUI : ModePanel
{
    [Header("Break UI Elements")]
    [SerializeField] private Text breakText = null;
    [SerializeField] private Text timeText = null;

    [SerializeField] private Button continueButton = null;
    [SerializeField] private Button skipButton = null;

    private double endTime;
    private bool counting;
    private bool automaticallyEnd;

    void Awake()
    {
        continueButton.onClick.AddListener(EndBreak);
        skipButton.onClick.AddListener(EndBreak);
    }

    void Update()
    {
        if(!counting)
        {
            return;
        }

        // Time.timeAsDouble follows Time.timeScale, so a slowed or paused game stretches the
        // break.
        double timeLeft = endTime - Time.timeAsDouble;
        if(timeLeft > 0)
        {
            // Rounded up, so 2.3 seconds left shows as "3 s" and the display reaches zero only
            // when the break is over.
            timeText.text = $"{System.Math.Ceiling(timeLeft)} s";
            return;
        }

        // Clearing counting first makes this branch run only once per break.
        counting = false;
        timeText.text = "";
        if(automaticallyEnd)
        {
            EndBreak();
        }
        else
        {
            continueButton.gameObject.SetActive(true);
        }
    }

    public void StartBreak(BreakStageInfo breakStageInfo, GlobalRuntimeContext scriptContext)
    {
        StartBreak(breakStageInfo.BreakText, breakStageInfo.BreakDuration, breakStageInfo.AutomaticallyEndBreak,
                   breakStageInfo.AllowSkipBreak, scriptContext);
    }

    public void StartBreak(string breakText, int breakDuration, bool automaticallyEnd, bool allowSkip, GlobalRuntimeContext scriptContext)
    {
        this.breakText.text = breakText;
        this.automaticallyEnd = automaticallyEnd;

        endTime = Time.timeAsDouble + breakDuration;
        counting = true;

        continueButton.gameObject.SetActive(false);
        skipButton.gameObject.SetActive(allowSkip);
    }

    private void EndBreak()
    {
        counting = false;
        continueButton.gameObject.SetActive(false);
        skipButton.gameObject.SetActive(false);
        BatteryManager.AdvanceBatteryStage();
    }

    public override void FocusAcquired()
    {

    }

    public override void FocusLost()
    {

    }
}
