using System;
using System.Collections;
using System.Collections.Generic;

namespace GameFramework
{
    /// <summary>
    /// Helpers on lists: a live filtered view of a list, and removal by index.
    /// </summary>
    public static class ListExtension
    {
        /// <summary>
        /// The items of a list that satisfy a predicate, in the list's order or reversed. It reads
        /// the list each time it is used, so it always shows the list's current contents.
        /// </summary>
        public class Filter<T> : IEnumerable<T>
        {
            private readonly List<T> _list;
            private readonly Predicate<T> _predicate;
            private readonly bool _reverse;

            public Filter(List<T> list, Predicate<T> predicate, bool reverse)
            {
                _list = list;
                _predicate = predicate;
                _reverse = reverse;
            }

            public int Count
            {
                get
                {
                    int count = 0;
                    foreach (T item in this)
                    {
                        ++count;
                    }
                    return count;
                }
            }

            public bool Empty
            {
                get { return Count == 0; }
            }

            public bool Exists(Predicate<T> match)
            {
                foreach (T item in this)
                {
                    if (match(item))
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// The first item in the filter's order, or the default value when there is none.
            /// </summary>
            public T First()
            {
                foreach (T item in this)
                {
                    return item;
                }
                return default(T);
            }

            /// <summary>
            /// A new list holding the items as they are now, so the source list may be changed
            /// while it is walked.
            /// </summary>
            public List<T> List()
            {
                return new List<T>(this);
            }

            public IEnumerator<T> GetEnumerator()
            {
                if (_reverse)
                {
                    for (int i = _list.Count - 1; i >= 0; --i)
                    {
                        if (_predicate(_list[i]))
                        {
                            yield return _list[i];
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _list.Count; ++i)
                    {
                        if (_predicate(_list[i]))
                        {
                            yield return _list[i];
                        }
                    }
                }
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        public static class Library
        {
            /// <summary>
            /// Removes the items at the given indices (each index as it was before any removal).
            /// </summary>
            public static void Remove<T>(List<T> list, List<int> indices)
            {
                List<int> sorted = new List<int>(indices);
                sorted.Sort();
                for (int i = sorted.Count - 1; i >= 0; --i)
                {
                    if (i < sorted.Count - 1 && sorted[i] == sorted[i + 1])
                    {
                        continue;
                    }
                    list.RemoveAt(sorted[i]);
                }
            }
        }
    }
}
