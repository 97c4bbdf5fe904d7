namespace EFMatStroop
{
    /// <summary>
    /// imageSlotCount must be at least the largest value shown as images.
    /// </summary>
    public class EFMatStroopItemConfiguratorConfig : EFMatComparison.EFMatComparisonItemConfiguratorConfig
    {
        // Number of location slots for images. Images will be randomly placed in these locations.
        public int imageSlotCount = 6;
    }
}
