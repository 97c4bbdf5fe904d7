/*
 * Each contour enum is turned into a string by its C# member name, so renaming an enum member
 * changes the string that is saved.
 */
namespace Vision
{
    // The names under which the contour settings are saved and listed
    public static class ContourClassSerialization
    {
        public static string ToSerializationString(ContourClass contourClass) => contourClass.ToString();
    }

    public static class ContourAdaptiveParameterSerialization
    {
        public static string ToSerializationString(ContourAdaptiveParameter parameter) => parameter.ToString();
    }

    public static class ContourRegenerationSerialization
    {
        public static string ToSerializationString(ContourRegeneration regeneration) => regeneration.ToString();
    }
}
