using System.Collections.Generic;
using System.Reflection;
using RALNOFEN.Parameters;

namespace Algorithm.IndexSelector
{
    [PropertyGroupTitle("Index Selector", "")]
    public interface IIndexSelector : IPropertyGroup, IEnumerable<int>
    {
        void Initialize(int numItems);

        /// <summary>
        /// A copy with its own state, so each user can Initialize and enumerate it separately.
        /// </summary>
        IIndexSelector Clone()
        {
            return (IIndexSelector)typeof(object)
                .GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(this, null);
        }
    }
}
