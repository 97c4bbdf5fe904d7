namespace Vision
{
    public enum ContourRegeneration
    {
        None,
        //Randomizes the Orientation of the Subcontours
        Orientation,
        //Randomizes the Subcontours themselves
        Contour,
        /// <summary>
        /// MAX is 3; None is 0, so an unset value means no regeneration.
        /// </summary>
        MAX
    }
}
