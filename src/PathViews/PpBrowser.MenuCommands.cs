/*
 * Runs the process browser's context-menu commands. Most handlers first clear the popup menu
 * m_Menu, then read the selected tree node's Tag. The Tag is a node-data object that carries
 * controller and task indexes, and the handler uses them to resolve the station's RsIrc5Controller
 * and RsTask. The handler then edits, imports, deletes, copies, saves or selects RobotStudio
 * objects. Station changes are placed between UndoStepStart and UndoStepEnd so that each command
 * forms one named undo step. ShowActiveNodeInStation fills the shared _SelectedPathNodes list, and
 * ActivateSelectedPathNodes turns that list into the station selection.
 */
using System;
using System.Windows.Forms;
using System.IO;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;

using ABB.Robotics.Controllers.Discovery;

using ProcessPac.ObjectLogic;
using ProcessPac.TreeViewNodeData;
using InstTemplates = ProcessPac.InstTemplates;
using OtherForms = ProcessPac.OtherForms;
using CAPI = ProcessPac.CAPI;
using ppSupport = ProcessPac.ppSupport;
using ProcessPac.TreeViewUserControls;
using ProcessPac.Properties;

namespace ProcessPac.PathViews
{
  public partial class PpBrowser : UserControl
  {
    #region BrowserUI Events
    //Event handlers

