namespace RALNOFEN.Audio.Visualization
{
    // A point of a plotted series; an input stage may be asked for a list of them
    public struct PlotPoint
    {
    }
}
