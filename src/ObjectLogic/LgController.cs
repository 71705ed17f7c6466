/*
 * Wraps a RobotStudio IRC5 controller and stores per-controller settings (controller index,
 * real-controller mode, sync-reference update flag) as attributes on the controller object itself,
 * so every wrapper over the same controller sees the same values. Several lookups go through the
 * global MainClass.myVc using ControllerIndex, so that attribute has to be set before they are
 * called. The wrapper also builds a list of image directories: UpdateVcImageFileDirectoryList
 * starts it with the system's HOME folder, then reads the system's option registry XML to add a
 * vcbin folder and each tps folder that holds image files. Motion tasks are collected by scanning
 * the controller's tasks for mechanical units.
 */
using System;
using System.Xml;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ppSupport;
using ProcessPac.CAPI;
using System.Collections.Generic;
using System.Collections;

namespace ProcessPac.ObjectLogic
{
    #region VcImageFileDirectoryList Classes

    /// <summary>
    /// Typed wrapper over an ArrayList of directory entries; Add only takes PpVcImageFileDirectory,
    /// which keeps the casts in the indexer and the comparer valid.
    /// </summary>
    public class PpVcImageFileDirectoryList : ICollection
    {
        readonly ArrayList _List = new ArrayList();

        public PpVcImageFileDirectory this[int index] { get { return (PpVcImageFileDirectory)_List[index]; } }

        #region ICollection
        public void CopyTo(Array a, int index)
        {
            _List.CopyTo(a, index);
        }

        public int Count
        {
            get { return _List.Count; }
        }

        public Object SyncRoot
        {
            // The list object itself is the lock target, and the collection does no locking of its
            // own.
            get { return this; }
        }

        public Boolean IsSynchronized
        {
            get { return false; }
        }
        #endregion

        #region IEnumerable
        public IEnumerator GetEnumerator()
        {
            return _List.GetEnumerator();
        }
        #endregion

        public void Add(PpVcImageFileDirectory newVcImageFileDirectory)
        {
            _List.Add(newVcImageFileDirectory);
        }

        public void Clear()
        {
            _List.Clear();
        }

        /// <summary>
        /// Sorts the entries by name, ignoring case.
        /// </summary>
        public void Sort()
        {
            _List.Sort(new NameComparer());
        }

        /// <summary>
        /// Casts both items to directory entries; OrdinalIgnoreCase compares characters after case
        /// folding, and a null name sorts before any other.
        /// </summary>
        private class NameComparer : IComparer
        {
            public int Compare(object a, object b)
            {
                return string.Compare(((PpVcImageFileDirectory)a).Name, ((PpVcImageFileDirectory)b).Name, StringComparison.OrdinalIgnoreCase);
            }
        }
    }

    public class PpVcImageFileDirectory
    {
        /// <summary>
        /// Name and Path start as empty strings, so the parameterless constructor gives non-null
        /// values; ShowInList defaults to false.
        /// </summary>
        public string Name = "";
        public string Path = "";
        public bool ShowInList;

        #region Constructors
        public PpVcImageFileDirectory()
        {
            
        }

        public PpVcImageFileDirectory(string Name, string Path, bool ShowInList)
        {
            this.Name = Name;
            this.Path = Path;
            this.ShowInList = ShowInList;
        }
        #endregion
    }

    #endregion

    public class LgController
    {
        #region LgController properties and functions

        public RsIrc5Controller RsController;

        //*************  Globals *************
        public PpVcImageFileDirectoryList VcImageFileDirectoryList = new PpVcImageFileDirectoryList();

        /// <summary>
        /// Attribute keys under which the settings below are stored on RsController; values written
        /// under a different key are not read back.
        /// </summary>
        const string cKeyControllerIndex = "ppKeyControllerIndex";
        const string cKeyRealControllerMode = "ppKeyRealControllerMode";
        const string cKeyUpdateSyncRefOnly = "ppKeyUpdateSyncRefOnly";
        #region Constructors
        public LgController(RsIrc5Controller Controller)
        {
            RsController = Controller;
        }

