namespace RALNOFEN.Mathematics
{
    public static class GeneralMath
    {
        // The value a fraction t of the way from a to b (t is not clamped).
        public static double Lerp(double a, double b, double t)
        {
            return a + (b - a) * t;
        }
    }
}
