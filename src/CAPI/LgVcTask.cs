/*
 * Wraps one RAPID task on a controller, looked up by name, and offers queries on its modules and
 * procedures, switching the task on or off, and loading or saving its program. The loader methods
 * write a .pgf program file into the system temp folder. CreateFileFromModuleInfo writes each
 * listed module file beside it, and LoadProgramFromFile then loads the program in Replace mode.
 * Each write to the controller runs directly when the Rapid domain already holds mastership, and
 * otherwise inside a Mastership.Request scope. The controller and task are set once in the
 * constructor and shared by every instance member. VcTask is null when no task has the given name,
 * so any member that reads it needs that name to exist.
 */
namespace ProcessPac.CAPI
{
    using ABB.Robotics;
    using ABB.Robotics.Controllers;
    using ABB.Robotics.Controllers.RapidDomain;
    using ABB.Robotics.RobotStudio;
    using ProcessPac.Properties;
    using System;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// Holds one controller and one of its tasks; callers reach the task itself through the public
    /// VcTask field.
    /// </summary>
    internal class LgVcTask
    {
        /// <summary>
        /// Public handle on the resolved task, or null when the constructor found no task with the
        /// requested name.
        /// </summary>
        public ABB.Robotics.Controllers.RapidDomain.Task VcTask; 
        /// <summary>
        /// Source of the task list, the Rapid execution status and mastership for all controller
        /// calls below.
        /// </summary>
        private ABB.Robotics.Controllers.Controller _VirtController;

        public LgVcTask(ABB.Robotics.Controllers.Controller VirtController, string TaskName)
        {
            _VirtController = VirtController;
            // The task is resolved once here; a later change to the controller's task list does
            // not update this reference.
            VcTask = pvFindTaskByName(TaskName);
        }

        /// <summary>
        /// Scans the controller's tasks in order and returns the first one whose name matches
        /// exactly and case-sensitively, or null if none does.
        /// </summary>
        private ABB.Robotics.Controllers.RapidDomain.Task pvFindTaskByName(string TaskName)
        {
            foreach (ABB.Robotics.Controllers.RapidDomain.Task task in _VirtController.Rapid.GetTasks())
            {
                if (task.Name == TaskName)
                {
                    return task;
                }
            }
            return null;
        }