    /// <summary>
    /// PathSetup/ PathService Menu Item Properties click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void mnuShowSetupOrServiceProperties_Click(object sender, EventArgs e)
    {
      // Later lines cast SelectedBrowserNode to NodePath, so this command is expected only on path
      // nodes. Nothing is opened when no tree is active.
      if (this.m_ActiveProcTree == null) return;
      this.m_Menu.MenuItems.Clear();
      TreeNode treeNode = this.m_ActiveProcTree.SelectedNode;
      NodePath pNode = (NodePath)this.SelectedBrowserNode;
      LgTask lgTask = this.SelectedLgTask;
      ucPathProperties pathProp = new ucPathProperties();
      // The header joins the properties caption, the task name and the path name, separated by
      // colons.
      pathProp.ControlHeaderText = Resources.BROWSER_POPUPMENU_PROPERTIES + ": " + lgTask.Task.Name + ": " + pNode.NodeText;
      pathProp.InitRsObjects(lgTask, treeNode);
      FrmBase frmDlg = new FrmBase(pathProp, true, false, true);
      // Any result other than OK leaves the station untouched and opens no undo step.
      if (frmDlg.ShowDialog(ABB.Robotics.RobotStudio.Environment.UIEnvironment.MainWindow) != DialogResult.OK) return;
      string undoMessage = String.Empty;
      try
      {
        // The procedure is looked up by the node's text. If no procedure has that name, the edit
        // is skipped and only the finally block runs.
        RsPathProcedure pathProc = lgTask.FindPathProcedure(pNode.NodeText);
        if (pathProc != null)
        {
          LgPath lgPath = new LgPath(pathProc);

          // When the dialog renames the path, the undo label shows both names, for example "<task>
          // Modify <caption> Path_10: Path_20". Otherwise it shows only the current name.
          if (pathProp.PathName != treeNode.Text)
          {
            undoMessage = lgTask.Task.Name + " Modify " + Resources.BROWSER_POPUPMENU_PROPERTIES + " "
                    + treeNode.Text + ": " + pathProp.PathName;
          }
          else
          {
            undoMessage = lgTask.Task.Name + " Modify "
                    + Resources.BROWSER_POPUPMENU_PROPERTIES + " " + treeNode.Text;
          }
          UndoStepStart(undoMessage);

          //Set Setup/service data
          string dataDeclName;
          // A MenuDataType of 1 selects setup data. Any other value is handled as service data,
          // here and in the two branches further down.
          if (pathProp.MenuDataType == 1)
          {
            dataDeclName = lgPath.SetupDataName;
          }
          else
          {
            dataDeclName = lgPath.ServiceDataName;
          }

          // A path with no linked data gets a default name built from the path name and the data
          // type. The lookup below can then find or create a declaration under that name.
          if (dataDeclName == string.Empty)
          {
            dataDeclName = lgTask.DefaultMenuDataName(pNode.NodeText, pathProp.MenuDataType);
          }

          // The code looks for an existing "menudata" declaration with that name. If there is
          // none, it builds one from the dialog's description in the chosen module. If that also
          // yields nothing, it closes the undo step and leaves the path unchanged.
          LgGenericDataDeclaration lgGenDataDec = new LgGenericDataDeclaration(lgTask.Task, "menudata", dataDeclName);
          if (lgGenDataDec.GenericDataDeclaration == null)
          {
            lgGenDataDec = new LgGenericDataDeclaration(lgTask.Task, pathProp.MenuDataDescription,
                                                        pathProp.ModuleName, true);
            if (lgGenDataDec.GenericDataDeclaration == null)
            {
              UndoStepEnd(undoMessage, false);
              return;
            }
          }
          else
          {
            // An existing declaration is overwritten with the description and module from the
            // dialog.
            lgGenDataDec.UpdateRsData(pathProp.MenuDataDescription, pathProp.ModuleName);
          }

          // With IncludeMenuData set, the path is linked to the declaration's actual name.
          // Clearing the option only empties the link; the declaration created or updated above
          // stays in the task.
          if (pathProp.IncludeMenuData)
          {
            if (pathProp.MenuDataType == 1)
            {
              lgPath.SetupDataName = lgGenDataDec.GenericDataDeclaration.Name;
            }
            else
            {
              lgPath.ServiceDataName = lgGenDataDec.GenericDataDeclaration.Name;
            }
          }
          else
          {
            if (pathProp.MenuDataType == 1)
            {
              lgPath.SetupDataName = String.Empty;
            }
            else
            {
              lgPath.ServiceDataName = String.Empty;
            }
          }
          // A rename is applied only when the task accepts the new name. The RAPID path, the tree
          // node text and the node data are then set from Path.Name so that all three stay equal.
          // A rejected name leaves the old name everywhere.
          if (pathProp.PathName != pNode.NodeText)
          {
            if (lgTask.IsValidPathName("Modify PathName", pathProp.PathName))
            {
              lgPath.Path.Name = pathProp.PathName;
              treeNode.Text = lgPath.Path.Name;
              pNode.NodeText = treeNode.Text;
            }
          }
          // When the dialog names a module other than the path's current one, UpdateSyncReferences
          // is called with the new module name.
          if (lgPath.Path.ModuleName != pathProp.ModuleName)
          {
            lgPath.UpdateSyncReferences(pathProp.ModuleName, -1);
          }
        }
      }
      catch (System.Exception ex)
      {
        // On failure the change data is flagged as undone and the program tree is marked for
        // refresh before pvActivateRefresh is called. The browser can then resynchronise with
        // whatever state the station is left in.
        Helper.OutputLog(Resources.OUTPUT_AWPPModifySetupOrServiceProperties + ":", ex);
        _ObjectChangedDatas.Undone = true;
        _ObjectChangedDatas.RefreshProgTree = true;
        this.pvActivateRefresh(2000);
      }
      finally
      {
        // The undo step is closed only while one is active. This covers both the normal path and
        // the exception path after UndoStepStart.
        if (_UndoActive)
        {
          UndoStepEnd(undoMessage, false);
        }
      }
    }
    //Edit Tool properties Click
    private void mnuShowToolProperties_Click(object sender, EventArgs e)
    {
      this.m_Menu.MenuItems.Clear();
      ShowToolProperties();
    }
    /// <summary>
    /// The tool is found by the node's text. If the tree, the node, the task or the tool data is
    /// missing, the method returns silently.
    /// </summary>
    private void ShowToolProperties()
    {
      if (this.m_ActiveProcTree == null || this.SelectedBrowserNode == null || this.SelectedLgTask == null)
        return;
      NodeBase pNode = this.SelectedBrowserNode;
      RsToolData tooldata = this.SelectedLgTask.FindToolData(pNode.NodeText);
      if (tooldata == null)
        return;
      string formText = "Tool " + pNode.NodeText;
      FormCollection fc = Application.OpenForms;
      bool isFormPresent = false;
      // Any open FrmBase whose caption contains "Tool" counts as an existing tool window. Each
      // such window is brought to the front, and no second window is created.
      foreach (Form frm in fc)
      {
        if (frm != null && frm is FrmBase)
        {
          FrmBase tmp = (FrmBase)frm;
          if (tmp.Text.Contains("Tool"))
          {
            isFormPresent = true;
            tmp.Activate();
          }
        }
      }
      if (!isFormPresent)
      {
        // The window is modeless and TopMost. Its caption "Tool <name>" is what the scan above
        // matches on the next call.
        ucToolProperties newTlProp = new ucToolProperties(tooldata);

        FrmBase frmDiag = new FrmBase(newTlProp, true, false, true);
        frmDiag.Text = formText;
        frmDiag.TopMost = true;
        frmDiag.Show();
      }
      else
      {
        System.Windows.Forms.MessageBox.Show("A Tool property window is already open. Close the existing window !",
            " Tool Property", MessageBoxButtons.OK, MessageBoxIcon.None);
      }
    }
    //Browser Tree Refresh click
    private void mnuRefresh_Click(object sender, EventArgs e)
    {
      RefreshBrowserTree();
    }
    //Refresh PP browser
    private void RefreshBrowserTree()
    {
      // The refresh target is the selected node, or the first root node when nothing is selected.
      // An empty tree ends the method before any work is done.
      string undoMes = UIHelper.TextApplicationName + " Browser Refresh";
      bool undoCancelled = false;
      try
      {
        if (m_ActiveProcTree == null)
          return;
        m_Menu.MenuItems.Clear();
        TreeNode targetNode;
        if (this.m_ActiveProcTree.SelectedNode == null)
        {
          if (this.m_ActiveProcTree.Nodes != null && this.m_ActiveProcTree.Nodes.Count > 0)
          {
            targetNode = this.m_ActiveProcTree.Nodes[0];
          }
          else
          {
            targetNode = null;
          }
        }
        else
        {
          targetNode = m_ActiveProcTree.SelectedNode;
        }
        if (targetNode == null)
          return;
        UndoStepStart(undoMes, true);
        // The node data gives the controller index. The whole tree view is rebuilt from that
        // controller's info.
        NodeBase pNode = (NodeBase)(targetNode.Tag);
        CAPI.PpRsControllerInfo ctrlInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo(pNode.ControllerIndex);
        if (ctrlInfo != null)
        {
          // A failed rebuild or a missing controller is reported in a warning box rather than
          // thrown.
          if (!pvRefreshTreeView(ctrlInfo, m_ActiveProcTree))
          {
            System.Windows.Forms.MessageBox.Show(Resources.MSG_Treeview_RefreshError, Resources.Help_Software_Name,
              MessageBoxButtons.OK, MessageBoxIcon.Warning);
          }
        }
        else
        {
          System.Windows.Forms.MessageBox.Show(Resources.ControllerInfo_NotFound, Resources.Help_Software_Name,
                                               MessageBoxButtons.OK, MessageBoxIcon.Warning);

        }
      }
      catch (Exception ex)
      {
        // Exceptions are reduced to their message and logged as errors, so the caller never sees
        // them.
        Helper.OutputLog(LogMessageSeverity.Error, Resources.Help_Software_Name,
                       string.Format("Refresh Browser : {0}", ex.Message));
      }
      finally
      {
        // The finally block runs on every exit from the try block, including the early returns
        // above.
        UndoStepEnd(undoMes, undoCancelled);
      }
    }
    /// <summary>
    /// Import Action Instructions Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void mnuImportActionInstruction_Click(object sender, EventArgs e)
    {
      if (this.m_ActiveProcTree == null)
        return;
      this.m_Menu.MenuItems.Clear();
      // The selected node's Tag must be a NodeBase. Its ControllerIndex selects the controller
      // from the active station, and its TaskIndex selects the task that receives the imported
      // action instruction descriptions.
      NodeBase pNode = (NodeBase)m_ActiveProcTree.SelectedNode.Tag;
      RsIrc5Controller rsController = ((Station)ABB.Robotics.RobotStudio.Project.ActiveProject).Irc5Controllers[
          pNode.ControllerIndex];
      RsTask task = rsController.Tasks[pNode.TaskIndex];
      ImportActionInstructionDescription(rsController, task);
    }
    /// <summary>
    /// Import Move instruction Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void mnuImportMoveInstruction_Click(object sender, EventArgs e)
    {
      if (this.m_ActiveProcTree == null)
        return;
      this.m_Menu.MenuItems.Clear();
      // The controller and task are resolved the same way as for the action import; only the
      // importer called differs.
      NodeBase pNode = (NodeBase)m_ActiveProcTree.SelectedNode.Tag;
      RsIrc5Controller rsController = ((Station)ABB.Robotics.RobotStudio.Project.ActiveProject).Irc5Controllers[
          pNode.ControllerIndex];
      RsTask task = rsController.Tasks[pNode.TaskIndex];
      ImportMoveInstructionDescription(rsController, task);
    }
    /// <summary>
    /// Import Process Definition Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void mnuImportProcessDefinition_Click(object sender, EventArgs e)
    {
      if (this.m_ActiveProcTree == null)
        return;
      this.m_Menu.MenuItems.Clear();
      // The controller and task are resolved the same way as for the other imports. The process
      // definition is read into the selected task.
      NodeBase pNode = (NodeBase)m_ActiveProcTree.SelectedNode.Tag;
      RsIrc5Controller rsController = ((Station)ABB.Robotics.RobotStudio.Project.ActiveProject).Irc5Controllers[
          pNode.ControllerIndex];
      RsTask task = rsController.Tasks[pNode.TaskIndex];
      ImportProcessDefinition(rsController, task);
    }
    /// <summary>
    /// LoadEmptyMain Menu item Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void mnuLoadEmptyProgram_Click(object sender, EventArgs e)
    {
      LoadEmptyProgram();
    }
    //Load Empty program in task
    public void LoadEmptyProgram()
    {
      // The user must confirm with Yes before anything happens. The load runs inside one undo step
      // while a progress bar is shown.
      if (this.m_ActiveProcTree == null)
        return;
      this.m_Menu.MenuItems.Clear();
      if (SelectedRsTask != null)
      {
        RsTask myTask = SelectedRsTask;
        OtherForms.UserMessage myMessage = new OtherForms.UserMessage(myTask.Name, OtherForms.UserMessage.eType.LoadEmptyMain);
        if (myMessage.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1) == DialogResult.Yes)
        {
          string undoMes = UIHelper.TextApplicationName + " " +
                           Resources.BROWSER_POPUPMENU_LOAD_EMPTY_PROGRAM_IN_VC;
          UndoStepStart(undoMes, true);
          Helper.StartProgressBar();

          // The tab control is disabled during the load so that no other browser command can run
          // against the task while its program is being replaced.
          tabContrl.Enabled = false;
          MainClass.myVc.LoadEmtyProgramInTask(myTask, true);

          UndoStepEnd(undoMes, false);
          Helper.StopProgressBar();

          tabContrl.Enabled = true;
        }
      }
    }
    /// <summary>
    /// Set Main Entry point for program
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void mnuSetMainAsEntryPoint_Click(object sender, EventArgs e)
    {
      if (this.m_ActiveProcTree == null)
        return;
      this.m_Menu.MenuItems.Clear();
      // SelectedRsTask is used directly, so a task must be selected. The undo label is the task
      // name followed by the menu caption.
      RsTask myTask = SelectedRsTask;
      string messageStr = " " + Resources.BROWSER_POPUPMENU_SET_ENTRY_POINT_TO_MAIN;
      UndoStepStart(myTask.Name + messageStr, true);
      MainClass.myVc.SetEntryPointToMain(myTask);
      UndoStepEnd(myTask.Name + messageStr, false);
    }

