/*
 * A list that keeps only its newest Limit items: each Add appends and then trims the oldest from
 * the front, so with a limit of 4 a fifth Add drops index 0.
 */
using System.Collections.Generic;

namespace Game
{
    public class LimitedList<T> : List<T>
    {
        public int Limit { get; set; }

        public LimitedList(int size) : base(size)
        {
            Limit = size;
        }

        public new void Add(T obj)
        {
            base.Add(obj);
            int diff = Count - Limit;
            if (diff > 0)
            {
                RemoveRange(0, diff);
            }
        }
    }
}
