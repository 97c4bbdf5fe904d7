using System;
using System.Collections;
using System.Collections.Generic;

namespace RALNOFEN.DataStructures.Generic
{
    // A bag of items drawn at random without replacement until it is empty.
    // Reset puts every item back; with AutoRefill, drawing from an empty bag first puts every item back.
    public class DepletableBag<T> : IEnumerable<T>
    {
        private static readonly Random random = new Random();

        private readonly List<T> items = new List<T>();
        private readonly List<T> remaining = new List<T>();

        public bool AutoRefill { get; set; }

        // The number of items in the bag, drawn or not.
        public int Count => items.Count;

        public DepletableBag()
        {
        }

        public DepletableBag(IEnumerable<T> items, bool autoRefill = false)
        {
            this.items.AddRange(items);
            remaining.AddRange(this.items);
            AutoRefill = autoRefill;
        }

        public void Add(T item)
        {
            items.Add(item);
            remaining.Add(item);
        }

        public void Reset()
        {
            remaining.Clear();
            remaining.AddRange(items);
        }

        // Draws a random item, or returns the default value when nothing is left to draw.
        public T PopNext()
        {
            TryPopNext(out T item);
            return item;
        }

        public bool TryPopNext(out T item)
        {
            if (remaining.Count == 0 && AutoRefill)
            {
                Reset();
            }

            if (remaining.Count == 0)
            {
                item = default;
                return false;
            }

            int index;
            lock (random)
            {
                index = random.Next(remaining.Count);
            }

            item = remaining[index];
            remaining[index] = remaining[remaining.Count - 1];
            remaining.RemoveAt(remaining.Count - 1);
            return true;
        }

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
