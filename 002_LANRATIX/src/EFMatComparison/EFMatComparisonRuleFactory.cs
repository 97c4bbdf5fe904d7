namespace EFMatComparison
{
    // Named only by the `Factory` alias of the Magnitude builders
    public class EFMatComparisonRuleFactory
    {
    }
}
