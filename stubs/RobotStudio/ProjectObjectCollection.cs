// Stand-in for the host's collections of project objects: ordered, looked up by index or by name
// (RAPID names: case-insensitive), setting the parent of what is added and raising the change events.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ABB.Robotics.RobotStudio
{
    public class ProjectObjectCollection<T> : IEnumerable<T> where T : ProjectObject
    {
        private readonly List<T> _items = new List<T>();
        private readonly ProjectObject _owner;

        internal ProjectObjectCollection(ProjectObject owner)
        {
            _owner = owner;
        }

        internal Action<T> Added;
        internal Action<T> Removed;

        public int Count
        {
            get { return _items.Count; }
        }

        public T this[int index]
        {
            get { return _items[index]; }
        }

        /// <summary>The item of that name, or null.</summary>
        public T this[string name]
        {
            get { return _items.Find(i => string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public void Add(T item)
        {
            Insert(_items.Count, item);
        }

        /// <summary>Adds item right after 'after' (at the end when 'after' is null or not in the collection).
        /// An item already in the collection is moved there.</summary>
        public void Add(T item, T after)
        {
            int i = after == null ? -1 : _items.IndexOf(after);
            Insert(i < 0 ? _items.Count : i + 1, item);
        }

        public void Insert(int index, T item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            int old = _items.IndexOf(item);
            if (old >= 0)
            {
                _items.RemoveAt(old);
                _items.Insert(old < index ? index - 1 : index, item);
                _owner?.RaiseChanged(ProjectObjectChangeType.Modified);
                return;
            }
            _items.Insert(index, item);
            item.Parent = _owner;
            Added?.Invoke(item);
            item.RaiseChanged(ProjectObjectChangeType.AfterCreated);
            _owner?.RaiseChanged(ProjectObjectChangeType.Modified);
        }

        public bool Remove(T item)
        {
            if (item == null || !_items.Remove(item))
                return false;
            item.RaiseChanged(ProjectObjectChangeType.AfterDeleted);
            if (ReferenceEquals(item.Parent, _owner))
                item.Parent = null;
            Removed?.Invoke(item);
            _owner?.RaiseChanged(ProjectObjectChangeType.Modified);
            return true;
        }

        public void RemoveAt(int index)
        {
            Remove(_items[index]);
        }

        public void Clear()
        {
            while (_items.Count > 0)
                Remove(_items[_items.Count - 1]);
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        public bool Contains(string name)
        {
            return this[name] != null;
        }

        public int IndexOf(T item)
        {
            return _items.IndexOf(item);
        }

        public T[] ToArray()
        {
            return _items.ToArray();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
