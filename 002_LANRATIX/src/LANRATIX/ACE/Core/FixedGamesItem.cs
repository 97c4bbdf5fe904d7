/*
 * Pairs a name with an order, both kept as strings.
 */
namespace LANRATIX.ACE.Core
{
    public struct FixedGamesItem
    {
        public string Name;
        public string Order;
    }
}
