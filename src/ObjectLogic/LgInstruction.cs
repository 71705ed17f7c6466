/*
 * Wraps a RobotStudio instruction to edit its arguments, and offers static helpers that find
 * arguments by name and read the matching parameter declarations from the task's instruction
 * descriptions. The instance methods apply one PpInstructionArgumentData, either by argument index
 * or by parameter name, using the same rule for switch, optional and required arguments, and they
 * log failures instead of throwing. The static helpers pair an instruction argument with the
 * declaration of the same name, searching all parameter groups and stopping at the first hit.
 */
using System;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ppSupport;

namespace ProcessPac.ObjectLogic
{
    public class LgInstruction
    {
        #region LgInstruction properties and functions

        public RsInstruction Instruction;
        public LgInstruction(RsInstruction Instruction)
        {
            this.Instruction = Instruction;
        }

        public bool IsPpMoveInstruction
        {
            get
            {
                // True only for an RsMoveInstruction whose LgMoveInstruction wrapper reports a
                // to-point or a joint position; any exception during that check yields false.
                try
                {
                    if (Instruction is RsMoveInstruction)
                    {
                        LgMoveInstruction MoveInstr = new ObjectLogic.LgMoveInstruction((RsMoveInstruction)Instruction);

                        if (MoveInstr.HasToPoint == true)
                            return true;
                        if (MoveInstr.HasJointPos == true)
                            return true;
                        return false;
                    }
                    else
                        return false;
                }
                catch
                {
                    return false;
                }
            }
        }

        public void ModifyArgument(PpInstructionArgumentData InstArgData)
        {
            try
            {

                // The argument is looked up by its position in InstructionArguments.
                RsInstructionArgument Arg = Instruction.InstructionArguments[InstArgData.ArgumentIndex];

                if (Arg != null)
                {
                    // For a switch only Enabled is copied and Value is left untouched; optional
                    // arguments get Enabled and then Value, and required ones get only Value. The
                    // type test ignores case.
                    if (InstArgData.DataType.ToLower() == "switch")
                    {
                        Arg.Enabled = InstArgData.Enabled;
                    }
                    else if (InstArgData.Optional)
                    {
                        Arg.Enabled = InstArgData.Enabled;
                        Arg.Value = InstArgData.Value;
                    }
                    else
                    {
                        Arg.Value = InstArgData.Value;
                    }
                }

            }
            catch (Exception e)
            {
                // Failures, including an index outside the argument list or a null DataType, are
                // logged as warnings and not rethrown.
                Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Warning, "ModifyArgument: ", e.Message);
            }
        }

        /// <summary>
        /// Same update as ModifyArgument, but the argument is found by exact, case-sensitive name,
        /// and the first match wins.
        /// </summary>
        public void ModifyArgumentByParameterName(PpInstructionArgumentData InstArgData)
        {
            try
            {
                RsInstructionArgument Arg = null;

                // If no name matches, or there are no arguments, Arg ends up null and nothing changes.
                for (int i = 0; i < Instruction.InstructionArguments.Count; i++)
                {
                    if (Instruction.InstructionArguments[i].Name == InstArgData.ParameterName)
                    {
                        Arg = Instruction.InstructionArguments[i];
                        break;
                    }
                }

                if (Arg != null)
                {
                    if (InstArgData.DataType.ToLower() == "switch")
                    {
                        Arg.Enabled = InstArgData.Enabled;
                    }
                    else if (InstArgData.Optional == true)
                    {
                        Arg.Enabled = InstArgData.Enabled;
                        Arg.Value = InstArgData.Value;
                    }
                    else
                    {
                        Arg.Value = InstArgData.Value;
                    }
                }

            }
            catch (Exception e)
            {
                Helper.OutputLog(ABB.Robotics.RobotStudio.LogMessageSeverity.Warning, "ModifyArgument: ", e.Message);
            }
        }

        public static string GetArgumentValueByArgName(RsInstruction instruction, string ArgumentName)
        {
            var arg = GetInstructionArgument(instruction, ArgumentName);
            // Empty string both when the instruction is null and when no argument has that name,
            // so an empty value cannot be told apart from a missing argument.
            if (arg != null)
                return arg.Value;
            return string.Empty;
        }

