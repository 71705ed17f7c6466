/*
 * Lists the task's data declarations grouped by data type in a multi-select tree and edits the
 * selected one in an embedded generic-data editor. UpdateDataToUI rebuilds the tree from the task.
 * Each declaration becomes a GenDataDescriptionNode that holds the live description and an
 * editable clone. Menu data whose path procedure is missing, or whose setup/service data name
 * differs, is colored red. ApplyChanges writes every clone back to the station inside undo steps,
 * and delete removes declarations after a confirmation dialog. The static Instance is set while
 * the control shows data and cleared on deactivation.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio;

using ProcessPac.PathViews;
using ProcessPac.ObjectLogic;
using ProcessPac.TreeViewUserControls;
using ProcessPac.GenericData;
using ProcessPac.ppSupport;
using ProcessPac.Properties;


namespace ProcessPac.TreeViewUserControls
{
  public partial class ucEditGenDataList : UCBase
  {
    /// <summary>
    /// Set to this control each time UpdateDataToUI runs and reset to null in DeactivateControl.
    /// </summary>
    public static ucEditGenDataList Instance;

    private LgTask _refLgTask;
    /// <summary>
    /// Working queue shared by m_btnDeleteData_Click and deleteGenData: one description is added
    /// per selected node, and deleteGenData removes it again after the user answers its dialog.
    /// </summary>
    private ProcessPac.ObjectLogic.PpGenericDataDescriptionList GenDataToDelete = new ProcessPac.ObjectLogic.PpGenericDataDescriptionList();

    public LgTask RefLgTask
    {
      get { return _refLgTask; }
      set { _refLgTask = value; }
    }
    /// <summary>
    /// The tree's current node cast to a data node; null when nothing is selected or the node is a
    /// data-type group node.
    /// </summary>
    private GenDataDescriptionNode SelectedGenDataNode
    {
      get
      {
        return m_GenDataList.SelectedNode as GenDataDescriptionNode;
      }
    }

    /// <summary>
    /// Returns the node's editable clone, not the live description; edits stay here until
    /// applyGenDataChange copies them back.
    /// </summary>
    private PpGenericDataDescription SelectedGenDataForEditing
    {
      get
      {
        if (SelectedGenDataNode == null) return null;
        return SelectedGenDataNode.GenDataCopy;
      }
    }

    public ucEditGenDataList()
    {
      InitializeComponent();
      BuildControl();
    }

    private void BuildControl()
    {
      // Overrides the designer's splitter distance of 203.
      splitContainer1.SplitterDistance = 140;

      UIHelper.DefineButton(this, m_OK, eInterfaceButtonType.Apply);
      UIHelper.DefineButton(this, m_Close, eInterfaceButtonType.Close);

      AutoScroll = true;
      // The scroll area is the control's size at construction plus two pixels each way, so
      // shrinking the host below that size brings up scroll bars.
      System.Drawing.Size sz = new System.Drawing.Size(this.Size.Width + 2, this.Size.Height + 2);
      this.AutoScrollMinSize = sz;

    }

    /// <summary>
    /// Rebuilds the whole tree from the task. With no task assigned it returns before clearing, so
    /// the previous nodes stay. Every node is recreated with a fresh clone, so edits held in old
    /// clones that were never applied are dropped.
    /// </summary>
    public override void UpdateDataToUI()
    {

      ucEditGenDataList.Instance = this;
      base.UpdateDataToUI();
      if (_refLgTask == null) return;
      this.ControlHeaderText = _refLgTask.Task.DisplayName + ": " + Resources.BROWSER_EDIT_GEN_DATA;
      this.SuspendLayout();
      m_GenDataList.Nodes.Clear();

      // One group node per known data type, in the sorted order; a type with no declarations in
      // the task gets no group node (see the count check below).
      ArrayList alGenData = AppSettings.DefaultRapidData.GenericRapidDatas.GetSortedListOfKnownDataTypes();
      for (int n = 0; n < alGenData.Count; n++)
      {
        string strDataType = (string)alGenData[n];                       
        TreeNode tnGenDataType = new TreeNode(strDataType);
        PpGenericDataDescriptionList GenDataList = pvGetGenDataList(strDataType);
        GenDataList.Sort();
        foreach (PpGenericDataDescription obj in GenDataList)
        {          
          GenDataDescriptionNode tnNewGenData = new GenDataDescriptionNode(obj);
          // A menudata entry turns red when its path procedure is not found in the task, or when
          // that path is a setup or service cycle whose setup/service data name differs from this
          // entry's name. Entries whose path is another cycle type keep the default color.
          if(tnNewGenData.GenData.DataType.ToLower()=="menudata")
          {
            MenuData menuData = new MenuData(tnNewGenData.GenData.Expression);
            RsPathProcedure pathData = _refLgTask.FindPathProcedure(menuData.PathProcName);
            if(pathData != null)
            {
              LgPath path = new LgPath(pathData);
              if(path.PathType == TreeViewNodeData.eNodeType.SetupCycle)
              {
                if(tnNewGenData.GenData.DataName != path.SetupDataName)
                {
                  tnNewGenData.ForeColor = System.Drawing.Color.Red;
                }
              }
              else if(path.PathType == TreeViewNodeData.eNodeType.ServiceCycle)
              {
                if(tnNewGenData.GenData.DataName != path.ServiceDataName)
                {
                  tnNewGenData.ForeColor = System.Drawing.Color.Red;
                }
              }
            }
            else
            {
              tnNewGenData.ForeColor = System.Drawing.Color.Red;
            }

          }
          tnGenDataType.Nodes.Add(tnNewGenData);
        }
        if (tnGenDataType.Nodes.Count > 0)
        {
          m_GenDataList.Nodes.Add(tnGenDataType);
        }
      }

      m_GenDataList.ExpandAll();
      // Refreshes the delete button and editor state for the selection left after the rebuild.
      UpdateSelectionStatus();
      this.ResumeLayout(true);
    }
    /// <summary>
    /// Order matters: the editor first applies its fields to the selected clone, then every clone
    /// in the tree is written to the station. Finally the editor is reloaded and its
    /// pending-modification counter reset, so closing no longer warns.
    /// </summary>
    public override void ApplyChanges()
    {
      base.ApplyChanges();
      UpdateGenDataFromUI();
      applyGenDataChange();
      m_ucEditGenericData.UpdateDataToUI();
      m_ucEditGenericData.DataModifiedNotUpdatedCount = 0;
    }

    /// <summary>
    /// Walks every data node under every type group and writes its clone to the station, edited or
    /// not. Each write gets its own undo step, and afterwards the clone is copied into the live
    /// description so both match.
    /// </summary>
    private void applyGenDataChange()
    {
      foreach (TreeNode dt_tn in m_GenDataList.Nodes)
      {
        foreach (TreeNode dt in dt_tn.Nodes)
        {
          GenDataDescriptionNode tnGenData = dt as GenDataDescriptionNode;
          if (tnGenData != null)
          {
            switch (tnGenData.GenData.DataType.ToLower())
            {
              case "robtarget":
                {
                  // Exact ordinal name match against the task's declarations; when nothing
                  // matches, robTarget is null and is passed as such to FindTargetsByRobTarget.
                  RsRobTarget robTarget = (from x in _refLgTask.Task.DataDeclarations
                                           where string.Compare(x.Name, tnGenData.GenData.DataName, StringComparison.Ordinal) == 0
                                           select x).FirstOrDefault() as RsRobTarget;

                  RsTarget[] targets = _refLgTask.Task.FindTargetsByRobTarget(robTarget);
                  // A robtarget with no target is skipped: no undo step is opened and the live
                  // description is not updated.
                  if (targets.Length == 0) continue;

                  // Only the first target found is wrapped; the settings below are written to its
                  // robtarget.
                  LgTarget target = new LgTarget(targets[0]);
                  string actionName1 = UIHelper.TextApplicationName + ": Modify: " + target.Target.RobTarget.Name;
                  UndoStepStart(actionName1);

                  var moduleName = tnGenData.GenDataCopy.ModuleName;
                  // An empty module name falls back to "Module1". The sync setting can replace it
                  // with the task's process- or calibration-data module, each falling back to the
                  // global default when the task's name is empty. Example: ProcDataModule with an
                  // empty VcProcDataModuleName gives DefaultProcDataModuleName.
                  if (moduleName == string.Empty) moduleName = "Module1";

                  target.Target.RobTarget.IsInline = tnGenData.GenDataCopy.SyncAsInline;
                  target.SyncToModuleSetting = tnGenData.GenDataCopy.SyncToModuleSetting;
                  if (target.SyncToModuleSetting == (int)LgGenericDataDeclaration.eSyncToModuleSetting.ProcDataModule)
                  {
                    moduleName = _refLgTask.VcProcDataModuleName;
                    if (moduleName == string.Empty)
                      moduleName = AppSettings.Global.VcSettings.DefaultProcDataModuleName;
                  }
                  else if (target.SyncToModuleSetting == (int)LgGenericDataDeclaration.eSyncToModuleSetting.CalibDataModule)
                  {
                    moduleName = _refLgTask.VcCalibDataModuleName;
                    if (moduleName == string.Empty)
                      moduleName = AppSettings.Global.VcSettings.DefaultCalibDataModuleName;
                  }
                  target.Target.RobTarget.ModuleName = moduleName;
                  target.Target.RobTarget.StorageType = (RapidStorageType)tnGenData.GenDataCopy.RapidStorageType;

                  tnGenData.GenData.CopyFrom(tnGenData.GenDataCopy);
                  UndoStepEnd(actionName1);
                  break;
                }
              // Same steps as the robtarget case, but the declaration is looked up by name through
              // the task and a missing one is skipped.
              case "jointtarget":
                {
                  RsJointTarget jointTarget = _refLgTask.FindJointTargetByName(tnGenData.GenData.DataName);
                  if (jointTarget == null) continue;
                  LgPpJointTarget lgJointTarget = new LgPpJointTarget(jointTarget);
                  string actionName1 = UIHelper.TextApplicationName + ": Modify: " + lgJointTarget.JointTarget.Name;
                  UndoStepStart(actionName1);

                  var moduleName = tnGenData.GenDataCopy.ModuleName;
                  if (moduleName == string.Empty) moduleName = "Module1";

                  lgJointTarget.JointTarget.IsInline = tnGenData.GenDataCopy.SyncAsInline;
                  lgJointTarget.SyncToModuleSetting = tnGenData.GenDataCopy.SyncToModuleSetting;
                  if (lgJointTarget.SyncToModuleSetting == (int)LgGenericDataDeclaration.eSyncToModuleSetting.ProcDataModule)
                  {
                    moduleName = _refLgTask.VcProcDataModuleName;
                    if (moduleName == string.Empty)
                      moduleName = AppSettings.Global.VcSettings.DefaultProcDataModuleName;
                  }
                  else if (lgJointTarget.SyncToModuleSetting == (int)LgGenericDataDeclaration.eSyncToModuleSetting.CalibDataModule)
                  {
                    moduleName = _refLgTask.VcCalibDataModuleName;
                    if (moduleName == string.Empty)
                      moduleName = AppSettings.Global.VcSettings.DefaultCalibDataModuleName;
                  }
                  lgJointTarget.JointTarget.ModuleName = moduleName;
                  lgJointTarget.JointTarget.StorageType = (RapidStorageType)tnGenData.GenDataCopy.RapidStorageType;

                  tnGenData.GenData.CopyFrom(tnGenData.GenDataCopy);
                  UndoStepEnd(actionName1);
                  break;
                }
              default:
                {
                  // Any other type is written through LgGenericDataDeclaration.UpdateRsData. A
                  // declaration no longer found by type and name is passed over without an undo
                  // step, and the live description keeps its old values.
                  RsGenericDataDeclaration RefGenData = _refLgTask.FindGenericDataByTypeAndName(tnGenData.GenData.DataType, tnGenData.GenData.DataName);
                  if (RefGenData != null)
                  {
                    string actionName1 = UIHelper.TextApplicationName + ": Modify: " + RefGenData.Name;
                    UndoStepStart(actionName1);
                    LgGenericDataDeclaration lgData = new LgGenericDataDeclaration(RefGenData);
                    lgData.UpdateRsData(tnGenData.GenDataCopy);
                    tnGenData.GenData.CopyFrom(tnGenData.GenDataCopy);
                    UndoStepEnd(actionName1);
                  }
                  break;
                }
            }

          }
        }
      }
    }
    public override void DeactivateControl()
    {
      // Marks the data manager window closed and clears Instance after the base deactivation.
      base.DeactivateControl();

      MainClass.IsDataManagerWindowOpen = false;
      ucEditGenDataList.Instance = null;
    }

    private void m_GenDataList_AfterSelect(object sender, TreeViewEventArgs e)
    {
      UpdateSelectionStatus();
    }

    /// <summary>
    /// Delete is enabled when at least one selected data node still matches a declaration in the
    /// task by type and name. The editor is enabled only for exactly one selected node that is a
    /// data node. A group node or a multi-selection disables it without reloading it.
    /// </summary>
    private void UpdateSelectionStatus()
    {
      bool bGenDataExist = false;
      var selNodes = pvFindSelectedNodes();
      foreach (GenDataDescriptionNode gdNode in selNodes)
      {
        var RefGenData = _refLgTask.FindGenericDataByTypeAndName(gdNode.GenData.DataType, gdNode.GenData.DataName);
        if (RefGenData != null)
        {
          bGenDataExist = true;
          break;
        }
      }
      if (bGenDataExist == true)
        m_btnDeleteData.Enabled = true;
      else
        m_btnDeleteData.Enabled = false;

      if (m_GenDataList.SelectedNodes.Count == 1)
      {
        if (SelectedGenDataForEditing != null)
        {
          m_ucEditGenericData.Enabled = true;
          UpdateGenDataToUI();
        }
        else
        {
          m_ucEditGenericData.Enabled = false;
        }
      }
      else
        m_ucEditGenericData.Enabled = false;

    }

    /// <summary>
    /// Calls the editor's ApplyChanges while it still references the previously shown clone. It
    /// then points the editor at the selected clone and the task and reloads it.
    /// </summary>
    private void UpdateGenDataToUI()
    {
      UpdateGenDataFromUI();
      m_ucEditGenericData.RefGenData = SelectedGenDataForEditing;
      m_ucEditGenericData.RefLgTask = RefLgTask;
      m_ucEditGenericData.UpdateDataToUI();
    }

    private void UpdateGenDataFromUI()
    {
      m_ucEditGenericData.ApplyChanges();
    }

    private void m_btnDeleteData_Click(object sender, EventArgs e)
    {
      var selNodes = pvFindSelectedNodes();
      // The protected-name check reads the tree's current node; the loop below then handles each
      // selected data node in turn.
      if (SelectedGenDataNode != null && (SelectedGenDataNode.Text == "wd1" || SelectedGenDataNode.Text == "sm1"))
      {
        System.Windows.Forms.MessageBox.Show(SelectedGenDataNode.Text + " is a default Weld Data.Cannot be deleted.", "Data Manager");
        return;
      }
      // Nodes are queued and deleted one at a time. deleteGenData returns true only when the user
      // confirmed and the declaration was removed, and only then the node leaves the tree.
      // Selection first moves to the previous sibling, or to the group node when this was the
      // first child.
      foreach (GenDataDescriptionNode gdNode in selNodes)
      {
        GenDataToDelete.Add(gdNode.GenData);

        if (deleteGenData())
        {
          var parentNode = gdNode.Parent;
          if (gdNode.Index >= 1)
            m_GenDataList.SelectedNode = parentNode.Nodes[gdNode.Index - 1];
          else
            m_GenDataList.SelectedNode = parentNode;
          parentNode.Nodes.Remove(gdNode);
        }
      }
    }
    /// <summary>
    /// Builds the undo name from the queue, e.g. three items a, b, c give "3 items: a...c". It
    /// handles the first queued description still found in the task, warning differently when
    /// instructions reference it. Either answer closes the undo step and dequeues it; true means it
    /// was removed. If none is found, the queue is cleared and false returned.
    /// </summary>
    private bool deleteGenData()
    {
      if (GenDataToDelete.Count == 0) return false;
      string genDataName = string.Empty;
      int nItems = GenDataToDelete.Count;
      if (nItems > 1)
      {
        PpGenericDataDescription firstGenData = GenDataToDelete[0];
        PpGenericDataDescription lastGenData = GenDataToDelete[nItems - 1];
        genDataName = nItems.ToString() + " items: " + firstGenData.DataName + "..." + lastGenData.DataName;
      }
      else if (nItems > 0)
        genDataName = GenDataToDelete[0].DataName;

      string actionName = UIHelper.TextApplicationName + ": Delete: " + genDataName;
      UndoStepStart(actionName);

      foreach (PpGenericDataDescription genDataDesc in GenDataToDelete)
      {
        var RefGenData = _refLgTask.FindGenericDataByTypeAndName(genDataDesc.DataType, genDataDesc.DataName);
        if (RefGenData != null)
        {
          RsInstruction[] RefInstList = RefGenData.GetReferencingInstructions();
          if (RefInstList != null && RefInstList.Length != 0)
          {
            string RefInstNames = "";
            for (int i = 0; i < RefInstList.Length; i++)
            {
              if (RefInstNames != "")
                RefInstNames = RefInstNames + ", ";
              RefInstNames = RefInstNames + RefInstList[i];
            }
            System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("The Generic Data: " + RefGenData.Name +
              ", is being referred in some instructions (Please Check OutputWindow for details), " +
              "deleting this data will cause Error in Rapid. Do you Still want to delete?", "Warning",
              MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            // Written after the dialog closes, whatever the answer, so the referencing
            // instructions are listed even when the delete is cancelled.
            Helper.OutputLog(LogMessageSeverity.Information, "", "The Generic Data: " + RefGenData.Name +", is being referred by:- " + RefInstNames);
            if (result == System.Windows.Forms.DialogResult.OK)
            {
              _refLgTask.Task.DataDeclarations.Remove(RefGenData);
              Helper.OutputLog(LogMessageSeverity.Information, "", "Removed generic data " + genDataName + " from station");
              UndoStepEnd(actionName);
              GenDataToDelete.Remove(genDataDesc);
              return true;
            }
            UndoStepEnd(actionName);
            GenDataToDelete.Remove(genDataDesc);
            return false;
          }
          else
          {
            var dialogResult = System.Windows.Forms.MessageBox.Show("The Generic Data: " + RefGenData.Name +
              ", might be in use. Please Check Application Templates to confirm that it is not in use. " +
              "Do you Still want to delete?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
            if (dialogResult == System.Windows.Forms.DialogResult.OK)
            {
              _refLgTask.Task.DataDeclarations.Remove(RefGenData);
              Helper.OutputLog(LogMessageSeverity.Information, "", "Removed generic data " + genDataName + " from station");
              UndoStepEnd(actionName);
              GenDataToDelete.Remove(genDataDesc);
              return true;
            }
            UndoStepEnd(actionName);
            GenDataToDelete.Remove(genDataDesc);
            return false;
          }
        }
      }
      UndoStepEnd(actionName);
      GenDataToDelete.Clear();
      return false;
    }

    /// <summary>
    /// Set by a right-press on a data node, so that MouseUp shows the context menu only for presses
    /// that started on one.
    /// </summary>
    private bool _MouseIsDown = false;

    /// <summary>
    /// A right-click moves the selection to the clicked data node unless several nodes are
    /// selected, which keeps a multi-selection for the menu. Any exception in this step is ignored.
    /// </summary>
    private void m_GenDataList_MouseDown(object sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Right) return;
      try
      {
        var node = m_GenDataList.GetNodeAt(e.X, e.Y) as GenDataDescriptionNode;
        if (node != null)
        {
          _MouseIsDown = true;
          if (m_GenDataList.SelectedNodes.Count <= 1)
            m_GenDataList.SelectedNode = node;
        }
      }
      catch
      {
      }
    }

    private void m_GenDataList_MouseUp(object sender, MouseEventArgs e)
    {
      if (!_MouseIsDown) return;
      _MouseIsDown = false;

      if (e.Button == MouseButtons.Right)
        m_Menu.Show(m_GenDataList, new System.Drawing.Point(e.X, e.Y));
    }

    /// <summary>
    /// Undo steps are delimited by sending Start and End events with the same name through
    /// SendEditGenDataEvent; callers in this class pair each Start with an End on every return
    /// path.
    /// </summary>
    private void UndoStepStart(string name)
    {
      EditGenDataEventData = new PathViewEventData((int)PathViewEventData.eAction.Start, name);
      SendEditGenDataEvent();
    }

    private void UndoStepEnd(string Name)
    {
      EditGenDataEventData = new PathViewEventData((int)PathViewEventData.eAction.End, Name);
      SendEditGenDataEvent();
    }

    /// <summary>
    /// Robtargets are taken from the task's targets rather than its declarations, and jointtargets
    /// from declarations of that type. Any other type comes from generic declarations whose data
    /// type matches case-insensitively.
    /// </summary>
    private PpGenericDataDescriptionList pvGetGenDataList(string DataTypeName)
    {
      PpGenericDataDescriptionList GenDataLst = new PpGenericDataDescriptionList();
      if (DataTypeName.ToLower() == "robtarget")
      {
        foreach (RsTarget RootTarget in _refLgTask.Task.Targets)
        {
          PpGenericDataDescription GenData = new PpGenericDataDescription(RootTarget);
          GenDataLst.Add(GenData);
        }
      }
      else if (DataTypeName.ToLower() == "jointtarget")
      {
        RsDataDeclaration[] JointTargets = _refLgTask.Task.FindDataDeclarationsByType(typeof(RsJointTarget));
        foreach (RsJointTarget JointTarget in JointTargets)
        {
          PpGenericDataDescription GenData = new PpGenericDataDescription(JointTarget);
          GenDataLst.Add(GenData);
        }
      }
      else
      {
        RsDataDeclaration[] Data = _refLgTask.Task.FindDataDeclarationsByType(typeof(RsGenericDataDeclaration));
        foreach (RsGenericDataDeclaration GenericData in Data)
        {
          if (GenericData.DataType.ToLower() == DataTypeName.ToLower())
          {
            PpGenericDataDescription GenData = new PpGenericDataDescription(GenericData);
            GenDataLst.Add(GenData);
          }
        }
      }
      return GenDataLst;
    }

    /// <summary>
    /// Reduces the multi-selection to data nodes, dropping group nodes.
    /// </summary>
    private List<GenDataDescriptionNode> pvFindSelectedNodes()
    {
      var selNodes = new List<GenDataDescriptionNode>();

      foreach (var node in m_GenDataList.SelectedNodes)
      {
        GenDataDescriptionNode tnSelGenDataNode = node as GenDataDescriptionNode;
        if (tnSelGenDataNode != null)
        {
          selNodes.Add(tnSelGenDataNode);
        }
      }
      return selNodes;
    }

    /// <summary>
    /// With edits not yet applied, the user is asked to confirm: Cancel in the message box sets the
    /// button's DialogResult to Cancel, OK sets None. Without such edits it is None.
    /// </summary>
    private void m_Close_Click(object sender, EventArgs e)
    {
      if (m_ucEditGenericData.DataModifiedNotUpdatedCount != 0)
      {
        if (MessageBox.Show(Resources.MSG_ModifiedDataExist, "Warning", MessageBoxButtons.OKCancel,
            MessageBoxIcon.Warning) == DialogResult.Cancel)
          m_Close.DialogResult = DialogResult.Cancel;
        else
          m_Close.DialogResult = DialogResult.None;
      }
      else
      {
        m_Close.DialogResult = DialogResult.None;
      }
    }
    /// <summary>
    /// Drops the task reference when disposing, then lets the base class dispose.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _refLgTask = null;
      }
      base.Dispose(disposing);
    }
  }
  
  /// <summary>
  /// Tree node pairing a live description with a clone that the editor changes; the node text is
  /// the data name.
  /// </summary>
  class GenDataDescriptionNode : TreeNode
  {
    private PpGenericDataDescription m_genData;
    private PpGenericDataDescription m_genDataCopy;
    
    public PpGenericDataDescription GenData
    {
      get { return m_genData; }
      // Setting GenData replaces the clone and the text, discarding edits made to the previous
      // clone; a null value throws, because Clone is called on it.
      set { m_genData = value; m_genDataCopy = m_genData.Clone(); Text = m_genDataCopy.DataName; }
    }
    
    public PpGenericDataDescription GenDataCopy
    {
      get { return m_genDataCopy; }
      set { m_genDataCopy = value; }
    }

    public GenDataDescriptionNode(PpGenericDataDescription GenDataDescription)
    {
      this.GenData = GenDataDescription;
    }
  }
}