        /// <summary>
        /// Writes the index through the property, into the controller's attributes rather than into
        /// a field of this wrapper.
        /// </summary>
        public LgController(int ControllerIndex, RsIrc5Controller Controller)
        {
            RsController = Controller;
            this.ControllerIndex = ControllerIndex;
        }
        #endregion

        #region Controller Attribiutes

        public int ControllerIndex
        {
            // Reads 0 when the attribute was never written.
            get
            { return ppSupport.ObjAttributes.ReadInt(RsController, cKeyControllerIndex, 0); }
            set
            { ppSupport.ObjAttributes.WriteInt(RsController, cKeyControllerIndex, value); }
        }

        public Boolean RealControllerMode
        {
            // False when the attribute was never written; UpdateSyncRefOnly behaves the same.
            get
            { return ppSupport.ObjAttributes.ReadBool(RsController, cKeyRealControllerMode, false); }
            set
            { ppSupport.ObjAttributes.WriteBool(RsController, cKeyRealControllerMode, value); }
        }

        public Boolean UpdateSyncRefOnly
        {
            get
            { return ppSupport.ObjAttributes.ReadBool(RsController, cKeyUpdateSyncRefOnly, false); }
            set
            { ppSupport.ObjAttributes.WriteBool(RsController, cKeyUpdateSyncRefOnly, value); }
        }
        #endregion

        #region Controller informations

        public string GetBaseDirectory()
        {
            // GetFullPath normalises SystemPath and resolves a relative path against the process's
            // current directory.
            return System.IO.Path.GetFullPath(RsController.SystemPath);
        }

        public string GetRobotWarePath()
        {
            // Resolves through the global controller registry by ControllerIndex, so the index
            // attribute must match an entry there.
            return MainClass.myVc.RsVirtControllers.FindRsControllerInfo(ControllerIndex).RobotWarePath;
        }

        public string ShortName()
        {
            string System = RsController.SystemPath;
            char[] SplitChar = "/\\".ToCharArray();
            // Splits on both slash kinds and returns the last segment: "C:\Systems\Cell1" gives
            // "Cell1", while a trailing separator, as in "C:/Systems/Cell1/", gives an empty
            // string.
            string[] SplitString = System.Split(SplitChar);

            return SplitString[SplitString.Length - 1];
        }

        /// <summary>
        /// Both value accessors address a variable by task, module and name on the controller
        /// selected by ControllerIndex.
        /// </summary>
        public bool GetNumValue(string TaskNAme, string ModuleName, string VarName, out double Value)
        {
            return MainClass.myVc.GetNumValue(ControllerIndex, TaskNAme, ModuleName, VarName, out Value);
        }

        public void SetNumValue(string TaskNAme, string ModuleName, string VarName, double Value)
        {
            MainClass.myVc.SetNumValue(ControllerIndex, TaskNAme, ModuleName, VarName, Value);
        }

