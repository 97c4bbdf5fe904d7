/*
 * Declares a seeded number source offering int and float ranges.
 */
namespace LANRATIX.ACE.Core
{
    public interface INumberGenerator
    {
        int Range(int minValue, int maxValue);
        float Range(float minValue, float maxValue);
        float Next();
        int GetSeed();
    }
}