        public bool ContainsModule(string ModuleName)
        {
            bool flag = false;
            foreach (ABB.Robotics.Controllers.RapidDomain.Module module in VcTask.GetModules())
            {
                // Both names are lowered with the invariant culture, so "MainModule" and
                // "MAINMODULE" count as the same module.
                if (module.Name.ToLower(CultureInfo.InvariantCulture) == ModuleName.ToLower(CultureInfo.InvariantCulture))
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        /// <summary>
        /// Returns true when any module that passes the open and system filters holds a procedure
        /// with this name, compared without regard to case; symbol searches that fail are treated
        /// as empty.
        /// </summary>
        public bool ContainsProcedure(string ProcedureName, bool SearchClosedModules, bool IncludeSystemModules)
        {
            bool flag = false;
            // Searches are limited to procedure symbols found directly in each module's block,
            // without descending recursively.
            RapidSymbolSearchProperties properties = new RapidSymbolSearchProperties
            {
                SearchMethod = SymbolSearchMethod.Block,
                GlobalSymbols = true,
                Recursive = false,
                Types = SymbolTypes.Procedure
            };
            foreach (ABB.Robotics.Controllers.RapidDomain.Module module in VcTask.GetModules())
            {
                // A module is searched if it is open or SearchClosedModules is set, and if it is
                // not a system module or IncludeSystemModules is set. With false, false (as
                // SaveProgram passes) only open user modules count.
                if ((pvIsOpenModule(module) || SearchClosedModules) && (!module.IsSystem || IncludeSystemModules))
                {
                    // Empty data type and search expression; the helper returns null instead of
                    // throwing, which the null check below skips.
                    RapidSymbol[] rapidSymbols = pvGetRapidSymbolsInModule(module, properties, string.Empty, string.Empty);
                    if (rapidSymbols != null)
                    {
                        // The loop keeps going after a match, but the flag never resets, so any
                        // single hit decides the result.
                        foreach (RapidSymbol symbol in rapidSymbols)
                        {
                            try
                            {
                                if (symbol.Name.ToLower(CultureInfo.InvariantCulture) == ProcedureName.ToLower(CultureInfo.InvariantCulture))
                                {
                                    flag = true;
                                }
                            }
                            catch (Exception exception)
                            {
                                // A failure reading one symbol is only logged, and the scan
                                // continues with the next symbol.
                                Helper.OutputLogDebug(VcTask.Name + " SearchTaskForProcName Error: ", exception);
                            }
                        }
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Returns true if the task already had the requested state or the state was written, and
        /// false if the write threw.
        /// </summary>
        public bool SetEnable(bool Enabled)
        {
            bool flag = false;
            try
            {
                // When the state already matches, nothing is written, so no mastership is needed
                // and the result is true.
                if (VcTask.Enabled != Enabled)
                {
                    if (_VirtController.Rapid.IsMaster)
                    {
                        VcTask.Enabled = Enabled;
                        flag = true;
                    }
                    else
                    {
                        // Mastership is held only for this write and released when the using block
                        // disposes it.
                        using (Mastership.Request(_VirtController))
                        {
                            VcTask.Enabled = Enabled;
                            flag = true;
                        }
                    }
                }
                else
                {
                    flag = true;
                }
                return flag;
            }
            catch (ABB.Robotics.GeneralException exception)
            {
                // Controller and timeout errors are logged with their message and still return
                // false, because the flag was never set.
                Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_SET_ENABLE_TO + ": " + Enabled.ToString() + Resources.OUTPUT_FAILED, exception.Message);
                return flag;
            }
            catch (ABB.Robotics.TimeoutException exception2)
            {
                Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_SET_ENABLE_TO + ": " + Enabled.ToString() + Resources.OUTPUT_FAILED, exception2.Message);
                return flag;
            }
            catch
            {
                // Any other exception is logged without detail and falls through to return false.
                Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_SET_ENABLE_TO + ": " + Enabled.ToString() + Resources.OUTPUT_FAILED, "");
            }
            return flag;
        }

        /// <summary>
        /// Writes a temporary .pgf with entry "main" that lists every module in ModuleList, writes
        /// each module file beside it, and loads it. Failures are logged, not thrown.
        /// </summary>
        public void LoadEmptyProgram(string ProgramName, PpModuleInfoList ModuleList, bool UnloadProgramFirst)
        {
            char ch = '"';
            string path = System.IO.Path.GetTempPath();
            // GetTempPath ends with a directory separator, so plain concatenation yields a valid
            // path in the temp folder.
            string fileName = path + ProgramName + ".pgf";
            // Any earlier file with the same name is removed first, so the writer starts from an
            // empty file.
            Helper.DeleteFile(fileName);
            TextWriter writer = new StreamWriter(fileName);
            try
            {
                writer.WriteLine(string.Concat(new object[] { "<?xml version=", ch, "1.0", ch, " encoding=", ch, "ISO-8859-1", ch, "?>" }));
                writer.WriteLine(string.Concat(new object[] { "<Program entry=", ch, "main", ch, ">" }));
                // With an empty list the program lists no modules, and the loaded program contains
                // only the entry declaration.
                if (ModuleList.Count > 0)
                {
                    for (int i = 0; i < ModuleList.Count; i++)
                    {
                        CreateFileFromModuleInfo(path, ModuleList[i]);
                        // Each entry names only the file, e.g. "mA" + ".mod" gives "mA.mod", so
                        // the controller resolves it beside the .pgf, where
                        // CreateFileFromModuleInfo just wrote it.
                        writer.WriteLine("  <Module>" + ModuleList[i].Name + ModuleList[i].FileExtension + "</Module>");
                    }
                }
                writer.WriteLine("</Program>");
                // The writer must be closed before loading so the file content is flushed to disk.
                writer.Close();
                if (!LoadProgramFromFile(fileName, UnloadProgramFirst))
                {
                    Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_LoadEmptyProgram + ", ", Resources.OUTPUT_FAILED);
                }
            }
            catch (Exception exception)
            {
                if (writer != null)
                {
                    writer.Close();
                }
                Helper.OutputLog(Resources.OUTPUT_LoadEmptyProgram + ", ", exception);
            }
        }

        /// <summary>
        /// Loads a .pgf into the task in Replace mode, optionally deleting the current program
        /// first. Returns false when no file is found, execution is not stopped, or the controller
        /// throws.
        /// </summary>
        public bool LoadProgramFromFile(string FileName, bool UnloadProgramFirst)
        {
            bool flag = false;
            string loadFileName = FileName;
            // Fallback for names over 32 characters: a missing "C:\T\" + 40-character name +
            // ".pgf" is retried as its first 32 characters + ".pgf".
            if (!File.Exists(FileName))
            {
                string fileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(FileName);
                string directoryName = System.IO.Path.GetDirectoryName(FileName);
                if (fileNameWithoutExtension.Length > 32)
                {
                    loadFileName = System.IO.Path.Combine(directoryName, fileNameWithoutExtension.Substring(0, 32) + ".pgf");
                }
                // If the original name was 32 characters or shorter, loadFileName still equals
                // FileName, so this check fails again and the method returns false.
                if (!File.Exists(loadFileName))
                {
                    return false;
                }
            }
            try
            {
                // Both branches perform the same steps; they differ only in whether mastership
                // must be requested first.
                if (_VirtController.Rapid.IsMaster)
                {
                    // Loading happens only while Rapid execution is stopped; in any other state
                    // the status is logged and false is returned.
                    if (_VirtController.Rapid.ExecutionStatus == ABB.Robotics.Controllers.RapidDomain.ExecutionStatus.Stopped)
                    {
                        if (UnloadProgramFirst)
                        {
                            VcTask.DeleteProgram();
                            // Pauses 1000 ms (0x3e8) after deleting the program before the next
                            // load is issued.
                            System.Threading.Thread.Sleep(0x3e8);
                        }
                        // Replace mode swaps the task's current program for the one in the file.
                        VcTask.LoadProgramFromFile(loadFileName, RapidLoadMode.Replace);
                        // Another 1000 ms pause follows the load, so a call with
                        // UnloadProgramFirst blocks for at least two seconds.
                        System.Threading.Thread.Sleep(0x3e8);
                        flag = true;
                    }
                    else
                    {
                        Helper.OutputLog(LogMessageSeverity.Error, VcTask.Name + " " + Resources.OUTPUT_LOAD_PROGRAM_FROM_FILE + " : " + Resources.OUTPUT_WRONG_EXECUTION_STATUS + ": " + _VirtController.Rapid.ExecutionStatus.ToString(), "");
                    }
                    return flag;
                }
                // Mastership is requested for the whole check-and-load sequence and released when
                // the block ends.
                using (Mastership.Request(_VirtController))
                {
                    if (_VirtController.Rapid.ExecutionStatus == ABB.Robotics.Controllers.RapidDomain.ExecutionStatus.Stopped)
                    {
                        if (UnloadProgramFirst)
                        {
                            VcTask.DeleteProgram();
                            System.Threading.Thread.Sleep(0x3e8);
                        }
                        VcTask.LoadProgramFromFile(loadFileName, RapidLoadMode.Replace);
                        System.Threading.Thread.Sleep(0x3e8);
                        flag = true;
                    }
                    else
                    {
                        Helper.OutputLog(LogMessageSeverity.Error, VcTask.Name + " " + Resources.OUTPUT_LOAD_PROGRAM_FROM_FILE + " : " + Resources.OUTPUT_WRONG_EXECUTION_STATUS + ": " + _VirtController.Rapid.ExecutionStatus.ToString(), "");
                    }
                }
            }
            catch (ABB.Robotics.GeneralException exception)
            {
                Helper.OutputLog(LogMessageSeverity.Error, VcTask.Name + " " + Resources.OUTPUT_LOAD_PROGRAM_FROM_FILE + ": ", exception.Message);
            }
            catch
            {
                Helper.OutputLog(LogMessageSeverity.Error, VcTask.Name + " " + Resources.OUTPUT_LOAD_PROGRAM_FROM_FILE + ": ", "");
            }
            return flag;
        }

        /// <summary>
        /// Saves the task's program to the FilePath folder, but only if an open user module defines
        /// "main"; ProgramName appears only in log messages.
        /// </summary>
        public bool SaveProgram(string FilePath, string ProgramName)
        {
            bool flag = false;
            if (ContainsProcedure("main", false, false))
            {
                try
                {
                    // CreateDirectory does nothing when the folder already exists, so repeated
                    // saves to one folder do not fail here.
                    Directory.CreateDirectory(FilePath);
                    VcTask.SaveProgramToFile(FilePath);
                    flag = true;
                }
                catch (ABB.Robotics.GeneralException exception)
                {
                    Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_SAVE_PROGRAM + " " + Resources.OUTPUT_FAILED + ": " + ProgramName, exception.Message);
                }
                catch
                {
                    Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_SAVE_PROGRAM + " " + Resources.OUTPUT_FAILED + ": " + ProgramName, "");
                }
            }
            else
            {
                // Without a main procedure nothing is written and false is returned.
                Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_SAVE_PROGRAM + " " + Resources.OUTPUT_FAILED + ": " + ProgramName, Resources.OUTPUT_MAIN_PROCEDURE_MISSING);
            }
            return flag;
        }

