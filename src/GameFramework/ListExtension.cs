using System;
using System.Collections;
using System.Collections.Generic;

namespace GameFramework
{
    /// <summary>
    /// Helpers over lists: a live filtered view of a list, and list operations.
    /// </summary>
    public static class ListExtension
    {
        /// <summary>
        /// The items of a list that match a predicate, in list order or in reverse. It reads the
        /// list at each use, so it follows the list's current contents.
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
                        count++;
                    }
                    return count;
                }
            }

            public bool Empty
            {
                get { return !Exists(item => true); }
            }

            /// <summary>
            /// The first matching item, or the default value when none matches.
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
            /// The last matching item, or the default value when none matches.
            /// </summary>
            public T Last()
            {
                T last = default(T);
                foreach (T item in this)
                {
                    last = item;
                }
                return last;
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
            /// A new list holding the matching items in the filter's order.
            /// </summary>
            public List<T> List()
            {
                return new List<T>(this);
            }

            public List<T> ToList()
            {
                return List();
            }

            public IEnumerator<T> GetEnumerator()
            {
                if (_reverse)
                {
                    for (int i = _list.Count - 1; i >= 0; i--)
                    {
                        if (_predicate(_list[i]))
                        {
                            yield return _list[i];
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < _list.Count; i++)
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
            /// Removes the items at the given indices of the list, each index counted in the list
            /// as it was before the call.
            /// </summary>
            public static void Remove<T>(List<T> list, List<int> indices)
            {
                List<int> sorted = new List<int>(indices);
                sorted.Sort();
                for (int i = sorted.Count - 1; i >= 0; i--)
                {
                    list.RemoveAt(sorted[i]);
                }
            }
        }
    }
}