        public static void SetArgumentValueByArgName(RsTask Task, RsInstruction instruction, string ArgumentName, string Value)
        {
            var arg = GetInstructionArgument(instruction, ArgumentName);
            if (arg != null)
            {
                // For a parameter declared optional, Enabled follows the value: "" disables the
                // argument and any other text enables it. Value is written in every case, required
                // parameters included. The declaration is looked up by the instruction's name in
                // Task, so Task must not be null.
                if (GetDataDeclarationArgumentOptional(Task, instruction, arg.Name))
                {
                    if (Value != string.Empty)
                        arg.Enabled = true;
                    else
                        arg.Enabled = false;
                }
                arg.Value = Value;
            }
        }

        /// <summary>
        /// Matches names ignoring case by lower-casing both sides and returns the first match; a
        /// null instruction gives null.
        /// </summary>
        public static RsInstructionArgument GetInstructionArgument(RsInstruction instruction, string ArgumentName)
        {
            if (instruction == null)
                return null;
            for (int i = 0; i < instruction.InstructionArguments.Count; i++)
            {
                if (instruction.InstructionArguments[i].Name.ToLower() == ArgumentName.ToLower())
                    return instruction.InstructionArguments[i];
            }
            return null;
        }

        public static string GetDataDeclarationArgumentType(RsInstructionDescription instrDesc, RsInstructionArgument arg)
        {
            if ((instrDesc == null) || (arg == null))
                return string.Empty;
            return GetDataDeclarationArgumentType(instrDesc, arg.Name);
        }

        /// <summary>
        /// Searches every group in order for an exact, case-sensitive name match and returns that
        /// declaration's data type, or an empty string when none matches.
        /// </summary>
        public static string GetDataDeclarationArgumentType(RsInstructionDescription instrDesc, string argName)
        {
            if ((instrDesc == null) || (argName == null))
                return string.Empty;
            foreach (RsInstructionParameterGroup paramGroup in instrDesc.InstructionParameterGroups)
            {
                foreach (RsInstructionParameter ParameterDeclaration in paramGroup.InstructionParameters)
                {
                    if (ParameterDeclaration.Name == argName)
                    {
                        return ParameterDeclaration.DataType;
                    }
                }
            }
            return string.Empty;
        }

        public static bool GetDataDeclarationArgumentOptional(RsInstructionDescription instrDesc, RsInstructionArgument arg)
        {
            if ((instrDesc == null) || (arg == null))
                return false;
            return GetDataDeclarationArgumentOptional(instrDesc, arg.Name);
        }

        /// <summary>
        /// Resolves the description from the task by the instruction's name before checking the
        /// declaration.
        /// </summary>
        public static bool GetDataDeclarationArgumentOptional(RsTask task, RsInstruction Instruction, string argName)
        {
            return GetDataDeclarationArgumentOptional(task.InstructionDescriptions[Instruction.Name], argName);
        }

        /// <summary>
        /// False when the description or the name is null or when no declaration has that exact
        /// name, so unknown arguments are treated as required.
        /// </summary>
        public static bool GetDataDeclarationArgumentOptional(RsInstructionDescription instrDesc, string argName)
        {
            if ((instrDesc == null) || (argName == null))
                return false;
            foreach (RsInstructionParameterGroup paramGroup in instrDesc.InstructionParameterGroups)
            {
                foreach (RsInstructionParameter ParameterDeclaration in paramGroup.InstructionParameters)
                {
                    if (ParameterDeclaration.Name == argName)
                    {
                        return ParameterDeclaration.Optional;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Matches on the declared data type, not on the parameter name: argumentName is compared
        /// case-insensitively with each DataType, and the argument named after the first matching
        /// declaration is returned. Example: with a declaration Tool of type tooldata, passing
        /// "TOOLDATA" returns the instruction's Tool argument.
        /// </summary>
        public static RsInstructionArgument GetDataDeclarationArgument(RsTask Task, RsInstruction Instruction, string argumentName)
        {
            try
            {
                RsInstructionDescription instrDesc = Task.InstructionDescriptions[Instruction.Name];

                if (instrDesc == null)
                    return null;

                foreach (RsInstructionParameterGroup paramGroup in instrDesc.InstructionParameterGroups)
                {
                    foreach (RsInstructionParameter ParameterDeclaration in paramGroup.InstructionParameters)
                    {
                        if (ParameterDeclaration.DataType.ToLower() == argumentName.ToLower())
                        {
                            return Instruction.InstructionArguments[ParameterDeclaration.Name];
                        }
                    }
                }
            }
            catch
            {
                // Any lookup failure gives null.
                ;
            }
            return null;
        }
        #endregion
    }
}
