using System;
using System.Collections.Generic;

namespace VallaTra.Utils
{
    /// <summary>
    /// A List that raises Added after Add or AddRange and Removed after a successful Remove.
    /// Other changes (Insert, Clear, setting by index) raise nothing.
    /// </summary>
    public class ObservableList<T> : List<T>
    {
        public event Action Added;
        public event Action Removed;

        public new void Add(T item)
        {
            base.Add(item);
            Added?.Invoke();
        }

        public new void AddRange(IEnumerable<T> collection)
        {
            base.AddRange(collection);
            Added?.Invoke();
        }

        public new bool Remove(T item)
        {
            bool removed = base.Remove(item);
            if (removed)
            {
                Removed?.Invoke();
            }
            return removed;
        }
    }
}
