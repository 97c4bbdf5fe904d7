/*
 * Declares the choice of what comes before a recording: nothing, or a Countdown that holds its
 * texts as one comma-separated string with a time per text in seconds, which GetCountdownTextList
 * splits into the list to show.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Parameters;

namespace ACT.WordList
{
    // What is shown before a recording starts
    [PropertyGroupTitle("Countdown", "CountdownType")]
    public interface ICountdownType : IPropertyGroup
    {
    }

    [PropertyChoiceTitle("No Countdown", "NoCountdown", StandardChoiceRendering)]
    public class NoCountdown : CommonPropertyGroup, ICountdownType
    {
    }

    // Shows each text of the list in turn, one every CountdownRate seconds
    [PropertyChoiceTitle("Countdown", "Countdown", StandardChoiceRendering)]
    [StringFieldDisplay(nameof(CountdownText), "Countdown Texts (comma separated)", "3, 2, 1")]
    [DoubleFieldDisplay(nameof(CountdownRate), "Time per Text", 1.0, min: 0.1, units: "s")]
    public class Countdown : CommonPropertyGroup, ICountdownType
    {
        [DisplayInputField(nameof(CountdownText))] public string CountdownText { get; set; }
        [DisplayInputField(nameof(CountdownRate))] public double CountdownRate { get; set; }

        public List<string> GetCountdownTextList()
        {
            // A null text acts as empty; pieces are trimmed and blank ones dropped, so " 3, 2,,1 "
            // gives ["3", "2", "1"] and "," gives an empty list.
            return (CountdownText ?? "").Split(',')
                .Select(text => text.Trim())
                .Where(text => text.Length > 0)
                .ToList();
        }
    }
}