        public Boolean HasRobots
        {
            get
            {
                // Returns true as soon as any task has at least one mechanical unit; the unit type
                // is not checked, so a task whose only unit is not a robot also counts.
                for (int t = 0; t < RsController.Tasks.Count; t++)
                {
                    for (int u = 0; u < RsController.Tasks.Count; u++)
                    {
                        RsTask Task = RsController.Tasks[u];
                        RsMechanicalUnit[] MechUnits = RsIrc5Controller.FindMechanicalUnitsByTask(Task);
                        if (MechUnits.Length > 0)
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Produces at most one entry per task. A task with mechanical units is added as Mechanical
        /// when its Mechanism has that type; otherwise it is added as SerialKinematic only if one
        /// of its units is a robot or a track motion, and the break keeps a second such unit from
        /// adding the task again.
        /// </summary>
        public PpRsTaskInfoList GetAllMotionTasks()
        {
            int CtrlNo = ControllerIndex;

            PpRsTaskInfoList TaskInfoList = new PpRsTaskInfoList();

            // SeqNo counts only the tasks added, while t is the position in Tasks: for tasks
            // [robot task, task without units, robot task] the entries get (SeqNo 0, t 0) and
            // (SeqNo 1, t 2).
            int SeqNo = 0;
            for (int t = 0; t < RsController.Tasks.Count; t++)
            {
                RsTask Task = RsController.Tasks[t];

                RsMechanicalUnit[] MechUnits = RsIrc5Controller.FindMechanicalUnitsByTask(Task);

                // if (task is motion task)
                if (MechUnits.Length > 0)
                {
                    if (Task.Mechanism.MechanismType == MechanismType.Mechanical)
                    {
                        PpRsTaskInfo TaskInfo = new PpRsTaskInfo(Task, SeqNo, CtrlNo, t, MechanismType.Mechanical);
                        SeqNo += 1;
                        TaskInfoList.Add(TaskInfo);
                    }
                    else
                    {
                        foreach (RsMechanicalUnit MechUnit in MechUnits)
                        {
                            if ((MechUnit.MechanicalUnitType == MechanicalUnitType.TrackMotion) ||
                                (MechUnit.MechanicalUnitType == MechanicalUnitType.Robot))
                            {
                                PpRsTaskInfo TaskInfo = new PpRsTaskInfo(Task, SeqNo, CtrlNo, t, MechanismType.SerialKinematic);
                                SeqNo += 1;
                                TaskInfoList.Add(TaskInfo);
                                break;
                            }

                        }
                    }
                }
            }

            return TaskInfoList;
        }
        #endregion

        #region VcImageFileDirectoryList functions

        public void UpdateVcImageFileDirectoryList()
        {
            // A new list object replaces the old one, so references taken to the previous list
            // keep the old entries; HOME is always the first entry.
            VcImageFileDirectoryList = new PpVcImageFileDirectoryList();
            VcImageFileDirectoryList.Add(new PpVcImageFileDirectory("HOME", System.IO.Path.Combine(GetBaseDirectory(), "HOME"), true));
            string FileName = System.IO.Path.Combine(GetBaseDirectory(), "INTERNAL\\option_registry.xml");
            pvUpdateTpuImagePaths(FileName);
        }

        public PpVcImageFileDirectory GetVcImageFileDirectory(string Name)
        {
            // Case-insensitive by upper-casing both sides; returns the first match in list order,
            // so when there are several tps entries only the earliest one can be reached by name.
            for (int DN = 0; DN < VcImageFileDirectoryList.Count; DN++)
            {
                if (Name.ToUpper() == VcImageFileDirectoryList[DN].Name.ToUpper())
                    return VcImageFileDirectoryList[DN];
            }
            return null;
        }
                
        public Boolean PathInVcImageFileDirectoryList(string SourcePath)
        {
            // Compares whole path strings in lower case with no normalisation, so "C:\Sys\HOME"
            // does not match "C:\Sys\HOME\" or the same path with forward slashes.
            for (int DN = 0; DN < VcImageFileDirectoryList.Count; DN++)
            {
                if (SourcePath.ToLower() == VcImageFileDirectoryList[DN].Path.ToLower())
                    return true;
            }
            return false;
        }

        public string GetRobotTypeName(string RobotName)
        {
            var ctrlInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo(ControllerIndex);
            // Empty string when no controller info is registered under ControllerIndex; otherwise
            // that info object answers for the given robot name.
            if (ctrlInfo != null)
                return ctrlInfo.GetRobotTypeName(RobotName);
            else
                return string.Empty;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Streams the option registry and appends directories to VcImageFileDirectoryList. Any
        /// failure, such as a missing file, bad XML or an entry without a path attribute, closes
        /// the reader and logs, and the entries added before the failure are kept.
        /// </summary>
        private void pvUpdateTpuImagePaths(string FileName)
        {
            System.IO.TextReader tr_xml = null;

            try
            {
                string TpuName = "";

                tr_xml = new System.IO.StreamReader(FileName);
                XmlTextReader x_tr_xml = new XmlTextReader(tr_xml);
                // With no resolver, external DTDs and entities that the file refers to are not
                // fetched.
                x_tr_xml.XmlResolver = null;

                x_tr_xml.Read(); //XmlDeclaration OPTIONS
                while (x_tr_xml.Read())
                {
                    // Skips whitespace, comments and processing instructions, so only content
                    // nodes are tested.
                    x_tr_xml.MoveToContent();
                    if (x_tr_xml.NodeType == XmlNodeType.Element)
                    {
                        if (x_tr_xml.Name == "entry")
                        {
                            string NodeOption = x_tr_xml.GetAttribute("option"); // Value like "PathAndFileName"
                            string NodeFilePath = x_tr_xml.GetAttribute("path");
                            string[] aChilds = NodeFilePath.Split(System.IO.Path.AltDirectorySeparatorChar); // Value like "devicemoudel\0\pallettopper\ROBOTWARE_5.08.1021\gtpusdk\lib\arcbase"

                            // The vcbin entry comes from the first entry whose path has a segment
                            // starting with robotware_ in any case. The path is split on the
                            // alternate separator and rejoined with the primary one, so
                            // "a/b/RobotWare_6.1/x" gives "a\b\RobotWare_6.1\vcbin" on Windows.
                            // TpuName then stays non-empty and blocks any further vcbin entry.
                            if (TpuName == "")
                            {
                                if (aChilds.Length > 0)
                                {
                                    for (int i = 0; i < aChilds.Length; i++)
                                    {
                                        if (aChilds[i].ToLower().StartsWith("robotware_") == true)
                                        {
                                            TpuName = aChilds[0];
                                            for (int j = 1; j <= i; j++)
                                                TpuName += (System.IO.Path.DirectorySeparatorChar + aChilds[j]);
                                            TpuName += (System.IO.Path.DirectorySeparatorChar + "vcbin");
                                            VcImageFileDirectoryList.Add(new PpVcImageFileDirectory("vcbin", TpuName, true));
                                            break;
                                        }
                                    }
                                }
                            }

                            // Add Directories to VcImageFileDirectoryList
                            string FilePathName = "";
                            bool FileVisible = true;

                            // Each entry's full path is rebuilt with the primary separator and
                            // extended by tps. The directory is hidden from lists when a segment
                            // after the first is exactly gtpusdk or ArcBase (case-sensitive).
                            // Example: "x/gtpusdk/lib" gives "x\gtpusdk\lib\tps" with ShowInList
                            // false. A directory is added only if it holds image files, and
                            // duplicates are not filtered.
                            if (aChilds.Length > 0)
                            {
                                FilePathName = aChilds[0];
                                for (int i = 1; i < aChilds.Length; i++)
                                {
                                    if (aChilds[i] == "gtpusdk")
                                    {
                                        FileVisible = false;
                                    }
                                    if (aChilds[i] == "ArcBase")
                                    {
                                        FileVisible = false;
                                    }
                                    FilePathName += (System.IO.Path.DirectorySeparatorChar + aChilds[i]);
                                }
                                if (FilePathName.Length > 0)
                                {
                                    FilePathName += (System.IO.Path.DirectorySeparatorChar + "tps");
                                    if (pvDirHasImageFiles(FilePathName) == true)
                                    {
                                        VcImageFileDirectoryList.Add(new PpVcImageFileDirectory("tps", FilePathName, FileVisible));
                                    }
                                }
                            }
                        }
                    }
                }
                tr_xml.Close();
            }
            catch (Exception x)
            {
                if (tr_xml != null)
                    tr_xml.Close();
                Helper.OutputLog("pvUpdateTpuImagePaths: ", x);
            }
        }

        /// <summary>
        /// Checks only the top level of DirName and returns on the first .gif, .jpg or .bmp file,
        /// ignoring the case of the extension; a missing or unreadable directory gives false
        /// instead of throwing.
        /// </summary>
        private bool pvDirHasImageFiles(string DirName)
        {
            try
            {
                foreach (string FileName in System.IO.Directory.GetFiles(DirName, "*.*"))
                {
                    string FileExt = System.IO.Path.GetExtension(FileName);
                    if (FileExt.ToLower() == ".gif") return true;
                    if (FileExt.ToLower() == ".jpg") return true;
                    if (FileExt.ToLower() == ".bmp") return true;
                }
            }
            catch { }
            return false;
        }

        #endregion

        #endregion
    }
}
