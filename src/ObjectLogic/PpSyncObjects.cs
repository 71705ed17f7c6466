using System;
using System.Collections.Generic;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ppSupport;

namespace ProcessPac.ObjectLogic
{
    #region PpSyncObject

    /// <summary>
    /// A path procedure or a data declaration queued for synchronization to the controller.
    /// Module and name are read when the sync runs, so a module changed after queuing is used.
    /// </summary>
    public class PpSyncObject
    {
        private RsPathProcedure _PathProcedure;
        private RsDataDeclaration _DataDeclaration;

        /// <summary>
        /// Set for a path whose data references are updated before the sync.
        /// </summary>
        public bool UpdateSyncRef;

        public PpSyncObject(RsPathProcedure PathProcedure, bool UpdateSyncRef)
        {
            _PathProcedure = PathProcedure;
            this.UpdateSyncRef = UpdateSyncRef;
        }

        public PpSyncObject(RsDataDeclaration DataDeclaration)
        {
            _DataDeclaration = DataDeclaration;
        }

        public bool IsPathProcedure
        {
            get { return (_PathProcedure != null); }
        }

        public string ObjectName
        {
            get { return IsPathProcedure ? _PathProcedure.Name : _DataDeclaration.Name; }
        }

        public string ModuleName
        {
            get { return IsPathProcedure ? _PathProcedure.ModuleName : _DataDeclaration.ModuleName; }
        }

        /// <summary>
        /// "Module/Name", as the task's sync methods take it for procedures and data alike.
        /// </summary>
        public string PathProcedureId
        {
            get { return ModuleName + "/" + ObjectName; }
        }
    }
    #endregion PpSyncObject

    #region PpObjectsToSyncronize

    /// <summary>
    /// The objects to synchronize, in the order they are sent. An object is queued once; queuing
    /// it again only adds the reference update if that is asked for.
    /// </summary>
    public class PpObjectsToSyncronize
    {
        public List<PpSyncObject> List = new List<PpSyncObject>();

        public void AddSyncObject(RsPathProcedure PathProcedure, bool UpdateSyncRef)
        {
            PpSyncObject SyncObject = pvFind(PathProcedure.Name, true);
            if (SyncObject != null)
            {
                SyncObject.UpdateSyncRef = SyncObject.UpdateSyncRef || UpdateSyncRef;
                return;
            }
            List.Add(new PpSyncObject(PathProcedure, UpdateSyncRef));
        }

        public void AddSyncObject(RsDataDeclaration DataDeclaration)
        {
            if (pvFind(DataDeclaration.Name, false) == null)
                List.Add(new PpSyncObject(DataDeclaration));
        }

        private PpSyncObject pvFind(string ObjectName, bool IsPathProcedure)
        {
            return List.Find(SyncObject => (SyncObject.IsPathProcedure == IsPathProcedure) && (SyncObject.ObjectName == ObjectName));
        }
    }
    #endregion PpObjectsToSyncronize

    #region PpSyncMoveData

    /// <summary>
    /// MultiMove state of one path view item: the syncident of the section it is in, its ID
    /// number and its motion index within the section. A value type, so every item keeps its own
    /// copy of the running state it was loaded with.
    /// </summary>
    public struct PpSyncMoveData
    {
        public float IdentNo;
        public string SyncIdentName;
        public bool SyncMoveOn;
        public int MotionItemIndex;
        /// <summary>
        /// The unit that moves the work object (its ufmec), empty when the work object is fixed.
        /// </summary>
        public string UfMechUnitName;

        public PpSyncMoveData(float IdentNo, string SyncIdentName, bool SyncMoveOn)
        {
            this.IdentNo = IdentNo;
            this.SyncIdentName = SyncIdentName;
            this.SyncMoveOn = SyncMoveOn;
            this.MotionItemIndex = 0;
            this.UfMechUnitName = string.Empty;
        }

        public void IncrementMotionItemIndex()
        {
            MotionItemIndex++;
        }
    }
    #endregion PpSyncMoveData

    #region PpSyncIdentLabelList

    /// <summary>
    /// The syncident names declared in each task, per controller; MultiMove sections of tasks on
    /// the same controller pair up through these names.
    /// </summary>
    public class PpSyncIdentLabelList
    {
        private List<string>[] _LabelLists;

        public PpSyncIdentLabelList(int ControllerCount)
        {
            _LabelLists = new List<string>[ControllerCount];
            for (int i = 0; i < ControllerCount; i++)
                _LabelLists[i] = new List<string>();
        }

        public void ClearLabelList(int ControllerIndex)
        {
            if (ControllerIndex >= 0 && ControllerIndex < _LabelLists.Length)
                _LabelLists[ControllerIndex].Clear();
        }

        /// <summary>
        /// Adds the syncident names declared in the task that are not in the list yet.
        /// </summary>
        public void InitLabelList(int ControllerIndex, int TaskIndex)
        {
            if (ControllerIndex < 0 || ControllerIndex >= _LabelLists.Length)
                return;

            LgTask lgTask = new LgTask(ControllerIndex, TaskIndex);
            foreach (RsDataDeclaration Data in lgTask.Task.DataDeclarations)
            {
                RsGenericDataDeclaration GenericData = Data as RsGenericDataDeclaration;
                if (GenericData != null && GenericData.DataType == PpInstructionArgumentData.TypeSyncIdent)
                {
                    if (!_LabelLists[ControllerIndex].Contains(GenericData.Name))
                        _LabelLists[ControllerIndex].Add(GenericData.Name);
                }
            }
        }
    }
    #endregion PpSyncIdentLabelList
}
