using System.Collections.Generic;

namespace GameFramework
{
    /// <summary>
    /// A list whose items each carry a weight; PickRandom draws an item with a chance
    /// proportional to its weight.
    /// </summary>
    public class WeightedList<T>
    {
        private readonly List<T> _items = new List<T>();
        private readonly List<float> _weights = new List<float>();
        private float _totalWeight;

        public int Count
        {
            get { return _items.Count; }
        }

        public T this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(T item, float weight)
        {
            _items.Add(item);
            _weights.Add(weight);
            _totalWeight += weight;
        }

        /// <summary>
        /// A random item, drawn by weight; the default value when the list is empty.
        /// </summary>
        public T PickRandom()
        {
            if (_items.Count == 0)
            {
                return default(T);
            }

            float pick = UnityEngine.Random.Range(0f, _totalWeight);
            for (int i = 0; i < _items.Count; i++)
            {
                pick -= _weights[i];
                if (pick < 0f)
                {
                    return _items[i];
                }
            }
            return _items[_items.Count - 1];
        }
    }
}
