#region

using System;
using System.Collections;

#endregion

namespace ProcessPac.CAPI
{
    /// <summary>
    /// One RAPID module of a task: its name, whether it is a system module and whether it is open
    /// for editing, plus what is written into it when the module file is created (a comment,
    /// data declarations and one procedure).
    /// </summary>
    public class ppModuleInfo
    {
        public string Name;
        public bool IsSystem;
        public bool IsOpen;
        public string Comment = string.Empty;
        public PpProcedureInfo ProcedureInfo = new PpProcedureInfo();
        public PpModuleGenericDatas ModuleGenericDatas = new PpModuleGenericDatas();

        /// <summary>
        /// Set through PpModuleInfoList.ShowModuleType; adds the module kind to ToString.
        /// </summary>
        internal bool ShowModuleType;

        public ppModuleInfo(string Name, bool IsSystem, bool IsOpen)
        {
            this.Name = Name;
            this.IsSystem = IsSystem;
            this.IsOpen = IsOpen;
        }

        /// <summary>
        /// RAPID keeps system modules in .sys files and program modules in .mod files.
        /// </summary>
        public string FileExtension
        {
            get { return IsSystem ? ".sys" : ".mod"; }
        }

        public override string ToString()
        {
            if (ShowModuleType)
                return Name + (IsSystem ? " (SYSMODULE)" : " (MODULE)");
            return Name;
        }
    }

    /// <summary>
    /// Modules of a task. Names are compared without case, as RAPID does.
    /// </summary>
    public class PpModuleInfoList : ICollection
    {
        private readonly ArrayList _List = new ArrayList();

        public ppModuleInfo this[int index]
        {
            get { return (ppModuleInfo)_List[index]; }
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

        public void Add(ppModuleInfo NewModuleInfo)
        {
            _List.Add(NewModuleInfo);
        }

        /// <summary>
        /// Adds the modules of List that are not in this list yet.
        /// </summary>
        public void AddList(PpModuleInfoList List)
        {
            foreach (ppModuleInfo ModuleInfo in List)
            {
                if (!Contains(ModuleInfo.Name))
                    Add(ModuleInfo);
            }
        }

        public bool Contains(string ModuleName)
        {
            return GetByModuleName(ModuleName) != null;
        }

        /// <summary>
        /// The first module with this name, or null.
        /// </summary>
        public ppModuleInfo GetByModuleName(string ModuleName)
        {
            foreach (ppModuleInfo ModuleInfo in _List)
            {
                if (string.Compare(ModuleInfo.Name, ModuleName, StringComparison.OrdinalIgnoreCase) == 0)
                    return ModuleInfo;
            }
            return null;
        }

        /// <summary>
        /// Sorts by name, ignoring case.
        /// </summary>
        public void Sort()
        {
            _List.Sort(new pvNameComparer());
        }

        /// <summary>
        /// Makes every module in the list show its kind in its text.
        /// </summary>
        public bool ShowModuleType
        {
            set
            {
                foreach (ppModuleInfo ModuleInfo in _List)
                    ModuleInfo.ShowModuleType = value;
            }
        }

        private class pvNameComparer : IComparer
        {
            public int Compare(object a, object b)
            {
                return string.Compare(((ppModuleInfo)a).Name, ((ppModuleInfo)b).Name, StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
