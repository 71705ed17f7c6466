/*
 * Wraps one RobotStudio move instruction and reads or rewrites its RAPID arguments: point names,
 * tool and work object, seam name, ident number and process-template choice. Point arguments are
 * resolved to station targets through the owning path procedure's module scope, and the LgTarget
 * and LgPpJointTarget helpers carry per-target settings such as instruction type, stored template
 * name and sync module. Copy methods build new RsMoveInstruction objects from a chosen template
 * and then carry argument values over through CopyInstructionArg, whose flags decide which data
 * types are copied. UpdateSyncReferences walks tool, work object, targets and referenced data and
 * sets each declaration's module and synchronize flag. Members read through MoveInstruction, whose
 * setter also resolves the cached task.
 */
using System;
using System.Collections;
using Microsoft.Win32;

using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.Controllers;
using ABB.Robotics.Math;
using ProcessPac.InstTemplates;

using ProcessPac.ppSupport;




namespace ProcessPac.ObjectLogic
{
    public class LgMoveInstruction
    {
        /// <summary>
        /// Task resolved by LgTask.GetRsTask whenever MoveInstruction is assigned; description
        /// lookups, tool and work-object searches and copies use it, while the point getters take
        /// the task from the instruction's own parents instead.
        /// </summary>
        private RsTask _Task;
        private RsMoveInstruction _moveInstruction;

        public RsMoveInstruction MoveInstruction
        {
            get { return _moveInstruction; }
            // Assigning the instruction also refreshes _Task, so both always belong to the same
            // instruction; the constructor assigns through this setter, so _Task is set from the
            // start.
            set { _moveInstruction = value; _Task = LgTask.GetRsTask(_moveInstruction); }
        }


        public float IdentNo
        {
            get
            {
                // Reads the raw text of argument "ID". An empty or missing value and text that
                // Convert.ToSingle cannot parse both give -1, so -1 is the no-number result.
                // Example: "12" gives 12.0, "abc" gives -1.
                string IdentNoString = GetArgumentValueByArgName("ID");
                float NoReturn;
                if (IdentNoString.Length > 0)
                {
                    try
                    {
                        NoReturn = Convert.ToSingle(IdentNoString);
                    }
                    catch
                    {
                        NoReturn = -1;
                    }
                }
                else
                {
                    return -1;
                }
                return NoReturn;
            }
            set
            {
                // Writes the float's ToString text into argument "ID", enabling the argument first
                // so the value takes effect; if the instruction has no ID argument the value is
                // dropped without notice.
                RsInstructionArgument IdentNoArg = LgInstruction.GetInstructionArgument(MoveInstruction, "ID");
                if (IdentNoArg != null)
                {
                    if (!IdentNoArg.Enabled)
                        IdentNoArg.Enabled = true;

                    IdentNoArg.Value = value.ToString();
                }
            }
        }

        public int InstructionType
        {
            get
            {
                // Instruction type is stored on the target, not on the instruction: the getter
                // asks the to-point's LgTarget, and returns 1 when there is no plain to-point
                // (argument missing, instruction detached, or a value holding a function call).
                if (HasToPoint)
                {
                    LgTarget TgtLg = new LgTarget(ToPoint);
                    return TgtLg.InstructionType;
                }
                else
                {
                    return 1;
                }
            }
            set
            {
                if (HasToPoint)
                {
                    // The setter writes the value to the circle point, or else the via point, and
                    // then to the to-point, so the targets of one move carry the same type; with
                    // no plain to-point nothing is written at all.
                    if (HasCircPoint)
                    {
                        LgTarget TgtLg = new LgTarget(CircPoint);
                        TgtLg.InstructionType = value; 
                    }
                    else if (HasViaPoint)
                    {
                        LgTarget TgtLg = new LgTarget(ViaPoint);
                        TgtLg.InstructionType = value;
                    }
                    LgTarget TgtMain = new LgTarget(ToPoint);
                    TgtMain.InstructionType = value;
                }                
            }
        }

        public MotionType MotionType
        {
            get
            {
                // Motion type comes from the task's move instruction description matching the
                // instruction name; with no description Joint is assumed, unlike the private
                // GetMotionType, which returns None in that case.
                RsMoveInstructionDescription RsMoveInstDesc = LgTask.GetRsMoveInstructionDescription(_Task, MoveInstruction.Name);
                if (RsMoveInstDesc != null)
                    return RsMoveInstDesc.MotionType;
                else
                    return MotionType.Joint;
            }
        }

        public bool HasJointProcTemplate
        {
            get
            {
                try
                {
                    // True when the instruction's process template holds a template for joint
                    // motion. Any exception, such as one raised when there is no process template,
                    // is logged at debug level and reported as false.
                    RsInstructionTemplate rsProcessTemplate = MoveInstruction.GetProcessTemplate().GetTemplate(MotionType.Joint);
                    if (rsProcessTemplate != null)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Helper.OutputLogDebug("HasJointProcTemplate", ex);
                    return false;
                }
            }
        }
        public bool HasLinearProcTemplate
        {
            get
            {
                try
                {
                    // Same check as HasJointProcTemplate for linear motion; a failure is logged
                    // under this property's name and yields false.
                    RsInstructionTemplate rsProcessTemplate = MoveInstruction.GetProcessTemplate().GetTemplate(MotionType.Linear);
                    if (rsProcessTemplate != null)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Helper.OutputLogDebug("HasLinearProcTemplate", ex);
                    return false;
                }
            }
        }
        public bool HasCircularProcTemplate
        {
            get
            {
                try
                {
                    // Same check for circular motion; a failure is logged under this property's
                    // name and yields false.
                    RsInstructionTemplate rsProcessTemplate = MoveInstruction.GetProcessTemplate().GetTemplate(MotionType.Circular);
                    if (rsProcessTemplate != null)
                        return true;
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Helper.OutputLogDebug("HasCircularProcTemplate", ex);
                    return false;
                }
            }
        }

