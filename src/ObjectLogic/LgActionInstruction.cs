/*
 * Wraps an RsActionInstruction together with the RsTask it belongs to. It can build such an
 * instruction from a parsed RAPID instruction, read and write its arguments by name, and move the
 * data its arguments refer to into the right module while setting each item's synchronize flag.
 * The task comes either from the instruction, through the property setter, or from the
 * constructor, and every description lookup goes through LgTask with that task and the
 * instruction's name. GetPpInstructionArgumentDatas is the shared step: it pairs the instruction's
 * arguments with the description and fills ErrorMessage, and both the constructor and
 * UpdateSyncReferences walk its result. GetCopyBasedOnUpdatedTemplate rebuilds the instruction
 * from the current description and carries enabled values over by argument name.
 */
using System;
using ABB.Robotics.RobotStudio.Stations;

namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// Helper class for Action instructions.
    /// </summary>
    public class LgActionInstruction
    {
        /// <summary>
        /// Task where action instruction is located.
        /// </summary>
        private RsTask _Task;

        /// <summary>
        /// Action instruction.
        /// </summary>
        private RsActionInstruction _actionInstruction;

        /// <summary>
        /// Gets or sets action instruction.
        /// </summary>
        public RsActionInstruction ActionInstruction
        {
            get { return _actionInstruction;}
            set
            {
                _actionInstruction = value;

                // The task is replaced only when one can be resolved, so an instruction that
                // yields no task keeps the previously known _Task.
                RsTask tmpRsTask = LgTask.GetRsTask(_actionInstruction);
                if(tmpRsTask != null)
                {
                    _Task = tmpRsTask;
                }
            }
        }

        /// <summary>
        /// Error message.
        /// </summary>
        public string[] ErrorMessage = new string[3] { string.Empty, string.Empty, string.Empty };

        /// <summary>
        /// Initializes a new instance of the <see cref="LgActionInstruction"/> class.
        /// </summary>
        /// <param name="ActionInstruction">Action instruction.</param>
        public LgActionInstruction(RsActionInstruction ActionInstruction)
        {
            // Assigning through the property, not the field, makes the setter resolve _Task from
            // the instruction.
            this.ActionInstruction = ActionInstruction;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LgActionInstruction"/> class.
        /// </summary>
        /// <param name="Task">Task.</param>
        /// <param name="RapidInstruction">Rapid instruction.</param>
        public LgActionInstruction(RsTask Task, InstTemplates.PpRapidInstruction RapidInstruction)
        {            
            // Cleared first so that if either early return below is taken, the object holds no
            // instruction while _Task is still the task passed in.
            ActionInstruction = null;

            _Task = Task;
            // The description is looked up by the RAPID instruction's name in the given task;
            // without a description, or without templates, no instruction is built.
            RsActionInstructionDescription actInstDescription = LgTask.GetRsActionInstructionDescription(Task, RapidInstruction.InstructionName());
            if (actInstDescription == null)
            {
                return;
            }

            if (actInstDescription.InstructionTemplates.Count == 0)
            {
                return;
            }

            // A newly built instruction always uses the description's first template.
            ActionInstruction = new RsActionInstruction(Task, actInstDescription.Name, actInstDescription.InstructionTemplates[0].Name);

            //Set all optional arguments to disabled before adding argument values from rapid instruction
            ppSupport.PpInstructionArgumentData[] listArgumentData = GetPpInstructionArgumentDatas();
            // Optional arguments are disabled and emptied first, so that after the loop below only
            // those the RAPID instruction names explicitly end up enabled.
            for (int ii = 0; ii < listArgumentData.Length; ii++)
            {
                ppSupport.PpInstructionArgumentData argumentData = listArgumentData[ii];
                if (argumentData.Optional)
                {
                    // ArgumentIndex gives the position in InstructionArguments that this argument
                    // data entry describes.
                    ActionInstruction.InstructionArguments[argumentData.ArgumentIndex].Enabled = false;
                    ActionInstruction.InstructionArguments[argumentData.ArgumentIndex].Value = string.Empty;
                }
            }

            InstTemplates.PpRapidInstructionArguments instructionArguments = RapidInstruction.InstructionArguments();

            //Will keep track of compulsory, not named, arguments
            int compulsoryArgumentCounter = 0;

            // Unnamed arguments are positional and fill the compulsory arguments in order; named
            // arguments are matched by name and may be optional.
            for (int ii = 0; ii < instructionArguments.Count; ii++)
            {
                InstTemplates.PpRapidInstructionArgument argument = instructionArguments[ii];

                if (argument.ArgumentName.Length == 0)//Should be an positional argument
                {
                    // Example: for the second unnamed argument compulsoryArgumentCounter is 1, so
                    // the inner loop counts compulsory entries 0, 1, skips optional ones in
                    // between, and writes the value into the second compulsory argument. An
                    // unnamed argument beyond the number of compulsory entries is written nowhere.
                    int compCnt = 0;
                    for (int jj = 0; jj < listArgumentData.Length; jj++)
                    {
                        ppSupport.PpInstructionArgumentData argumentData = listArgumentData[jj];
                        if (!argumentData.Optional) //Compulsory argument
                        {
                            if (compCnt == compulsoryArgumentCounter)
                            {
                                ActionInstruction.InstructionArguments[argumentData.ArgumentIndex].Value = argument.ArgumentValue;
                            }

                            compCnt++;
                        }
                    }

                    // Advances once per unnamed argument, whether or not a matching compulsory
                    // slot was found.
                    compulsoryArgumentCounter++;
                }
                else
                {
                    // Unknown names are ignored; a known optional argument is re-enabled here
                    // after being disabled above.
                    SetArgumentValueByArgName(argument.ArgumentName, argument.ArgumentValue);
                }
            }
        }

        /// <summary>
        /// Set seam name.
        /// </summary>
        /// <param name="SeamName">Seam name.</param>
        public void SetSeamName(string SeamName)
        {
            // An empty seam name leaves the SeamName argument as it is.
            if (SeamName.Length > 0)
            {
                // The value is passed through Helper.RapidStringValue before it is stored.
                SetArgumentValueByArgName("SeamName", Helper.RapidStringValue(SeamName));
            }
        }

        /// <summary>
        /// Get instruction argument value by argument name.
        /// </summary>
        /// <param name="ArgumentName">Argument name.</param>
        /// <returns>Instruction argument.</returns>
        public string GetArgumentValueByArgName(string ArgumentName)
        {
            return LgInstruction.GetArgumentValueByArgName(ActionInstruction, ArgumentName);
        }

        /// <summary>
        /// Sets an argument value by argument name (if the argument name exists).
        /// Typical argument names, Pers, seamname.
        /// </summary>
        /// <param name="ArgumentName">Argument name.</param>
        /// <param name="ArgumentValue">Value.</param>
        public void SetArgumentValueByArgName(string ArgumentName, string ArgumentValue)
        {
            // Nothing happens when the instruction has no argument with this name.
            RsInstructionArgument arg = GetInstructionArgumentByArgName(ArgumentName);
            if (arg != null)
            {
                // Optional arguments may have been disabled, for example by the constructor;
                // enabling them makes the written value take effect.
                if (arg.Enabled == false)
                {
                    arg.Enabled = true;
                }

                arg.Value = ArgumentValue;
            }
        }

        /// <summary>
        /// Get instruction argument by argument name.
        /// </summary>
        /// <param name="ArgumentName">Argument name.</param>
        /// <returns>Instruction argument.</returns>
        public RsInstructionArgument GetInstructionArgumentByArgName(string ArgumentName)
        {
            return LgInstruction.GetInstructionArgument(ActionInstruction, ArgumentName);
        }

        /// <summary>
        /// Update references to sync, module name.
        /// </summary>
        /// <param name="ProgramModuleName"></param>
        /// <param name="RealControllerMode">True if it is real controller mode.</param>
        /// <param name="UpdatedData">Hashtable with synced targets.</param>
        public void UpdateSyncReferences(string ProgramModuleName, bool RealControllerMode, System.Collections.Hashtable UpdatedData)
        {
            // Any exception is logged and swallowed, so the caller cannot tell whether every
            // referenced item was updated.
            try
            {
                // The process data and calibration data module names are read once from the task
                // and reused for every argument.
                LgTask lgTask = new LgTask(_Task);
                string ProcDataModuleName = lgTask.VcProcDataModuleName;
                string CalibDataModuleName = lgTask.VcCalibDataModuleName;

                ppSupport.PpInstructionArgumentData[] listArgumentData = GetPpInstructionArgumentDatas();
                // The list is null when no description exists for the instruction, and empty when
                // reading it threw.
                if(listArgumentData != null)
                {
                    for (int ii = 0; ii < listArgumentData.Length; ii++)
                    {
                        // Only arguments that reference a data declaration and have PointType
                        // Missing are handled, split by RAPID data type into robtarget,
                        // jointtarget and all other generic data.
                        ppSupport.PpInstructionArgumentData argumentData = listArgumentData[ii];
                        //Argument value is a reference to RsTarget/RsJointTarget/RsGenericData
                        if (argumentData.IsDataReferenced && argumentData.PointType == RsPointType.Missing)
                        {
                            // Data type names are compared in lower case, so the check does not
                            // depend on case.
                            if (argumentData.DataType.ToLower() == "robtarget")
                            {
                                // The robtarget is resolved by name in the scope of the program
                                // module, then the targets using it are found; only the first of
                                // them is moved and flagged.
                                RsDataDeclaration rsDataDeclaration = lgTask.Task.FindDataDeclarationFromModuleScope(argumentData.Value, ProgramModuleName);
                                if (rsDataDeclaration != null)
                                {
                                    RsTarget[] robTargetArr = lgTask.Task.FindTargetsByRobTarget(rsDataDeclaration as RsRobTarget);
                                    if (robTargetArr.Length > 0)
                                    {
                                        LgTarget lgTarget = new LgTarget(robTargetArr[0]);

                                        pvUpdateModuleName(lgTarget, ProgramModuleName, ProcDataModuleName, CalibDataModuleName);

                                        // The task decides the synchronize flag from the type
                                        // name, the data name, the controller mode and the
                                        // UpdatedData table.
                                        lgTarget.Target.RobTarget.Synchronize = lgTask.ShouldDataBeSynchronized(robTargetArr[0].RobTarget.TypeDisplayName, robTargetArr[0].Name, RealControllerMode, UpdatedData);
                                    }
                                }
                            }
                            else if (argumentData.DataType.ToLower() == "jointtarget")
                            {
                                // Joint targets are found by name alone, without a module scope.
                                RsJointTarget rsJointTarget = lgTask.FindJointTargetByName(argumentData.Value);
                                if (rsJointTarget != null)
                                {
                                    LgPpJointTarget lgJointTarget = new LgPpJointTarget(rsJointTarget);

                                    pvUpdateModuleName(lgJointTarget, ProgramModuleName, ProcDataModuleName, CalibDataModuleName);

                                    rsJointTarget.Synchronize = lgTask.ShouldDataBeSynchronized(rsJointTarget.TypeDisplayName, rsJointTarget.Name, RealControllerMode, UpdatedData);
                                }
                            }
                            else
                            {
                                RsGenericDataDeclaration rsGenericDataDeclaration = lgTask.FindGenericDataByTypeAndName(argumentData.DataType, argumentData.Value);
                                if (rsGenericDataDeclaration != null)
                                {                                    
                                    // For generic data the synchronize flag is always set, but
                                    // program manager data is never moved to another module.
                                    rsGenericDataDeclaration.Synchronize = lgTask.ShouldDataBeSynchronized(rsGenericDataDeclaration.DataType, rsGenericDataDeclaration.Name, RealControllerMode, UpdatedData);

                                    LgGenericDataDeclaration lgGenericData = new LgGenericDataDeclaration(rsGenericDataDeclaration);
                                    if(lgGenericData.IsProgramManagerData == false)
                                    {
                                        // Uses the same setting-to-module mapping as
                                        // pvUpdateModuleName for targets; any other setting leaves
                                        // the declaration in its module.
                                        switch(lgGenericData.SyncToModuleSetting)
                                        {
                                            //Program module
                                            case 2:
                                                lgGenericData.GenericDataDeclaration.ModuleName = ProgramModuleName;                                                
                                                break;

                                            //VcProcDataProgram module
                                            case 3:
                                                lgGenericData.GenericDataDeclaration.ModuleName = ProcDataModuleName;
                                                break;

                                            //VcCalibDataProgram module
                                            case 4:
                                                lgGenericData.GenericDataDeclaration.ModuleName = CalibDataModuleName;
                                                break;

                                            default:
                                                //Do nothing
                                                break;
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // The logged prefix names this method so the entry can be told apart from the one
                // in GetPpInstructionArgumentDatas.
                Helper.OutputLog("ActionInstruction UpdateSyncReferences: ", ex);
            }
        }

        /// <summary>
        /// Update target's module name
        /// </summary>
        /// <param name="lgTarget"></param>
        /// <param name="ProgramModuleName"></param>
        /// <param name="ProcDataModuleName"></param>
        /// <param name="CalibDataModuleName"></param>
        private void pvUpdateModuleName(LgTarget lgTarget, string ProgramModuleName, string ProcDataModuleName, string CalibDataModuleName)
        {
            // Moves the robtarget declaration according to the target's SyncToModuleSetting;
            // settings other than 2, 3 and 4 leave it where it is.
            switch (lgTarget.SyncToModuleSetting)
            {
                //Program module
                case 2:
                    lgTarget.Target.RobTarget.ModuleName = ProgramModuleName;
                    break;

                //VcProcDataProgram module
                case 3:
                    lgTarget.Target.RobTarget.ModuleName = ProcDataModuleName;
                    break;

                //VcCalibDataProgram module
                case 4:
                    lgTarget.Target.RobTarget.ModuleName = CalibDataModuleName;
                    break;

                default:
                    //Do nothing
                    break;
            }
        }

        /// <summary>
        /// Joint target counterpart of the overload above, moving the joint target declaration with
        /// the same 2, 3 and 4 mapping.
        /// </summary>
        private void pvUpdateModuleName(LgPpJointTarget lgJointTarget, string ProgramModuleName, string ProcDataModuleName, string CalibDataModuleName)
        {
            switch (lgJointTarget.SyncToModuleSetting)
            {
                //Program module
                case 2:
                    lgJointTarget.JointTarget.ModuleName = ProgramModuleName; ;
                    break;

                //VcProcDataProgram module
                case 3:
                    lgJointTarget.JointTarget.ModuleName = ProcDataModuleName;
                    break;

                //VcCalibDataProgram module
                case 4:
                    lgJointTarget.JointTarget.ModuleName = CalibDataModuleName;
                    break;

                default:
                    //Do nothing
                    break;
            }
        }

        /// <summary>
        /// Get ppinstructionargumentdata
        /// </summary>
        /// <returns>Array of instructionargumentdata.</returns>
        public ppSupport.PpInstructionArgumentData[] GetPpInstructionArgumentDatas()
        {
            // ErrorMessage is overwritten on every call and prefilled for the failure being
            // checked: first a missing description naming the instruction, then, once a
            // description is found, an argument count mismatch. Callers read it after a null or
            // unexpected result.
            ErrorMessage[0] = Properties.Resources.MSG_SelectedActionInstruction;
            ErrorMessage[1] = Properties.Resources.MSG_MissingActionInstructionDescription + ": " + ActionInstruction.Name;
            ErrorMessage[2] = string.Empty;

            RsActionInstructionDescription actInstDescr = LgTask.GetRsActionInstructionDescription(_Task, ActionInstruction.Name);
            if (actInstDescr == null)
            {
                return null;
            }

            // These messages stay in ErrorMessage even when the data is returned without any
            // error.
            ErrorMessage[1] = Properties.Resources.MSG_AndInstruction + ": " + actInstDescr.Name;
            ErrorMessage[2] = Properties.Resources.MSG_NotHaveSameNumberOfArguments;

            try
            {
                int xmlArgumentIndexBase;
                RsInstructionParameter argumentName;
                
                // The instruction's arguments are matched against the description using the
                // instruction type; the code treats a non-negative xmlArgumentIndexBase as a name
                // mismatch at that index, with argumentName holding the description's parameter
                // there.
                var data = LgTask.GetPpInstructionArgumentDatas(ActionInstruction.InstructionArguments, actInstDescr, InstructionType, false, out xmlArgumentIndexBase, out argumentName);

                if (xmlArgumentIndexBase >= 0)
                {
                    ErrorMessage[1] = Properties.Resources.MSG_AndInstruction + ": " + actInstDescr.Name;
                    // Example: a mismatch at index 2 between instruction argument A and parameter
                    // B gives the text ", Index: 2 Argument: A and B".
                    ErrorMessage[2] = Properties.Resources.MSG_HasArgumentNameMissMatch + ", Index: " + xmlArgumentIndexBase.ToString() + " Argument: " + ActionInstruction.InstructionArguments[xmlArgumentIndexBase].Name + " and " + argumentName.Name;
                }

                // The data is returned even when a name mismatch was reported.
                return data;
            }
            catch (Exception ex)
            {
                Helper.OutputLog("ActionInstruction GetPpInstructionArgumentDatas: ", ex);
                // An empty array instead of null here, so a null return only ever means the
                // description was not found.
                return new ppSupport.PpInstructionArgumentData[0]; //Empty array
            }
        }

        /// <summary>
        /// Get copy based on updated template.
        /// </summary>
        /// <returns>Copy of action instruction.</returns>
        public RsActionInstruction GetCopyBasedOnUpdatedTemplate()
        {
            // Any exception yields null, the same result as a missing description or template.
            try
            {
                RsActionInstructionDescription actInstDescription = LgTask.GetRsActionInstructionDescription(_Task, ActionInstruction.Name);
                if (actInstDescription == null)
                {
                    return null;
                }

                RsInstructionTemplate template = null;
                // The template must match the current instruction's template name; if the
                // description no longer has it, no copy is made.
                for (int ii = 0; ii < actInstDescription.InstructionTemplates.Count; ii++)
                {
                    if (actInstDescription.InstructionTemplates[ii].Name == ActionInstruction.InstructionTemplateName)
                    {
                        template = actInstDescription.InstructionTemplates[ii];
                        break;
                    }
                }

                if (template == null)
                {
                    return null;
                }

                // The copy starts from the template's defaults, and the loop below carries over
                // values from the existing instruction.
                RsActionInstruction newActionInstruction = new RsActionInstruction(_Task, actInstDescription.Name, template.Name);
                for (int ii = 0; ii < newActionInstruction.InstructionArguments.Count; ii++)
                {
                    RsInstructionArgument oldArgument = newActionInstruction.InstructionArguments[ii];
                    // oldArgument belongs to the new copy and newArgument to the existing
                    // instruction; arguments the existing instruction lacks keep the template
                    // defaults.
                    if (ActionInstruction.InstructionArguments.Contains(oldArgument.Name))//finds in instruction that agrees with description argument names
                    {
                        RsInstructionArgument newArgument = ActionInstruction.InstructionArguments[oldArgument.Name];
                        RsInstructionParameter AddInstructionParameter = actInstDescription.FindInstructionParameter(oldArgument.Name);
                        if (AddInstructionParameter != null)
                        {
                            // An enabled existing argument gives its value to the copy. A disabled
                            // one disables the copy's argument only when the description marks it
                            // optional, so a compulsory argument keeps the template's state and
                            // default value.
                            if (newArgument.Enabled)//old was optional, but was enabled
                            {
                                oldArgument.Enabled = true;
                                oldArgument.Value = newArgument.Value;
                            }
                            else if (AddInstructionParameter.Optional)//if new is optional, old should be disabled
                            {
                                oldArgument.Enabled = false;
                            }
                        }
                    }
                }
                return newActionInstruction;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Get instruction type.
        /// </summary>
        public int InstructionType
        {
            get
            {
                // Matches known instruction names in lower case, so the instruction name's case
                // does not matter.
                switch (ActionInstruction.Name.ToLower())
                {
                    case "waitsynctask":
                        return (int)ppSupport.PpInstructionTypes.WaitSyncTask;

                    case "syncmoveon":
                        return (int)ppSupport.PpInstructionTypes.SyncMoveOn;

                    case "syncmoveoff":
                        return (int)ppSupport.PpInstructionTypes.SyncMoveOff;

                    case "recoveryposset":
                        return (int)ppSupport.PpInstructionTypes.RecoveryPosSet;

                    case "recoveryposreset":
                        return (int)ppSupport.PpInstructionTypes.RecoveryPosReset;

                    case "actunit":
                        return (int)ppSupport.PpInstructionTypes.ActUnit;

                    case "deactunit":
                        return (int)ppSupport.PpInstructionTypes.DeactUnit;
                
                    default:
                        //Do nothing
                        break;
                }

                // Names listed in the DefaultActUnitInstructions setting are also classed as
                // ActUnit; any name that matches neither list is a plain RAPID instruction.
                for (int ii = 0; ii < ppSupport.AppSettings.Global.DefaultActUnitInstructions.Count; ii++)//double check if ActUnit-implementation is used on controller
                {
                    if (ppSupport.AppSettings.Global.DefaultActUnitInstructions[ii].ToLower() == ActionInstruction.Name.ToLower())
                    {
                        return (int)ppSupport.PpInstructionTypes.ActUnit;
                    }
                }

                //Else it is rapid instruction
                return (int)ppSupport.PpInstructionTypes.RapidInstruction;
            }
        }

        /// <summary>
        /// Get instruction type as text.
        /// </summary>
        public string InstructionTypeAsText
        {
            get
            {
                // Goes through InstructionType, so configured ActUnit names also give "ActUnit"
                // here.
                switch (InstructionType)
                {
                    case (int)ppSupport.PpInstructionTypes.WaitSyncTask:
                        return "WaitSyncTask";

                    case (int)ppSupport.PpInstructionTypes.SyncMoveOn:
                        return "SyncMoveOn";

                    case (int)ppSupport.PpInstructionTypes.SyncMoveOff:
                        return "SynMoveOff";

                    case (int)ppSupport.PpInstructionTypes.RecoveryPosSet:
                        return "RecoveryPosSet";

                    case (int)ppSupport.PpInstructionTypes.RecoveryPosReset:
                        return "RecoveryPosReset";

                    case (int)ppSupport.PpInstructionTypes.ActUnit:
                        return "ActUnit";

                    case (int)ppSupport.PpInstructionTypes.DeactUnit:
                        return "DeactUnit";

                    default:
                        //Do nothing
                        break;
                }

                // Reached for every name classed as a plain RAPID instruction.
                return "Rapid Instruction";
            }
        }

        /// <summary>
        /// Check if this is procedure calls
        /// </summary>
        public bool IsPathProcedureCall
        {
            get 
            {
                try
                {
                    RsActionInstructionDescription actInstDescription = LgTask.GetRsActionInstructionDescription(_Task, ActionInstruction.Name);
                    //Check if it is procedure call
                    if (actInstDescription != null)
                    {
                        if ((actInstDescription.InformationText != null))
                        {
                            // A procedure call requires the description text "PROC", exactly one
                            // template, and no arguments in that template; anything else gives
                            // false.
                            if ((actInstDescription.InformationText == "PROC") && (actInstDescription.InstructionTemplates.Count == 1) && (actInstDescription.InstructionTemplates[0].InstructionArguments.Count == 0))
                            {
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }

                    return false;
                }
                catch
                {
                    // Any exception during the lookup is reported as not a procedure call.
                    return false;
                }
            }
        }

        /// <summary>
        /// For any procedure call with a path input, this information can be found in the arguments.
        /// Arguments need to match common path names and related to a real path input.
        /// Unexpected arguments will be ignored.
        /// If more than one path value is found, the last one is used.
        /// </summary>
        /// <returns>Real value.</returns>
        public string GetProcCallsByArgumentValue()
        {
            // An empty string is returned when no enabled argument matches a configured name.
            string inputPath = string.Empty;
            
            if(ActionInstruction.InstructionArguments.Count > 0)
            {
                for (int ii = 0; ii < ActionInstruction.InstructionArguments.Count; ii++)
                {
                    RsInstructionArgument instruction = ActionInstruction.InstructionArguments[ii];

                    // Disabled arguments and arguments with an empty value are skipped.
                    if(instruction.Enabled && instruction.Value.Length > 0)
                    {
                        for (int jj = 0; jj < ppSupport.AppSettings.Global.DefaultProcedureArgumentNames.Count; jj++)
                        {
                            // Names are compared in lower case. The break leaves only the inner
                            // loop, so a later matching argument overwrites the value; for
                            // example, two matching arguments with the values "A" and "B" give B.
                            if(ppSupport.AppSettings.Global.DefaultProcedureArgumentNames[jj].ToLower() == instruction.Name.ToLower())
                            {
                                // Helper.RemoveDoubleQuotes is applied to the stored value before
                                // it is returned.
                                inputPath = Helper.RemoveDoubleQuotes(instruction.Value);
                                break;
                            }
                        }
                    }
                }
            }

            return inputPath;
        }
    }
}
