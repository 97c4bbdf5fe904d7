namespace Vision
{
    // A piece of a contour (see IContour)
    public interface ISubContour
    {
    }
}