        public bool HasViaPoint
        {
            get
            {
                // An instruction without a parent path procedure has no resolvable points, so the
                // check ends here.
                if (MoveInstruction.Parent == null)
                    return false;

                RsInstructionArgument RsMoveInstArgViaPoint = MoveInstruction.GetViaPointArgument();
                if (RsMoveInstArgViaPoint != null)
                {
                    // The check looks only at the argument text; whether a target of that name
                    // really exists is tested by ViaPoint and ViaPointValid.
                    if (RsMoveInstArgViaPoint.Value.Contains("("))  //Can contain a function like RelTool, and therefore not a valid point
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
        }
        public bool HasCircPoint
        {
            get
            {
                if (MoveInstruction.Parent == null)
                    return false;

                // Same rules as HasViaPoint, applied to the circle-point argument.
                RsInstructionArgument RsMoveInstArgCircPoint = MoveInstruction.GetCirPointArgument();
                if (RsMoveInstArgCircPoint != null)
                {
                    if (RsMoveInstArgCircPoint.Value.Contains("("))  //Can contain a function like RelTool, and therefore not a valid point
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
        }
        public bool HasToPoint
        {
            get
            {
                // Unlike the other point checks, this one also catches exceptions from the
                // argument lookup, logs them and answers false.
                try
                {
                    if (MoveInstruction.Parent == null)
                        return false;

                    RsInstructionArgument RsMoveInstArgToPoint = MoveInstruction.GetToPointArgument();
                    if (RsMoveInstArgToPoint != null)
                    {
                        if (RsMoveInstArgToPoint.Value.Contains("("))  //Can contain a function like RelTool, and therefore not a valid point
                            return false;
                        else
                            return true;
                    }
                    else
                        return false;
                }
                catch (Exception ex)
                {
                    Helper.OutputLogDebug(ex);
                    return false;  
                }
            }
        }
        public bool HasJointPos
        {
            get
            {
                if (MoveInstruction.Parent == null)
                    return false;

                // Checks the joint-position argument with the same bare-name rule as the other
                // point checks; UpdateSyncReferences and the copy methods use it to choose the
                // joint-move path.
                RsInstructionArgument RsMoveInstArgJointPoint = MoveInstruction.GetToJointPosArgument();
                if (RsMoveInstArgJointPoint != null)
                {
                    if (RsMoveInstArgJointPoint.Value.Contains("(")) //Can contain a function like RelTool, and therefore not a valid point
                        return false;
                    else
                        return true;
                }
                else
                    return false;
            }
        }

        public string ViaPointName
        {
            get
            {
                if (MoveInstruction.Parent == null)
                    return string.Empty;

                // Returns the via-point argument text, or the target name inside it when the text
                // contains a function IsTgtNameEmbedInFunction recognizes. Example:
                // "Offs(p20,0,0,50)" gives "p20", while "p20" is returned as is. Empty when
                // detached or when the argument is missing.
                RsInstructionArgument RsMoveInstArgViaPoint = MoveInstruction.GetViaPointArgument();
                if (RsMoveInstArgViaPoint == null)
                    return string.Empty;

                // check if function and get the target name
                string funcName;
                if (IsTgtNameEmbedInFunction(RsMoveInstArgViaPoint.Value, out funcName))
                    return GetTgtNameFromRelTool(RsMoveInstArgViaPoint.Value, funcName);
                else
                    return RsMoveInstArgViaPoint.Value;
            }
        }

        public string CircPointName
        {
            get
            {
                if (MoveInstruction.Parent == null)
                    return string.Empty;

                RsInstructionArgument RsMoveInstArgCircPoint = MoveInstruction.GetCirPointArgument();
                if (RsMoveInstArgCircPoint == null)
                    return string.Empty;

                // check if function and get the target name
                string funcName;
                // Same extraction as ViaPointName for the circle-point argument; used as the
                // circle point when new circular instructions are built.
                if (IsTgtNameEmbedInFunction(RsMoveInstArgCircPoint.Value, out funcName))
                    return GetTgtNameFromRelTool(RsMoveInstArgCircPoint.Value, funcName);
                else
                    return RsMoveInstArgCircPoint.Value;
            }
        }
        public string ToPointName
        {
            get
            {
                if (MoveInstruction.Parent == null)
                    return string.Empty;

                RsInstructionArgument RsMoveInstArgToPoint = MoveInstruction.GetToPointArgument();
                if (RsMoveInstArgToPoint == null)
                    return string.Empty;

                // check if function and get the target name
                string funcName;
                // Same extraction for the to-point argument, so a RelTool, Offs or CalcRobT
                // expression still yields its inner target name even though HasToPoint is false
                // for it.
                if (IsTgtNameEmbedInFunction(RsMoveInstArgToPoint.Value, out funcName))
                    return GetTgtNameFromRelTool(RsMoveInstArgToPoint.Value, funcName);
                else
                    return RsMoveInstArgToPoint.Value;
            }
        }

        public string JointPosName
        {
            get
            {
                if (MoveInstruction.Parent == null)
                    return string.Empty;

                RsInstructionArgument RsMoveInstArgJointPos = MoveInstruction.GetToJointPosArgument();
                if (RsMoveInstArgJointPos == null)
                    return string.Empty;

                // check if function and get the target name
                string funcName;
                // Same extraction for the joint-position argument; JointTarget matches
                // declarations against this name.
                if (IsTgtNameEmbedInFunction(RsMoveInstArgJointPos.Value, out funcName))
                    return GetTgtNameFromRelTool(RsMoveInstArgJointPos.Value, funcName);
                else
                    return RsMoveInstArgJointPos.Value;

            }
        }


        public string ToolName
        {
            get
            {
                // Raw text of the tool argument, with no lookup of the declaration (ToolData does
                // that).
                return MoveInstruction.GetToolArgument().Value;
            }
        }

        public bool HasToolData()
        {
            // True only when the instruction has an argument typed tooldata, as found by
            // LgInstruction.GetDataDeclarationArgument, and its value is non-empty.
            RsInstructionArgument ToolDatainstArg = GetToolDataInstArg(_Task, MoveInstruction);
            if (ToolDatainstArg == null)
                return false;

            if (ToolDatainstArg.Value.Length > 0)
                return true;
            else
                return false;
        }

        public string WObjName
        {
            get
            {
                // Raw text of the work-object argument; WorkObject resolves it to a declaration.
                return MoveInstruction.GetWObjArgument().Value;
            }
        }

        public bool HasWobjData()
        {
            // Same rule as HasToolData for an argument typed wobjdata.
            RsInstructionArgument WObjDatainstArg = GetWobjDataInstArg(_Task, MoveInstruction);
            if (WObjDatainstArg == null)
                return false;

            if (WObjDatainstArg.Value.Length > 0)
                return true;
            else
                return false;
        }

        public RsTarget ViaPoint
        {
            get
            {
                try
                {
                    // Targets are resolved through the instruction's own parents (path procedure,
                    // then task), not _Task, so an instruction not yet placed in a path gives
                    // null.
                    if (_moveInstruction.Parent == null || _moveInstruction.Parent.Parent == null)
                        return null;

                    RsTask Task = (RsTask)_moveInstruction.Parent.Parent; //Path = MoveInstruction.Parent, PathProc = MoveInstruction.Parent.Parent
                    RsInstructionArgument instArg = _moveInstruction.GetViaPointArgument();
                    if (instArg != null)
                    {
                        // The argument text is looked up as a data declaration visible from the
                        // path procedure's module; when several station targets reference the
                        // resulting robtarget, only the first is returned.
                        RsDataDeclaration rsDataDecl = Task.FindDataDeclarationFromModuleScope(instArg.Value, (_moveInstruction.Parent as RsPathProcedure).ModuleName);

                        if (rsDataDecl == null)
                            return null;
                        else
                        {
                            RsTarget[] rsTgts = Task.FindTargetsByRobTarget(rsDataDecl as RsRobTarget);
                            if (rsTgts != null && rsTgts.Length > 0)
                                return rsTgts[0];
                            else
                                return null;
                        }
                    }
                    else
                        return null;
                }
                catch (InvalidOperationException)
                {
                    // An InvalidOperationException during lookup is treated as no target; other
                    // exception types are not caught here.
                    return null;
                }
            }
        }

        public RsTarget CircPoint
        {
            get
            {
                try
                {
                    // Same resolution as ViaPoint for the circle-point argument.
                    if (_moveInstruction.Parent == null || _moveInstruction.Parent.Parent == null) return null;

                    RsTask Task = (RsTask)_moveInstruction.Parent.Parent; //Path = MoveInstruction.Parent, PathProc = MoveInstruction.Parent.Parent
                    RsInstructionArgument instArg = _moveInstruction.GetCirPointArgument();
                    if (instArg != null)
                    {
                        // Scope is the module of the path procedure that holds the instruction, so
                        // a same-named declaration in another module is not picked unless that
                        // scope lookup returns it.
                        RsDataDeclaration rsDataDecl = Task.FindDataDeclarationFromModuleScope(instArg.Value, (_moveInstruction.Parent as RsPathProcedure).ModuleName);

                        if (rsDataDecl == null)
                            return null;
                        else
                        {
                            RsTarget[] rsTgts = Task.FindTargetsByRobTarget(rsDataDecl as RsRobTarget);
                            if (rsTgts != null && rsTgts.Length > 0)
                                return rsTgts[0];
                            else
                                return null;
                        }
                    }
                    else
                        return null;
                }
                catch (InvalidOperationException)
                {
                    return null;
                }
            }
        }

        public RsTarget ToPoint
        {
            get
            {
                try
                {
                    if (_moveInstruction.Parent == null || _moveInstruction.Parent.Parent == null) 
                        return null;

                    RsTask Task = (RsTask)_moveInstruction.Parent.Parent; //Path = MoveInstruction.Parent, PathProc = MoveInstruction.Parent.Parent
                    RsInstructionArgument instArg = _moveInstruction.GetToPointArgument();
                    if(instArg!=null)
                    {
                        RsTarget[] rsTgts = null;
                        // Unlike ViaPoint and CircPoint, the found declaration's ModuleName is set
                        // to the path procedure's module before the target search, so reading this
                        // property changes that declaration.
                        RsDataDeclaration rsDataDecl = Task.FindDataDeclarationFromModuleScope(instArg.Value, (_moveInstruction.Parent as RsPathProcedure).ModuleName);
                        if (rsDataDecl != null)
                        {
                            rsDataDecl.ModuleName = (_moveInstruction.Parent as RsPathProcedure).ModuleName;
                            rsTgts = Task.FindTargetsByRobTarget(rsDataDecl as RsRobTarget);
                        }

                        if (rsTgts != null && rsTgts.Length >0)
                            return  rsTgts[0];
                        else
                            return null;
                    }
                    else
                        return null;
                }
                catch (InvalidOperationException)
                {
                    // InvalidOperationException is reported as no to-point, the same as a missing
                    // declaration or target.
                    return null;
                }
            }
        }

        public bool ToPointValid
        {
            get
            {
                // Each call resolves ToPoint again, including its module assignment; nothing is
                // cached.
                if (ToPoint != null)
                    return true;
                else
                    return false;
            }
        }

        public bool JointTargetValid
        {
            get
            {
                if (JointTarget != null)
                    return true;
                else
                    return false;
            }
        }

        public RsJointTarget JointTarget
        {
            get
            {
                // Matching is an exact, case-sensitive comparison over every jointtarget
                // declaration in the cached task, and JointPosName is read again for each
                // candidate. Null when the name is empty or nothing matches.
                if (string.IsNullOrEmpty(JointPosName))
                    return null;

                foreach (RsJointTarget rsJointTarget in _Task.FindDataDeclarationsByType(typeof(RsJointTarget)))
                {
                    if (JointPosName == rsJointTarget.Name)
                        return rsJointTarget;
                }
                return null;
            }
        }

        public RsJointTarget ViaJointTarget
        {
            get
            {
                try
                {
                    // Looks up the via-point name among jointtarget declarations, for joint moves
                    // whose via point names a joint target; any exception gives null.
                    if (string.IsNullOrEmpty(ViaPointName))
                        return null;

                    foreach (RsJointTarget rsJointTarget in _Task.FindDataDeclarationsByType(typeof(RsJointTarget)))
                    {
                        if (ViaPointName == rsJointTarget.Name)
                            return rsJointTarget;
                    }
                    return null;
                }
                catch
                {
                    return null;
                }
            }
        }

        public RsToolData ToolData
        {
            get
            {
                // Starts from the task's active tool as fallback, then takes the first tooldata
                // declaration whose name equals the tool argument text exactly. Example: argument
                // "tGun" with a declaration "tGun" returns that declaration; a declaration "tgun"
                // does not match, and the active tool is returned.
                RsToolData rsToolData = _Task.ActiveTool;
                RsInstructionArgument ToolArg = MoveInstruction.GetToolArgument();
                if (ToolArg != null)
                {
                    foreach (RsDataDeclaration rsDataDecl in _Task.FindDataDeclarationsByType(typeof(RsToolData)))
                    {
                        if (rsDataDecl.Name.Equals(ToolArg.Value))
                        {
                            rsToolData = (RsToolData)rsDataDecl;
                            break;
                        }
                    }
                }
                return rsToolData;
            }
        }

        public RsWorkObject WorkObject
        {
            get
            {
                // Same rule as ToolData for work objects: the active work object unless a
                // declaration named exactly like the work-object argument exists.
                RsWorkObject rsWorkObject = _Task.ActiveWorkObject;
                RsInstructionArgument WObjArg = MoveInstruction.GetWObjArgument();
                if (WObjArg != null)
                {
                    foreach (RsDataDeclaration rsDataDecl in _Task.FindDataDeclarationsByType(typeof(RsWorkObject)))
                    {
                        if (rsDataDecl.Name.Equals(WObjArg.Value))
                        {
                            rsWorkObject = (RsWorkObject)rsDataDecl;
                            break;
                        }
                    }
                }
                return rsWorkObject;
            }
        }

        /// <summary>
        /// Four text lines set by GetPpInstructionArgumentDatas from resource strings, naming the
        /// instruction, its description and any argument mismatch; they keep their last values
        /// until that method runs again.
        /// </summary>
        public string[] ErrorMessage = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };

        public LgMoveInstruction(RsMoveInstruction MoveInstruction)
        {
            // Goes through the property setter so _Task is resolved from the instruction.
            this.MoveInstruction = MoveInstruction;
        }

        public RapidStorageType ToPointStorageType()
        {
            // Each storage-type query maps a point role to the access mode of its parameter; the
            // via point is the parameter of kind NestedRobTarget.
            return pvPointStorageType(RsPointType.ToPoint);
        }

        public RapidStorageType ViaPointStorageType()
        {
            return pvPointStorageType(RsPointType.NestedRobTarget);
        }

        public RapidStorageType CirPointStorageType()
        {
            return pvPointStorageType(RsPointType.CirPoint);
        }

        private RapidStorageType pvPointStorageType(RsPointType PointType)
        {
            // Scans parameter groups in order and uses the first robtarget parameter of the
            // requested point kind. Var access maps to Variable; any other access mode, no
            // matching parameter, or no description maps to Constant. Example: a ToPoint parameter
            // declared Var gives Variable.
            RsMoveInstructionDescription RsMoveInstDesc = (RsMoveInstructionDescription)_Task.InstructionDescriptions[MoveInstruction.Name];
            if (RsMoveInstDesc != null)
            {
                for (int i = 0; i < RsMoveInstDesc.InstructionParameterGroups.Count; i++)
                {
                    RsInstructionParameterGroup paraGroup = RsMoveInstDesc.InstructionParameterGroups[i];
                    for (int j = 0; j < paraGroup.InstructionParameters.Count; j++)
                    {
                        RsInstructionParameter inspara = paraGroup.InstructionParameters[j];
                        // The data type is compared lower-cased, so "RobTarget" matches as well.
                        if (inspara.PointType == PointType && inspara.DataType.ToLower() == "robtarget")
                        {
                            if (inspara.AccessMode == ParameterAccessMode.Var)
                                return RapidStorageType.Variable;
                            else
                                return RapidStorageType.Constant;
                        }
                    }
                }
            }
            return RapidStorageType.Constant;
        }



        public bool WireArgumentOn
        {
            get
            {
                // Wire counts as on only when the description declares a Wire parameter and the
                // instruction's Wire argument exists and is enabled; the argument's value is not
                // examined.
                RsMoveInstructionDescription RsMoveInstDesc = GetInstructionDescription(MoveInstruction);
                if (RsMoveInstDesc == null)
                    return false;

                RsInstructionParameter IdentNoInstPara = RsMoveInstDesc.FindInstructionParameter("Wire");
                if (IdentNoInstPara == null)
                    return false;

                RsInstructionArgument instArg = LgInstruction.GetInstructionArgument(MoveInstruction, "Wire");
                if ((instArg != null) && instArg.Enabled)
                    return true;
                else
                    return false;
            }
        }

        public bool HasWireArgument
        {
            get
            {
                RsMoveInstructionDescription RsMoveInstDesc = GetInstructionDescription(MoveInstruction);
                if (RsMoveInstDesc == null)
                    return false;

                // Only asks whether the description declares Wire, whatever the state of the
                // argument.
                if (RsMoveInstDesc.FindInstructionParameter("Wire") == null)
                    return false;
                else
                    return true;
            }
        }

        public string StoredProcessTemplateName
        {
            get
            {
                // The stored template name is read from the to-point's LgTarget only.
                LgTarget TgtLg = new LgTarget(ToPoint);
                return TgtLg.StoredProcessTemplateName;
            }
            set
            {
                // Written to the to-point and then to the circle point, or the via point when
                // there is no circle point, in the same order of preference as the InstructionType
                // setter.
                LgTarget TgtLgToPoint = new LgTarget(ToPoint);
                TgtLgToPoint.StoredProcessTemplateName = value;
                if (HasCircPoint)
                {
                    LgTarget TgtLg = new LgTarget(CircPoint);
                    TgtLg.StoredProcessTemplateName = value;
                }
                else if (HasViaPoint)
                {
                    LgTarget TgtLg = new LgTarget(ViaPoint);
                    TgtLg.StoredProcessTemplateName = value;
                }
            }
        }

        public string GetArgumentValueByArgName(string ArgumentName)
        {
            // Delegates to LgInstruction; callers in this class treat an empty result as no value.
            return LgInstruction.GetArgumentValueByArgName(MoveInstruction, ArgumentName);            
        }


        public string GetSeamName(bool RemoveDoubleQuotes)
        {
            // An empty seam name gives string.Empty; otherwise surrounding quotes are removed by
            // Helper.RemoveDoubleQuotes when asked, since the argument holds the name in RAPID
            // string form.
            string SeamName = GetArgumentValueByArgName("SeamName");
            if (SeamName.Length > 0)
            {
                if (RemoveDoubleQuotes)
                    return Helper.RemoveDoubleQuotes(SeamName);
                else
                    return SeamName;
            }
            return string.Empty;
        }

        public void SetSeamName(string SeamName)
        {
            // An empty name leaves the argument unchanged; otherwise the text is put in RAPID
            // string form by Helper.RapidStringValue, the counterpart of the quote removal in
            // GetSeamName.
            if (SeamName.Length > 0)
                SetArgumentValueByArgName("SeamName", Helper.RapidStringValue(SeamName));
        }

        public void SetArgumentValueByArgName(string ArgumentName, string ArgumentValue)
        {
            // A disabled optional argument is enabled before writing so the value takes effect; a
            // name the instruction lacks is ignored without error.
            RsInstructionArgument rsInstArg = LgInstruction.GetInstructionArgument(MoveInstruction, ArgumentName);
            if (rsInstArg != null)
            {
                if (!rsInstArg.Enabled)
                    rsInstArg.Enabled = true;

                rsInstArg.Value = ArgumentValue;
            }
        }

        public bool SetViaPointName(string TargetName)
        {
            // Writes the target name into the first robtarget parameter of kind NestedRobTarget
            // that has an argument on this instruction; true after that write, false when the
            // description is missing or no such argument exists. The data type is compared
            // case-sensitively here.
            RsMoveInstructionDescription RsMoveInstDesc = LgTask.GetRsMoveInstructionDescription(_Task, MoveInstruction.Name);
            if (RsMoveInstDesc == null)
                return false;

            for (int i = 0; i < RsMoveInstDesc.InstructionParameterGroups.Count; i++)
            {
                RsInstructionParameterGroup paraGroup = RsMoveInstDesc.InstructionParameterGroups[i];
                for (int j = 0; j < paraGroup.InstructionParameters.Count; j++)
                {
                    RsInstructionParameter inspara = paraGroup.InstructionParameters[j];
                    if (inspara.DataType == "robtarget" && inspara.PointType == RsPointType.NestedRobTarget)
                    {
                        RsInstructionArgument RsMoveInstArgViaPoint = LgInstruction.GetInstructionArgument(MoveInstruction, inspara.Name);
                        if(RsMoveInstArgViaPoint != null)
                        {
                            if (!RsMoveInstArgViaPoint.Enabled)
                                RsMoveInstArgViaPoint.Enabled = true;

                            RsMoveInstArgViaPoint.Value = TargetName;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public void UpdateSyncReferences(string ProgramModuleName, bool RealControllerMode, Hashtable UpdatedData, int SyncAsInlineDataSetting)
        {
            try
            {
                // Module names are resolved first because every later step places declarations in
                // one of three modules: the given program module, the process-data module and the
                // calib-data module, the last two falling back to the global VC defaults when the
                // task's own name is empty.
                LgTask LgThisTask = new LgTask(_Task);
                string ProcDataModuleName = LgThisTask.VcProcDataModuleName;
                if (ProcDataModuleName == string.Empty)
                    ProcDataModuleName = ppSupport.AppSettings.Global.VcSettings.DefaultProcDataModuleName;

                string CalibDataModuleName = LgThisTask.VcCalibDataModuleName;
                if (CalibDataModuleName == string.Empty)
                    CalibDataModuleName = ppSupport.AppSettings.Global.VcSettings.DefaultCalibDataModuleName;

                

                // Tool and work object always go to the calib-data module, without reference to
                // any per-object sync setting; only their synchronize flag comes from
                // ShouldDataBeSynchronized.
                RsToolData ToolDataSynchronizedObject = ToolData;
                if (ToolDataSynchronizedObject != null)
                {
                    ((RsDataDeclaration)ToolDataSynchronizedObject).ModuleName = CalibDataModuleName;
                    ((RsDataDeclaration)ToolDataSynchronizedObject).Synchronize = LgThisTask.ShouldDataBeSynchronized(ToolDataSynchronizedObject.TypeDisplayName, ToolDataSynchronizedObject.Name, RealControllerMode, UpdatedData);
                }

                RsWorkObject WorkObjectSynchronizedObject = WorkObject;
                if (WorkObjectSynchronizedObject != null)
                {
                    ((RsDataDeclaration)WorkObjectSynchronizedObject).ModuleName = CalibDataModuleName;
                    ((RsDataDeclaration)WorkObjectSynchronizedObject).Synchronize = LgThisTask.ShouldDataBeSynchronized(WorkObjectSynchronizedObject.TypeDisplayName, WorkObjectSynchronizedObject.Name, RealControllerMode, UpdatedData);
                }

                // Each target in turn gets the caller's inline-data setting, then its module
                // through pvUpdateModuleName, then its synchronize flag. CirclePointValid and
                // ViaPointValid log an error when they fail, so a broken point is reported while
                // the others are still handled.
                if (HasToPoint)
                {
                    LgTarget LgToPoint = new LgTarget(ToPoint);
                    LgToPoint.SetSyncAsInlineDataSetting(SyncAsInlineDataSetting);
                    pvUpdateModuleName(LgToPoint, ProgramModuleName, ProcDataModuleName, CalibDataModuleName);
                    ((RsDataDeclaration)LgToPoint.Target.RobTarget).Synchronize = LgThisTask.ShouldDataBeSynchronized(ToPoint.RobTarget.TypeDisplayName, ToPoint.Name, RealControllerMode, UpdatedData);

                    if (HasCircPoint && CirclePointValid())
                    {
                        LgTarget LgCircPoint = new LgTarget(CircPoint);
                        LgCircPoint.SetSyncAsInlineDataSetting(SyncAsInlineDataSetting);
                        pvUpdateModuleName(LgCircPoint, ProgramModuleName, ProcDataModuleName, CalibDataModuleName);
                        ((RsDataDeclaration)LgCircPoint.Target.RobTarget).Synchronize = LgThisTask.ShouldDataBeSynchronized(CircPoint.RobTarget.TypeDisplayName, CircPoint.Name, RealControllerMode, UpdatedData);
                    }
                    if (HasViaPoint && ViaPointValid())
                    {
                        LgTarget LgViaPoint = new LgTarget(ViaPoint);
                        LgViaPoint.SetSyncAsInlineDataSetting(SyncAsInlineDataSetting);
                        pvUpdateModuleName(LgViaPoint, ProgramModuleName, ProcDataModuleName, CalibDataModuleName);
                        ((RsDataDeclaration)LgViaPoint.Target.RobTarget).Synchronize = LgThisTask.ShouldDataBeSynchronized(ViaPoint.RobTarget.TypeDisplayName, ViaPoint.Name, RealControllerMode, UpdatedData);
                    }
                }
                else if(HasJointPos)
                {
                    // Joint moves: the joint target and, when a via joint target is found by name,
                    // that one too get the same three steps as point targets.
                    LgPpJointTarget LgJointTarget = new LgPpJointTarget(JointTarget);
                    LgJointTarget.SetSyncAsInlineDataSetting(SyncAsInlineDataSetting);
                    pvUpdateModuleName(LgJointTarget, ProgramModuleName, ProcDataModuleName, CalibDataModuleName);
                    ((RsDataDeclaration)JointTarget).Synchronize = LgThisTask.ShouldDataBeSynchronized(JointTarget.TypeDisplayName, JointTarget.Name, RealControllerMode, UpdatedData);

                    if (HasViaPoint)
                    {
                        RsJointTarget ViaJointTgt = ViaJointTarget;
                        if (ViaJointTgt != null)
                        {
                            LgPpJointTarget LgJointTargetViaJointTarget = new LgPpJointTarget(ViaJointTgt);
                            LgJointTargetViaJointTarget.SetSyncAsInlineDataSetting(SyncAsInlineDataSetting);
                            pvUpdateModuleName(LgJointTargetViaJointTarget, ProgramModuleName, ProcDataModuleName, CalibDataModuleName);
                            ((RsDataDeclaration)ViaJointTgt).Synchronize = LgThisTask.ShouldDataBeSynchronized(ViaJointTgt.TypeDisplayName, ViaJointTgt.Name, RealControllerMode, UpdatedData);
                        }
                    }
                }



                // Default: Guess the value
                // 0 = Guess the value, 1 = Synchronize always, 2 = Synchronize in program module, 3 = Synchronnize in Process Data module, 4 = Synchronize in Calib module, 5 = Do NOT Synchronize
                PpInstructionArgumentData[] ppInstArgDataArr = GetPpInstructionArgumentDatas();
                // Null means the task has no description for this instruction; ErrorMessage then
                // holds the reason and this pass is skipped.
                if (ppInstArgDataArr != null)
                {
                    for (int i = 0; i < ppInstArgDataArr.Length; i++)
                    {
                        PpInstructionArgumentData ppInstArgData = ppInstArgDataArr[i];
                        // Only enabled arguments that refer to a data declaration and are not
                        // point arguments of the instruction are handled here; the points were
                        // handled above.
                        if (ppInstArgData.Enabled && ppInstArgData.IsDataReferenced && ppInstArgData.PointType == RsPointType.NotApplicable)
                        {    
                            // This is an argument containning data (not a point)
                            if (ppInstArgData.DataType.ToLower() == "robtarget")
                            {
                                // We must have a job to do
                                // We use TargetData.SyncToProgramModuleSetting for robtarget, to select where data shall be synchronized.
                                // Data declarations has special rules, and will then be saved in the TargetData themselves
                                try
                                {
                                    // continue skips just this argument when the instruction has
                                    // no path procedure or task above it.
                                    if (_moveInstruction.Parent == null || _moveInstruction.Parent.Parent == null)
                                        continue;

                                    RsTarget[] rsTarget = null;

                                    RsTask rsTask = (RsTask)_moveInstruction.Parent.Parent; //Path = MoveInstruction.Parent, PathProc = MoveInstruction.Parent.Parent
                                    // The target resolved here comes from the value of the
                                    // robtarget argument being looped over.
                                    RsDataDeclaration rsDataDecl = rsTask.FindDataDeclarationFromModuleScope(ppInstArgData.Value, (_moveInstruction.Parent as RsPathProcedure).ModuleName);
                                    if (rsDataDecl != null)
                                    {
                                        rsTarget = rsTask.FindTargetsByRobTarget(rsDataDecl as RsRobTarget);
                                    }

                                    if (rsTarget != null && rsTarget.Length > 0)
                                    {
                                        // Only the first target referencing the robtarget gets its
                                        // module and sync flag; SetSyncAsInlineDataSetting is not
                                        // applied on this path.
                                        LgTarget LgTgt = new LgTarget(rsTarget[0]);

                                        pvUpdateModuleName(LgTgt, ProgramModuleName, ProcDataModuleName, CalibDataModuleName);
                                        ((RsDataDeclaration)LgTgt.Target.RobTarget).Synchronize = LgThisTask.ShouldDataBeSynchronized(rsTarget[0].RobTarget.TypeDisplayName, rsTarget[0].Name, RealControllerMode, UpdatedData);
                                    }
                                }
                                catch (InvalidOperationException)
                                {
                                }

                            }
                            else if (ppInstArgData.DataType.ToLower() == "jointtarget")
                            {
                                // Joint-target arguments are found by name through LgTask and get
                                // module and sync flag like the joint point above, without the
                                // inline-data setting.
                                RsJointTarget jointTarget = LgThisTask.FindJointTargetByName(ppInstArgData.Value); 
                                if (jointTarget != null)
                                {
                                    LgPpJointTarget LgJointTarget_local = new LgPpJointTarget(jointTarget);
                                    pvUpdateModuleName(LgJointTarget_local, ProgramModuleName, ProcDataModuleName, CalibDataModuleName);
                                    ((RsDataDeclaration)jointTarget).Synchronize = LgThisTask.ShouldDataBeSynchronized(jointTarget.TypeDisplayName, jointTarget.Name, RealControllerMode, UpdatedData);
                                }
                            }
                            else
                            {
                                // For example spotdata (in RsGenericDataDeclaration)
                                RsGenericDataDeclaration rsGenericDataDecl = LgThisTask.FindGenericDataByTypeAndName(ppInstArgData.DataType, ppInstArgData.Value);
                                // The synchronize flag is set before the module choice. The module
                                // follows SyncToModuleSetting 2, 3 or 4; any other value leaves it
                                // untouched, with no inline rule as pvUpdateModuleName has for
                                // targets.
                                if (rsGenericDataDecl != null)
                                {
                                    ((RsDataDeclaration)rsGenericDataDecl).Synchronize = LgThisTask.ShouldDataBeSynchronized(((RsDataDeclaration)rsGenericDataDecl).DataType, rsGenericDataDecl.Name, RealControllerMode, UpdatedData);
                                    LgGenericDataDeclaration LgGenericDataDecl = new LgGenericDataDeclaration(rsGenericDataDecl);

                                    // Don't change modulename for program manager data
                                    if (!LgGenericDataDecl.IsProgramManagerData)
                                    {
                                        switch (LgGenericDataDecl.SyncToModuleSetting)
                                        {
                                            case 2:
                                                ((RsDataDeclaration)LgGenericDataDecl.GenericDataDeclaration).ModuleName = ProgramModuleName;
                                                break;
                                            case 3:
                                                ((RsDataDeclaration)LgGenericDataDecl.GenericDataDeclaration).ModuleName = ProcDataModuleName;
                                                break;
                                            case 4:
                                                ((RsDataDeclaration)LgGenericDataDecl.GenericDataDeclaration).ModuleName = CalibDataModuleName;
                                                break;
                                        }
                                    }

                                    //Update reference frame data type
                                    if ((ppInstArgData.ParameterName == "RefFrame") && (ppInstArgData.DataType.ToLower() == "pose"))
                                    {
                                        // RefFrame of type pose and RefVectX, RefVectY or RefVectZ
                                        // of type pos get their initial expression rewritten from
                                        // the to-point's LgTarget, so these data follow that
                                        // target's reference values.
                                        LgTarget refTarget = new LgTarget(ToPoint);
                                        rsGenericDataDecl.InitialExpression = refTarget.RefFrameAsPose;
                                    }
                                    else if ((ppInstArgData.ParameterName == "RefVectX") && (ppInstArgData.DataType.ToLower() == "pos"))
                                    {
                                        LgTarget refTarget = new LgTarget(ToPoint);
                                        rsGenericDataDecl.InitialExpression = refTarget.RefVectXAsPos;
                                    }
                                    else if ((ppInstArgData.ParameterName == "RefVectY") && (ppInstArgData.DataType.ToLower() == "pos"))
                                    {
                                        LgTarget refTarget = new LgTarget(ToPoint);
                                        rsGenericDataDecl.InitialExpression = refTarget.RefVectYAsPos;
                                    }
                                    else if ((ppInstArgData.ParameterName == "RefVectZ") && (ppInstArgData.DataType.ToLower() == "pos"))
                                    {
                                        LgTarget refTarget = new LgTarget(ToPoint);
                                        rsGenericDataDecl.InitialExpression = refTarget.RefVectZAsPos;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Any exception stops the remaining updates; changes already made stay in place
                // and the error is logged.
                Helper.OutputLog("MoveInstruction UpdateSyncReferences: ", ex);
            }
        }

        private void pvUpdateModuleName(LgTarget lgTarget, string ProgramModuleName, string ProcDataModuleName, string CalibDataModuleName)
        {
            // Setting 2 puts the robtarget in the program module, 3 in the process-data module, 4
            // in the calib-data module. Any other value keeps the current module, except for
            // inline targets, which go to the program module. Example: setting 0 on an inline
            // target sets ProgramModuleName; on a non-inline target it changes nothing.
            switch (lgTarget.SyncToModuleSetting)
            {
                case 2:
                    ((RsDataDeclaration)lgTarget.Target.RobTarget).ModuleName = ProgramModuleName;
                    break;
                case 3:
                    ((RsDataDeclaration)lgTarget.Target.RobTarget).ModuleName = ProcDataModuleName;
                    break;
                case 4:
                    ((RsDataDeclaration)lgTarget.Target.RobTarget).ModuleName = CalibDataModuleName;
                    break;
                default:
                    if (lgTarget.Target.RobTarget.IsInline)
                        ((RsDataDeclaration)lgTarget.Target.RobTarget).ModuleName = ProgramModuleName;
                    break;
            }
        }
        private void pvUpdateModuleName(LgPpJointTarget lgJointTarget, string ProgramModuleName, string ProcDataModuleName, string CalibDataModuleName)
        {
            // Same mapping for joint targets, including the inline fallback to the program module.
            switch (lgJointTarget.SyncToModuleSetting)
            {
                case 2:
                    ((RsDataDeclaration)lgJointTarget.JointTarget).ModuleName = ProgramModuleName;
                    break;
                case 3:
                    ((RsDataDeclaration)lgJointTarget.JointTarget).ModuleName = ProcDataModuleName;
                    break;
                case 4:
                    ((RsDataDeclaration)lgJointTarget.JointTarget).ModuleName = CalibDataModuleName;
                    break;
                default:
                    if (lgJointTarget.JointTarget.IsInline)
                        ((RsDataDeclaration)lgJointTarget.JointTarget).ModuleName = ProgramModuleName;
                    break;
            }
        }
        public PpInstructionArgumentData[] GetPpInstructionArgumentDatas()
        {
            // Slots are filled for the missing-description case first, so a null return leaves a
            // complete message for the caller.
            ErrorMessage[0] = Properties.Resources.MSG_SelectedMoveInstruction;
            ErrorMessage[1] = Properties.Resources.MSG_MissingMoveInstructionDescription + ": " + MoveInstruction.Name;
            ErrorMessage[2] = string.Empty;
            ErrorMessage[3] = Properties.Resources.MSG_UpdateMoveInstructionDescriptionAndOrTemplate;

            RsMoveInstructionDescription RsMoveInstDesc = LgTask.GetRsMoveInstructionDescription(_Task, MoveInstruction.Name);
            if (RsMoveInstDesc == null)
                return null;

            // Once a description exists, slots 1 and 2 switch to the mismatch wording; slot 2 is
            // made more specific below when an error index comes back.
            ErrorMessage[1] = Properties.Resources.MSG_AndInstruction + ": " + RsMoveInstDesc.Name;
            ErrorMessage[2] = Properties.Resources.MSG_NotHaveSameNumberOfArguments;

            int ErrorIndex;
            RsInstructionParameter ErrorInstPara;
            // InstructionType, read from the to-point target, is passed on; an ErrorIndex of zero
            // or more marks the first position where the instruction's arguments and the
            // description's parameters disagree.
            PpInstructionArgumentData[] ppInstArgDataArr = LgTask.GetPpInstructionArgumentDatas(MoveInstruction.InstructionArguments, RsMoveInstDesc, InstructionType, false, out ErrorIndex, out ErrorInstPara);
            if (ErrorIndex >= 0)
            {
                ErrorMessage[1] = Properties.Resources.MSG_AndInstruction + ": " + RsMoveInstDesc.Name;

                // An index inside the argument list names both the argument and the parameter; an
                // index past the end means the description has a parameter the instruction lacks.
                // Example: 5 arguments and ErrorIndex 5 produce the missing-in-instruction text.
                if (ErrorIndex < MoveInstruction.InstructionArguments.Count)
                    ErrorMessage[2] = Properties.Resources.MSG_HasArgumentNameMissMatch + ", Index: " + ErrorIndex.ToString() + " Argument: " + MoveInstruction.InstructionArguments[ErrorIndex].Name + " and " + ErrorInstPara.Name;
                else
                    ErrorMessage[2] = Properties.Resources.MSG_HasArgumentNameMissMatch + ", Index: " + ErrorIndex.ToString() + " Argument: " + ErrorInstPara.Name + " missing in instruction";
            }

            // The array is returned even after a mismatch; ErrorMessage carries the reason.
            return ppInstArgDataArr;
        }

        public void ReversePathDirection()
        {
            // A rotation vector with only its Z part set to π is applied in each target's local
            // reference frame, to the circle point and to the to-point; the via point is left as
            // is.
            Vector3 ViaCircVector = new Vector3(0, 0, System.Math.PI);
            if (HasCircPoint)
            {
                LgTarget TgtViaRef = new LgTarget(CircPoint);
                TgtViaRef.RefMatrixRotateXYZ_Local(ViaCircVector, false);
            }
            if (HasToPoint)
            {
                LgTarget TgtToRef = new LgTarget(ToPoint);
                TgtToRef.RefMatrixRotateXYZ_Local(ViaCircVector, false);
            }      
        }

        public RsMoveInstruction MoveInstructionAsType(int InstructionType)
        {
#region "Create a new move instruction with choosen type"
            // Create a new instruction with the choosen definition
            RsMoveInstruction rsMoveInstruction = null;
            // Motion type comes from the current description (None if missing) and picks the
            // constructor: circular moves take circle and to points, others take the motion type.
            MotionType motionType = GetMotionType(_Task);

            // Without a process no instruction is built and null is returned.
            Process pproc = GetPpProcess(_Task);
            if (pproc != null)
            {
                // The process supplies the definition and template names for the requested
                // instruction type.
                InstTemplates.Definition InstDef = pproc.GetDefinitionByInstructionType(InstructionType);
                                
                if (motionType == MotionType.Circular)
                    rsMoveInstruction = new RsMoveInstruction(_Task, InstDef.DefinitionName, InstDef.TemplateName, WObjName, CircPointName, ToPointName, ToolName);
                else
                    rsMoveInstruction = new RsMoveInstruction(_Task, InstDef.DefinitionName, InstDef.TemplateName, motionType, WObjName, ToPointName, ToolName);
                
                // All flags false: CopyAll stays true, so every enabled argument except tool, work
                // object, targets, speed and zone is copied, and arguments disabled in the source
                // disable matching ones in the copy.
                CopyInstructionArg(_Task, MoveInstruction, rsMoveInstruction,false,false,false,false);

            }

            #endregion
            return rsMoveInstruction;
        }

        public RsMoveInstruction CopyWithNewInstTemplate(InstTemplates.Definition InstDefinition, bool ApplyNewProcess)
        {
            RsMoveInstruction rsMoveInstruction = null;
            try
            {
                // Joint moves are built from the joint-position name; via, tool and work-object
                // arguments are then filled only where the new instruction declares them.
                if (HasJointPos)
                {
                    // Create a MoveAbsJ / MoveExtJ
                    rsMoveInstruction = new RsMoveInstruction(_Task, InstDefinition.DefinitionName, InstDefinition.TemplateName, this.JointPosName);

                    // ViaPoint, test later if the instruction support Via
                    if (HasViaPoint)
                    {
                        RsInstructionArgument ViaPointArg = GetViaPointInstArg(_Task, rsMoveInstruction);
                        if (ViaPointArg != null)
                            ViaPointArg.Value = ViaPointName;
                    }

                    // Always update the ToolData on copy
                    RsInstructionArgument ToolDataArg = GetToolDataInstArg(_Task, rsMoveInstruction);
                    // Tool data is set only if the source has a non-empty tooldata argument and
                    // the new instruction has one too; ToolName supplies the value.
                    if ((ToolDataArg != null) && HasToolData())
                        ToolDataArg.Value = ToolName;

                    // Always update the WObjData on copy
                    RsInstructionArgument WObjDataArg = GetWobjDataInstArg(_Task, rsMoveInstruction);
                    if ((WObjDataArg != null) && HasWobjData())
                        WObjDataArg.Value = WObjName;
                }
                else
                {
                    // Point moves: the circular constructor when a plain circle point exists,
                    // otherwise the MotionType property, which is Joint when no description
                    // exists.
                    if (HasCircPoint)
                        rsMoveInstruction = new RsMoveInstruction(_Task, InstDefinition.DefinitionName, InstDefinition.TemplateName, WObjName, CircPointName, ToPointName, ToolName);
                    else
                        rsMoveInstruction = new RsMoveInstruction(_Task, InstDefinition.DefinitionName, InstDefinition.TemplateName, MotionType, WObjName, ToPointName, ToolName);


                    // ViaPoint, test later if the instruction support Via
                    if (HasViaPoint)
                    {
                        RsInstructionArgument ViaPointArg = GetViaPointInstArg(_Task, rsMoveInstruction);
                        if (ViaPointArg != null)
                            ViaPointArg.Value = ViaPointName;
                    }
                }

                // Now copy all arguments (if no default process definition defined)
                if (ApplyNewProcess)
                    CopyInstructionArg(_Task, MoveInstruction, rsMoveInstruction,true,false,false,true);
                else
                    CopyInstructionArg(_Task, MoveInstruction, rsMoveInstruction,false,true, true, true);
                    
            }
            catch
            {
                // Any failure during construction or copying yields null rather than a partly
                // built instruction.
                rsMoveInstruction = null;
            }
            return rsMoveInstruction;
        }

        private RsInstructionArgument GetToolDataInstArg(RsTask Task, RsMoveInstruction Instruction)
        {
            RsInstructionArgument DataDeclInstArg;
            // The tool argument is found by its declared data type, not by a fixed argument name.
            DataDeclInstArg = LgInstruction.GetDataDeclarationArgument(Task, Instruction, "tooldata");
            return DataDeclInstArg;
        }
        private RsInstructionArgument GetWobjDataInstArg(RsTask Task, RsMoveInstruction Instruction)
        {
            RsInstructionArgument DataDeclInstArg;
            // The work-object argument is found by its declared data type, in the same way.
            DataDeclInstArg = LgInstruction.GetDataDeclarationArgument(Task, Instruction, "wobjdata");
            return DataDeclInstArg;
        }
        private RsInstructionArgument GetViaPointInstArg(RsTask Task, RsMoveInstruction Instruction)
        {
            try
            {
                // The via argument is found by parameter kind NestedRobTarget alone, without the
                // robtarget data-type check SetViaPointName makes; lookup errors are swallowed and
                // give null.
                RsInstructionDescription description = Task.InstructionDescriptions[Instruction.Name];
                if (description == null)
                    return null;

                foreach (RsInstructionParameterGroup paraGroup in description.InstructionParameterGroups)
                {
                    foreach (RsInstructionParameter argumentDescription in paraGroup.InstructionParameters)
                    {
                        if (argumentDescription.PointType == RsPointType.NestedRobTarget)
                        {
                            return Instruction.InstructionArguments[argumentDescription.Name];
                        }
                    }
                }
            }
            catch
            {}
            return null;
        }

        public Process PpProcess()
        {
            // The process comes from the instruction's own process definition, or the default one;
            // see GetPpProcess.
            return GetPpProcess(_Task);
        }
        public bool HasValidPpProcess()
        {
            // True when either the instruction's process or the default process resolves and is
            // valid.
            if (GetPpProcess(_Task) != null)
                return true;
            else
                return false;
        }

        public string GetRsProcessTemplateName()
        {
            RsProcessTemplate rsProcessTemplate = MoveInstruction.GetProcessTemplate();
            if (rsProcessTemplate != null)
            {
                if (rsProcessTemplate.Parent is RsProcessDefinition)
                {
                    RsProcessDefinition rsProcessDef = (RsProcessDefinition)rsProcessTemplate.Parent;
                    // Example: definition "Weld", template "Default" and instruction "MoveL" give
                    // "Weld.Default.MoveL"; without a definition parent the first part is dropped.
                    return rsProcessDef.Name + "." + rsProcessTemplate.Name + "." + MoveInstruction.Name;
                }
                else
                    return rsProcessTemplate.Name + "." + MoveInstruction.Name;
            }
            else
                return "Invalid process";
        }

        public string ProcessTemplateName()
        {
            // Returns the resolved process's Name, which is the default process when the
            // instruction's own one is missing or invalid.
            Process TaskPproc = GetPpProcess(_Task);
            if (TaskPproc != null)
                return TaskPproc.Name;
            else
                return "No process found";
        }

        public Definition GetPpMoveInstDefinition()
        {
            bool PickAndPlace = false;
            // Positioner mechanisms set the PickAndPlace flag passed to the Definition built
            // below.
            if (_Task.Mechanism.MechanismType == MechanismType.PositionerMechanism)
                PickAndPlace = true;

            MotionType minType = GetMotionType(_Task);
            RsProcessTemplate rsProcessTemplate = MoveInstruction.GetProcessTemplate();
            if (rsProcessTemplate != null)
            {
                if (rsProcessTemplate.Parent is RsProcessDefinition)
                {
                    RsProcessDefinition rsProcessDef = (RsProcessDefinition)rsProcessTemplate.Parent;

                    // The Definition is built from the instruction's process definition and
                    // template names, the motion type (None without description) and which point
                    // kind is present; it is returned only when it reports Valid.
                    Definition InstDef = new Definition(_Task, rsProcessDef.Name, rsProcessTemplate.Name, minType, HasToPoint, HasJointPos, PickAndPlace);
                    if (InstDef.Valid)
                        return InstDef;
                    else
                        return null;
                }
                else
                    return null;
            }
            else
                return null;
        }

        private Process GetPpProcess(RsTask Task)
        {
            //First try to get the process specified in this instruction (from RsProcessTemplate)
            // If not specified, get it from the task
            try
            {
                // The instruction's own process definition wins when it exists and is valid; a
                // missing template, a non-definition parent, an invalid process or any exception
                // falls back to the default.
                RsProcessTemplate rsProcessTemplate = MoveInstruction.GetProcessTemplate();
                if (rsProcessTemplate == null)
                    return GetDefaultPpProcess(Task);

                if (rsProcessTemplate.Parent is RsProcessDefinition)
                {
                    Process PpProc = new Process((RsProcessDefinition)rsProcessTemplate.Parent);
                    if (PpProc.Valid)
                        return PpProc;
                    else
                        return GetDefaultPpProcess(Task);
                }
                else
                    return GetDefaultPpProcess(Task);

            }
            catch
            {
                return GetDefaultPpProcess(Task);
            }
        }

        private static Process GetDefaultPpProcess(RsTask Task)
        {
            // The default process is the definition named by the global DefaultProcessTemplate
            // setting with "_2" appended; example: setting "Arc" looks up "Arc_2". Null when
            // absent or invalid.
            RsProcessDefinition procDef = LgTask.GetRsProcessDefinition(Task, ppSupport.AppSettings.Global.DefaultProcessTemplate + "_2");

            if (procDef != null)
            {
                Process PpProc = new Process(procDef);
                if (PpProc.Valid)
                    return PpProc;
                else
                    return null;
            }
            else
                return null;
        }

        public void PrintTemplates()
        {
            try
            {
                // Debug aid that logs definition, template and motion type; a template whose
                // parent is not a process definition logs nothing, and any failure logs a fixed
                // line.
                MotionType mType = GetMotionType(_Task);
                RsProcessTemplate rsProcessTemplate = MoveInstruction.GetProcessTemplate();

                if (rsProcessTemplate != null)
                {
                    if (rsProcessTemplate.Parent is RsProcessDefinition)
                    {
                        RsProcessDefinition rsProcessDef = (RsProcessDefinition)rsProcessTemplate.Parent;
                        Helper.OutputLogDebug("LgMoveInstruction", "RsProcessDefinition: " + rsProcessDef.Name
                            + " RsProcessTemplate: " + rsProcessTemplate.Name + " motionType: " + mType.ToString());
                    }
                }
                else
                {
                    Helper.OutputLogDebug("LgMoveInstruction", "procTmpl == null");
                }
            }
            catch
            {
                Helper.OutputLogDebug("LgMoveInstruction", "PrintTemplates failed");
            }

        }

        /// <summary>
        /// The result is a plain "Move", "MoveAbs" or "MoveExt" instruction with the "Default"
        /// template. The speed and zone values are written to the returned instruction.
        /// </summary>
        public RsMoveInstruction GetAsSimpleInst()
        {
            // Copy as standard move-to-point instruction
            MotionType mType = GetMotionType(_Task);
            // Branch order matters: a joint position wins, then a plain circle point, else a move
            // with the current motion type.
            RsMoveInstruction rsMoveInst = null;
            if (HasJointPos)
            {
                if (_Task.Mechanism.MechanismType == MechanismType.PositionerMechanism)
                    rsMoveInst = new RsMoveInstruction(_Task, "MoveAbs", "Default", this.JointPosName);
                else
                    rsMoveInst = new RsMoveInstruction(_Task, "MoveExt", "Default", this.JointPosName);
            }
            else if (HasCircPoint)
                rsMoveInst = new RsMoveInstruction(_Task, "Move", "Default", WObjName, CircPointName, ToPointName, ToolName);
            else
                rsMoveInst = new RsMoveInstruction(_Task, "Move", "Default", mType, WObjName, ToPointName, ToolName);

            
            // Set some special arguments...
            LgMoveInstruction simpleInst = new LgMoveInstruction(rsMoveInst);
            // Wrapping the new instruction lets SetArgumentValueByArgName enable Speed and Zone
            // before writing; arguments the template lacks are skipped.
            simpleInst.SetArgumentValueByArgName("Speed", "v1000");
            simpleInst.SetArgumentValueByArgName("Zone", "fine");

            return rsMoveInst;
        }

        public RsMoveInstruction GetCopyBasedOnUpdatedTemplate()
        {
            try
            {
                // Each guard returns null: no move description, process definition not in the
                // task, template name not found, or template lacking the description's motion
                // type.
                RsMoveInstructionDescription RsMoveInstDesc = LgTask.GetRsMoveInstructionDescription(_Task, MoveInstruction.Name);
                if (RsMoveInstDesc == null)
                    return null;

                if (!_Task.ProcessDefinitions.Contains(MoveInstruction.ProcessDefinitionName))
                    return null;

                RsProcessDefinition rsProcessDef = _Task.ProcessDefinitions[MoveInstruction.ProcessDefinitionName];
                RsProcessTemplate rsProcessTemplateMatch = null;
                // Templates are matched by exact name; the first match is used.
                for (int i = 0; i < rsProcessDef.ProcessTemplates.Count; i++)
                {
                    if (rsProcessDef.ProcessTemplates[i].Name == MoveInstruction.ProcessTemplateName)
                    {
                        rsProcessTemplateMatch = rsProcessDef.ProcessTemplates[i];
                        break;
                    }
                }
                if (rsProcessTemplateMatch == null)
                    return null;

                MotionType mType = GetMotionType(_Task);
                if (rsProcessTemplateMatch.GetTemplate(RsMoveInstDesc.MotionType) == null)
                    return null;

               RsMoveInstruction rsMoveInstructionNew = null;
               // The motion type comes from the description, not from the present arguments, for
               // circular moves; other types still prefer a joint position when one is present.
               if (RsMoveInstDesc.MotionType == MotionType.Circular)
                   rsMoveInstructionNew = new RsMoveInstruction(_Task, MoveInstruction.ProcessDefinitionName, MoveInstruction.ProcessTemplateName, WObjName, CircPointName, ToPointName, ToolName);
               else
               {
                   if (HasJointPos)
                       rsMoveInstructionNew = new RsMoveInstruction(_Task, MoveInstruction.ProcessDefinitionName, MoveInstruction.ProcessTemplateName, this.JointPosName);
                   else
                       rsMoveInstructionNew = new RsMoveInstruction(_Task, MoveInstruction.ProcessDefinitionName, MoveInstruction.ProcessTemplateName, RsMoveInstDesc.MotionType, WObjName, ToPointName, ToolName);
               }
               
               // Arguments present in both instructions are copied by name, except to-point,
               // joint-position and circle-point parameters set by the constructor; the via point
               // is copied like any other argument, and arguments the description does not declare
               // are skipped. A disabled source argument disables the new one only when optional;
               // mandatory ones keep the template's value.
               for (int iNewInst = 0; iNewInst < rsMoveInstructionNew.InstructionArguments.Count; iNewInst++)
               {
                   RsInstructionArgument rsInstArgNewInst = rsMoveInstructionNew.InstructionArguments[iNewInst];
                   if (MoveInstruction.InstructionArguments.Contains(rsInstArgNewInst.Name))
                   {
                       RsInstructionArgument rsInstArgOldInst = MoveInstruction.InstructionArguments[rsInstArgNewInst.Name];
                       RsInstructionParameter RsInstParaNewInst = RsMoveInstDesc.FindInstructionParameter(rsInstArgNewInst.Name);
                       if ((RsInstParaNewInst != null) && (RsInstParaNewInst.PointType != RsPointType.ToJointPos) && (RsInstParaNewInst.PointType != RsPointType.ToPoint) && (RsInstParaNewInst.PointType != RsPointType.CirPoint))
                       {
                           if (rsInstArgOldInst.Enabled)
                           {
                               rsInstArgNewInst.Enabled = true;
                               rsInstArgNewInst.Value = rsInstArgOldInst.Value;
                           }
                           else
                           {
                               if (RsInstParaNewInst.Optional)
                                   rsInstArgNewInst.Enabled = false;
                           }
                       }
                   }
               }

               return rsMoveInstructionNew;
            }
            catch
            {
                // Any exception during lookup or copying gives null.
                return null;
            }
        }


        private void CopyInstructionArg(RsTask Task, RsMoveInstruction FromInst, RsMoveInstruction ToInst, bool CopyIdentNumberOnly, bool CopySpeed, bool CopyZone, bool CopySeamName)
        {
            // pCopyZone may be switched on in ident mode; CopyAll decides whether other data types
            // are copied and whether disabled source arguments disable target ones.
            bool pCopyZone = CopyZone;
            bool CopyAll = true;
            
            // Both source and target argument types are resolved against the source instruction's
            // description; without it nothing is copied.
            RsInstructionDescription description = Task.InstructionDescriptions[FromInst.Name];
            if (description == null)
                return;

            // Ident mode: with a filled ident number, only identno, zonedata and, if asked,
            // SeamName pass; with none but CopySeamName set, only identno and SeamName; otherwise
            // the method returns without copying.
            if (CopyIdentNumberOnly)
            {
                if (pvIdentNoEnabled(Task, FromInst))
                {
                    CopyAll = false;
                    pCopyZone = true;
                }
                else if (CopySeamName)
                    CopyAll = false;
                else
                    return;
            }

            foreach (RsInstructionArgument FromInstArg in FromInst.InstructionArguments)
            {
                string DataType = LgInstruction.GetDataDeclarationArgumentType(description, FromInstArg); 

                // Arguments may not be assigned at all
                if (FromInstArg.Enabled)
                {
                    // Copy the DataType files as given by method call parameters
                    // Copy also SeamName of called from method
                    if ((pvValidDataType(DataType, CopyAll, CopySpeed, pCopyZone)) || (CopySeamName && (FromInstArg.Name.ToLower() == "SeamName".ToLower())))
                    {
                        // Target arguments are matched by name; names the target lacks are
                        // skipped.
                        RsInstructionArgument ToInstArg = GetInstructionArgument2(ToInst, FromInstArg.Name);
                        if (ToInstArg == null)
                            continue;

                        string DataType2 = LgInstruction.GetDataDeclarationArgumentType(description, ToInstArg); 

                        // Values move only when both arguments resolve to the same data type.
                        if (DataType == DataType2)
                        {
                            if (LgInstruction.GetDataDeclarationArgumentOptional(description, FromInstArg))
                            {
                                // Optional switch arguments carry no value, so only Enabled is
                                // copied; other optional arguments are copied only when the source
                                // value is non-empty, keeping the template's value otherwise.
                                if (DataType == "switch")
                                    ToInstArg.Enabled = FromInstArg.Enabled;
                                else
                                {
                                    if (FromInstArg.Value.Length > 0)
                                    {
                                        ToInstArg.Enabled = FromInstArg.Enabled;
                                        ToInstArg.Value = FromInstArg.Value;
                                    }
                                }
                            }
                            else
                            {
                                ToInstArg.Enabled = FromInstArg.Enabled;
                                ToInstArg.Value = FromInstArg.Value;
                            }
                        }
                        // An argument that passed the filter never reaches the disable step below,
                        // whether or not it was copied.
                        continue;
                    }
                }

                // With CopyAll, a disabled source argument turns off an enabled target argument of
                // the same type and clears its value; enabled arguments that failed the filter are
                // left alone.
                if (!FromInstArg.Enabled && CopyAll)
                {
                    RsInstructionArgument ToInstArg = GetInstructionArgument2(ToInst, FromInstArg.Name);
                    if (ToInstArg != null)
                    {
                        if (ToInstArg.Enabled)
                        {
                            string DataType2 = LgInstruction.GetDataDeclarationArgumentType(description, ToInstArg); 
                            if (DataType == DataType2)
                            {
                                ToInstArg.Enabled = false;
                                ToInstArg.Value = string.Empty;
                            }
                        }
                    }
                }
            }
        }

        private bool pvIdentNoEnabled(RsTask Task, RsMoveInstruction FromInst)
        {
            // The first enabled identno argument decides: true when its value is non-empty, false
            // otherwise.
            RsInstructionDescription description = Task.InstructionDescriptions[FromInst.Name];
            if (description == null)
                return false;

            foreach (RsInstructionArgument FromInstArg in FromInst.InstructionArguments)
            {
                if (LgInstruction.GetDataDeclarationArgumentType(description, FromInstArg) == "identno" && FromInstArg.Enabled)
                {
                    if (FromInstArg.Value.Length>0)
                        return true;
                    else
                        return false;
                }
            }
            return false;
        }
        private bool pvValidDataType(string DataType, bool CopyAll, bool CopySpeed, bool CopyZone)
        {
            // Types are compared lower-cased. Target, tool and work-object types are never copied
            // here, since the callers pass them to the new instruction's constructor; identno
            // always is, speed and zone follow their flags, and any other type follows CopyAll.
            // Example: "ZoneData" with CopyZone false gives false.
            if (DataType == string.Empty)
                return false;

            switch (DataType.ToLower())
            {
                case "tooldata":
                    return false;
                case "wobjdata":
                    return false;
                case "jointtarget":
                    return false;
                case "robtarget":
                    return false;
                case "identno":
                    return true;
                case "speeddata":
                    return CopySpeed;
                case "zonedata":
                    return CopyZone;
                default:
                    return CopyAll;
            }
        }

        public static bool IsTgtNameEmbedInFunction(string funcNameWithPara, out string functionName)
        {
            functionName = "";
            // Checks for "reltool", "offs" and "calcrobt" in that order, case-insensitively and
            // anywhere in the text; the first hit sets functionName in lower case.
            if (funcNameWithPara.ToLower().Contains("reltool"))
            {
                functionName = "reltool";
                return true;
            }
            if (funcNameWithPara.ToLower().Contains("offs"))
            {
                functionName = "offs";
                return true;
            }
            if (funcNameWithPara.ToLower().Contains("calcrobt"))
            {
                functionName = "calcrobt";
                return true;
            }
            return false;
        }

        public static string GetTgtNameFromRelTool(string funcNameWithPara, string functionName)
        {
            // Start is just past the function name and its opening bracket; end is the first comma
            // after it. Example: "RelTool(p10,0,0,100)" gives start 8, comma at 11 and result
            // "p10". A comma must follow the first argument.
            int openingPara = funcNameWithPara.ToLower().IndexOf(functionName) + functionName.Length + 1;
            int closingPara = funcNameWithPara.IndexOf(",", openingPara);
            return funcNameWithPara.Substring(openingPara, (closingPara - openingPara));
        }

        private bool pvJointTargetIsValid(RsTask Task, RsInstructionArgument InstArg)
        {
            // Valid means the argument has text and LgTask finds a joint target of that name.
            if (InstArg == null)
                return false;

            if (InstArg.Value.Length == 0)
                return false;

            LgTask LgThisTask = new LgTask(Task);
            if(LgThisTask.FindJointTargetByName(InstArg.Value) != null)
                return true;
            else
                return false;
        }

        private bool pvTargetIsValid(RsTask Task, RsInstructionArgument InstArg)
        {
            if (InstArg == null)
                return false;

            if (InstArg.Value.Length == 0)
                return false;

            try
            {
                // After InstArg is checked for text, the lookup runs on the instruction's own
                // to-point argument in the same way as ToPoint, including the module assignment on
                // the found declaration.
                if (_moveInstruction.Parent == null || _moveInstruction.Parent.Parent == null)
                    return false;

                RsTask rsTask = (RsTask)_moveInstruction.Parent.Parent; //Path = MoveInstruction.Parent, PathProc = MoveInstruction.Parent.Parent
                RsInstructionArgument instArg = _moveInstruction.GetToPointArgument();
                if (instArg != null)
                {
                    RsTarget[] rsTarget = null;
                    RsDataDeclaration rsDataDecl = rsTask.FindDataDeclarationFromModuleScope(instArg.Value, (_moveInstruction.Parent as RsPathProcedure).ModuleName);
                    if (rsDataDecl != null)
                    {
                        rsDataDecl.ModuleName = (_moveInstruction.Parent as RsPathProcedure).ModuleName;
                        rsTarget = rsTask.FindTargetsByRobTarget(rsDataDecl as RsRobTarget);
                    }
                    if (rsTarget != null && rsTarget.Length > 0)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        public bool ViaPointValid()
        {
            // True only when at least one station target references the robtarget named by the via
            // argument. On false an error naming the path procedure and instruction is logged,
            // except after the detached early return, which logs nothing.
            bool ReturnValue = false;
            try
            {
                if (_moveInstruction.Parent == null || _moveInstruction.Parent.Parent == null) return false;

                RsTask Task = (RsTask)_moveInstruction.Parent.Parent; //Path = MoveInstruction.Parent, PathProc = MoveInstruction.Parent.Parent
                RsInstructionArgument instArg = _moveInstruction.GetViaPointArgument();
                if (instArg != null)
                {
                    RsDataDeclaration rsDataDecl = Task.FindDataDeclarationFromModuleScope(instArg.Value, (_moveInstruction.Parent as RsPathProcedure).ModuleName);
                    if (rsDataDecl == null)
                        ReturnValue = false;

                    RsTarget[] rsTgts = Task.FindTargetsByRobTarget(rsDataDecl as RsRobTarget);
                    if (rsTgts != null && rsTgts.Length > 0)
                        ReturnValue = true;
                }
            }
            catch (InvalidOperationException)
            {
                ReturnValue = false;
            }
            if (ReturnValue == false)
            {
                Helper.OutputLog(LogMessageSeverity.Error, MoveInstruction.Parent.Name + " " + MoveInstruction.Name, Properties.Resources.OUTPUT_CircPointNOTValid);
            }
            return ReturnValue;
        }
        public bool CirclePointValid()
        {
            // Same test and logging as ViaPointValid for the circle-point argument.
            bool ReturnValue = false;
            try
            {
                if (_moveInstruction.Parent == null || _moveInstruction.Parent.Parent == null) return false;

                RsTask Task = (RsTask)_moveInstruction.Parent.Parent; //Path = MoveInstruction.Parent, PathProc = MoveInstruction.Parent.Parent
                RsInstructionArgument instArg = _moveInstruction.GetCirPointArgument();
                if (instArg != null)
                {
                    RsDataDeclaration rsDataDecl = Task.FindDataDeclarationFromModuleScope(instArg.Value, (_moveInstruction.Parent as RsPathProcedure).ModuleName);
                    if (rsDataDecl == null)
                        ReturnValue = false;

                    RsTarget[] rsTgts = Task.FindTargetsByRobTarget(rsDataDecl as RsRobTarget);
                    if (rsTgts != null && rsTgts.Length > 0)
                        ReturnValue = true;
                }
            }
            catch (InvalidOperationException)
            {
                ReturnValue = false;
            }
            if (ReturnValue == false)
            {
                Helper.OutputLog(LogMessageSeverity.Error, MoveInstruction.Parent.Name + " " + MoveInstruction.Name, Properties.Resources.OUTPUT_CircPointNOTValid);
            }
            return ReturnValue;
        }

        private MotionType GetMotionType(RsTask Task)
        {
            // Returns None when the task has no description for the instruction name; the
            // MotionType property uses Joint instead.
            RsMoveInstructionDescription RsMoveInstDesc = (RsMoveInstructionDescription)Task.InstructionDescriptions[MoveInstruction.Name];
            if (RsMoveInstDesc != null)
                return RsMoveInstDesc.MotionType;
            else
                return MotionType.None;
        }

        private RsInstructionArgument GetInstructionArgument2(RsMoveInstruction ToInst, string ArgumentName)
        {
            try
            {
                // A failing indexer (no such argument) becomes null, so callers can test for
                // absence.
                return ToInst.InstructionArguments[ArgumentName];
            }
            catch
            {
                return null;
            }
        }

        private RsMoveInstructionDescription GetInstructionDescription(RsMoveInstruction MoveInstruction)
        {
            try
            {
                // Any failure in the description lookup gives null; WireArgumentOn and
                // HasWireArgument then report false.
                return LgTask.GetRsMoveInstructionDescription(_Task, MoveInstruction.Name);
            }
            catch
            {
                return null;
            }
        }
    }
}
