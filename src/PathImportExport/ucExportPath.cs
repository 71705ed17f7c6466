/*
 * Prepares the export panel for a robot task's path, part or selected range of path view items: it
 * records station, controller, task and mechanism names, lists the procedures to export as
 * checkboxes, checks any process section in the selection and fills a reference frame chooser.
 * UpdateDataToUI takes the browser route or the path view route according to IsExportFromBrowser,
 * which must be set first. Both routes fill shared fields that the read-only properties,
 * InitialFileName and the description text read later. A failed route returns false and leaves its
 * reason in ErrorMessage.
 */
namespace ProcessPac.PathImportExport
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ABB.Robotics.Math;
    using ABB.Robotics.RobotStudio;
    using ABB.Robotics.RobotStudio.Stations;
    using ABB.Robotics.RobotStudio.Stations.Forms;
    using ProcessPac.GenericData;
    using ProcessPac.ObjectLogic;
    using ProcessPac.PathViews;
    using ProcessPac.ppUserControls;

    /// <summary>
    /// The ucExportPath class.
    /// </summary>
    public class ucExportPath : UCBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether IsExportFromBrowser.
        /// </summary>
        /// <value>The is export from browser.</value>
        public bool IsExportFromBrowser
        {
            // Read by UpdateDataToUI on each call, so a change takes effect at the next refresh of
            // the panel, not at once.
            get
            {
                return _isExportFromBrowser;
            }

            set
            {
                _isExportFromBrowser = value;
            }
        }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage
        {
            // Set only on the failure paths of the two update routes and never cleared by them, so
            // after a successful update it may still hold the text of an earlier failure.
            get
            {
                return _errorMessage;
            }

            set
            {
                _errorMessage = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the exporting path is valid.
        /// </summary>
        public bool IsExportingPathValid
        {
            // Overwritten by every UpdateDataToUI call with the result of the route it ran; it
            // starts true, so a panel that was never updated reads as valid.
            get { return _isExportingPathValid; }
            set { _isExportingPathValid = value; }
        }

        /// <summary>
        /// Instruction kinds compared with == against PathItem.InstructionType and ItemType. Each
        /// value is a separate power of two, but this code never combines them as flags, so an item
        /// matches a kind only when its value is exactly that constant.
        /// </summary>
        private const int InstructionNormalDefault = 1;
        private const int InstructionProcApproach = 8;
        private const int InstructionProcDepart = 16;
        private const int InstructionProcStart = 32;
        private const int InstructionProcProcess = 64;
        private const int InstructionProcEnd = 128;

        /// <summary>
        /// Identity of the export source, filled by whichever update route runs and exposed through
        /// read-only properties; _MechanismType keeps its initial value until a route sets it from
        /// the task's mechanism.
        /// </summary>
        private string _StationName = "";
        private string _ControllerName = "";
        private string _TaskName = "";
        private int _MechanismType = 2;
        /// <summary>
        /// Set once, from the first non-null item of the path view scan, and only while still
        /// empty, so a later scan on the same instance keeps the name found by the first one.
        /// </summary>
        private string _FirstPathProcedureName = "";
        /// <summary>
        /// Seam name of the first ProcStart target in the scan; used in the template file name and
        /// in the description text.
        /// </summary>
        private string _FirstProcSectionSeamName = "";
        private bool _isExportingPathValid = true;

        /// <summary>
        /// Each update route rebuilds this list in a fixed order: world, robot base, user frame,
        /// work object frame and, in the path view route only, the frame of the first process
        /// target. The SelectedIndex values set on m_RefCoordSystem and the mapping in
        /// ReferenceType depend on this order.
        /// </summary>
        private RefCoordSys refCoordSys;
        private WorldRefCoordSys worldRefCoordSys;
        private LocalRefCoordSys robotBase;
        private UcsRefCoordSys ucsRefCoordSys;
        private ParentRefCoordSys parentRefCoordSys;
        private LocalRefCoordSys rcsFirstProcessTarget;
        /// <summary>
        /// First target chosen by the path view scan, either the first ProcStart target or a
        /// fallback from a plain move; its reference frame becomes the optional fifth chooser item.
        /// </summary>
        private ABB.Robotics.RobotStudio.Stations.RsTarget _FirstProcessTarget;
        private PpProcessSectionDescription _ProcessSectionDescription;
        private PpPartDescription _PartDescription;
        private PpPathDescription _PathDescription;

        /// <summary>
        /// Inclusive range of path view indices scanned; only the path view route sets them, and
        /// both the file name and the description text show them.
        /// </summary>
        private int _MinPathViewIndex;
        private int _MaxPathViewIndex;
        /// <summary>
        /// True only when the path view scan finds one complete, consistent process section; it
        /// gates ProcessSectionDescription and the template naming.
        /// </summary>
        private bool _IsProcessSection;
        private bool _isExportFromBrowser = false;
        private string _errorMessage;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_lbFileName;
        private System.Windows.Forms.Label m_FileName;
        private System.Windows.Forms.Label m_lbDescription;
        private System.Windows.Forms.TextBox m_Description;
        private System.Windows.Forms.Label m_lbReference;
        private System.Windows.Forms.Label m_lbFilePath;
        private System.Windows.Forms.Label m_FilePath;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private System.Windows.Forms.Panel m_IncludedPaths;
        private System.Windows.Forms.Label m_lbIncludedPaths;
        private ABB.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox m_RefCoordSystem;


        /// <summary>
        /// Initializes a new instance of the <see cref="ucExportPath"/> class.
        /// </summary>
        public ucExportPath()
        {
            // InitializeComponent must run first because it creates the labels and the tooltip
            // that BuildControls writes to.
            InitializeComponent();
            BuildControls();
        }

        /// <summary>
        /// Builds the controls.
        /// </summary>
        private void BuildControls()
        {
            // Replaces the designer's default label texts with resource strings and attaches
            // tooltips to the description box and two labels.
            this.m_lbDescription.Text = Properties.Resources.Label_Description;
            this.m_lbFilePath.Text = Properties.Resources.Label_Path;
            this.m_lbFileName.Text = Properties.Resources.Label_FileName;
            this.m_lbReference.Text = Properties.Resources.Label_ReferenceFrame;
            this.m_lbIncludedPaths.Text = Properties.Resources.Label_IncludedPaths;

            this.m_ToolTip.SetToolTip(this.m_Description, Properties.Resources.ToolTip_ExportPath_Description);
            this.m_ToolTip.SetToolTip(this.m_lbReference, Properties.Resources.ToolTip_ExportPath_RefCoordSys);
            this.m_ToolTip.SetToolTip(this.m_lbIncludedPaths, Properties.Resources.ToolTip_ExportPath_IncludedPaths);
        }

        /// <summary>
        /// Updates the data to user interface.
        /// </summary>
        public override void UpdateDataToUI()
        {
            // The base update runs before the route is chosen; the chosen route's result decides
            // IsExportingPathValid.
            base.UpdateDataToUI();

            if (_isExportFromBrowser)
            {
                _isExportingPathValid = this.UpdateControlFromBrowser();
            }
            else
            {
                _isExportingPathValid = this.UpdateControlFromPathView();
            }
        }

        /// <summary>
        /// Builds the export data from the browser selection. A part node yields a
        /// PpPartDescription with its cycle, before and after procedures and part data; any other
        /// node yields a PpPathDescription for one path procedure. Both then add called service
        /// procedures, the task's other service cycles and the reference frame list.
        /// </summary>
        private bool UpdateControlFromBrowser()
        {
            _IsProcessSection = false;

            // Find the selected item in the Browser.
            TreeNode selectedNode = UIManager.Browser.SelectedTreeNode;

            // The node text is the name looked up below, as a part procedure for a part node or as
            // a path procedure otherwise.
            string SelectedItem = selectedNode.Text;
            TreeViewNodeData.eNodeType type = UIManager.Browser.SelectedNodeType;

            LgController selectedController = UIManager.Browser.SelectedLgController;
            LgTask selectedTask = UIManager.Browser.SelectedLgTask;

            _StationName = Helper.GetStation().Name;
            _TaskName = selectedTask.Task.Name;
            _MechanismType = (int)selectedTask.Task.Mechanism.MechanismType;
            _ControllerName = selectedController.ShortName();

            // Cleared because this route never builds a process section; ProcessSectionDescription
            // and the file name rely on this.
            _ProcessSectionDescription = null;
            _FirstProcessTarget = null;

            // Name of the first work object other than wobj0 found on a move target; empty means
            // none found yet.
            string ToProcessWObjName = "";

            // Clearing the panel keeps boxes from an earlier update from mixing with this one;
            // AddToIncludedPaths also skips names already listed.
            m_lbIncludedPaths.Visible = true;
            m_IncludedPaths.Visible = true;
            m_IncludedPaths.Controls.Clear();

            // Add selected path.
            if (type == TreeViewNodeData.eNodeType.PartCycle)
            {
                // Add the PartCycle as the first included path.
                this.AddToIncludedPaths(PathName: SelectedItem, Checked: true, Enabled: false, PathType: type);
                // Add all cycle procedures for the Part
                PpCycleProcNames cycles = new PpCycleProcNames();
                // Each child node names a cycle procedure of the part. Found ones are added
                // checked and disabled, so the user cannot untick them and IncludedPaths, which
                // returns only enabled checked boxes, leaves them out.
                foreach (TreeNode node in selectedNode.Nodes)
                {
                    cycles.Add(node.Text);
                    // Get the LgPath for all the cycle procedures
                    RsPathProcedure cycleProc = selectedTask.FindPathProcedure(node.Text);
                    if (cycleProc != null)
                    {
                        this.AddToIncludedPaths(PathName: cycleProc.Name, Checked: true, Enabled: false, PathType: TreeViewNodeData.eNodeType.ProcessPath);

                        // The work object search stops at the first qualifying move across all
                        // cycle procedures. For example, if cycle A moves only in wobj0 and cycle
                        // B's first target uses wobj1, the loop over A finds nothing and B sets
                        // wobj1; the match against "wobj0" ignores case.
                        if (ToProcessWObjName.Length == 0)
                        {
                            for (int i = 0; i < cycleProc.Instructions.Count; i++)
                            {
                                RsMoveInstruction MoveInstruction = cycleProc.Instructions[i] as RsMoveInstruction;
                                if (MoveInstruction != null)
                                {
                                    LgMoveInstruction LgMoveInstruction = new LgMoveInstruction(MoveInstruction);
                                    if (LgMoveInstruction.HasToPoint && (LgMoveInstruction.WObjName.ToLower() != "wobj0") && (!string.IsNullOrEmpty(LgMoveInstruction.WObjName)))
                                    {
                                        ToProcessWObjName = LgMoveInstruction.WObjName;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // Get the part for the selected item.
                PpCycle lgPart = new PpCycle(cycles);
                // The part is built from the cycle names gathered above, whether or not each
                // procedure was found in the task.
                lgPart.PartName = SelectedItem;
                _PartDescription = new PpPartDescription(lgPart);
                _PartDescription.PathType = type;

                // Get additional path properties
                RsPathProcedure proc = selectedTask.FindPartProcedure(SelectedItem, false);
                // When the part procedure is missing the route stops with an error, but the boxes
                // already added stay in the panel.
                if (proc == null)
                {
                    this._errorMessage = string.Format(Properties.Resources.MSG_SelectedPartDoesNotExistInStation, SelectedItem);
                    return false;
                }
                LgPartProcedure lgPartProc = new LgPartProcedure(proc);

                // Overwrites the node type set on the description a few lines earlier with the
                // type the part procedure reports.
                _PartDescription.PathType = lgPartProc.PathType;
                _PartDescription.ModuleName = lgPartProc.Path.ModuleName;
                _PartDescription.SyncAsInlineDataSetting = lgPartProc.SyncAsInlineDataSetting;                
                _PartDescription.PathBeforeName = lgPartProc.PathBeforeName;
                // Before and after procedures are added enabled and checked, so they appear in
                // IncludedPaths and the user may untick them.
                if (_PartDescription.PathBeforeName != string.Empty)
                {
                    this.AddToIncludedPaths(PathName: _PartDescription.PathBeforeName, Checked: true, Enabled: true, PathType: TreeViewNodeData.eNodeType.ServiceCycle);
                }

                _PartDescription.PathAfterName = lgPartProc.PathAfterName;
                if (_PartDescription.PathAfterName != string.Empty)
                {
                    this.AddToIncludedPaths(PathName: _PartDescription.PathAfterName, Checked: true, Enabled: true, PathType: TreeViewNodeData.eNodeType.ServiceCycle);
                }

                // These copies keep the original names so IncludePath_CheckedChanged can put them
                // back on the part description after an untick and re-tick.
                PathBeforeName = _PartDescription.PathBeforeName;
                PathAfterName = _PartDescription.PathAfterName;

                // Part data is a chain: the part procedure names a partdata declaration, whose
                // AdvPart value names a partadv declaration. Any missing link leaves the
                // corresponding description unset without an error.
                if (lgPartProc.PartDataName != "")
                {
                    RsGenericDataDeclaration DataDecl = selectedTask.FindGenericDataByTypeAndName("partdata", lgPartProc.PartDataName);
                    if (DataDecl != null)
                    {
                        _PartDescription.PartDataDescription = new PpGenericDataDescription(DataDecl);

                        PartData partData = new PartData(DataDecl.InitialExpression);
                        if (partData.AdvPart.Length > 0)
                        {
                            RsGenericDataDeclaration DataDecl2 = selectedTask.FindGenericDataByTypeAndName("partadv", partData.AdvPart);
                            if (DataDecl2 != null)
                            {
                                _PartDescription.AdvPartDataDescription = new PpGenericDataDescription(DataDecl2);
                            }
                        }
                    }
                }
            }
            else
            {
                // A single path procedure; if it was removed from the task after the node was
                // selected, the route fails with a message.
                RsPathProcedure proc = selectedTask.FindPathProcedure(SelectedItem);
                // If someone has deleted the item from the tree ....
                if (proc == null)
                {
                    this._errorMessage = string.Format(Properties.Resources.MSG_SelectedPathDoesNotExistInStation, SelectedItem);
                    return false;
                }

                LgPath lgPath = new LgPath(proc);

                // Add the LgPath found (really only needed for an Service Path...)
                this.AddToIncludedPaths(PathName: lgPath.Path.Name, Checked: true, Enabled: false, PathType: type);
                // The path description copies the name, type, module and inline data setting of
                // the procedure found.
                _PathDescription = new PpPathDescription(lgPath.Path.Name);
                _PathDescription.PathType = lgPath.PathType;
                _PathDescription.ModuleName = lgPath.Path.ModuleName;
                _PathDescription.SyncAsInlineDataSetting = lgPath.SyncAsInlineDataSetting;

                // Try to find Setup or Service Menu Data...
                if (type == TreeViewNodeData.eNodeType.SetupCycle)
                {
                    // Setup and service cycles both look up data of type "menudata", each by its
                    // own name from the path; other node types get no menu data.
                    if (lgPath.SetupDataName != "")
                    {
                        RsGenericDataDeclaration DataDecl = selectedTask.FindGenericDataByTypeAndName("menudata", lgPath.SetupDataName);
                        if (DataDecl != null)
                        {
                            _PathDescription.MenuDataDescription = new PpGenericDataDescription(DataDecl);
                        }
                    }
                }
                else if (type == TreeViewNodeData.eNodeType.ServiceCycle)
                {
                    if (lgPath.ServiceDataName != "")
                    {
                        RsGenericDataDeclaration DataDecl = selectedTask.FindGenericDataByTypeAndName("menudata", lgPath.ServiceDataName);
                        if (DataDecl != null)
                        {
                            _PathDescription.MenuDataDescription = new PpGenericDataDescription(DataDecl);
                        }
                    }
                }

                // On this branch the name is still empty, so the scan always runs; it takes the
                // first move with a target whose work object is not wobj0.
                if (string.IsNullOrEmpty(ToProcessWObjName))
                {
                    for (int i = 0; i < proc.Instructions.Count; i++)
                    {
                        RsMoveInstruction MoveInstruction = proc.Instructions[i] as RsMoveInstruction;
                        if (MoveInstruction != null)
                        {
                            LgMoveInstruction LgMoveInstruction = new LgMoveInstruction(MoveInstruction);
                            if (LgMoveInstruction.HasToPoint && (LgMoveInstruction.WObjName.ToLower() != "wobj0") && (!string.IsNullOrEmpty(LgMoveInstruction.WObjName)))
                            {
                                ToProcessWObjName = LgMoveInstruction.WObjName;
                                break;
                            }
                        }
                    }
                }
            }

            // Default frame source if no declaration below matches the chosen work object name.
            RsWorkObject selectedWobj = selectedTask.Task.ActiveWorkObject;

            // Is there a WObject?
            if (string.IsNullOrEmpty(ToProcessWObjName))
            {
                // With no work object found on any move, wobj0 is matched instead; the match
                // ignores case, and with no match the task's active work object stays.
                ToProcessWObjName = "wobj0";
            }

            foreach (RsWorkObject decl in selectedTask.Task.FindDataDeclarationsByType(typeof(RsWorkObject)))
            {
                if (decl.Name.ToLower() == ToProcessWObjName.ToLower())
                {
                    selectedWobj = decl;
                    break;
                }
            }

            // Add cycle procedures in proper order.
            int PathCountBeforeAdd = m_IncludedPaths.Controls.Count;

            // Next, add all paths found in the initial set.
            for (int p = 0; p < PathCountBeforeAdd; p++)
            {
                // First pass over the boxes present before it starts. The part box is skipped
                // because it is not a path procedure; for every other one, each service procedure
                // it calls and that exists in the task is added enabled and checked. Casting Tag
                // works because AddToIncludedPaths sets an eNodeType on every box.
                CheckBox checkBox = (CheckBox)m_IncludedPaths.Controls[p];
                if ((TreeViewNodeData.eNodeType)checkBox.Tag != TreeViewNodeData.eNodeType.PartCycle)
                {
                    RsPathProcedure proc = selectedTask.FindPathProcedure(checkBox.Text);
                    if (proc != null)
                    {
                        LgPath lgPath = new LgPath(proc);
                        // Recurive adding of all paths called from a procedure
                        ArrayList includedPaths = lgPath.FindPathProcCalls(true); //true = only service procedures
                        if (includedPaths.Count > 0)
                        {
                            for (int i = 0; i < includedPaths.Count; i++)
                            {
                                RsPathProcedure included = selectedTask.FindPathProcedure((string)includedPaths[i]);
                                if (included != null)
                                {
                                    LgPath lgPath2 = new LgPath(included);
                                    this.AddToIncludedPaths(PathName: included.Name, Checked: true, Enabled: true, PathType: lgPath2.PathType);
                                }
                            }
                        }
                    }
                }
            }

            // Are more paths added? (For instance RobOpc procedures on both P1 and P2)
            int PathCountAfterAdd = m_IncludedPaths.Controls.Count;
            // Second pass over only the boxes the first pass added, so their own calls are listed
            // too; boxes this pass adds are not scanned again here.
            if (PathCountBeforeAdd < PathCountAfterAdd)
            {
                for (int p = PathCountBeforeAdd; p < PathCountAfterAdd; p++)
                {
                    CheckBox checkBox = (CheckBox)m_IncludedPaths.Controls[p];
                    if ((TreeViewNodeData.eNodeType)checkBox.Tag != TreeViewNodeData.eNodeType.PartCycle)
                    {
                        RsPathProcedure proc = selectedTask.FindPathProcedure(checkBox.Text);
                        if (proc != null)
                        {
                            LgPath lgPath = new LgPath(proc);
                            // Recurive adding of all paths called from a procedure
                            ArrayList includedPaths = lgPath.FindPathProcCalls(true); //true = only service procedures
                            if (includedPaths.Count > 0)
                            {
                                for (int i = 0; i < includedPaths.Count; i++)
                                {
                                    RsPathProcedure included = selectedTask.FindPathProcedure((string)includedPaths[i]);
                                    if (included != null)
                                    {
                                        LgPath lgPath2 = new LgPath(included);
                                        this.AddToIncludedPaths(PathName: included.Name, Checked: true, Enabled: true, PathType: lgPath2.PathType);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Every remaining service cycle of the task is appended unchecked; names already
            // listed are skipped, so those keep their checked state.
            this.AddOtherServicePathsToIncludedPaths(selectedTask.Task);

            // RefCoordSys and reference selection 
            this.refCoordSys = new RefCoordSys();
            // Chooser items in order: world (index 0), robot base at the mechanism transform (1),
            // user frame (2) and the chosen work object's object frame (3).
            this.worldRefCoordSys = new WorldRefCoordSys();
            this.refCoordSys.Items.Add(this.worldRefCoordSys);

            this.robotBase = new LocalRefCoordSys(selectedTask.Task.Mechanism.Name);
            this.robotBase.Transform = selectedTask.Task.Mechanism.Transform;
            this.refCoordSys.Items.Add(this.robotBase);

            this.ucsRefCoordSys = new UcsRefCoordSys();
            this.refCoordSys.Items.Add(this.ucsRefCoordSys);

            this.parentRefCoordSys = new ParentRefCoordSys(selectedWobj.Name);
            this.parentRefCoordSys.Transform = selectedWobj.ObjectFrame;
            this.refCoordSys.Items.Add(this.parentRefCoordSys);

            m_RefCoordSystem.RefCoordSys = this.refCoordSys;
            // Index 3 selects the work object frame, the fourth item added above.
            m_RefCoordSystem.SelectedIndex = 3;

            // Only this route fills the description here; the path view route leaves that to its
            // caller.
            this.SetInitialDescriptionText();

            return true;
        }

        /// <summary>
        /// Builds the export data from the selected range of the active path view. It may widen a
        /// single ProcStart selection to its whole section, adds service procedures called at
        /// approach and start items, rejects ranges that begin or end on an invalid item, then
        /// decides from counts and tool and work object consistency whether the range is one
        /// process section.
        /// </summary>
        private bool UpdateControlFromPathView()
        {
            // Header text is set before any check, so it shows even when the route fails.
            this.ControlHeaderText = Properties.Resources.PathView_Export_PathSection;

            // Get the "currently active" view in the UI.
            ppUserControls.ItemListView Path = UIManager.PathView.ActiveView;

            _IsProcessSection = false;
            Station statCurr = (Station)Project.ActiveProject;

            _StationName = statCurr.Name;

            // Task, mechanism and controller come from the view's data; the controller is the
            // task's parent cast to RsIrc5Controller.
            LgTask lgTask = new LgTask(Path.RsData);
            _TaskName = lgTask.Task.Name;

            _MechanismType = (int)lgTask.Task.Mechanism.MechanismType;

            // Find the controller
            LgController lgController = new LgController((RsIrc5Controller)lgTask.Task.Parent);
            _ControllerName = lgController.ShortName();

            // Starts as the active work object; later replaced by the first chosen target's work
            // object, or by the wobj0 declaration when no target is chosen.
            RsWorkObject WObj = lgTask.Task.ActiveWorkObject;

            // Reset process section and target.
            _ProcessSectionDescription = null;
            _FirstProcessTarget = null;

            // Count any process-related instructions
            int ProcessStartCount = 0;
            int ProcessCount = 0;
            int ProcessEndCount = 0;
            int ApproachCount = 0;
            int DepartCount = 0;
            // Becomes true only if the first ProcStart target appears before any process, depart
            // or end target in the range.
            bool IsValidProcessSection = false;

            // Initial range is the view's selection, inclusive at both ends.
            _MinPathViewIndex = Path.SelectedIndexMin;
            _MaxPathViewIndex = Path.SelectedIndexMax;

            m_lbIncludedPaths.Visible = true;
            m_IncludedPaths.Visible = true;
            m_IncludedPaths.Controls.Clear();

            // Handle possible intial ProcStart point in selection...
            if (Path.SingleItemSelected)
            {
                // A single selected ProcStart is widened to the whole section: the range becomes
                // the indices of the items the start and end lookups return, and a failed lookup
                // ends the route with its own message.
                if (Path.ActivePathItem.InstructionType == InstructionProcStart)
                {
                    // If a ProcStart was selected, make sure to include ProcEnd as well
                    PathItem ProcStartItem = Path.GetStartOfProcessItem(Path.ActivePathItem.Index, true);
                    if (ProcStartItem == null)
                    {
                        this._errorMessage = Properties.Resources.MSG_ProcStartNotFound;
                        return false;
                    }
                    _MinPathViewIndex = ProcStartItem.Index;

                    PathItem ProcEndItem = Path.GetEndOfProcessItem(Path.ActivePathItem.Index, true);
                    if (ProcEndItem == null)
                    {
                        this._errorMessage = Properties.Resources.MSG_ProcEndNotFound;
                        return false;
                    }
                    _MaxPathViewIndex = ProcEndItem.Index;
                }
            }

            // Find first ToPoint within process section
            bool TargetFound = false;
            // Tool and work object start as tool0 and wobj0. The first other name is adopted; a
            // later different name sets the value to empty, and it then stays empty. For example
            // wobj0, wobjA, wobjA gives "wobjA", while wobjA then wobjB gives "". Empty prevents a
            // process section.
            string ToProcessWObjName = "wobj0";
            string ToProcessToolName = "tool0";

            // Every index in the range is visited; indices without an item are skipped.
            for (int viewIndex = _MinPathViewIndex; viewIndex <= _MaxPathViewIndex; viewIndex++)
            {
                PathItem Item = Path.GetPathItemByIndex(viewIndex);

                if (Item != null)
                {
                    // Approach and start items are tested by ItemType; the action instruction at
                    // the item's index either is a procedure call or names a procedure in its
                    // arguments, and that procedure is added as a checked service cycle.
                    if ((Item.ItemType == InstructionProcApproach) || (Item.ItemType == InstructionProcStart))
                    {
                        LgActionInstruction action = new LgActionInstruction((RsActionInstruction)Item.PathProcedure.Instructions[Item.InstructionIndex]);
                        if (action.IsPathProcedureCall)
                        {
                            this.AddToIncludedPaths(PathName: action.ActionInstruction.Name, Checked: true, Enabled: true, PathType: TreeViewNodeData.eNodeType.ServiceCycle);
                        }
                        else
                        {
                            string procProc = action.GetProcCallsByArgumentValue();
                            if (procProc != string.Empty)
                            {
                                this.AddToIncludedPaths(PathName: procProc, Checked: true, Enabled: true, PathType: TreeViewNodeData.eNodeType.ServiceCycle);
                            }
                        }
                    }

                    // Remembers the procedure of the first item scanned, for the file name and
                    // description.
                    if (this._FirstPathProcedureName == "")
                    {
                        this._FirstPathProcedureName = Item.PathProcedure.Name;
                    }

                    // Shape rules, checked item by item: a one-item range cannot be an approach,
                    // the first item cannot be a depart, the last cannot be an approach, and the
                    // last cannot be a circle or via point. Each failure returns false with its
                    // own message.
                    if ((viewIndex == _MinPathViewIndex) && (_MinPathViewIndex == _MaxPathViewIndex) && (Item.InstructionType == InstructionProcApproach))
                    {
                        this._errorMessage = Properties.Resources.MSG_OnlySelectedItemCannotBeApproach;
                        return false;
                    }

                    if ((viewIndex == _MinPathViewIndex) && (Item.InstructionType == InstructionProcDepart))
                    {
                        this._errorMessage = Properties.Resources.MSG_FirstCannotBeDepart;
                        return false;
                    }

                    if ((viewIndex == _MaxPathViewIndex) && (Item.InstructionType == InstructionProcApproach))
                    {
                        this._errorMessage = Properties.Resources.MSG_LastCannotBeApproach;
                        return false;
                    }

                    // Check if a ViaTarget = Circ is included, it is only valid if it is not the last target in view.
                    if (viewIndex == _MaxPathViewIndex)
                    {
                        if (Item.IsCircTarget || Item.IsViaTarget)
                        {
                            this._errorMessage = Properties.Resources.MSG_LastCannotBeCircOrVia;
                            return false;
                        }
                    }

                    // Only plain targets count; circle and via points take no part in counting or
                    // in the tool and work object checks. The move is read from the item's
                    // procedure at the item's instruction index.
                    if (Item.HasTarget && !Item.IsCircTarget && !Item.IsViaTarget)
                    {
                        LgPath lgThisPath = new LgPath(Item.PathProcedure);
                        LgMoveInstruction LgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)lgThisPath.Path.Instructions[Item.InstructionIndex]);

                        // Is there a WObject?
                        if (LgMoveInstruction.WObjName.ToLower() != "wobj0")
                        {
                            if (ToProcessWObjName.ToLower() == "wobj0")
                            {
                                ToProcessWObjName = LgMoveInstruction.WObjName;
                            }
                            else if (ToProcessWObjName.ToLower() != LgMoveInstruction.WObjName.ToLower())
                            {
                                // Not consistent WObject in process section...
                                ToProcessWObjName = "";
                            }
                        }

                        // Is there a Tool?
                        if (LgMoveInstruction.ToolName.ToLower() != "tool0")
                        {
                            if (ToProcessToolName.ToLower() == "tool0")
                            {
                                ToProcessToolName = LgMoveInstruction.ToolName;
                            }
                            else if (ToProcessToolName.ToLower() != LgMoveInstruction.ToolName.ToLower())
                            {
                                // Not consistent Tool in proces section...
                                ToProcessToolName = "";
                            }
                        }

                        // Only the first ProcStart sets the seam name, the first target, its work
                        // object, the process template and the approach offset; further starts
                        // only raise the count. The seam name falls back to the next seam after
                        // this instruction when the move has none.
                        if (Item.InstructionType == InstructionProcStart)
                        {
                            ProcessStartCount++;
                            if (ProcessStartCount == 1)
                            {
                                if (ProcessCount + DepartCount + ProcessEndCount == 0)
                                {
                                    IsValidProcessSection = true;
                                }

                                // First process ToPoint with seam data => problem if 1st is a fly-by...
                                _FirstProcSectionSeamName = LgMoveInstruction.GetSeamName(true);
                                if (_FirstProcSectionSeamName == string.Empty)
                                {
                                    _FirstProcSectionSeamName = lgThisPath.GetSeamNameNextSeam(Item.InstructionIndex);
                                }

                                _FirstProcessTarget = LgMoveInstruction.ToPoint;
                                WObj = this._FirstProcessTarget.WorkObject;
                                TargetFound = true;

                                // Create a process template and find any approach offsets.
                                InstTemplates.Process procData = LgMoveInstruction.PpProcess();
                                _ProcessSectionDescription = new PpProcessSectionDescription(procData.Name);

                                // The related index, when not -1, points to the approach item
                                // whose target gives the approach offset; a related item of
                                // another kind is ignored.
                                if (Item.RelatedIndex != -1)
                                {
                                    PathItem ApproachItem = Path.GetPathItemByIndex(Item.RelatedIndex);
                                    if (ApproachItem != null)
                                    {
                                        if (ApproachItem.InstructionType == InstructionProcApproach)
                                        {
                                            LgTarget approachTarget = ApproachItem.LgTarget;
                                            _ProcessSectionDescription.ApproachOffset = new TargetFrameData(new LgTargetMath(approachTarget.Target));
                                        }
                                    }
                                }
                            }
                        }
                        else if (Item.InstructionType == InstructionProcProcess)
                        {
                            // Motion type of the first process move after the single start; the
                            // description exists here because the first start created it.
                            ProcessCount++;
                            if ((ProcessCount == 1) && (ProcessStartCount == 1))
                            {
                                _ProcessSectionDescription.MotionTypeFirstSegment = Item.MotionType;
                            }
                        }
                        else if (Item.InstructionType == InstructionProcEnd)
                        {
                            // If an end follows the start with no process move between, the end's
                            // motion type is the first segment's. Its related depart item, when
                            // present, gives the depart offset.
                            ProcessEndCount++;
                            if (ProcessStartCount == 1)
                            {
                                if (ProcessCount == 0)
                                {
                                    _ProcessSectionDescription.MotionTypeFirstSegment = Item.MotionType;
                                }

                                if (Item.RelatedIndex != -1)
                                {
                                    PathItem DepartItem = Path.GetPathItemByIndex(Item.RelatedIndex);
                                    if (DepartItem != null)
                                    {
                                        if (DepartItem.InstructionType == InstructionProcDepart)
                                        {
                                            LgTarget DepartTarget = DepartItem.LgTarget;
                                            _ProcessSectionDescription.DepartOffset = new TargetFrameData(new LgTargetMath(DepartTarget.Target));
                                        }
                                    }
                                }
                            }

                        }
                        else if (Item.InstructionType == InstructionProcApproach)
                        {
                            ApproachCount++;
                        }
                        else if (Item.InstructionType == InstructionProcDepart)
                        {
                            DepartCount++;
                        }
                        else if ((Item.InstructionType == InstructionNormalDefault) && (!TargetFound) && (LgMoveInstruction.HasToPoint))
                        {
                            // Plain moves only matter before a target is chosen: one outside wobj0
                            // becomes the first target and ends the search, while a wobj0 move is
                            // kept only as a fallback and the search goes on.
                            if (LgMoveInstruction.WObjName.ToLower() != "wobj0")
                            {
                                _FirstProcessTarget = LgMoveInstruction.ToPoint;
                                WObj = this._FirstProcessTarget.WorkObject;
                                TargetFound = true;
                            }
                            else if (this._FirstProcessTarget == null)
                            {
                                _FirstProcessTarget = LgMoveInstruction.ToPoint;
                            }

                        }
                    }
                }
            }   // End for all paths

            // Final decision. One start, one end and consistent names give a section when the
            // start came first, for example start, 3 process, end gives 5 instructions. Otherwise
            // unmatched start and end counts, or process moves without both, fail; balanced ranges
            // such as two starts and two ends export as a plain section without a description.
            if ((ProcessStartCount == 1) && (ProcessEndCount == 1) && (ToProcessWObjName != "") && (ToProcessToolName != ""))
            {
                if (IsValidProcessSection == true)
                {
                    _ProcessSectionDescription.ToolName = ToProcessToolName;
                    _ProcessSectionDescription.WorkObjectName = ToProcessWObjName;
                    _ProcessSectionDescription.NumberOfProcessInstructons = ProcessStartCount + ProcessCount + ProcessEndCount;
                    _IsProcessSection = true;
                }
                else
                {
                    _ProcessSectionDescription = null;

                    _errorMessage = Properties.Resources.MSG_SelectionMustIncludeCompleteSections;
                    return false;
                }
            }
            else
            {
                if (((ProcessStartCount == 0) && (ProcessEndCount == 0)) && (ProcessCount != 0))
                {
                    _ProcessSectionDescription = null;
                    _errorMessage = Properties.Resources.MSG_SelectionMustIncludeCompleteSections;
                    return false;
                }
                else if (ProcessStartCount != ProcessEndCount)
                {
                    _ProcessSectionDescription = null;
                    _errorMessage = Properties.Resources.MSG_SelectionMustIncludeCompleteSections;
                    return false;
                }

                _ProcessSectionDescription = null;
            }
            // With no target chosen, the wobj0 declaration, matched ignoring case, replaces the
            // active work object as frame source.
            if (TargetFound == false)
            {
                foreach (RsWorkObject rsWobj in lgTask.Task.FindDataDeclarationsByType(typeof(RsWorkObject)))
                {
                    if (rsWobj.Name.ToLower() == "wobj0")
                    {
                        WObj = rsWobj;
                        break;
                    }
                }
            }

            // RefCoordSys and reference selection 
            this.refCoordSys = new RefCoordSys();
            // Same first four chooser items as the browser route; the work object frame uses WObj
            // as settled above.
            this.worldRefCoordSys = new WorldRefCoordSys();
            this.refCoordSys.Items.Add(this.worldRefCoordSys);

            this.robotBase = new LocalRefCoordSys(lgTask.Task.Mechanism.Name);
            this.robotBase.Transform = lgTask.Task.Mechanism.Transform;
            this.refCoordSys.Items.Add(this.robotBase);

            this.ucsRefCoordSys = new UcsRefCoordSys();
            this.refCoordSys.Items.Add(this.ucsRefCoordSys);

            this.parentRefCoordSys = new ParentRefCoordSys(WObj.Name);
            this.parentRefCoordSys.Transform = WObj.ObjectFrame;
            this.refCoordSys.Items.Add(this.parentRefCoordSys);

            if (this._FirstProcessTarget != null)
            {
                // Fifth item, index 4, labelled from the target's robtarget name and placed at the
                // target's reference frame.
                this.rcsFirstProcessTarget = new LocalRefCoordSys("RCS: " + _FirstProcessTarget.RobTarget.Name);
                this.rcsFirstProcessTarget.Transform = this._FirstProcessTarget.ReferenceFrame;
                this.refCoordSys.Items.Add(this.rcsFirstProcessTarget);
            }

            // Set up the control
            m_RefCoordSystem.RefCoordSys = this.refCoordSys;
            // NOTE!
            // Use the elements cross ones of you change the number of RCS options.
            if (_IsProcessSection)
            {
                // Index 4 selects the first process target frame, the fifth item added above.
                m_RefCoordSystem.SelectedIndex = 4;
            }
            else if ((this._FirstProcessTarget != null) && (ProcessStartCount > 0))
            {
                // Select first process target segment as default if no process section is available.
                m_RefCoordSystem.SelectedIndex = 4;
            }
            else
            {
                // Index 3 selects the work object frame when neither a section nor a ProcStart
                // target was found.
                m_RefCoordSystem.SelectedIndex = 3;
            }

            return true;
        }

        /// <summary>
        /// Deactivate the control.
        /// </summary>
        public override void DeactivateControl()
        {
            // The reference chooser is disposed on deactivation, before the base class handles the
            // rest.
            if (m_RefCoordSystem != null)
            {
                m_RefCoordSystem.Dispose();
            }

            base.DeactivateControl();
        }

        /// <summary>
        /// Included paths.
        /// </summary>
        /// <returns>The included paths.</returns>
        public ArrayList IncludedPaths()
        {
            // Returns names of checked and enabled boxes in the order they were added; disabled
            // entries for the selected path, part and cycle procedures are left out.
            ArrayList list = new ArrayList();
            for (int i = 0; i < m_IncludedPaths.Controls.Count; i++)
            {
                CheckBox checkBox = (CheckBox)m_IncludedPaths.Controls[i];
                if (checkBox.Enabled && checkBox.Checked)
                {
                    list.Add(checkBox.Text);
                }
            }
            return list;
        }

        /// <summary>
        /// Gets the initial <see cref="FileName"/>.
        /// </summary>
        /// <value>The initial file name.</value>
        public string InitialFileName
        {
            get
            {
                // The checks run in this order, so a process section wins over any stored part or
                // path description. For example, task T1 and part P1 give "Part_T1_P1"; only the
                // fallback name carries an extension.
                string fileName = "NoName.xml";
                if (_IsProcessSection)
                {
                    fileName = "Template_" + _TaskName + "_" + _FirstProcSectionSeamName + "_Ind_" + _MinPathViewIndex.ToString() + "_" + _MaxPathViewIndex.ToString();
                }
                else if (_PartDescription != null)
                {
                    fileName = "Part_" + _TaskName + "_" + _PartDescription.PartName;
                }
                else if (_PathDescription != null)
                {
                    fileName = "Path_" + _TaskName + "_" + _PathDescription.PathName;
                }
                else
                {
                    fileName = "Section_" + _TaskName + "_" + _FirstPathProcedureName + "_Ind_" + _MinPathViewIndex.ToString() + "_" + _MaxPathViewIndex.ToString();
                }
                return fileName;
            }
        }

        /// <summary>
        /// Sets the initial description text.
        /// </summary>
        public void SetInitialDescriptionText()
        {
            // Uses the same precedence as InitialFileName, then adds station and task lines;
            // "\r\n" breaks lines in the multiline box.
            if (_IsProcessSection)
            {
                m_Description.Text = "Template Section Path: " + _FirstPathProcedureName;
                m_Description.Text += "\r\nSeamName: " + _FirstProcSectionSeamName;
                m_Description.Text += "\r\n" + Properties.Resources.Text_FromIndex + ": " + _MinPathViewIndex.ToString()
                                                        + " " + Properties.Resources.Text_ToIndex + ": " + _MaxPathViewIndex.ToString();
            }
            else if (_PartDescription != null)
            {
                m_Description.Text = "Part " + _PartDescription.PartName;
            }
            else if (_PathDescription != null)
            {
                m_Description.Text = "Path " + _PathDescription.PathName;
            }
            else
            {
                m_Description.Text = "PathView Section Path: " + _FirstPathProcedureName;
                m_Description.Text += "\r\n" + Properties.Resources.Text_FromIndex + ": " + _MinPathViewIndex.ToString()
                                                        + " " + Properties.Resources.Text_ToIndex + ": " + _MaxPathViewIndex.ToString();
            }

            m_Description.Text += "\r\nStation: " + _StationName;
            m_Description.Text += "\r\nTask: " + _TaskName;
        }

        /// <summary>
        /// Sets FilePath.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath
        {
            // Write-only; the value is only displayed and is not read back by this control.
            set { m_FilePath.Text = value; }
        }

        /// <summary>
        /// Sets FileName.
        /// </summary>
        /// <value>The file name.</value>
        public string FileName
        {
            set { m_FileName.Text = value; }
        }

        /// <summary>
        /// Gets the name of the station.
        /// </summary>
        /// <value>The name of the station.</value>
        public string StationName
        {
            get { return _StationName; }
        }
        /// <summary>
        /// Gets the name of the controller.
        /// </summary>
        /// <value>The name of the controller.</value>
        public string ControllerName
        {
            get { return _ControllerName; }
        }
        /// <summary>
        /// Gets the name of the task.
        /// </summary>
        /// <value>The name of the task.</value>
        public string TaskName
        {
            get { return _TaskName; }
        }
        /// <summary>
        /// Gets the type of the mechanism.
        /// </summary>
        /// <value>The type of the mechanism.</value>
        public int MechanismType
        {
            get { return _MechanismType; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            // Returns the current box text, which the user can edit after
            // SetInitialDescriptionText fills it.
            get { return m_Description.Text; }
        }

        /// <summary>
        /// Gets the part description.
        /// </summary>
        /// <value>The part description.</value>
        public PpPartDescription PartDescription
        {
            get { return _PartDescription; }
        }

        /// <summary>
        /// Gets or sets the name of the path before.
        /// </summary>
        /// <value>The name of the path before.</value>
        public string PathBeforeName { get; set; }

        /// <summary>
        /// Gets or sets the name of the path after.
        /// </summary>
        /// <value>The name of the path after.</value>
        public string PathAfterName { get; set; }

        /// <summary>
        /// Gets the path description.
        /// </summary>
        /// <value>The path description.</value>
        public PpPathDescription PathDescription
        {
            get { return _PathDescription; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the RefCoordSystemEnabled is enabled.
        /// </summary>
        public bool RefCoordSystemEnable
        {
            set
            {
                // Lets the caller lock the reference frame choice without changing the selection.
                this.m_RefCoordSystem.Enabled = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsProcessSection.
        /// </summary>
        /// <value>The is process section.</value>
        public bool IsProcessSection
        {
            // The setter changes what ProcessSectionDescription returns without touching the
            // stored description.
            get { return _IsProcessSection; }
            set { _IsProcessSection = value; }
        }

        /// <summary>
        /// Gets the process section description.
        /// </summary>
        /// <value>The process section description.</value>
        public PpProcessSectionDescription ProcessSectionDescription
        {
            get
            {
                // The description is returned only while the section flag is set, even if a
                // description object is stored.
                if (_IsProcessSection)
                {
                    return _ProcessSectionDescription;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the reference type.
        /// </summary>
        /// <value>The reference type.</value>
        public int ReferenceType
        {
            get
            {
                // Indices 0 to 4 map to themselves, following the order the update routes add
                // chooser items; any other index, including none selected, gives 0.
                switch (m_RefCoordSystem.SelectedIndex)
                {
                    case 0:  // World
                        return 0;
                    case 1:  // Robot Base
                        return 1;
                    case 2:  // User Coordinate System
                        return 2;
                    case 3:  // Work Object
                        return 3;
                    case 4:  // Process Target
                        return 4;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Gets the name of the reference.
        /// </summary>
        /// <value>The name of the reference.</value>
        public string ReferenceName
        {
            // Text of the selected chooser item, such as the "RCS: " label of the first process
            // target.
            get { return m_RefCoordSystem.SelectedItem.Text; }
        }

        /// <summary>
        /// Gets the reference.
        /// </summary>
        /// <value>The reference.</value>
        public Matrix4 Reference
        {
            // Global matrix of the current item in the list built by an update route, so
            // UpdateDataToUI must run before this is read.
            get { return this.refCoordSys.Current.Transform.GlobalMatrix; }
        }

        /// <summary>
        /// Adds one checkbox per procedure name; an exact, case-sensitive text match with an
        /// existing box skips the add, so the first call for a name fixes its checked and enabled
        /// state.
        /// </summary>
        private void AddToIncludedPaths(string PathName, bool Checked, bool Enabled, TreeViewNodeData.eNodeType PathType)
        {
            bool shouldBeAdded = true;
            for (int i = 0; i < this.m_IncludedPaths.Controls.Count; i++)
            {
                CheckBox checkBox = (CheckBox)m_IncludedPaths.Controls[i];     // NOTE! 0 base
                if (PathName == checkBox.Text)
                {
                    shouldBeAdded = false;
                    break;
                }
            }
            if (shouldBeAdded)
            {
                CheckBox NewPath = new CheckBox();
                NewPath.Tag = PathType;
                NewPath.Appearance = Appearance.Normal;
                // Boxes stack by count: with three boxes of height h already present, the new one
                // goes at y = 3h. The width leaves 20 pixels of the panel's client width free.
                NewPath.Location = new System.Drawing.Point(0, this.m_IncludedPaths.Controls.Count * NewPath.Height);
                NewPath.Width = this.m_IncludedPaths.ClientSize.Width - 20;
                NewPath.Text = PathName;
                NewPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                NewPath.Checked = Checked;
                NewPath.Enabled = Enabled;
                this.m_IncludedPaths.Controls.Add(NewPath);
                // The handler is attached only when a part description exists at the moment of
                // adding, so boxes added in other cases do not update one.
                if (_PartDescription != null)
                {
                    NewPath.CheckedChanged += new System.EventHandler(this.IncludePath_CheckedChanged);
                }
            }
        }

        /// <summary>
        /// Ticking a box named as the before or after procedure restores that name on the part
        /// description; unticking clears it to empty. If both names are the same, the early return
        /// means an untick clears only the before name.
        /// </summary>
        private void IncludePath_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb.Checked)
            {
                if (cb.Text == this.PathBeforeName)
                {
                    _PartDescription.PathBeforeName = this.PathBeforeName;
                }
                else if (cb.Text == this.PathAfterName)
                {
                    _PartDescription.PathAfterName = this.PathAfterName;
                }
            }
            else
            {
                if (cb.Text == this.PathBeforeName)
                {
                    _PartDescription.PathBeforeName = string.Empty;
                    return;
                }
                if (cb.Text == this.PathAfterName)
                {
                    _PartDescription.PathAfterName = string.Empty;
                }
            }
        }


        /// <summary>
        /// Appends every service cycle procedure of the task as an unchecked, enabled box; names
        /// already listed keep their existing box.
        /// </summary>
        private void AddOtherServicePathsToIncludedPaths(RsTask Task)
        {
            for (int n = 0; n < Task.PathProcedures.Count; n++)
            {
                LgPath path = new LgPath(Task.PathProcedures[n]);

                if (path.PathType == TreeViewNodeData.eNodeType.ServiceCycle)
                {
                    this.AddToIncludedPaths(PathName: path.Path.Name, Checked: false, Enabled: true, PathType: path.PathType);
                }
            }
        }


        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_lbFileName = new System.Windows.Forms.Label();
            this.m_FileName = new System.Windows.Forms.Label();
            this.m_lbDescription = new System.Windows.Forms.Label();
            this.m_Description = new System.Windows.Forms.TextBox();
            this.m_lbReference = new System.Windows.Forms.Label();
            this.m_lbFilePath = new System.Windows.Forms.Label();
            this.m_FilePath = new System.Windows.Forms.Label();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_IncludedPaths = new System.Windows.Forms.Panel();
            this.m_lbIncludedPaths = new System.Windows.Forms.Label();
            this.m_RefCoordSystem = new ABB.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox();
            this.SuspendLayout();
            // 
            // m_lbFileName
            // 
            this.m_lbFileName.AutoSize = true;
            this.m_lbFileName.Location = new System.Drawing.Point(3, 97);
            this.m_lbFileName.Name = "m_lbFileName";
            this.m_lbFileName.Size = new System.Drawing.Size(54, 13);
            this.m_lbFileName.TabIndex = 0;
            this.m_lbFileName.Text = "File Name";
            this.m_lbFileName.Click += new System.EventHandler(this.m_lbFileName_Click);
            // 
            // m_FileName
            // 
            this.m_FileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_FileName.BackColor = System.Drawing.SystemColors.Window;
            this.m_FileName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_FileName.Location = new System.Drawing.Point(2, 114);
            this.m_FileName.Name = "m_FileName";
            this.m_FileName.Size = new System.Drawing.Size(249, 20);
            this.m_FileName.TabIndex = 1;
            this.m_FileName.Text = "FileName";
            this.m_FileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_lbDescription
            // 
            this.m_lbDescription.AutoSize = true;
            this.m_lbDescription.Location = new System.Drawing.Point(3, 0);
            this.m_lbDescription.Name = "m_lbDescription";
            this.m_lbDescription.Size = new System.Drawing.Size(60, 13);
            this.m_lbDescription.TabIndex = 2;
            this.m_lbDescription.Text = "Description";
            this.m_lbDescription.Click += new System.EventHandler(this.m_lbDescription_Click);
            // 
            // m_Description
            // 
            this.m_Description.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Description.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_Description.Location = new System.Drawing.Point(3, 17);
            this.m_Description.Multiline = true;
            this.m_Description.Name = "m_Description";
            this.m_Description.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_Description.Size = new System.Drawing.Size(251, 35);
            this.m_Description.TabIndex = 3;
            this.m_Description.Text = "Line 1 \r\nLine 2\r\nLine 3";
            // 
            // m_lbReference
            // 
            this.m_lbReference.AutoSize = true;
            this.m_lbReference.Location = new System.Drawing.Point(3, 138);
            this.m_lbReference.Name = "m_lbReference";
            this.m_lbReference.Size = new System.Drawing.Size(57, 13);
            this.m_lbReference.TabIndex = 4;
            this.m_lbReference.Text = "Reference";
            // 
            // m_lbFilePath
            // 
            this.m_lbFilePath.AutoSize = true;
            this.m_lbFilePath.Location = new System.Drawing.Point(3, 56);
            this.m_lbFilePath.Name = "m_lbFilePath";
            this.m_lbFilePath.Size = new System.Drawing.Size(29, 13);
            this.m_lbFilePath.TabIndex = 5;
            this.m_lbFilePath.Text = "Path";
            this.m_lbFilePath.Click += new System.EventHandler(this.m_lbFilePath_Click);
            // 
            // m_FilePath
            // 
            this.m_FilePath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_FilePath.BackColor = System.Drawing.SystemColors.Window;
            this.m_FilePath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_FilePath.Location = new System.Drawing.Point(2, 73);
            this.m_FilePath.Name = "m_FilePath";
            this.m_FilePath.Size = new System.Drawing.Size(249, 20);
            this.m_FilePath.TabIndex = 6;
            this.m_FilePath.Text = "File Path";
            this.m_FilePath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_IncludedPaths
            // 
            this.m_IncludedPaths.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_IncludedPaths.AutoScroll = true;
            this.m_IncludedPaths.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_IncludedPaths.Location = new System.Drawing.Point(3, 196);
            this.m_IncludedPaths.Name = "m_IncludedPaths";
            this.m_IncludedPaths.Size = new System.Drawing.Size(248, 165);
            this.m_IncludedPaths.TabIndex = 7;
            // 
            // m_lbIncludedPaths
            // 
            this.m_lbIncludedPaths.AutoSize = true;
            this.m_lbIncludedPaths.Location = new System.Drawing.Point(0, 179);
            this.m_lbIncludedPaths.Name = "m_lbIncludedPaths";
            this.m_lbIncludedPaths.Size = new System.Drawing.Size(78, 13);
            this.m_lbIncludedPaths.TabIndex = 8;
            this.m_lbIncludedPaths.Text = "Included Paths";
            // 
            // m_RefCoordSystem
            // 
            this.m_RefCoordSystem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_RefCoordSystem.GraphicalFrameSize = 0.25D;
            this.m_RefCoordSystem.GraphicalFrameWidth = 5;
            this.m_RefCoordSystem.Location = new System.Drawing.Point(2, 155);
            this.m_RefCoordSystem.Name = "m_RefCoordSystem";
            this.m_RefCoordSystem.RefCoordSys = null;
            this.m_RefCoordSystem.ShowGraphicalFrame = true;
            this.m_RefCoordSystem.Size = new System.Drawing.Size(249, 21);
            this.m_RefCoordSystem.TabIndex = 9;
            this.m_RefCoordSystem.Text = "referenceComboBox1";
            // 
            // ucExportPath
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_RefCoordSystem);
            this.Controls.Add(this.m_lbIncludedPaths);
            this.Controls.Add(this.m_IncludedPaths);
            this.Controls.Add(this.m_FilePath);
            this.Controls.Add(this.m_lbFilePath);
            this.Controls.Add(this.m_lbReference);
            this.Controls.Add(this.m_Description);
            this.Controls.Add(this.m_lbDescription);
            this.Controls.Add(this.m_FileName);
            this.Controls.Add(this.m_lbFileName);
            this.Name = "ucExportPath";
            this.Size = new System.Drawing.Size(254, 365);
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        private void m_lbFileName_Click(object sender, System.EventArgs e)
        {

        }

        private void m_lbFilePath_Click(object sender, System.EventArgs e)
        {

        }

        private void m_lbDescription_Click(object sender, System.EventArgs e)
        {

        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also releases the tooltip created with it in
            // InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
