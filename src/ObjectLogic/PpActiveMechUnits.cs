using System;
using System.Collections.Generic;

namespace ProcessPac.ObjectLogic
{
    #region PpActiveMechUnit

    /// <summary>
    /// A mechanical unit that is active at some point of a path, and the task it belongs to when
    /// it is not the path's own task.
    /// </summary>
    public class PpActiveMechUnit
    {
        public string Name;
        public bool DeactivationAllowed;
        public string ParentTaskName = string.Empty;

        public PpActiveMechUnit(string Name, bool DeactivationAllowed)
        {
            this.Name = Name;
            this.DeactivationAllowed = DeactivationAllowed;
        }

        public PpActiveMechUnit(string Name, bool DeactivationAllowed, string ParentTaskName)
        {
            this.Name = Name;
            this.DeactivationAllowed = DeactivationAllowed;
            this.ParentTaskName = ParentTaskName;
        }
    }
    #endregion PpActiveMechUnit

    #region PpActiveMechUnits

    /// <summary>
    /// The set of units active at one point of a path; each unit name is held once.
    /// </summary>
    public class PpActiveMechUnits
    {
        private List<PpActiveMechUnit> _Units = new List<PpActiveMechUnit>();

        public void Add(PpActiveMechUnit Unit)
        {
            if (!Contains(Unit.Name))
                _Units.Add(Unit);
        }

        public bool Contains(string MechUnitName)
        {
            return (_Units.FindIndex(Unit => Unit.Name == MechUnitName) >= 0);
        }

        public void Remove(string MechUnitName)
        {
            _Units.RemoveAll(Unit => Unit.Name == MechUnitName);
        }

        /// <summary>
        /// A new set with the same units, so changing it leaves this one as it was.
        /// </summary>
        public PpActiveMechUnits Copy()
        {
            PpActiveMechUnits UnitsCopy = new PpActiveMechUnits();
            UnitsCopy._Units.AddRange(_Units);
            return UnitsCopy;
        }
    }
    #endregion PpActiveMechUnits

    #region PpActiveMechUnitsList

    /// <summary>
    /// The active unit sets of the open paths in order: entry 0 is the task's set when the view
    /// was filled, each activation or deactivation in the paths adds the next set.
    /// </summary>
    public class PpActiveMechUnitsList
    {
        private List<PpActiveMechUnits> _List = new List<PpActiveMechUnits>();

        public int Count
        {
            get { return _List.Count; }
        }

        public PpActiveMechUnits this[int index]
        {
            get { return _List[index]; }
        }

        /// <summary>
        /// The set added last, or an empty set while the list is empty.
        /// </summary>
        public PpActiveMechUnits LastActiveMechUnits
        {
            get
            {
                if (_List.Count == 0)
                    return new PpActiveMechUnits();
                return _List[_List.Count - 1];
            }
        }

        public void Add(PpActiveMechUnits Units)
        {
            _List.Add(Units);
        }

        public void Clear()
        {
            _List.Clear();
        }

        /// <summary>
        /// Drops every set but the first, which holds the task's own active units.
        /// </summary>
        public void ClearKeepFisrt()
        {
            if (_List.Count > 1)
                _List.RemoveRange(1, _List.Count - 1);
        }

        /// <summary>
        /// True when the unit is active in any of the sets.
        /// </summary>
        public bool Contains(string MechUnitName)
        {
            foreach (PpActiveMechUnits Units in _List)
                if (Units.Contains(MechUnitName))
                    return true;
            return false;
        }
    }
    #endregion PpActiveMechUnitsList
}
