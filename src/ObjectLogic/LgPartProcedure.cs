/*
 * Keeps per-path settings as named attributes on an RsPathProcedure through ObjAttributes. Each
 * property reads its attribute with a fixed fallback and writes straight back, so the values stay
 * with the path object. SetPartDataName uses the stored PartDataName to find the task's partdata
 * declaration. It renames that declaration to the task's default name for the path and rewrites
 * the procedure name held in its initial expression. Both task-level methods build an LgTask from
 * the path's task and skip all work when Path is null. They log exceptions instead of rethrowing
 * them.
 */
using System;

using ABB.Robotics.RobotStudio.Stations;

using ProcessPac;
using ProcessPac.TreeViewNodeData;
using ProcessPac.ppSupport;
using ProcessPac.GenericData;

namespace ProcessPac.ObjectLogic
{
    internal class LgPartProcedure
    {
        /// <summary>
        /// These strings are the attribute keys stored on the path. Renaming one leaves any value
        /// already stored under the old key unread.
        /// </summary>
        private const string cKeyPathStatus = "ppKeyPathStatus";
        private const string cKeyPathType = "ppKeyPathType";
        private const string cKeyPartDataName = "ppKeyPartDataName";
        private const string cKeyPathBeforeName = "ppKeyPathBeforeName";
        private const string cKeyPathAfterName = "ppKeyPathAfterName";
        private const string cKeySyncAsInlineDataSetting = "ppKeySyncAsInlineDataSetting";

        public RsPathProcedure Path;

        public LgPartProcedure(RsPathProcedure Path)
        {
            this.Path = Path;
        }

        /// <summary>
        /// Resolves the path procedure by the node's text, inside the task built from the node's
        /// RsData.
        /// </summary>
        public LgPartProcedure(NodePath PathNode)
        {
            ObjectLogic.LgTask LgTask = new LgTask(PathNode.RsData);
            this.Path = LgTask.FindPathProcedure(PathNode.NodeText);
        }

        public int SyncAsInlineDataSetting
        {
            get
            {
                return ObjAttributes.ReadInt(this.Path, cKeySyncAsInlineDataSetting, 0);
            }
            set
            {
                ObjAttributes.WriteInt(this.Path, cKeySyncAsInlineDataSetting, value);
            }
        }

        public eNodeType PathType
        {
            get
            {
                // 14 is the fallback passed in when the path has no stored type attribute.
                return (eNodeType)ObjAttributes.ReadInt(this.Path, cKeyPathType, 14);
            }
            set
            {
                ObjAttributes.WriteInt(this.Path, cKeyPathType, (int)value);
            }
        }

        public string PartDataName
        {
            get
            {
                return ObjAttributes.ReadString(this.Path, cKeyPartDataName, string.Empty);
            }
            set
            {
                ObjAttributes.WriteString(this.Path, cKeyPartDataName, value);
            }
        }

        public string PathBeforeName
        {
            get
            {
                return ObjAttributes.ReadString(this.Path, cKeyPathBeforeName, string.Empty);
            }
            set
            {
                ObjAttributes.WriteString(this.Path, cKeyPathBeforeName, value);
            }
        }

        public string PathAfterName
        {
            get
            {
                return ObjAttributes.ReadString(this.Path, cKeyPathAfterName, string.Empty);
            }
            set
            {
                ObjAttributes.WriteString(this.Path, cKeyPathAfterName, value);
            }
        }

        /// <summary>
        /// Writes the attribute only when the new value differs, so passing the current name causes
        /// no write.
        /// </summary>
        public void UpdatePathBeforeName(String NewName)
        {
            if (this.PathBeforeName != NewName)
            {
                this.PathBeforeName = NewName;
            }
        }

        public void UpdatePathAfterName(String NewName)
        {
            if (this.PathAfterName != NewName)
            {
                this.PathAfterName = NewName;
            }
        }

        /// <summary>
        /// ModuleName is assigned before the parameterless overload runs, so that overload works on
        /// the path with its new module name already set.
        /// </summary>
        public void UpdateSyncReferences(String NewModuleName)
        {
            this.Path.ModuleName = NewModuleName;
            this.UpdateSyncReferences();
        }

        /// <summary>
        /// The declaration lookup uses the stored PartDataName, so that attribute must still hold
        /// the declaration's current name when this runs. Nothing changes when no declaration
        /// matches or when the default name is not a valid RAPID name in the task scope.
        /// </summary>
        public void SetPartDataName()
        {
            try
            {
                if (this.Path != null)
                {
                    ObjectLogic.LgTask LgTask = new ObjectLogic.LgTask(ObjectLogic.LgTask.GetRsTask(this.Path));

                    RsGenericDataDeclaration Dec = LgTask.FindGenericDataByTypeAndName("partdata", this.PartDataName);
                    if (Dec != null)
                    {
                        string PartDataName = LgTask.DefaultPartDataName(this.Path.Name);
                        if (LgTask.Task.IsValidRapidNameInTaskScope(PartDataName))
                        {
                            // The declaration and the attribute are renamed together, so the next
                            // lookup by PartDataName still finds this declaration.
                            Dec.Name = PartDataName;

                            this.PartDataName = PartDataName;

                            GenericData.PartData pd = new GenericData.PartData(Dec.InitialExpression);

                            // For dynamic part data the part name is kept and joined to the path
                            // name. For example, part "Part1" on path "Weld10" gives
                            // "Part1@Weld10". If the split fails, PathProcName is left unchanged
                            // but the expression is still written back.
                            if (pd.IsDynamic)
                            {
                                string PartName;
                                string PartUrl;
                                if (pd.SplitPartNameAndUrl(out PartName, out PartUrl))
                                {
                                    pd.PathProcName = PartName + "@" + this.Path.Name;
                                }
                            }
                            else
                            {
                                // Non-dynamic part data refers to the path by its bare name.
                                pd.PathProcName = this.Path.Name;
                            }

                            Dec.InitialExpression = pd.ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Helper.OutputLog("SetPartDataName: ", e);
            }
        }

        /// <summary>
        /// Finds the partdata declaration named by PartDataName and parses its initial expression.
        /// A missing declaration or a null Path skips the work, and exceptions are only logged.
        /// </summary>
        public void UpdateSyncReferences()
        {
            try
            {
                if (this.Path != null)
                {
                    ObjectLogic.LgTask LgTask = new ObjectLogic.LgTask(ObjectLogic.LgTask.GetRsTask(this.Path));

                    RsGenericDataDeclaration PartDataDec = LgTask.FindGenericDataByTypeAndName("partdata", this.PartDataName);
                    if (PartDataDec != null)
                    {
                        LgGenericDataDeclaration PartDataDescription = new LgGenericDataDeclaration(PartDataDec);
                        GenericData.PartData pd = new GenericData.PartData(PartDataDec.InitialExpression);
                    }
                }
            }
            catch (Exception e)
            {
                Helper.OutputLog("UpdateSyncReferences: ", e);
            }
        }
    }
}