        /// <summary>
        /// Loads a program from a .pgf named after ProgramName that holds only the placeholder
        /// module mPpTempSim, then deletes that module from the task.
        /// </summary>
        public bool SetProgramName(string ProgramName)
        {
            // Stays true when the load itself fails, which is only logged; only an exception in
            // this method returns false.
            bool flag = true;
            char ch = '"';
            // Placeholder module, built non-system and open (the same argument order
            // GetModuleInfoList uses), with no data or procedure unless ppModuleInfo adds them.
            ppModuleInfo ModuleInfo = new ppModuleInfo("mPpTempSim", false, true);
            string path = System.IO.Path.GetTempPath();
            string fileName = path + ProgramName + ".pgf";
            Helper.DeleteFile(fileName);
            TextWriter writer = new StreamWriter(fileName);
            try
            {
                writer.WriteLine(string.Concat(new object[] { "<?xml version=", ch, "1.0", ch, " encoding=", ch, "ISO-8859-1", ch, "?>" }));
                writer.WriteLine(string.Concat(new object[] { "<Program entry=", ch, "main", ch, ">" }));
                CreateFileFromModuleInfo(path, ModuleInfo);
                writer.WriteLine("  <Module>" + ModuleInfo.Name + ModuleInfo.FileExtension + "</Module>");
                writer.WriteLine("</Program>");
                writer.Close();
                // No prior unload is requested here; Replace mode alone replaces the current
                // program.
                if (LoadProgramFromFile(fileName, false))
                {
                    // The placeholder is deleted only after a successful load, because only then
                    // is it on the task.
                    RemoveModule("mPpTempSim");
                }
                else
                {
                    Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_SET_PROGRAM_NAME + ": ", Resources.OUTPUT_FAILED);
                }
            }
            catch (Exception exception)
            {
                if (writer != null)
                {
                    writer.Close();
                }
                flag = false;
                Helper.OutputLog(Resources.OUTPUT_SET_PROGRAM_NAME + ": ", exception);
                return flag;
            }
            return flag;
        }

        /// <summary>
        /// Does nothing unless mPpTempSim is present. Otherwise it loads the same
        /// single-placeholder program as SetProgramName, replacing the task's program, and then
        /// deletes the placeholder.
        /// </summary>
        public void RemovePpTempSimulationModule(string ProgramName)
        {
            char ch = '"';
            if (ContainsModule("mPpTempSim"))
            {
                ppModuleInfo ModuleInfo = new ppModuleInfo("mPpTempSim", false, true);
                string path = System.IO.Path.GetTempPath();
                string fileName = path + ProgramName + ".pgf";
                Helper.DeleteFile(fileName);
                TextWriter writer = new StreamWriter(fileName);
                try
                {
                    writer.WriteLine(string.Concat(new object[] { "<?xml version=", ch, "1.0", ch, " encoding=", ch, "ISO-8859-1", ch, "?>" }));
                    writer.WriteLine(string.Concat(new object[] { "<Program entry=", ch, "main", ch, ">" }));
                    CreateFileFromModuleInfo(path, ModuleInfo);
                    writer.WriteLine("  <Module>" + ModuleInfo.Name + ModuleInfo.FileExtension + "</Module>");
                    writer.WriteLine("</Program>");
                    writer.Close();
                    if (LoadProgramFromFile(fileName, false))
                    {
                        RemoveModule("mPpTempSim");
                    }
                    else
                    {
                        Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_RemovePpTempSimulationModule + ": ", Resources.OUTPUT_FAILED);
                    }
                }
                catch (Exception exception)
                {
                    if (writer != null)
                    {
                        writer.Close();
                    }
                    Helper.OutputLog(Resources.OUTPUT_LoadEmptyProgram + ": ", exception);
                }
            }
        }

        /// <summary>
        /// Builds a one-module temporary program whose entry routine is the module's own procedure
        /// rather than "main", and returns true only if the load succeeded.
        /// </summary>
        public bool LoadTempSimProgram(string ProgramName, ppModuleInfo ModuleInfo)
        {
            char ch = '"';
            bool flag = false;
            string path = System.IO.Path.GetTempPath();
            string fileName = path + ProgramName + ".pgf";
            Helper.DeleteFile(fileName);
            TextWriter writer = new StreamWriter(fileName);
            try
            {
                writer.WriteLine(string.Concat(new object[] { "<?xml version=", ch, "1.0", ch, " encoding=", ch, "ISO-8859-1", ch, "?>" }));
                // For a ProcedureName of "pTest" this writes <Program entry="pTest">, so
                // ProcedureInfo must name a procedure that CreateFileFromModuleInfo writes into
                // the module.
                writer.WriteLine(string.Concat(new object[] { "<Program entry=", ch, ModuleInfo.ProcedureInfo.ProcedureName, ch, ">" }));
                CreateFileFromModuleInfo(path, ModuleInfo);
                writer.WriteLine("  <Module>" + ModuleInfo.Name + ModuleInfo.FileExtension + "</Module>");
                writer.WriteLine("</Program>");
                writer.Close();
                if (LoadProgramFromFile(fileName, false))
                {
                    flag = true;
                }
            }
            catch (Exception exception)
            {
                if (writer != null)
                {
                    writer.Close();
                }
                Helper.OutputLog(Resources.OUTPUT_LoadTestProgramFailed, exception);
            }
            return flag;
        }

        /// <summary>
        /// Deletes the first module whose name matches exactly and case-sensitively, unlike
        /// ContainsModule. A missing module or any error ends silently, with nothing logged or
        /// returned.
        /// </summary>
        public void RemoveModule(string ModuleName)
        {
            try
            {
                if (_VirtController.Rapid.IsMaster)
                {
                    foreach (ABB.Robotics.Controllers.RapidDomain.Module module in VcTask.GetModules())
                    {
                        if (module.Name == ModuleName)
                        {
                            module.Delete();
                            return;
                        }
                    }
                }
                else
                {
                    using (Mastership.Request(_VirtController))
                    {
                        foreach (ABB.Robotics.Controllers.RapidDomain.Module module2 in VcTask.GetModules())
                        {
                            if (module2.Name == ModuleName)
                            {
                                module2.Delete();
                                break;
                            }
                        }
                    }
                }
            }
            catch (ABB.Robotics.GeneralException)
            {
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds one ppModuleInfo for each module in the task, carrying its name, system flag and
        /// whether it counts as open.
        /// </summary>
        public PpModuleInfoList GetModuleInfoList()
        {
            PpModuleInfoList list = new PpModuleInfoList();
            foreach (ABB.Robotics.Controllers.RapidDomain.Module module in VcTask.GetModules())
            {
                // Same test as pvIsOpenModule: encoded, no-view, read-only or view-only modules
                // are recorded as not open.
                if ((module.IsEncoded || module.IsNoView) || (module.IsReadOnly || module.IsViewOnly))
                {
                    list.Add(new ppModuleInfo(module.Name, module.IsSystem, false));
                }
                else
                {
                    list.Add(new ppModuleInfo(module.Name, module.IsSystem, true));
                }
            }
            return list;
        }

        /// <summary>
        /// Writes a RAPID module text file named Name + FileExtension into Path, overwriting any
        /// existing file. Errors while writing are logged and the writer is closed.
        /// </summary>
        public static void CreateFileFromModuleInfo(string Path, ppModuleInfo ModuleInfo)
        {
            // Joins with an explicit backslash, so the file name is built for Windows-style paths.
            string fileName = Path + @"\" + ModuleInfo.Name + ModuleInfo.FileExtension;
            Helper.DeleteFile(fileName);
            TextWriter writer = new StreamWriter(fileName);
            try
            {
                // The four-line %%% block is the header written at the top of every generated
                // module.
                writer.WriteLine("%%%");
                writer.WriteLine("  VERSION: 1");
                writer.WriteLine("  LANGUAGE: ENGLISH");
                writer.WriteLine("%%%");
                // System modules that are not open get SYSMODULE and VIEWONLY, open system modules
                // get SYSMODULE only, and user modules get no attributes, whatever IsOpen is.
                if (ModuleInfo.IsSystem && !ModuleInfo.IsOpen)
                {
                    writer.WriteLine("MODULE " + ModuleInfo.Name + " (SYSMODULE, VIEWONLY)");
                }
                else if (ModuleInfo.IsSystem)
                {
                    writer.WriteLine("MODULE " + ModuleInfo.Name + " (SYSMODULE)");
                }
                else
                {
                    writer.WriteLine("MODULE " + ModuleInfo.Name);
                }
                if (!string.IsNullOrEmpty(ModuleInfo.Comment))
                {
                    // The comment is written as a single "!" line directly after the MODULE
                    // header.
                    writer.WriteLine("! " + ModuleInfo.Comment);
                }
                if (ModuleInfo.ModuleGenericDatas.List.Count > 0)
                {
                    for (int i = 0; i < ModuleInfo.ModuleGenericDatas.List.Count; i++)
                    {
                        // Each generic data entry is written as given with a ";" appended, so
                        // entries must not carry their own terminator.
                        writer.WriteLine(ModuleInfo.ModuleGenericDatas.List[i] + ";");
                    }
                }
                // A procedure is emitted only when a name is set; e.g. name "pRun" with list
                // ["MoveJ p1,v100,z10,tool0"] gives "PROC pRun()", that line indented and ended
                // with ";", then "ENDPROC".
                if (!string.IsNullOrEmpty(ModuleInfo.ProcedureInfo.ProcedureName))
                {
                    writer.WriteLine("PROC " + ModuleInfo.ProcedureInfo.ProcedureName + "()");
                    for (int j = 0; j < ModuleInfo.ProcedureInfo.List.Count; j++)
                    {
                        writer.WriteLine("  " + ModuleInfo.ProcedureInfo.List[j] + ";");
                    }
                    writer.WriteLine("ENDPROC");
                }
                writer.WriteLine("ENDMODULE");
                writer.Close();
            }
            catch (Exception exception)
            {
                if (writer != null)
                {
                    writer.Close();
                }
                Helper.OutputLog(Resources.OUTPUT_CreateModule + ", ", exception);
            }
        }

        /// <summary>
        /// A module counts as open only when none of the four flags (encoded, no-view, read-only,
        /// view-only) is set.
        /// </summary>
        private static bool pvIsOpenModule(ABB.Robotics.Controllers.RapidDomain.Module m)
        {
            if ((m.IsEncoded || m.IsNoView) || (m.IsReadOnly || m.IsViewOnly))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Wraps SearchRapidSymbol so that any exception becomes null, which callers treat as "no
        /// symbols".
        /// </summary>
        private static RapidSymbol[] pvGetRapidSymbolsInModule(ABB.Robotics.Controllers.RapidDomain.Module Module, RapidSymbolSearchProperties SearchProperties, string DataType, string SearchExpression)
        {
            try
            {
                return Module.SearchRapidSymbol(SearchProperties, DataType, SearchExpression);
            }
            catch
            {
                return null;
            }
        }
    }
}
