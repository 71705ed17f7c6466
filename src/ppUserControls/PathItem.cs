using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;

using ProcessPac.ObjectLogic;
using ProcessPac.Operations;
using ProcessPac.PathLists;
using ProcessPac.ppSupport;
using ProcessPac.RobotConfigurationTools;

namespace ProcessPac.ppUserControls
{
    /// <summary>
    /// One item of a path list (ItemListView): the head of a path (its divider), a move instruction
    /// (one item per target, so a circular move or a move with a via point has two), or an action
    /// instruction. The item draws a small symbol for what it stands for and reports clicks to the
    /// list through ItemClick and CursorImageChanged.
    /// </summary>
    public partial class PathItem : UserControl
    {
        #region Types

        public delegate void PathItemEventHandler(object r, PathItemEventData e);

        /// <summary>
        /// ItemType masks: a move to a robtarget, a move to a joint target, either move.
        /// </summary>
        public const int cTARGET = 1;
        public const int cJOINT_TARGET = 2;
        public const int cMOVE_INSTRUCTION = cTARGET | cJOINT_TARGET;

        /// <summary>
        /// The values of ItemType (bits, so they can be tested with masks).
        /// </summary>
        public static class PathItemType
        {
            public const int ItemTypeMotionInst = 1;
            public const int ItemTypeJointMotionInst = 2;
            public const int ItemTypePathDevider = 4;
            public const int ItemTypeActionInst = 8;
            public const int ItemTypeSyncPathWait = 16;
            public const int ItemTypeApproachInstruction = 32;
            public const int ItemTypeSyncPathStart = 64;
            public const int ItemTypeSyncPathEnd = 128;
            public const int ItemTypeMechUnitActionSet = 256;
            public const int ItemTypeMechUnitActionReset = 512;
        }

        /// <summary>
        /// ItemType values by what the list searches for: an instruction with a target, a command
        /// (a move to a joint target), the head of a path.
        /// </summary>
        public static class EItemType
        {
            public const int Instruction = PathItemType.ItemTypeMotionInst;
            public const int CmdOrClause = PathItemType.ItemTypeJointMotionInst;
            public const int ProcessPathProcCall = PathItemType.ItemTypePathDevider;
        }

        public static class ePathItemType
        {
            public const int Step = PathItemType.ItemTypeMotionInst;
        }

        public static class eItemType
        {
            public const int Comment = PathItemType.ItemTypeActionInst;
        }

        #endregion

        #region Variables

        public event PathItemEventHandler ItemClick;
        public event PathItemEventHandler CursorImageChanged;

        private int _Index;
        private PpRsData _RsData;
        private RsPathProcedure _Path;
        private int _InstructionIndex = -1;
        private bool _IsCircPoint;
        private bool _IsViaPoint;
        private int _ItemType;
        private int _InstructionType;
        private int _MotionType;
        private LgTarget _LgTarget;
        private RsJointTarget _JointTarget;
        private RsToolData _Tool;
        private PpSyncMoveData _SyncMoveData = new PpSyncMoveData(-1, string.Empty, false);
        private PpActiveMechUnits _ActiveMechUnits;
        private double[] _JointValues = new double[0];
        private string _ItemName = string.Empty;
        private string _ItemId = string.Empty;
        private string _Symbol = string.Empty;
        private string _ToolTipText = string.Empty;
        private int _RelatedIndex = -1;
        private bool _IsProcessSection;
        private bool _PriorPath;
        private bool _NextPath;
        private bool _Selected;
        private bool _Marked;
        private bool _IsActive;
        private bool _ShowProgPointer;
        private bool _ShowCursor;

        private static ToolTip s_ToolTip;

        /// <summary>
        /// Action of CursorImageChanged when the cursor was switched (Alt+click).
        /// </summary>
        private const int cActionCursorChanged = 10;
        /// <summary>
        /// A joint turning more than this between two moves counts as a change of configuration.
        /// </summary>
        private const double cConfigChangeAngle = Math.PI / 2;

        private static readonly Color cColorListActive = Color.White;
        private static readonly Color cColorListNotActive = Color.FromArgb(200, 200, 200);

        #endregion