    /// <summary>
    /// Returns true only when the data manager was shown and bound to a task.
    /// </summary>
    public bool OpenDataManager()
    {
      bool result = false;
      if (this.m_ActiveProcTree == null)
        return result;
      RsTask rsTask = null;
      Station station = Helper.GetStation();
      // The task comes from the selected node's controller and task indexes. Without a selected
      // node, the station's active task is used.
      if (this.SelectedBrowserNode != null)
      {
        rsTask = station.Irc5Controllers[this.SelectedBrowserNode.ControllerIndex].Tasks[this.SelectedBrowserNode.TaskIndex];
      }
      else
      {
        rsTask = station.ActiveTask;
      }
      if (rsTask == null)
      {
        Helper.OutputLog(LogMessageSeverity.Information, "Data Manager not opened - ", "No Task selected");
        result = false;
      }
      else
      {
        DocumentWindow dw = null;
        // An existing data manager instance is reused; otherwise a new one is created. In both
        // cases it is shown in a document window, then bound to the task and refreshed.
        if (ucEditGenDataList.Instance == null)
        {
          this.ucDataManager = new ucEditGenDataList();
          dw = UIManager.ShowUCIntoDocumentWindow(this.ucDataManager, "");
        }
        else
        {
          this.ucDataManager = ucEditGenDataList.Instance;
          dw = UIManager.ShowUCIntoDocumentWindow(this.ucDataManager, "");
        }
        this.ucDataManager.RefLgTask = new LgTask(rsTask);
        this.ucDataManager.UpdateDataToUI();
        dw.Caption = this.ucDataManager.ControlHeaderText;
        result = true;
      }
      return result;
    }

