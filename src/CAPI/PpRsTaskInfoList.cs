/*
 * Keeps task info entries in an ArrayList behind a typed indexer and Add, exposed as ICollection
 * for counting, enumeration and CopyTo. It offers no way to remove entries.
 */
#region

using System;
using System.Collections;

#endregion

namespace ProcessPac.CAPI
{
    public class PpRsTaskInfoList : ICollection
    {
        private readonly ArrayList _List = new ArrayList();

        public PpRsTaskInfo this[int index]
        {
            // An index outside 0 to Count minus one throws ArgumentOutOfRangeException.
            get { return (PpRsTaskInfo) _List[index]; }
        }

        public void CopyTo(Array a, int index)
        {
            // Throws if the target array lacks room for Count items from index.
            _List.CopyTo(a, index);
        }

        public int Count
        {
            get { return _List.Count; }
        }

        public object SyncRoot
        {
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

        public void Add(PpRsTaskInfo NewTaskInfo)
        {
            _List.Add(NewTaskInfo);
        }
    }
}
