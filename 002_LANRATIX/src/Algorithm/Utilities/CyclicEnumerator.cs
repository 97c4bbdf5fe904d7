/*
 * Turns an enumerator into an endless source by resetting it and starting over each time it
 * reaches the end.
 */
using System.Collections.Generic;
using System.Collections;

namespace Algorithm.Utilities
{
    /// <summary>
    /// Wraps an enumerator to allow for safe cycling through its contents
    /// </summary>
    public class CyclicEnumerator
    {
        private IEnumerator enumerator;
        
        public CyclicEnumerator(IEnumerator enumerator)
        {
            this.enumerator = enumerator;
        }

        public T GetNext<T>()
        {
            if (enumerator.MoveNext())
            {
                return (T) enumerator.Current;
            }
            else
            {
                // Requires an enumerator that supports Reset; enumerators from yield-based methods
                // throw NotSupportedException here.
                enumerator.Reset();
                enumerator.MoveNext();
                return (T) enumerator.Current;
            }
        }
    }
}