    /// <summary>
    /// Import Application Process Templates from file
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void mnuImportProcessTmpl_Click(object sender, EventArgs e)
    {
      if (this.m_ActiveProcTree == null)
        return;
      this.m_Menu.MenuItems.Clear();

      // The node type decides which importer runs: process templates or search templates. Any
      // other node type does nothing.
      NodeBase pNode = (NodeBase)m_ActiveProcTree.SelectedNode.Tag;
      if (pNode.NodeType == eNodeType.ProcessTemplates)
      {
        pvImportProcessPacProcess(m_ActiveProcTree.SelectedNode);
      }
      else if (pNode.NodeType == eNodeType.SearchTemplates)
      {
        pvImportSearchTemplates(m_ActiveProcTree.SelectedNode);
      }
    }
    /// <summary>
    /// Delete selected Application Process Template
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void mnuDeleteProcessTmpl_Click(object sender, EventArgs e)
    {
      if (this.m_ActiveProcTree == null)
        return;
      try
      {
        this.m_Menu.MenuItems.Clear();

        TreeNode TemplateToDelete = m_ActiveProcTree.SelectedNode;
        // The last template under a parent can't be deleted, so the group is never left empty.
        if (TemplateToDelete.Parent.Nodes.Count == 1)
        {
          System.Windows.Forms.MessageBox.Show(Resources.MSG_UnableToDeleteLastNode);
          return;
        }
        NodeProcess pNode = (NodeProcess)TemplateToDelete.Tag;
        Station myStation = (Station)ABB.Robotics.RobotStudio.Project.ActiveProject;
        RsTask myTask = myStation.Irc5Controllers[pNode.ControllerIndex].Tasks[pNode.TaskIndex];

        OtherForms.UserMessage mymessage = new OtherForms.UserMessage(pNode.NodeText, OtherForms.UserMessage.eType.DeletePpProcess);
        // A template that is open in the process properties editor is refused. This keeps the
        // editor from pointing at a deleted template.
        if (ucProcessProperties.Instance != null &&
            ucProcessProperties.Instance.ApplicationTemplate == pNode.Process)
        {
          MessageBox.Show(Resources.MSG_UnAbleToDelete, pNode.NodeText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
        else
        {
          if (mymessage.ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1) != DialogResult.Yes)
            return;
          string undoMes = myTask.Name + " : " + Resources.BROWSER_POPUPMENU_DELETE + " " + pNode.NodeText;
          UndoStepStart(undoMes);
          LgTask lgTask = new LgTask(myTask);
          lgTask.DeleteApplicationTempate(pNode.NodeText);
          // The parent is selected before the node is removed. The selection then rests on the
          // parent rather than on the node being removed.
          m_ActiveProcTree.SelectedNode = TemplateToDelete.Parent;
          m_ActiveProcTree.SelectedNode.Nodes.Remove(TemplateToDelete);
          UndoStepEnd(undoMes, false);
        }
      }
      catch (Exception ex)
      {
        // Errors are logged, not thrown. If an exception occurs after UndoStepStart, that step is
        // not closed here.
        Helper.OutputLog(LogMessageSeverity.Error, "ucProcessProperties- Delete Click", ex.Message);
      }
    }
    /// <summary>
    /// Show Appliation process properties Click
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void mnuShowProcessProperties_Click(object sender, EventArgs e)
    {
      try
      {
        this.m_Menu.MenuItems.Clear();
        ShowProcessProperties();
      }
      catch (Exception ex)
      {
        Helper.OutputLogDebug("ucProcessProperties ", ex.Message);
      }
    }
    //Show PP Properites
    private void ShowProcessProperties()
    {
      // A single shared ucProcessProperties editor is kept. The branches below decide whether to
      // create it, reload it, replace it or leave it alone, based on its unsaved changes and on
      // which template it shows.
      NodeProcess pNode = (NodeProcess)this.m_ActiveProcTree.SelectedNode.Tag;
      LgTask lgTask = null;
      this.dw = null;
      // ucPro mirrors the shared Instance, so the first branch below is taken exactly when no
      // editor exists.
      this.ucPro = ucProcessProperties.Instance != null ? ucProcessProperties.Instance : null;
      if (pNode != null)
      {
        lgTask = new LgTask(pNode.ControllerIndex, pNode.TaskIndex);
        try
        {
          // No editor exists yet, so a new one is shown in a document window titled with the
          // process name and filled from the node.
          if (ucProcessProperties.Instance == null && ucPro == null)
          {
            this.ucPro = new ucProcessProperties();
            this.dw = UIManager.ShowUCIntoDocumentWindow(this.ucPro, pNode.Process.Name);

            SetUserControlProperties(pNode, lgTask, ucPro);

            dw.Caption = this.ucPro.ControlHeaderText;
          }
          else if (this.ucPro.IsDataChanged == true)
          {
            // The editor has unsaved edits for another template, so the user is asked first. The
            // method returns whether the answer is Yes or No, so RefRsTask below is not updated on
            // this path.
            if (this.ucPro.ApplicationTemplate != pNode.Process)
            {
              DialogResult dialResult = System.Windows.Forms.MessageBox.Show(Resources.MSG_UnsavedData +
                this.ucPro.ControlHeaderText + Resources.MSG_DoYouWantToSaveData, pNode.NodeText, MessageBoxButtons.YesNo);
              // Yes applies the edits, then loads the selected template into the existing control.
              // No keeps the current contents.
              if (dialResult == DialogResult.Yes)
              {
                this.ucPro.ApplyChanges();
                SetUserControlProperties(pNode, lgTask, ucPro);
                dw = this.ucPro.ParentObject as DocumentWindow;
                if (dw != null)
                {
                  dw.Visible = true;
                  DocumentWindow.ActiveWindow = dw;
                  this.dw.Caption = this.ucPro.ControlHeaderText;
                }
              }
              return;
            }
            else
            {
              // The editor already shows this template with unsaved edits. The user is only told,
              // and RefRsTask is still reassigned below.
              System.Windows.Forms.MessageBox.Show(Resources.MSG_CurrentWindow + pNode.Process.Name +
        Resources.MSG_WindowAlreadyOpen, pNode.NodeText, MessageBoxButtons.OK);
            }
          }
          else if ((this.ucPro.IsDataChanged == false) && (this.ucPro.ApplicationTemplate != pNode.Process))
          {
            // The editor has no unsaved edits but shows another template. Its window is closed and
            // a fresh editor is created for the selected template.
            DocumentWindow dw1 = this.ucPro.ParentObject as DocumentWindow;
            if (dw1 != null)
            {
              dw1.Close();
            }
            this.dw = null;
            this.ucPro = null;
            this.ucPro = new ucProcessProperties();
            this.dw = UIManager.ShowUCIntoDocumentWindow(this.ucPro, pNode.Process.Name);

            SetUserControlProperties(pNode, lgTask, ucPro);
            if (this.dw != null)
            {
              this.dw.Visible = true;
              DocumentWindow.ActiveWindow = dw;
              this.dw.Caption = this.ucPro.ControlHeaderText;
            }
          }
          else if ((this.ucPro.IsDataChanged == false) && (this.ucPro.ApplicationTemplate == pNode.Process))
          {
            // The editor already shows this template and has nothing to save, so there is nothing
            // to do.
            return;
          }
          if (this.ucPro != null)
          {
            this.ucPro.RefRsTask = lgTask.Task;
          }
        }
        catch (System.Exception ex)
        {
          Helper.OutputLog(ex);
        }
      }
    }
    /// <summary>
    /// Sets public values for usercontrol
    /// </summary>
    static void SetUserControlProperties(NodeProcess np, LgTask lgTask, ucProcessProperties ucPro)
    {
      // The template and task are set before UpdateDataToUI so that the UI reads them. The changed
      // flag is reset last, after filling, so the freshly loaded editor starts with no unsaved
      // changes.
      ucPro.ApplicationTemplate = np.Process;
      ucPro.RefRsTask = lgTask.Task;
      ucPro.UpdateDataToUI();
      ucPro.ControlHeaderText = np.Process.Name;
      ucPro.SetIsDataChanged(false);
    }

    /// <summary>
    /// Save Application Process Template to file
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void mnuSaveProcessTmpl_Click(object sender, EventArgs e)
    {
      if (this.m_ActiveProcTree == null)
        return;
      this.m_Menu.MenuItems.Clear();

      SaveProcessTemplate(m_ActiveProcTree.SelectedNode);
    }
    private void SaveProcessTemplate(TreeNode Template)
    {
      // The default folder is HOME\RS\ProcessTemplates under the controller's base directory. The
      // settings value passed by ref is the dialog's starting directory.
      NodeProcess pNode = (NodeProcess)Template.Tag;
      Station myStation = (Station)ABB.Robotics.RobotStudio.Project.ActiveProject;
      RsTask myTask = myStation.Irc5Controllers[pNode.ControllerIndex].Tasks[pNode.TaskIndex];
      LgController pController = new LgController((RsIrc5Controller)myTask.Parent);
      string templateDir = System.IO.Path.Combine(pController.GetBaseDirectory(), "HOME\\RS\\ProcessTemplates");


      string fileDialogTitle = Resources.BROWSER_POPUPMENU_SAVE_PROC_TMPL_FORM;
      string dialogTextSaveProcessTmpl = pNode.NodeText;
      string saveDirectory = ppSupport.AppSettings.cProcTemplateDirectory;

      string applicationLibFile = GetUserSelectedFileName(fileDialogTitle,
          dialogTextSaveProcessTmpl, ref saveDirectory, templateDir, "ProcessDefinitions (*.xml)|*.xml");
      // An empty file name from the dialog skips the save. Otherwise the template is written to
      // the file for this task inside an undo step.
      if (applicationLibFile.Length > 0)
      {
        string undoMess = myTask.Name + " : " + Resources.BROWSER_POPUPMENU_SAVE_PROC_TMPL_FORM;
        UndoStepStart(undoMess);
        pNode.Process.Save(myTask, applicationLibFile);
        UndoStepEnd(undoMess, false);
      }
    }
    /// <summary>
    /// Create a Copy of Application temaplte
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void mnuCopyProcessTmpl_Click(object sender, EventArgs e)
    {
      if (this.m_ActiveProcTree == null)
        return;
      this.m_Menu.MenuItems.Clear();

      CreateProcessTemplateCopy(m_ActiveProcTree.SelectedNode);
    }
    //Gets reference to currently selected tree node and creates a copy .
    //Increments the number at the end of the Application name until a valid new name is found.
    private void CreateProcessTemplateCopy(TreeNode Template)
    {
      // The new name is found by counting up from 2. For a node "Weld" the loop tries "Weld_2",
      // then "Weld_3" and so on, stopping at the first name PpProcessValidNewName accepts. Copying
      // "Weld_2" yields "Weld_2_2".
      NodeProcess pNode = (NodeProcess)Template.Tag;
      Station myStation = (Station)ABB.Robotics.RobotStudio.Project.ActiveProject;
      LgTask lgTask = new LgTask(pNode.RsData);
      string newName = "";
      int NameIdx = 1;
      do
      {
        NameIdx++;
        //Increment Name

        newName = pNode.NodeText + "_" + NameIdx.ToString();
      } while (!lgTask.PpProcessValidNewName(newName));
      //UI to input Name and Description of copied template (Created new name based on the current nodetext)
      //Show form and wait for the new name and description then create a copy of it
      TreeViewForms.ucCopyProcess UCName = new TreeViewForms.ucCopyProcess(Resources.BROWSER_POPUPMENU_COPY_PROC_TMPL + ": " + pNode.NodeText,
                                                                           newName, pNode.Process.ArcProcessProperties.Description);
      // The suggested name and the original description are offered for editing. Cancel ends the
      // method with no change.
      FrmBase frmCopyProc = new FrmBase(UCName, true, false, true);
      if (frmCopyProc.ShowDialog(ABB.Robotics.RobotStudio.Environment.UIEnvironment.MainWindow) == DialogResult.OK)
      {
        bool success = false;
        string nameToCheck = UCName.NewName;
        // The name the user entered is checked again, because it may differ from the suggestion
        // that was already validated.
        if (lgTask.PpProcessValidNewName(nameToCheck))
        {
          string undoMes = lgTask.Task.Name + " : " + Resources.BROWSER_POPUPMENU_COPY_PROC_TMPL;
          UndoStepStart(undoMes);
          // The copy is created in the same task. A node is added under the same parent only when
          // Copy returns a process.
          InstTemplates.Process NewProc = pNode.Process.Copy(lgTask.Task, nameToCheck, UCName.Description);
          if (NewProc != null)
          {
            pvAddApplicationTemplateNode(Template.Parent, pNode.ControllerIndex, pNode.TaskIndex,
                                         pNode.PathViewListIndex, NewProc);
            success = true;
          }
          UndoStepEnd(undoMes, false);
        }
        // A UserMessage of type InvalidRapidName is constructed with the rejected name when
        // validation failed or Copy returned null. The undo step has already been closed in either
        // case.
        if (!success)
          new OtherForms.UserMessage(nameToCheck, OtherForms.UserMessage.eType.InvalidRapidName);
      }
    }
    //PP Browser Show active node in station viewer
    private void ShowActiveNodeInStation()
    {
      // Transient browser state is reset first: modal forms are hidden, label editing stops, the
      // drop-target highlight is restored and the previous path list is cleared.
      HideModalForms();
      if (this.m_ActiveProcTree.LabelEdit)
      {
        m_ActiveProcTree.LabelEdit = false;
      }
      if (_DropDestNode != null)
      {
        _DropDestNode.BackColor = ppSupport.AppSettings.TreeNodeDefaultBackColor;
        _DropDestNode = null;
      }
      _SelectedPathNodes.Clear();

      NodeBase pNode = (NodeBase)m_ActiveProcTree.SelectedNode.Tag;
      switch (pNode.NodeType)
      {
        // The node's task becomes the station's active task, and its mechanism becomes the only
        // selected object.
        case eNodeType.Robot:
          {
            Station myStation = (Station)ABB.Robotics.RobotStudio.Project.ActiveProject;
            RsTask myTask = myStation.Irc5Controllers[pNode.ControllerIndex].Tasks[pNode.TaskIndex];
            string undoMes = UIHelper.TextApplicationName + " Set Selection to Mechanism";
            UndoStepStart(undoMes, true);
            myStation.ActiveTask = myTask;
            Mechanism activeMechanism = myStation.ActiveTask.Mechanism;
            ABB.Robotics.RobotStudio.Selection.SelectedObjects.Clear();
            ABB.Robotics.RobotStudio.Selection.SelectedObjects.Add(activeMechanism);
            UndoStepEnd(undoMes, false);
            break;
          }
        case eNodeType.ToolTemplate:
          {
            Station myStation = (Station)ABB.Robotics.RobotStudio.Project.ActiveProject;
            LgTask lgTask = new LgTask(pNode.RsData);
            // The task's tool data is scanned for the declaration named like the node. The inner
            // break only leaves the foreach.
            foreach (RsToolData pTool in lgTask.Task.FindDataDeclarationsByType(typeof(RsToolData)))
            {
              if (pTool.Name == pNode.NodeText)
              {
                string undoMes = UIHelper.TextApplicationName + " Set Selection to Tool";
                UndoStepStart(undoMes, true);
                ABB.Robotics.RobotStudio.Selection.SelectedObjects.Clear();
                ABB.Robotics.RobotStudio.Selection.SelectedObjects.Add(pTool);
                UndoStepEnd(undoMes, false);
                break;
              }
            }
            break;
          }
        // For the three cycle group nodes, the node's task is made active and then selected
        // itself.
        case eNodeType.PartCycles:
        case eNodeType.ServiceCycles:
        case eNodeType.SetupCycles:
          {
            Station myStation = (Station)ABB.Robotics.RobotStudio.Project.ActiveProject;
            LgTask lgTask = new LgTask(pNode.RsData);
            string undoMes = UIHelper.TextApplicationName + " Set Selection to Task";
            UndoStepStart(undoMes, true);
            myStation.ActiveTask = lgTask.Task;
            ABB.Robotics.RobotStudio.Selection.SelectedObjects.Clear();
            ABB.Robotics.RobotStudio.Selection.SelectedObjects.Add(myStation.ActiveTask);
            UndoStepEnd(undoMes, false);
            break;
          }
        // A part cycle contributes all of its child nodes as path candidates. For example, three
        // children give three entries.
        case eNodeType.PartCycle:
          {
            TreeNode tn1 = m_ActiveProcTree.SelectedNode;
            for (int index = 0; index < tn1.Nodes.Count; index++)
            {
              _SelectedPathNodes.Add(tn1.Nodes[index]);
            }
            break;
          }
        // These node types are path nodes themselves, so the node is added as it is.
        case eNodeType.ProcessPath:
        case eNodeType.ServiceCycle:
        case eNodeType.SetupCycle:
          {
            TreeNode tn1 = m_ActiveProcTree.SelectedNode;

            _SelectedPathNodes.Add(tn1);
            break;
          }
        // A section's parent node is its path, and that path is what gets selected.
        case eNodeType.ProcessSection:
          {
            TreeNode tn1 = m_ActiveProcTree.SelectedNode.Parent;

            _SelectedPathNodes.Add(tn1);
            break;
          }
      }

      // Node types not listed above leave the list empty, so the call below returns at once.
      ActivateSelectedPathNodes();
    }

    /// <summary>
    /// Only nodes that have a parent, whose Tag reports a path procedure and whose path is valid
    /// reach the selection. Root nodes and invalid paths are skipped.
    /// </summary>
    private void ActivateSelectedPathNodes()
    {
      if (_SelectedPathNodes == null || _SelectedPathNodes.Count == 0)
        return;
      Station myStation = Helper.GetStation();
      string undoMes = UIHelper.TextApplicationName + " Activate Path Nodes";
      UndoStepStart(undoMes, true);
      // The station selection is cleared before the loop. If no node qualifies, the selection
      // stays empty. For example, a part cycle with three paths, one of them invalid, ends with
      // two selected paths.
      ABB.Robotics.RobotStudio.Selection.SelectedObjects.Clear();
      for (int index = 0; index < _SelectedPathNodes.Count; index++)
      {
        TreeNode tn1 = (TreeNode)_SelectedPathNodes[index];
        if (tn1 != null && tn1.Parent != null)
        {
          NodeBase pNode = (NodeBase)tn1.Tag;
          if (pNode != null && pNode.IsPathProcedure)
          {
            NodePath pPathNode = (NodePath)(tn1.Tag);
            if (pPathNode != null && pPathNode.PathValid)
            {
              // Each path's tree node display is refreshed before its RobotStudio path is added to
              // the selection.
              pPathNode.UpdateTreeNode(tn1, false);
              ABB.Robotics.RobotStudio.Selection.SelectedObjects.Add(pPathNode.LgPath.Path);
            }
          }
        }
      }
      UndoStepEnd(undoMes, false);
    }
    #endregion
  }
}
