namespace RALNOFEN.Audio
{
    // The kinds of plot of a rendered sound (VisualizationPanelUI lists them in a dropdown; SIZE counts them)
    public enum PlotType
    {
        Waveform = 0,
        Spectrum,
        SIZE
    }

    public static class PlotTypeExtensions
    {
        public static string ToDisplayName(this PlotType plotType)
        {
            switch (plotType)
            {
                case PlotType.Waveform:
                    return "Waveform";
                case PlotType.Spectrum:
                    return "Spectrum";
                default:
                    return plotType.ToString();
            }
        }
    }
}
