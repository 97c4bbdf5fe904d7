/*
 * Maps StimulusColor values to names and Unity colours through one table indexed by the enum's
 * integer value, and maps colours back. Forward lookups bounds-check against StimulusColor.MAX,
 * logging an error and returning a fallback when out of range. The reverse lookup returns the
 * first table entry equal to the colour, or MAX. GetClosestStimulusColor first snaps any colour to
 * its nearest table entry, so that lookup finds a match.
 */
using UnityEngine;
using System.Linq;

public static class StimulusColors
{
    /// <summary>
    /// Entry order must match StimulusColor's integer values, because those values are used as
    /// indexes.
    /// </summary>
    private static readonly StimulusColorData[] stimulusColorData = new StimulusColorData[]
    {
        new StimulusColorData("Red", Color.red),
        new StimulusColorData("Blue", Color.blue),
        new StimulusColorData("Green", Color.green),
        new StimulusColorData("Yellow", Color.yellow),
        new StimulusColorData("Purple", new Color32(0x7E, 0x3F, 0x98, 0xff)),
        new StimulusColorData("LightBlue", new Color32(0x00, 0xAD, 0xEF, 0xff)),
        new StimulusColorData("Brown", new Color32(0x60, 0x38, 0x13, 0xff)),
        new StimulusColorData("White", Color.white),
        new StimulusColorData("Gray", Color.gray)
    };

    private struct StimulusColorData
    {
        public string name;
        public Color color;
        
        public StimulusColorData(string name, Color color)
        {
            this.name = name;
            this.color = color;
        }
    }

    public static string GetName(this StimulusColor stimulusColor)
    {
        // Negative values and values at or above MAX take the error path and return "Unknown".
        if (stimulusColor >= 0 && stimulusColor < StimulusColor.MAX)
        {
            return stimulusColorData[(int) stimulusColor].name;
        }
        else
        {
            Debug.LogError(string.Format("Color not implemented: {0}", stimulusColor));
            return "Unknown";
        }
    }

    public static StimulusColor GetClosestStimulusColor(Color closestColor)
    {
        // Ranks table entries by squared RGB distance, ignoring alpha. OrderBy is stable, so ties
        // go to the earlier entry. For example, (0.9, 0.1, 0.1) is 0.03 from Red, 0.01 + 0.01 +
        // 0.01, and maps to Red.
        return ToStimulusColor(stimulusColorData.Select(stimulusColorDataPoint => new {data=stimulusColorDataPoint, color=stimulusColorDataPoint.color}).OrderBy(a => (a.color.r - closestColor.r) *(a.color.r - closestColor.r) + (a.color.g - closestColor.g) *(a.color.g - closestColor.g) + (a.color.b - closestColor.b) *(a.color.b - closestColor.b) ).Select(a => a.color).First());
    }

    public static Color GetStimulusColor(StimulusColor stimulusColor)
    {
        if (stimulusColor >= 0 && stimulusColor < StimulusColor.MAX)
        {
            return stimulusColorData[(int) stimulusColor].color;
        }
        else
        {
            Debug.LogError(string.Format("Color not implemented: {0}", stimulusColor));
            return Color.black;
        }
    }

    public static StimulusColor ToStimulusColor(Color color)
    {
        // Checks only the first MAX entries, using Unity's Color equality.
        for (int i = 0; i < (int)(StimulusColor.MAX); i++)
        {
            if (stimulusColorData[i].color == color)
            {
                return (StimulusColor)(i);
            }
        }

        Debug.LogError(string.Format("Color not implemented: {0}", color));
        // MAX doubles as the not-found result, which GetName and GetStimulusColor treat as out of
        // range.
        return StimulusColor.MAX;
    }
}
