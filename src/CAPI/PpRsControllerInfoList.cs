/*
 * Stores controller info entries in an untyped ArrayList and exposes them through ICollection,
 * adding a typed indexer, Add and Clear. Entries are read back by index or by enumeration in
 * insertion order.
 */
#region

using System;
using System.Collections;

#endregion

namespace ProcessPac.CAPI
{
    public class PpRsControllerInfoList : ICollection
    {
        private readonly ArrayList _List = new ArrayList();

        public PpRsControllerInfo this[int index]
        {
            // The cast always succeeds because Add only accepts PpRsControllerInfo; an
            // out-of-range index throws ArgumentOutOfRangeException from ArrayList.
            get { return (PpRsControllerInfo) _List[index]; }
        }

        public void CopyTo(Array a, int index)
        {
            _List.CopyTo(a, index);
        }

        public int Count
        {
            get { return _List.Count; }
        }

        public object SyncRoot
        {
            // Callers sharing this list across threads must lock on this object themselves, since
            // IsSynchronized is false.
            get { return this; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public IEnumerator GetEnumerator()
        {
            return _List.GetEnumerator();
        }

        public void Add(PpRsControllerInfo NewControllerInfo)
        {
            _List.Add(NewControllerInfo);
        }

        public void Clear()
        {
            _List.Clear();
        }
    }
}
