/*
 * Synchronizes the procedures behind the selected browser tree node to the VC, and exports the
 * selected part or path to an XML path file. SyncProgramToVC reads the selected node's NodeBase to
 * find the controller and task. It folds four boolean attributes into one integer inline-data
 * setting, stores that setting on the affected objects and awaits the matching LgTask sync call,
 * all inside one undo step. The export handler checks the selection through ucExportPath, asks for
 * a target file with GetUserSelectedFileName, gathers paths and called procedures into a
 * PpXmlRapidDescription and saves them as a PpPathFile. The two pvAddDirectories helpers set up
 * open and save dialogs with the same initial-directory and places rules.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.Math;
using ProcessPac.Common;
using ProcessPac.OtherForms;
using ProcessPac.ppSupport;
using ProcessPac.ObjectLogic;
using ProcessPac.TreeViewNodeData;
using ProcessPac.PathImportExport;

namespace ProcessPac.PathViews {
    public partial class PpBrowser : System.Windows.Forms.UserControl {
        /// <summary>
        /// Being async void, callers cannot await this method or observe its exceptions, so
        /// failures from the sync calls are logged in the catch block instead. It returns at once
        /// when no tree is active, and it expects a selected node whose Tag is a NodeBase.
        /// </summary>
        public async void SyncProgramToVC(bool showDialog) {
            if (m_ActiveProcTree == null) {
                return;
            }

            TreeNode selectedNode = m_ActiveProcTree.SelectedNode;
            // The tag supplies the controller and task indices used to pick the RsTask, and the
            // node type that chooses the sync branch below.
            TreeViewNodeData.NodeBase nb = (TreeViewNodeData.NodeBase)(selectedNode.Tag);
            Station station = (Station)(ABB.Robotics.RobotStudio.Project.ActiveProject);
            RsTask task = station.Irc5Controllers[nb.ControllerIndex].Tasks[nb.TaskIndex];
            ObjectLogic.LgController controller = new ObjectLogic.LgController(station.Irc5Controllers[nb.ControllerIndex]);

            // For task Rob and node Part1 the name reads "Rob <menu text>: Part1". The same string
            // is passed to UndoStepEnd in the finally block, which closes the step.
            string undoStepName = task.Name + " " + Properties.Resources.Menu_Synchronize_To_VC + ": " + nb.NodeText;
            UndoStepStart(undoStepName);

            bool showKeepPresentCheckbox;
            int syncAsInlineDataSetting = pvGetObjectSyncAsInlineDataSetting(nb, out showKeepPresentCheckbox);
            // Read once, so every sync call in this run uses the same reference-only choice.
            bool syncRefOnly = controller.UpdateSyncRefOnly;

            // The tab control stays disabled while the sync runs, so a second sync cannot start
            // from the panel. Every path below, including an exception thrown by a sync call,
            // reaches the re-enable at the end, which also closes the undo step.
            tabContrl.Enabled = false;
            Helper.StartProgressBar();
            try
            {

            ObjectLogic.LgTask ppTask = new ObjectLogic.LgTask(task);
            // The setting is rebuilt from the task's own attributes as a sum of fixed weights: 1,
            // 2, 24 and 224. For example, isAirJointAsInline plus isProcessAsInline gives 1 + 224
            // = 225, and all four give 251.
            syncAsInlineDataSetting = 0;
            // Stays 0 until an overridden part is met. After that it holds that part's own
            // setting.
            int syncAsInlineDataSettingPart = 0;
            if (ObjAttributes.ReadBool(ppTask.Task, "isAirJointAsInline"))
            {
                syncAsInlineDataSetting = syncAsInlineDataSetting + 1;
            }
            if (ObjAttributes.ReadBool(ppTask.Task, "isSearchAsInline"))
            {
                syncAsInlineDataSetting = syncAsInlineDataSetting + 2;
            }
            if (ObjAttributes.ReadBool(ppTask.Task, "isAppDepAsInline"))
            {
                syncAsInlineDataSetting = syncAsInlineDataSetting + 24;
            }
            if (ObjAttributes.ReadBool(ppTask.Task, "isProcessAsInline"))
            {
                syncAsInlineDataSetting = syncAsInlineDataSetting + 224;
            }

            // For a whole robot, the order is part cycles, then setup cycles, then service cycles,
            // then the collected object list. The list must come last because the non-overridden
            // parts only add entries to it.
            if (nb.NodeType == TreeViewNodeData.eNodeType.Robot)
            {
                // Stores the task-wide value on the task before any part or path is synced.
                ppTask.SyncAsInlineDataSetting = syncAsInlineDataSetting;

                ObjectLogic.PpObjectsToSyncronize syncObjectList = new ObjectLogic.PpObjectsToSyncronize();
                TreeNode node = FindFirstTreeNodeWithType(nb.ControllerIndex, nb.TaskIndex, TreeViewNodeData.eNodeType.PartCycles);
                if (node != null)
                {
                    for (int i = 0; i < node.Nodes.Count; i++)
                    {
                        if (syncAsInlineDataSetting != -1)
                        {
                            RsPathProcedure thePartPp = ppTask.FindPartProcedure(node.Nodes[i].Text, false);
                            if (thePartPp != null)
                            {
                                LgPartProcedure lgPart = new LgPartProcedure(thePartPp);
                                // An overridden part replaces the task-wide value with its own
                                // attributes. The result is kept in syncAsInlineDataSettingPart
                                // for the awaited sync call in this same iteration.
                                if (ObjAttributes.ReadBool(thePartPp, "isOverriden"))
                                {
                                    lgPart.SyncAsInlineDataSetting = syncAsInlineDataSettingPart = GetSyncAsInlineDataSetting(syncAsInlineDataSettingPart, thePartPp);
                                }
                                else
                                {
                                    lgPart.SyncAsInlineDataSetting = syncAsInlineDataSetting;
                                }
                            }
                        }

                        // The part is looked up again by node text here, and its override flag
                        // decides which sync overload runs.
                        RsPathProcedure thePartPp2 = ppTask.FindPartProcedure(node.Nodes[i].Text, false);
                        if (!ObjAttributes.ReadBool(thePartPp2, "isOverriden"))
                        {
                            // Non-overridden parts go through the overload that takes
                            // syncObjectList. The objects it collects are synchronized together by
                            // SyncronizeObjectList after all loops.
                            if (!ppTask.SyncPartProcedureToVC(node.Nodes[i], syncObjectList))
                            {
                                Helper.OutputLog(LogMessageSeverity.Information, ppTask.Task.Name + " " + Properties.Resources.Menu_Synchronize_To_VC, "Part Cycle: " + node.Nodes[i].Text + " " + Properties.Resources.OUTPUT_FAILED);
                            }
                        }
                        else
                        {
                            // Overridden parts are synced immediately with the per-part setting
                            // computed above.
                            if (await ppTask.SyncPartProcedureToVC(node.Nodes[i], syncRefOnly, syncAsInlineDataSettingPart) == false)
                            {
                                Helper.OutputLog(LogMessageSeverity.Information, ppTask.Task.Name + " " + Properties.Resources.Menu_Synchronize_To_VC, "Part: " + nb.NodeText + " " + Properties.Resources.OUTPUT_FAILED);
                            }
                        }
                        // Pumps pending window messages so the progress bar and window repaint
                        // between parts. The disabled tab control keeps the panel from starting a
                        // second sync meanwhile.
                        Application.DoEvents();
                    }
                }

                // Setup cycles have no override check and always use the task-wide setting.
                node = FindFirstTreeNodeWithType(nb.ControllerIndex, nb.TaskIndex, TreeViewNodeData.eNodeType.SetupCycles);
                if (node != null)
                {
                    for (int i = 0; i < node.Nodes.Count; i++)
                    {
                        RsPathProcedure thePathPp = ppTask.FindPathProcedure(node.Nodes[i].Text);
                        if (thePathPp != null)
                        {
                            LgPath lgPath = new LgPath(thePathPp);
                            lgPath.SyncAsInlineDataSetting = syncAsInlineDataSetting;
                        }
                        // The sync call runs even when no path procedure matches the node text;
                        // only the stored setting is skipped in that case.
                        if (await ppTask.SyncSetupOrServiceProcedureToVC(node.Nodes[i], syncRefOnly, syncAsInlineDataSetting) == false)
                        {
                            Helper.OutputLog(LogMessageSeverity.Information, ppTask.Task.Name + " " + Properties.Resources.Menu_Synchronize_To_VC, "Path: " + nb.NodeText + " " + Properties.Resources.OUTPUT_FAILED);
                        }
                        Application.DoEvents();
                    }
                }

                // Service cycles are handled exactly like setup cycles.
                node = FindFirstTreeNodeWithType(nb.ControllerIndex, nb.TaskIndex, TreeViewNodeData.eNodeType.ServiceCycles);
                if (node != null)
                {
                    for (int i = 0; i < node.Nodes.Count; i++)
                    {
                        RsPathProcedure thePathPp = ppTask.FindPathProcedure(node.Nodes[i].Text);
                        if (thePathPp != null)
                        {
                            LgPath lgPath = new LgPath(thePathPp);
                            lgPath.SyncAsInlineDataSetting = syncAsInlineDataSetting;
                        }

                        if (await ppTask.SyncSetupOrServiceProcedureToVC(node.Nodes[i], syncRefOnly, syncAsInlineDataSetting) == false)
                        {
                            Helper.OutputLog(LogMessageSeverity.Information, ppTask.Task.Name + " " + Properties.Resources.Menu_Synchronize_To_VC, "Path: " + nb.NodeText + " " + Properties.Resources.OUTPUT_FAILED);
                        }
                        Application.DoEvents();
                    }
                }

                // Logged as an error rather than information, because this one call covers every
                // object queued by the non-overridden parts.
                if (await ppTask.SyncronizeObjectList(syncObjectList, syncRefOnly, syncAsInlineDataSetting) == false)
                {
                    Helper.OutputLog(LogMessageSeverity.Error, ppTask.Task.Name + " " + Properties.Resources.Menu_Synchronize_To_VC, ": " + selectedNode.Text + " " + Properties.Resources.OUTPUT_FAILED);
                }
            }
            else if (nb.NodeType == TreeViewNodeData.eNodeType.PartCycle)
            {
                // When no part procedure matches the node text, nothing is synced and nothing is
                // logged.
                RsPathProcedure thePartPp = ppTask.FindPartProcedure(nb.NodeText, false);
                if (thePartPp != null)
                {
                    LgPartProcedure lgPart = new LgPartProcedure(thePartPp);
                    if (ObjAttributes.ReadBool(thePartPp, "isOverriden"))
                    {
                        lgPart.SyncAsInlineDataSetting = syncAsInlineDataSettingPart = GetSyncAsInlineDataSetting(syncAsInlineDataSettingPart, thePartPp);
                        if (await ppTask.SyncPartProcedureToVC(m_ActiveProcTree.SelectedNode, syncRefOnly, syncAsInlineDataSettingPart) == false)
                        {
                            Helper.OutputLog(LogMessageSeverity.Information, ppTask.Task.Name + " " + Properties.Resources.Menu_Synchronize_To_VC, "Part: " + nb.NodeText + " " + Properties.Resources.OUTPUT_FAILED);
                        }
                    }
                    else
                    {
                        lgPart.SyncAsInlineDataSetting = syncAsInlineDataSetting;
                        if (await ppTask.SyncPartProcedureToVC(m_ActiveProcTree.SelectedNode, syncRefOnly, syncAsInlineDataSetting) == false)
                        {
                            Helper.OutputLog(LogMessageSeverity.Information, ppTask.Task.Name + " " + Properties.Resources.Menu_Synchronize_To_VC, "Part: " + nb.NodeText + " " + Properties.Resources.OUTPUT_FAILED);
                        }
                    }
                }
            }
            else if (nb.NodeType == TreeViewNodeData.eNodeType.SetupCycle ||
                    nb.NodeType == TreeViewNodeData.eNodeType.ServiceCycle)
            {
                // The setting is stored on the path only when the path is found, but the sync call
                // below runs either way.
                RsPathProcedure thePathPp = ppTask.FindPathProcedure(nb.NodeText);
                if (thePathPp != null)
                {
                    LgPath lgPath = new LgPath(thePathPp);
                    lgPath.SyncAsInlineDataSetting = syncAsInlineDataSetting;
                }
                if (await ppTask.SyncSetupOrServiceProcedureToVC(selectedNode, syncRefOnly, syncAsInlineDataSetting) == false)
                {
                    Helper.OutputLog(LogMessageSeverity.Information, ppTask.Task.Name + " " + Properties.Resources.Menu_Synchronize_To_VC, "Path: " + nb.NodeText + " " + Properties.Resources.OUTPUT_FAILED);
                }
            }
            else
            {
                // Any other node type is treated as a path under a part node. The parent node's
                // text names the part whose override flag chooses the setting. For example, path
                // P10 under overridden part Part1 with only isSearchAsInline set stores 2 on P10
                // and passes 2 to the sync.
                RsPathProcedure thePathPp = ppTask.FindPathProcedure(nb.NodeText);
                if (thePathPp != null)
                {
                    LgPath lgPath = new LgPath(thePathPp);
                    TreeNode partNode = selectedNode.Parent;
                    RsPathProcedure thePartPp = ppTask.FindPartProcedure(partNode.Text, false);
                    if (ObjAttributes.ReadBool(thePartPp, "isOverriden"))
                    {
                        lgPath.SyncAsInlineDataSetting = syncAsInlineDataSettingPart = GetSyncAsInlineDataSetting(syncAsInlineDataSettingPart, thePartPp);
                        if (await ppTask.SyncSinglePathProcedureToVC(nb.NodeText, string.Empty, syncRefOnly, syncAsInlineDataSettingPart) == false)
                        {
                            Helper.OutputLog(LogMessageSeverity.Information, ppTask.Task.Name + " " + Properties.Resources.Menu_Synchronize_To_VC, "Path: " + nb.NodeText + " " + Properties.Resources.OUTPUT_FAILED);
                        }
                    }
                    else
                    {
                        lgPath.SyncAsInlineDataSetting = syncAsInlineDataSetting;
                        if (await ppTask.SyncSinglePathProcedureToVC(nb.NodeText, string.Empty, syncRefOnly, syncAsInlineDataSetting) == false)
                        {
                            Helper.OutputLog(LogMessageSeverity.Information, ppTask.Task.Name + " " + Properties.Resources.Menu_Synchronize_To_VC, "Path: " + nb.NodeText + " " + Properties.Resources.OUTPUT_FAILED);
                        }
                    }
                }
            }

            }
            catch (Exception ex)
            {
                // Any exception ends the remaining syncs for this run. It is logged with the task
                // name, and the finally block still restores the UI.
                Helper.OutputLog(LogMessageSeverity.Error, task.Name + " " + Properties.Resources.Menu_Synchronize_To_VC, ex.Message);
            }
            finally
            {
            // Closes the undo step opened above under the same name, whether or not the sync
            // succeeded.
            UndoStepEnd(undoStepName, false);
            Helper.StopProgressBar();
            tabContrl.Enabled = true;
            }
        }

        /// <summary>
        /// The incoming value is overwritten with 0, so the result depends only on the procedure's
        /// own attributes. It uses the same weights as the task-level sum: isSearchAsInline plus
        /// isAppDepAsInline gives 2 + 24 = 26.
        /// </summary>
        static int GetSyncAsInlineDataSetting(int syncAsInlineDataSettingPart, RsPathProcedure path)
        {
            syncAsInlineDataSettingPart = 0;
            if (ProcessPac.ppSupport.ObjAttributes.ReadBool(path, "isAirJointAsInline"))
            {
                syncAsInlineDataSettingPart++;
            }
            if (ProcessPac.ppSupport.ObjAttributes.ReadBool(path, "isSearchAsInline"))
            {
                syncAsInlineDataSettingPart = syncAsInlineDataSettingPart + 2;
            }
            if (ProcessPac.ppSupport.ObjAttributes.ReadBool(path, "isAppDepAsInline"))
            {
                syncAsInlineDataSettingPart = syncAsInlineDataSettingPart + 24;
            }
            if (ProcessPac.ppSupport.ObjAttributes.ReadBool(path, "isProcessAsInline"))
            {
                syncAsInlineDataSettingPart = syncAsInlineDataSettingPart + 224;
            }

            return syncAsInlineDataSettingPart;
        }

        /// <summary>
        /// Returns the setting already stored on the object behind the node: the task for a Robot
        /// node, the part for a PartCycle node, and a path for anything else. It returns -1 when no
        /// part or path matches the node text. The out flag is true only for Robot nodes.
        /// </summary>
        private int pvGetObjectSyncAsInlineDataSetting(TreeViewNodeData.NodeBase nbSelNode, out bool ShowKeepPresentCheckBox)
        {
            ObjectLogic.LgTask task = new LgTask(nbSelNode.RsData);
            if (nbSelNode.NodeType == TreeViewNodeData.eNodeType.Robot)
            {
                ShowKeepPresentCheckBox = true;
                return task.SyncAsInlineDataSetting;
            }
            else
            {
                if (nbSelNode.NodeType == TreeViewNodeData.eNodeType.PartCycle)
                {
                    ShowKeepPresentCheckBox = false;
                    RsPathProcedure part = task.FindPartProcedure(nbSelNode.NodeText, false);
                    if (part != null)
                    {
                        LgPartProcedure lgPart = new LgPartProcedure(part);
                        return lgPart.SyncAsInlineDataSetting;
                    }
                    return -1;
                }
                else
                {
                    ShowKeepPresentCheckBox = false;
                    RsPathProcedure path = task.FindPathProcedure(nbSelNode.NodeText);
                    if (path != null)
                    {
                        LgPath lgPath = new LgPath(path);
                        return lgPath.SyncAsInlineDataSetting;
                    }
                    return -1;
                }
            }
        }

        /// <summary>
        /// Exports the selected part or path. The steps are: validate the selection, pick a file,
        /// confirm in the export form, collect procedures and save. Leaving at any step before the
        /// save writes nothing.
        /// </summary>
        private void mnuExport_Part_Path_Click(object sender, EventArgs e) {
            if (m_ActiveProcTree == null) {
                return;
            }

            // Clears the items of m_Menu before the export starts.
            m_Menu.MenuItems.Clear();
            TreeNode selectedNode = m_ActiveProcTree.SelectedNode;
            ObjectLogic.LgController controller = SelectedLgController;
            ObjectLogic.LgTask task = SelectedLgTask;

            string cpt = Properties.Resources.PTH_MENU_EXPORT_PATH;
            // PartCycle nodes get the part caption, and every other node type gets the path
            // caption. The caption titles the save dialog and every message.
            if (SelectedNodeType == TreeViewNodeData.eNodeType.PartCycle) {
                cpt = Properties.Resources.PTH_MENU_EXPORT_PART;
            }

            try {
                PathImportExport.ucExportPath ucExpPath = new PathImportExport.ucExportPath();
                ucExpPath.IsExportFromBrowser = true;
                ucExpPath.UpdateDataToUI();

                // An invalid selection is reported with the control's own error message as the
                // third line, and nothing is exported.
                if (ucExpPath.IsExportingPathValid == false) {
                    string[] userMessage = new string[]{Properties.Resources.MSG_FailedToExport, Properties.Resources.MSG_InvalidSelection, ucExpPath.ErrorMessage};
                    new ProcessPac.OtherForms.UserMessage(task.Task.Name + " " + cpt, userMessage);
                    return;
                }

                // The controller's HOME folder is offered as a dialog place only if it exists on
                // disk.
                string initialDirectory = Path.Combine(controller.GetBaseDirectory(), "HOME");
                // An empty result means the user cancelled or picked a read-only file.
                // _lastUsedExportDirectory is updated through ref only when a file is returned.
                string selFileName = GetUserSelectedFileName(cpt, ucExpPath.InitialFileName, ref _lastUsedExportDirectory, initialDirectory, "Path file (*.xml)|*.xml");
                if (selFileName.Length == 0) {
                    return;
                }
                // The chosen full path is split into folder and name for the export control before
                // the confirmation form is shown.
                ucExpPath.FilePath = Path.GetDirectoryName(selFileName);
                ucExpPath.FileName = Path.GetFileName(selFileName);

                FrmBase fbase = new FrmBase(ucExpPath, true, false, true);
                // Any result other than OK ends the export without writing the file.
                if (fbase.ShowDialog(UIEnvironment.MainWindow) != DialogResult.OK) {
                    return;
                }

                PpXmlRapidDescription pp = new PpXmlRapidDescription(ucExpPath);

                // For a part, each procedure named by its part cycle is added in order, and names
                // the task does not contain are skipped. Otherwise the single named path is added.
                if (pp.PartDescription != null) {
                    for (int j = 0; j < pp.PartDescription.PartCycle.ProcNames.Count; j++) {
                        RsPathProcedure path = task.FindPathProcedure(pp.PartDescription.PartCycle.ProcNames[j]);
                        if (path != null) {
                            pp.AddPath(path);
                        }
                    }
                } else if (pp.PathDescription != null) {
                    RsPathProcedure path = task.FindPathProcedure(pp.PathDescription.PathName);
                    if (path != null) {
                        pp.AddPath(path);
                    }
                }

                if (pp.CalledProcedureDescriptionsA != null) {
                    // One transform, built from two default vectors, is shared by every called
                    // procedure added below.
                    Matrix4 pCStructTransformation = new Matrix4(new Vector3(), new Vector3());
                    foreach (PpProcedureDescription pProc in pp.CalledProcedureDescriptionsA) {
                        RsPathProcedure proc = task.FindPathProcedure(pProc.ProcName);
                        if (proc == null) {
                            continue;
                        }

                        LgPath lgPath = new LgPath(proc);
                        // Menudata is attached only to setup or service paths. For other path
                        // types menuDataName stays empty and no lookup happens.
                        if (lgPath.HasValidMenuDataName()) {
                            string menuDataName = string.Empty;
                            if (lgPath.PathType == TreeViewNodeData.eNodeType.SetupCycle) {
                                menuDataName = lgPath.SetupDataName;
                            } else if (lgPath.PathType == TreeViewNodeData.eNodeType.ServiceCycle) {
                                menuDataName = lgPath.ServiceDataName;
                            }
                            if (menuDataName != string.Empty) {
                                RsGenericDataDeclaration genData = task.FindGenericDataByTypeAndName("menudata", menuDataName);
                                if (genData != null) {
                                    // When no menudata declaration of that name exists, the
                                    // procedure is added without a menudata description.
                                    pProc.MenuDataDescription = new PpGenericDataDescription(genData);
                                }
                            }
                        }

                        pp.AddPath(pProc, proc, pCStructTransformation);
                    }
                }

                // The file is written only after all paths and called procedures have been added.
                PpPathFile ppF = new PathImportExport.PpPathFile(pp);
                ppF.Save(selFileName);
            } catch (Exception ex) {
                string[] userMessage = new string[]{Properties.Resources.MSG_FailedToExport, Properties.Resources.MSG_InvalidSelection, ex.Message};
                new ProcessPac.OtherForms.UserMessage(cpt, userMessage);
            }
        }

        /// <summary>
        /// Shows a save dialog until the user cancels, names a new file, or confirms replacing an
        /// existing writable one. It returns the full file name, or "" for cancel and for a
        /// read-only target.
        /// </summary>
        public static string GetUserSelectedFileName(string HeaderText, string InitFileName, ref string lastUsedDir, string UserFolderPlace, string Filter) {
            string fullPath = Path.Combine(lastUsedDir ?? string.Empty, InitFileName + ".xml");
            // Keeps the suggested path under 260 characters by cutting the excess from the end of
            // the file name. For example, a 200-character folder plus a 60-character name gives
            // 200 + 1 + 60 + 4 = 265, so excess is 6 and the name becomes 54 characters.
            if (fullPath.Length >= 260) {
                int excess = fullPath.Length - 259;
                InitFileName = InitFileName.Substring(0, InitFileName.Length - excess);
            }

            ShellSaveFileDialog dialog = new ShellSaveFileDialog();
            pvAddDirectoriesForSavedFilePath(dialog, HeaderText, lastUsedDir, UserFolderPlace, Filter);
            dialog.FileName = InitFileName;

            while (true) {
                if (dialog.ShowDialog() == DialogResult.Cancel) {
                    return "";
                }
                // A file that does not exist yet is accepted without further questions.
                if (!File.Exists(dialog.FileName)) {
                    break;
                }

                // A read-only target ends the whole selection with a message instead of reopening
                // the dialog.
                if ((File.GetAttributes(dialog.FileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
                    string[] userMessage = new string[]{dialog.FileName + " " + Properties.Resources.MSG_MayBeReadOnlyOrOpenByOtherApplication, Properties.Resources.MSG_SelectAnotherFile};
                    new ProcessPac.OtherForms.UserMessage(HeaderText, userMessage);
                    return "";
                }

                string question = dialog.FileName + "  " + Properties.Resources.MSG_AlreadyExists + "\r\n" + Properties.Resources.MSG_DoYouWantToReplaceIt;
                // Answering No reopens the dialog with the same settings so another name can be
                // chosen.
                if (MessageBox.Show(question, HeaderText, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                    break;
                }
            }

            // Only a successful selection updates the remembered folder for the next call.
            lastUsedDir = Path.GetDirectoryName(dialog.FileName);
            return dialog.FileName;
        }

        /// <summary>
        /// Sets up an open dialog with the same rules its save counterpart uses: default extension
        /// xml, the given filter, an initial directory, and a list of places.
        /// </summary>
        public static void pvAddDirectoriesForSelectFilePath(ShellOpenFileDialog ofd, string title, string lastUsedImportDir, string controllerHomeRsDir, string filter) {
            ofd.Title = title;
            ofd.DefaultExt = "xml";
            ofd.SetFilter(filter);

            List<string> places = new List<string>(5);
            string projectDirectory = "";
            if (ABB.Robotics.RobotStudio.Project.ActiveProject != null && ABB.Robotics.RobotStudio.Project.ActiveProject.FileInfo != null) {
                projectDirectory = ABB.Robotics.RobotStudio.Project.ActiveProject.FileInfo.DirectoryName;
            }

            // The last used folder wins if it still exists. Otherwise the active project's folder
            // is used, and if there is none the dialog keeps its own default.
            if (!string.IsNullOrEmpty(lastUsedImportDir) && Directory.Exists(lastUsedImportDir)) {
                ofd.InitialDirectory = lastUsedImportDir;
            } else if (!string.IsNullOrEmpty(projectDirectory)) {
                ofd.InitialDirectory = projectDirectory;
            }

            // The project folder is added even when it is an empty string. The controller folder
            // is added only when it exists, and the user project directory is always added last.
            places.Add(projectDirectory);
            if (Directory.Exists(controllerHomeRsDir)) {
                places.Add(controllerHomeRsDir);
            }
            places.Add(AppConfiguration.UserProjectDirectory);
            ofd.SetPlaces(places.ToArray());
        }

        /// <summary>
        /// Mirrors the open-dialog helper for save dialogs, using the same initial-directory
        /// preference and the same places in the same order.
        /// </summary>
        public static void pvAddDirectoriesForSavedFilePath(ShellSaveFileDialog sfd, string title, string lastUsedImportDir, string controllerHomeRsDir, string filter) {
            sfd.Title = title;
            sfd.DefaultExt = "xml";
            sfd.SetFilter(filter);

            List<string> places = new List<string>(5);
            string projectDirectory = "";
            if (ABB.Robotics.RobotStudio.Project.ActiveProject != null && ABB.Robotics.RobotStudio.Project.ActiveProject.FileInfo != null) {
                projectDirectory = ABB.Robotics.RobotStudio.Project.ActiveProject.FileInfo.DirectoryName;
            }

            if (!string.IsNullOrEmpty(lastUsedImportDir) && Directory.Exists(lastUsedImportDir)) {
                sfd.InitialDirectory = lastUsedImportDir;
            } else if (!string.IsNullOrEmpty(projectDirectory)) {
                sfd.InitialDirectory = projectDirectory;
            }

            places.Add(projectDirectory);
            if (Directory.Exists(controllerHomeRsDir)) {
                places.Add(controllerHomeRsDir);
            }
            places.Add(AppConfiguration.UserProjectDirectory);
            sfd.SetPlaces(places.ToArray());
        }
    }
}