        public PathItem()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.Selectable, false);
        }

        #region Init

        /// <summary>
        /// A move item: the target of the instruction at InstructionIndex, or its circle point
        /// (IsCircPoint) or via point (IsViaPoint). SyncMoveData is the MultiMove state of the
        /// list at this move.
        /// </summary>
        public void Init(int Index, PpRsData RsData, RsPathProcedure Path, int InstructionIndex, bool IsCircPoint, bool IsViaPoint, PpSyncMoveData SyncMoveData)
        {
            pvInit(Index, RsData, Path, InstructionIndex);
            _SyncMoveData = SyncMoveData;
            if (_SyncMoveData.SyncIdentName == null)
                _SyncMoveData.SyncIdentName = string.Empty;
            if (_SyncMoveData.UfMechUnitName == null)
                _SyncMoveData.UfMechUnitName = string.Empty;
            UpdateMotionItem(IsCircPoint, IsViaPoint);
        }

        /// <summary>
        /// An action instruction item (a move instruction there gives a move item).
        /// </summary>
        public void Init(int Index, PpRsData RsData, RsPathProcedure Path, int InstructionIndex)
        {
            pvInit(Index, RsData, Path, InstructionIndex);
            if (pvInstruction is RsMoveInstruction)
                UpdateMotionItem(false, false);
            else
                UpdateActionItem();
        }

        /// <summary>
        /// The head of a path, which stands for its procedure.
        /// </summary>
        public void Init(int Index, PpRsData RsData, RsPathProcedure Path)
        {
            pvInit(Index, RsData, Path, -1);
            UpdatePathDevider();
        }

        private void pvInit(int Index, PpRsData RsData, RsPathProcedure Path, int InstructionIndex)
        {
            _Index = Index;
            _RsData = RsData;
            _Path = Path;
            _InstructionIndex = InstructionIndex;
            _IsCircPoint = false;
            _IsViaPoint = false;
            _ItemType = 0;
            _InstructionType = 0;
            _MotionType = 0;
            _LgTarget = null;
            _JointTarget = null;
            _Tool = null;
            _SyncMoveData = new PpSyncMoveData(-1, string.Empty, false);
            _JointValues = new double[0];
            _RelatedIndex = -1;
            _IsProcessSection = false;
            _PriorPath = false;
            _NextPath = false;
            _Selected = false;
            _Marked = false;
            _ShowProgPointer = false;
            _ShowCursor = false;
            Control list = this.Parent;
            _IsActive = list != null && list.BackColor == cColorListActive;
        }

        #endregion

        #region Properties

        public int Index
        {
            get { return _Index; }
        }

        public PpRsData RsData
        {
            get { return _RsData; }
        }

        public RsPathProcedure PathProcedure
        {
            get { return _Path; }
        }

        /// <summary>
        /// Index of the instruction in PathProcedure, -1 for the head of a path.
        /// </summary>
        public int InstructionIndex
        {
            get { return _InstructionIndex; }
        }

        /// <summary>
        /// One of PathItemType.
        /// </summary>
        public int ItemType
        {
            get { return _ItemType; }
        }

        /// <summary>
        /// The instruction type flag of a move's target (1 air, 8 approach, 16 depart, 32, 64, 128
        /// process start, via and end); 0 for items that are no move.
        /// </summary>
        public int InstructionType
        {
            get { return _InstructionType; }
        }

        /// <summary>
        /// The move's MotionType as int; 0 for items that are no move.
        /// </summary>
        public int MotionType
        {
            get { return _MotionType; }
        }

        public bool IsMotionInst
        {
            get { return (_ItemType & cMOVE_INSTRUCTION) != 0; }
        }

        public LgTarget LgTarget
        {
            get { return _LgTarget; }
        }

        public bool HasTarget
        {
            get { return _LgTarget != null; }
        }

        public RsJointTarget JointTarget
        {
            get { return _JointTarget; }
        }

        public bool HasJointTarget
        {
            get { return _JointTarget != null; }
        }

        public bool IsCircTarget
        {
            get { return _IsCircPoint && _LgTarget != null; }
        }

        public bool IsViaTarget
        {
            get { return _IsViaPoint && _LgTarget != null; }
        }

        public bool IsViaJointPos
        {
            get { return _IsViaPoint && _JointTarget != null; }
        }

        public bool IsApproachOrDepart
        {
            get { return _InstructionType == PathInst.pitTypeSearch || _InstructionType == PathInst.pitTypeMoveBlend; }
        }

        /// <summary>
        /// Taken from the target; an action item takes it from the move before it.
        /// </summary>
        public bool IsProcessSection
        {
            get { return _IsProcessSection; }
            set { _IsProcessSection = value; this.Invalidate(); }
        }

        /// <summary>
        /// The tool of the move (the task's active tool when the instruction names none).
        /// </summary>
        public RsToolData Tool
        {
            get { return _Tool; }
        }

        public PpSyncMoveData SyncMoveData
        {
            get { return _SyncMoveData; }
        }

        public PpActiveMechUnits ActiveMechUnits
        {
            get { return _ActiveMechUnits; }
            set { _ActiveMechUnits = value; }
        }

        /// <summary>
        /// The robot's joint values at this item, as last reached (empty until known).
        /// </summary>
        public double[] JointValues
        {
            get { return _JointValues; }
            set { _JointValues = value ?? new double[0]; }
        }

        /// <summary>
        /// The item (an approach, depart, process start or end) this one is paired with, or -1.
        /// </summary>
        public int RelatedIndex
        {
            get { return _RelatedIndex; }
            set { _RelatedIndex = value; }
        }

        /// <summary>
        /// The name of the target or joint target, of the action instruction, or of the path.
        /// </summary>
        public string ItemName
        {
            get { return _ItemName; }
        }

        /// <summary>
        /// The number of the instruction in its path (1 for the first), with "c" for a circle point
        /// and "v" for a via point; the path's name for the head of a path.
        /// </summary>
        public string ItemId
        {
            get { return _ItemId; }
        }

        public string ItemNameWithID
        {
            get
            {
                if (_ItemType == PathItemType.ItemTypePathDevider)
                    return _ItemName;
                return _ItemName + " (" + _ItemId + ")";
            }
        }

        public string ToolTipText
        {
            get { return _ToolTipText; }
        }

        public bool HasJointProcTemplate
        {
            get
            {
                LgMoveInstruction lgMove = GetLgMoveInstruction;
                return lgMove != null && lgMove.HasJointProcTemplate;
            }
        }

        public bool HasLinearProcTemplate
        {
            get
            {
                LgMoveInstruction lgMove = GetLgMoveInstruction;
                return lgMove != null && lgMove.HasLinearProcTemplate;
            }
        }

        /// <summary>
        /// The move instruction of a move item, null otherwise.
        /// </summary>
        public LgMoveInstruction GetLgMoveInstruction
        {
            get
            {
                RsMoveInstruction move = pvInstruction as RsMoveInstruction;
                return move == null ? null : new LgMoveInstruction(move);
            }
        }

        /// <summary>
        /// The arm, wrist and tool configuration asked for at the target (the default one for
        /// items without a target).
        /// </summary>
        public RobotConfiguration GetConfigSetting
        {
            get
            {
                if (_LgTarget != null)
                    return _LgTarget.ConfigSetting;
                return new RobotConfiguration();
            }
        }

        /// <summary>
        /// The robtarget's configuration status as int; a joint target needs none and counts as
        /// existing.
        /// </summary>
        public int ConfigurationStatus
        {
            get
            {
                if (_LgTarget != null)
                    return (int)_LgTarget.Target.RobTarget.ConfigurationStatus;
                return (int)ABB.Robotics.RobotStudio.Stations.ConfigurationStatus.Existing;
            }
        }

        /// <summary>
        /// The item still stands for an instruction (or a path) of the station.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (_Path == null || _Path.Parent == null)
                    return false;
                if (_InstructionIndex < 0)
                    return _ItemType == PathItemType.ItemTypePathDevider;
                return _InstructionIndex < _Path.Instructions.Count;
            }
        }

        /// <summary>
        /// The item belongs to the path before the opened one (shown for its end only).
        /// </summary>
        public bool PriorPath
        {
            get { return _PriorPath; }
            set { _PriorPath = value; this.Invalidate(); }
        }

        public bool NextPath
        {
            get { return _NextPath; }
            set { _NextPath = value; this.Invalidate(); }
        }

        /// <summary>
        /// The active item of the list.
        /// </summary>
        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; this.Invalidate(); }
        }

        /// <summary>
        /// The item is part of a selected range.
        /// </summary>
        public bool Marked
        {
            get { return _Marked; }
            set { _Marked = value; this.Invalidate(); }
        }

        /// <summary>
        /// The list the item is in is the active one.
        /// </summary>
        public bool IsActive
        {
            get { return _IsActive; }
            set { _IsActive = value; this.Invalidate(); }
        }

        public bool ShowProgPointer
        {
            get { return _ShowProgPointer; }
            set { _ShowProgPointer = value; this.Invalidate(); }
        }

        public bool ShowCursor
        {
            get { return _ShowCursor; }
            set { _ShowCursor = value; this.Invalidate(); }
        }

        #endregion

        #region Public Methods

        public void UpdateMotionItem()
        {
            UpdateMotionItem(_IsCircPoint, _IsViaPoint);
        }

        /// <summary>
        /// Reads the move instruction again, e.g. after it was converted, as its circle point,
        /// its via point or its target.
        /// </summary>
        public void UpdateMotionItem(bool IsCircPoint, bool IsViaPoint)
        {
            _IsCircPoint = IsCircPoint;
            _IsViaPoint = IsViaPoint;
            _LgTarget = null;
            _JointTarget = null;
            RsMoveInstruction move = pvInstruction as RsMoveInstruction;
            if (move == null)
            {
                UpdateActionItem();
                return;
            }
            try
            {
                LgMoveInstruction lgMove = new LgMoveInstruction(move);
                _MotionType = (int)lgMove.MotionType;
                _Tool = lgMove.ToolData;
                RsTarget target = null;
                if (IsCircPoint)
                {
                    target = lgMove.CircPoint;
                    _ItemName = lgMove.CircPointName;
                }
                else if (IsViaPoint && lgMove.HasToPoint)
                {
                    target = lgMove.ViaPoint;
                    _ItemName = lgMove.ViaPointName;
                }
                else if (IsViaPoint)
                {
                    _JointTarget = lgMove.ViaJointTarget;
                    _ItemName = lgMove.ViaPointName;
                }
                else if (lgMove.HasToPoint)
                {
                    target = lgMove.ToPoint;
                    _ItemName = lgMove.ToPointName;
                }
                else if (lgMove.HasJointPos)
                {
                    _JointTarget = lgMove.JointTarget;
                    _ItemName = lgMove.JointPosName;
                }
                else
                {
                    _ItemName = move.Name;
                }

                if (target != null)
                {
                    _LgTarget = new LgTarget(target);
                    _ItemType = PathItemType.ItemTypeMotionInst;
                    _InstructionType = _LgTarget.InstructionType;
                    _IsProcessSection = _LgTarget.IsProcessSection;
                }
                else if (_JointTarget != null)
                {
                    _ItemType = PathItemType.ItemTypeJointMotionInst;
                    _InstructionType = new LgPpJointTarget(_JointTarget).InstructionType;
                    _IsProcessSection = false;
                    _JointValues = _JointTarget.GetRobotAxes(true).GetAxisValues();
                }
                else
                {
                    // A point given by a function (e.g. Offs) cannot be shown as a target.
                    _ItemType = PathItemType.ItemTypeMotionInst;
                    _InstructionType = lgMove.InstructionType;
                    _IsProcessSection = false;
                }

                if (_SyncMoveData.SyncMoveOn)
                    _SyncMoveData.IdentNo = lgMove.IdentNo;
                _ItemId = (_InstructionIndex + 1).ToString() + (IsCircPoint ? "c" : (IsViaPoint ? "v" : ""));
                _Symbol = pvMotionTypeLetter();
                _ToolTipText = pvInstructionText(move) + (_LgTarget != null ? Environment.NewLine + _LgTarget.InstructionTypeAsText : "");
            }
            catch (Exception ex)
            {
                Helper.OutputLog("PathItem " + _ItemName + ": ", ex);
            }
            pvUpdateToolTip();
            this.Invalidate();
        }

        /// <summary>
        /// Reads the action instruction again: its kind (a sync instruction, ActUnit, DeactUnit,
        /// a procedure call or another instruction) and, for sync instructions, its syncident.
        /// </summary>
        public void UpdateActionItem()
        {
            _LgTarget = null;
            _JointTarget = null;
            _MotionType = 0;
            _InstructionType = 0;
            _ItemType = PathItemType.ItemTypeActionInst;
            RsActionInstruction action = pvInstruction as RsActionInstruction;
            if (action == null)
            {
                _ItemName = string.Empty;
                _ItemId = (_InstructionIndex + 1).ToString();
                _Symbol = "?";
                this.Invalidate();
                return;
            }
            try
            {
                LgActionInstruction lgAction = new LgActionInstruction(action);
                _ItemName = action.Name;
                _ItemId = (_InstructionIndex + 1).ToString();
                switch (lgAction.InstructionType)
                {
                    case (int)PpInstructionTypes.WaitSyncTask:
                        _ItemType = PathItemType.ItemTypeSyncPathWait;
                        _SyncMoveData = new PpSyncMoveData(-1, pvFirstArgumentValue(action), _SyncMoveData.SyncMoveOn);
                        _Symbol = "W";
                        break;
                    case (int)PpInstructionTypes.SyncMoveOn:
                        _ItemType = PathItemType.ItemTypeSyncPathStart;
                        _SyncMoveData = new PpSyncMoveData(-1, pvFirstArgumentValue(action), true);
                        _Symbol = "S+";
                        break;
                    case (int)PpInstructionTypes.SyncMoveOff:
                        _ItemType = PathItemType.ItemTypeSyncPathEnd;
                        _SyncMoveData = new PpSyncMoveData(-1, pvFirstArgumentValue(action), false);
                        _Symbol = "S-";
                        break;
                    case (int)PpInstructionTypes.ActUnit:
                        _ItemType = PathItemType.ItemTypeMechUnitActionSet;
                        _Symbol = "A+";
                        break;
                    case (int)PpInstructionTypes.DeactUnit:
                        _ItemType = PathItemType.ItemTypeMechUnitActionReset;
                        _Symbol = "A-";
                        break;
                    default:
                        if (lgAction.IsPathProcedureCall)
                        {
                            _ItemType = PathItemType.ItemTypeApproachInstruction;
                            _Symbol = "P";
                        }
                        else
                        {
                            _Symbol = action.Name.Length > 2 ? action.Name.Substring(0, 2) : action.Name;
                        }
                        break;
                }
                _ToolTipText = pvInstructionText(action);
            }
            catch (Exception ex)
            {
                Helper.OutputLog("PathItem " + _ItemName + ": ", ex);
            }
            pvUpdateToolTip();
            this.Invalidate();
        }

        /// <summary>
        /// Reads the name of the path again.
        /// </summary>
        public void UpdatePathDevider()
        {
            _ItemType = PathItemType.ItemTypePathDevider;
            _InstructionType = 0;
            _MotionType = 0;
            _LgTarget = null;
            _JointTarget = null;
            _ItemName = _Path != null ? _Path.Name : string.Empty;
            _ItemId = _ItemName;
            _Symbol = "PROC";
            _ToolTipText = "PROC " + _ItemName;
            pvUpdateToolTip();
            this.Invalidate();
        }

        /// <summary>
        /// The move before a sync instruction takes that instruction's syncident, so the moves of
        /// the tasks meet there.
        /// </summary>
        public void UpdateSyncData(PpSyncMoveData SyncMoveData)
        {
            _SyncMoveData.SyncIdentName = SyncMoveData.SyncIdentName ?? string.Empty;
        }

        /// <summary>
        /// An instruction was added before this item's instruction.
        /// </summary>
        public void IncrementInstructionIndex()
        {
            _InstructionIndex++;
            pvUpdateItemId();
        }

        /// <summary>
        /// An instruction before this item's instruction was removed.
        /// </summary>
        public void DecrementInstructionIndex()
        {
            if (_InstructionIndex > 0)
                _InstructionIndex--;
            pvUpdateItemId();
        }

        /// <summary>
        /// Brings the item back to its size and redraws it, after the list or the item changed.
        /// </summary>
        public void PositionControls()
        {
            this.Size = new Size(36, 40);
            this.Invalidate();
        }

        /// <summary>
        /// Moves the robot (and the external axes) to the item; with MoveExtAxesOnly only the
        /// external axes. Shows the program pointer on success.
        /// </summary>
        public async Task<bool> JumpTo(bool MoveExtAxesOnly, bool updateController = true)
        {
            return await JumpToHelper.JumpToItem(this, MoveExtAxesOnly, updateController);
        }

        /// <summary>
        /// The robot of the task can reach the item: for a robtarget some configuration exists with
        /// the item's tool, for a joint target all robot axes lie within their limits.
        /// </summary>
        public async Task<bool> CanReach()
        {
            try
            {
                RsTask task = LgTask.GetRsTask(_Path);
                if (task == null || task.Mechanism == null)
                    return false;
                if (_LgTarget != null)
                {
                    RsToolData tool = _Tool ?? task.ActiveTool;
                    ConfigurationData[] configurations = await task.Mechanism.GetAllConfigurationsAsync(_LgTarget.Target, tool, true);
                    return configurations != null && configurations.Length > 0;
                }
                if (_JointTarget != null)
                {
                    double[] values = _JointTarget.GetRobotAxes(true).GetAxisValues();
                    double[] lower;
                    double[] upper;
                    task.Mechanism.GetJointLimits(out lower, out upper);
                    int count = Math.Min(values.Length, Math.Min(lower.Length, upper.Length));
                    for (int i = 0; i < count; i++)
                    {
                        if (values[i] < lower[i] || values[i] > upper[i])
                            return false;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                Helper.OutputLog(ItemNameWithID + " CanReach: ", ex);
            }
            return false;
        }

        public void SetConfiguration(ConfigurationData Config, RobotConfiguration ConfigSetting, ABB.Robotics.RobotStudio.Stations.ConfigurationStatus Status)
        {
            if (_LgTarget != null)
            {
                _LgTarget.SetConfiguration(Config, ConfigSetting, Status);
                this.Invalidate();
            }
        }

        /// <summary>
        /// Activates the mechanical units that are active at this item and deactivates the others.
        /// </summary>
        public bool SetMechanicalUnitActivationMode()
        {
            if (_ActiveMechUnits == null)
                return true;
            RsTask task = LgTask.GetRsTask(_Path);
            if (task == null)
                return false;
            return new LgTask(task).SetMechanicalUnitActivationMode(_ActiveMechUnits);
        }

        /// <summary>
        /// Moves the target so that the tool's contact tip has the given offset (x, y) and stick-out
        /// (z) from the reference point, with the tool's nominal stick-out.
        /// </summary>
        public void SetOffsetFromStickOut(Vector3 StickOut)
        {
            if (_LgTarget == null)
                return;
            LgTargetMath math = new LgTargetMath(_LgTarget.Target);
            using (LgPpTool tool = new LgPpTool(_Tool))
            {
                math.SetOffsetFromStickOut(StickOut, tool.Properties.NominalStickOut);
            }
            _LgTarget.SetTargetMatrix(math);
        }

        /// <summary>
        /// True when the robot changes its configuration between StartJointValues and this item's
        /// joint values: axis 1, 4 or 6 turns more than 90 degrees. Message names the axes.
        /// </summary>
        public bool ShowConfigurationWarning(double[] StartJointValues, out string Message)
        {
            Message = string.Empty;
            if (StartJointValues == null || StartJointValues.Length < 6 || _JointValues.Length < 6)
                return false;
            string axes = string.Empty;
            foreach (int axis in new int[] { 0, 3, 5 })
            {
                if (Math.Abs(_JointValues[axis] - StartJointValues[axis]) > cConfigChangeAngle)
                    axes += (axes.Length > 0 ? ", " : "") + (axis + 1).ToString();
            }
            if (axes.Length == 0)
                return false;
            Message = ItemNameWithID + ": configuration change, axis " + axes;
            return true;
        }

        #endregion

        #region GUI Methods

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int w = this.ClientSize.Width;
            int h = this.ClientSize.Height;
            int mid = h / 2;

            Color back = _IsActive ? cColorListActive : cColorListNotActive;
            if (_Selected)
                back = SystemColors.Highlight;
            else if (_Marked)
                back = Color.LightSteelBlue;
            using (SolidBrush brush = new SolidBrush(back))
                g.FillRectangle(brush, this.ClientRectangle);

            Color ink = _PriorPath || _NextPath ? Color.Gray : Color.Black;
            using (Pen line = new Pen(_IsProcessSection ? Color.Red : Color.DimGray, _IsProcessSection ? 3 : 1))
            {
                if (_ItemType == PathItemType.ItemTypePathDevider)
                    g.DrawLine(line, w / 2, mid, w, mid);
                else
                    g.DrawLine(line, 0, mid, w, mid);
            }

            Rectangle symbol = new Rectangle(w / 2 - 6, mid - 6, 12, 12);
            using (SolidBrush fill = new SolidBrush(pvSymbolColor()))
            using (Pen outline = new Pen(ink))
            using (Font small = new Font(FontFamily.GenericSansSerif, 6.5f))
            using (SolidBrush text = new SolidBrush(_Selected ? SystemColors.HighlightText : ink))
            using (StringFormat center = new StringFormat())
            {
                center.Alignment = StringAlignment.Center;
                center.LineAlignment = StringAlignment.Center;
                switch (_ItemType)
                {
                    case PathItemType.ItemTypeMotionInst:
                        if (IsCircTarget)
                        {
                            g.DrawEllipse(new Pen(fill.Color, 2), symbol);
                        }
                        else if (IsViaTarget)
                        {
                            Point[] diamond = new Point[] { new Point(w / 2, mid - 6), new Point(w / 2 + 6, mid), new Point(w / 2, mid + 6), new Point(w / 2 - 6, mid) };
                            g.FillPolygon(fill, diamond);
                            g.DrawPolygon(outline, diamond);
                        }
                        else
                        {
                            g.FillEllipse(fill, symbol);
                            g.DrawEllipse(outline, symbol);
                        }
                        g.DrawString(_Symbol, small, text, new RectangleF(0, 0, w, 10), center);
                        break;
                    case PathItemType.ItemTypeJointMotionInst:
                        g.FillRectangle(fill, symbol);
                        g.DrawRectangle(outline, symbol);
                        g.DrawString(_Symbol, small, text, new RectangleF(0, 0, w, 10), center);
                        break;
                    case PathItemType.ItemTypePathDevider:
                        using (SolidBrush bar = new SolidBrush(ink))
                            g.FillRectangle(bar, 2, 2, 4, h - 4);
                        g.DrawString(_Symbol, small, text, new RectangleF(6, 0, w - 6, 12), center);
                        break;
                    default:
                        Rectangle box = new Rectangle(w / 2 - 9, mid - 7, 18, 14);
                        g.FillRectangle(fill, box);
                        g.DrawRectangle(outline, box);
                        g.DrawString(_Symbol, small, Brushes.Black, box, center);
                        break;
                }
                g.DrawString(_ItemId, small, text, new RectangleF(0, h - 11, w, 11), center);
            }

            if (_ShowProgPointer)
            {
                Point[] pointer = new Point[] { new Point(w / 2 - 5, 0), new Point(w / 2 + 5, 0), new Point(w / 2, 7) };
                g.FillPolygon(Brushes.Gold, pointer);
                g.DrawPolygon(Pens.Black, pointer);
            }
            if (_ShowCursor)
            {
                using (Pen cursor = new Pen(Color.Red, 2))
                    g.DrawLine(cursor, w - 2, 0, w - 2, h);
            }
        }

        /// <summary>
        /// Air moves blue, approach and depart green, process moves red, action items grey.
        /// </summary>
        private Color pvSymbolColor()
        {
            if (!IsMotionInst)
                return _ItemType == PathItemType.ItemTypePathDevider ? Color.Black : Color.Gainsboro;
            if (_PriorPath || _NextPath)
                return Color.Silver;
            switch (_InstructionType)
            {
                case PathInst.pitTypeSearch:
                case PathInst.pitTypeMoveBlend:
                    return Color.LimeGreen;
                case PathInst.pitTypeProc:
                case PathInst.pitTypeSyncMoveStart:
                case PathInst.pitTypeMoveC:
                    return Color.Red;
                default:
                    return Color.RoyalBlue;
            }
        }

        /// <summary>
        /// Click selects the item, Ctrl+click adds it to the selection, Shift+click selects the
        /// range up to it, Alt+click sets the cursor. A right click selects the item and asks for its
        /// menu (on the left third of an approach or depart: the menu of its distance).
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left)
            {
                if ((Control.ModifierKeys & Keys.Alt) != 0)
                {
                    ShowCursor = !ShowCursor;
                    pvRaiseCursorImageChanged(cActionCursorChanged, e.Location);
                }
                else if ((Control.ModifierKeys & Keys.Shift) != 0)
                {
                    pvRaiseItemClick(ItemListView.e_ItemClickAction.MarkRange, e.Location);
                }
                else if ((Control.ModifierKeys & Keys.Control) != 0)
                {
                    pvRaiseItemClick(ItemListView.e_ItemClickAction.MarkOne, e.Location);
                }
                else
                {
                    if (!_IsActive)
                        pvRaiseItemClick(ItemListView.e_ItemClickAction.ActivateItemList, e.Location);
                    pvRaiseItemClick(ItemListView.e_ItemClickAction.Click, e.Location);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (!_IsActive)
                    pvRaiseItemClick(ItemListView.e_ItemClickAction.ActivateItemList, e.Location);
                if (!_Selected && !_Marked)
                    pvRaiseItemClick(ItemListView.e_ItemClickAction.Click, e.Location);
                if (IsApproachOrDepart && e.X < this.ClientSize.Width / 3)
                    pvRaiseItemClick(ItemListView.e_ItemClickAction.ConnectorMenu, e.Location);
                else
                    pvRaiseItemClick(ItemListView.e_ItemClickAction.ShowMenu, e.Location);
            }
        }

        /// <summary>
        /// A double-click on a move switches its program pointer.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (e.Button != MouseButtons.Left)
                return;
            if (IsMotionInst)
            {
                ShowProgPointer = !ShowProgPointer;
                pvRaiseCursorImageChanged((int)ItemListView.e_ItemClickAction.DoubleClick, e.Location);
            }
            pvRaiseItemClick(ItemListView.e_ItemClickAction.DoubleClick, e.Location);
        }

        private void pvRaiseItemClick(ItemListView.e_ItemClickAction Action, Point Location)
        {
            if (ItemClick != null)
                ItemClick(this, new PathItemEventData(_Index, _ItemType, (int)Action, pvListPosition(Location)));
        }

        private void pvRaiseCursorImageChanged(int Action, Point Location)
        {
            if (CursorImageChanged != null)
                CursorImageChanged(this, new PathItemEventData(_Index, _ItemType, Action, pvListPosition(Location)));
        }

        /// <summary>
        /// A point of the item in the coordinates of the list view (the parent of its panel), where
        /// the path view shows its menus.
        /// </summary>
        private Point pvListPosition(Point Location)
        {
            Control view = this.Parent != null ? this.Parent.Parent : null;
            if (view == null)
                return Location;
            return view.PointToClient(this.PointToScreen(Location));
        }

        private void pvUpdateToolTip()
        {
            if (s_ToolTip == null)
                s_ToolTip = new ToolTip();
            s_ToolTip.SetToolTip(this, _ToolTipText);
        }

        #endregion

        #region Private Helpers

        private RsInstruction pvInstruction
        {
            get
            {
                if (_Path == null || _InstructionIndex < 0 || _InstructionIndex >= _Path.Instructions.Count)
                    return null;
                return _Path.Instructions[_InstructionIndex];
            }
        }

        private void pvUpdateItemId()
        {
            if (_ItemType == PathItemType.ItemTypePathDevider)
                return;
            _ItemId = (_InstructionIndex + 1).ToString() + (_IsCircPoint ? "c" : (_IsViaPoint ? "v" : ""));
            this.Invalidate();
        }

        private string pvMotionTypeLetter()
        {
            if (_MotionType == (int)ABB.Robotics.RobotStudio.Stations.MotionType.Joint)
                return "J";
            if (_MotionType == (int)ABB.Robotics.RobotStudio.Stations.MotionType.Circular)
                return "C";
            if (_MotionType == (int)ABB.Robotics.RobotStudio.Stations.MotionType.Linear)
                return "L";
            return string.Empty;
        }

        private static string pvFirstArgumentValue(RsInstruction Instruction)
        {
            foreach (RsInstructionArgument argument in Instruction.InstructionArguments)
            {
                if (argument.Enabled && argument.Value.Length > 0)
                    return argument.Value;
            }
            return string.Empty;
        }

        /// <summary>
        /// The instruction as a line of RAPID, e.g. "MoveL Target_10, v1000, z10, tool0".
        /// </summary>
        private static string pvInstructionText(RsInstruction Instruction)
        {
            string text = Instruction.Name;
            string separator = " ";
            foreach (RsInstructionArgument argument in Instruction.InstructionArguments)
            {
                if (!argument.Enabled || argument.Value.Length == 0)
                    continue;
                text += separator + argument.Value;
                separator = ", ";
            }
            return text;
        }

        #endregion
    }
}
