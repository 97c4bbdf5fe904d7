/*
 * Names the window functions that Window can apply; BlackmanHarris is the only one.
 */
namespace RALNOFEN.Audio.Windowing
{
    public enum Function
    {
        BlackmanHarris
    }
}
