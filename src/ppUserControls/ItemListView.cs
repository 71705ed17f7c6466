/*
 * Shows the instructions of the opened path procedures of one controller task as a horizontal
 * strip of PathItem controls inside pnItemList, with a narrow vertical label for the task name on
 * the left. FillItemList takes a browser tree node, resets the view and reads the task and its
 * mechanical units, then RefreshItemList rebuilds the strip. The strip holds the tail of the
 * preceding path (LoadEndOfLastPathProcedure) followed by a divider and the items of each opened
 * path (LoadPathProcedure); existing PathItem controls are reused slot by slot and surplus ones
 * are removed. The selection is a list of item indices with cached minimum and maximum, and
 * ActivePathItem is the single activated item that most query properties read. Clicks and keys
 * from the items, the panel and a hidden TreeView are turned into the public events for the host
 * to handle.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;

using ProcessPac.CAPI;
using ProcessPac.InstTemplates;
using ProcessPac.ObjectLogic;
using ProcessPac.PathLists;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using ProcessPac.RobotConfigurationTools;
using ProcessPac.TreeViewNodeData;

namespace ProcessPac.ppUserControls
{
    public partial class ItemListView : UserControl
    {
        /// <summary>
        /// Holds only PathItem controls: every access casts Controls[i] to PathItem. After a
        /// refresh, a child's position in Controls equals its PathItem.Index, because each loader
        /// calls Init with the slot number it fills.
        /// </summary>
        public System.Windows.Forms.Panel pnItemList;
        /// <summary>
        /// Set only through pvActivateItem and cleared by Clear and at the start of
        /// RefreshItemList. Many of the query properties below read it without a null check, so
        /// they need an activated item.
        /// </summary>
        public PathItem ActivePathItem;

        // Public Collection with all open paths
        private ArrayList _PathNodeList;
        /// <summary>
        /// Used as a set of path procedure names; the values are always empty strings. It is filled
        /// while loading and read by PathIsOpen.
        /// </summary>
        private Hashtable _PathNamesOpenPaths;
        /// <summary>
        /// Boxed int item indices. pvActivateItem and SelectedRange put the active item's index
        /// first; entries after it are marked items, which is why unmarking loops start at 1.
        /// </summary>
        public ArrayList SelectedItems;

        /// <summary>
        /// Vertical label, 16 pixels wide, for the task name; its background takes the task's path
        /// colour on each refresh.
        /// </summary>
        private VLabel vlTaskName;
        /// <summary>
        /// Static, so shared by every instance; each BuildControls call assigns them again with the
        /// same values.
        /// </summary>
        private static Color _BackColorActive;
        private static Color _BackColorNotActive;
        private bool _IsActive;

        /// <summary>
        /// Height used when the panel's client area is tall enough; SetItemListHeight switches
        /// between these two sizes.
        /// </summary>
        private const int _SizeWithNoSlideBar = 56;
        private const int _SizeWithSlideBar = 70;
        /// <summary>
        /// Current height of the label, the panel and the control as a whole; also returned by
        /// ControlSize.
        /// </summary>
        private int _SizeLast;

        /// <summary>
        /// Compared with PathItem.MotionType by the circular/linear conversion checks and
        /// AdjustCirclePoint.
        /// </summary>
        private const int _MotionTypeLinear = 1;
        private const int _MotionTypeCircle = 2;
        /// <summary>
        /// Action code that PathItem reports through CursorImageChanged when its cursor flag
        /// changes; it lies above the values of e_ItemClickAction (0 to 9).
        /// </summary>
        private const int _ActionCursorChanged = 10;

        // Public events and delegates
        public event PathViewMoveConvert MoveConvert;
        /// <summary>
        /// Raised to the host; each raise site checks for null first, so an event with no
        /// subscriber is simply skipped.
        /// </summary>
        public event ItemListViewEventHandler SetViewActive;
        public event ItemListViewEventHandler DeleteProc;
        public event ItemListViewEventHandler ReActivateView;
        public event ItemListViewEventHandler TargetSelected;
        public event ItemListViewEventHandler ItemClick;
        public event ItemListViewEventHandler ItemDoubleClick;
        public event ItemListViewEventHandler AnyClick;
        public event ItemListViewEventHandler UpdateToolbar;
        public event ItemListItemClickEventHandler ShowMenu;
        /// <summary>
        /// Delegate types for the events above; ItemListItemClickEventHandler carries index, item
        /// type, action and mouse position.
        /// </summary>
        public delegate void PathViewMoveConvert(object sender, EventArgs e);
        public delegate void ItemListViewEventHandler(object r, System.EventArgs e);
        public delegate void ItemListItemClickEventHandler(object r, PathItemEventData e);

        /// <summary>
        /// The one item showing the program pointer, or null. SetProgPointer and
        /// pathItem_ImageChanged switch the flag off on the old item before replacing it, so one
        /// item at a time carries it.
        /// </summary>
        private PathItem m_PointerItem;
        /// <summary>
        /// The one item showing the cursor, or null; kept single in the same way by
        /// pathItem_ImageChanged.
        /// </summary>
        private PathItem m_CursorItem;
        /// <summary>
        /// Position of this view in its owner's list, fixed by the constructor.
        /// </summary>
        private int _pathViewListIndex;
        /// <summary>
        /// Browser node whose paths are shown; its Tag is read as NodeBase (and as NodePath or
        /// NodePartCycle depending on NodeType).
        /// </summary>
        private TreeNode _selectedBrowserNode;
        /// <summary>
        /// Cache for SelectedIndexMin; -1 means recompute from SelectedItems. Handlers that change
        /// the selection reset both caches to -1.
        /// </summary>
        private int _selectedIndexMin;
        private int _selectedIndexMax;
        /// <summary>
        /// Number of items loaded from the preceding path; indices below it belong to that path and
        /// are marked PriorPath.
        /// </summary>
        private int _indexStartOfFirstPath;
        public bool BaseFrameMoved;
        /// <summary>
        /// Mechanical unit of another task in the same controller that coordinates this task's base
        /// frame; found in FillItemList, null when none.
        /// </summary>
        public PpActiveMechUnit MovedByMechUnit;

        /// <summary>
        /// Hidden receiver of keyboard input; it is given focus after clicks so that Delete and
        /// arrow keys reach m_KeyEventControl_KeyDown.
        /// </summary>
        private System.Windows.Forms.TreeView m_KeyEventControl;

        /// <summary>
        /// Ordered history of active mechanical unit sets. Entry 0 is the task's base set from
        /// FillItemList; each set/reset action pushes a changed copy and items take
        /// LastActiveMechUnits as they are loaded.
        /// </summary>
        private PpActiveMechUnitsList _activeMechUnitsList = new PpActiveMechUnitsList();
        /// <summary>
        /// Controller and task index of the shown task; replaced in FillItemList from the selected
        /// node's tag.
        /// </summary>
        private PpRsData _RsData;

        /// <summary>
        /// Set to true at the end of each RefreshItemList that completes without an exception.
        /// </summary>
        public bool ItemListRefreshed;

        /// <summary>
        /// Last horizontal scroll position in the form AutoScrollPosition returns (negative
        /// offsets); the Paint handler restores it.
        /// </summary>
        private Point _LastAutoScrollPosition = new Point(0, 0);
        /// <summary>
        /// True while the code itself changes the scroll position, so the Paint and Scroll handlers
        /// leave the recorded position alone.
        /// </summary>
        private bool _SettingAutoScrollPosition;

        /// <summary>
        /// Starts on controller 0, task 0 until FillItemList reads the real indices from the
        /// selected node.
        /// </summary>
        public ItemListView()
        {
            _RsData = new PpRsData(0, 0);
            // Must run before BuildControls, which uses pnItemList and m_KeyEventControl created
            // here.
            InitializeComponent();
            _pathViewListIndex = 0;
            _IsActive = false;
            BuildControls();
        }

        /// <summary>
        /// Same as the default constructor but records the index of this view in its owner's list.
        /// </summary>
        public ItemListView(int PathViewListIndex)
        {
            _RsData = new PpRsData(0, 0);
            InitializeComponent();
            _pathViewListIndex = PathViewListIndex;
            _IsActive = false;
            BuildControls();
        }

        /// <summary>
        /// Creates the collections and the task label, sets the initial size and wires the mouse,
        /// key and paint handlers; called once per constructor.
        /// </summary>
        private void BuildControls()
        {
            this.SuspendLayout();

            _BackColorActive = Color.White;
            _BackColorNotActive = Color.FromArgb(200, 200, 200);

            _PathNodeList = new ArrayList();
            _PathNamesOpenPaths = new Hashtable();
            // Created here so the selection properties can count it before any list is filled.
            SelectedItems = new ArrayList();

            vlTaskName = new VLabel();
            vlTaskName.DisplayNormal = false;
            vlTaskName.BorderStyle = BorderStyle.None;
            // Added after the designer controls and brought to the front below so the label is
            // drawn over the panel's left edge.
            this.Controls.Add(vlTaskName);

            _IsActive = false;
            pnItemList.BackColor = _BackColorNotActive;

            vlTaskName.BringToFront();

            // The first layout starts from the no-scrollbar height; SetControlsSizeAndLocation may
            // change it to the other size.
            _SizeLast = _SizeWithNoSlideBar;
            SetControlsSizeAndLocation(this.Width);

            // The panel's empty area and the task label share the same handlers, so clicking
            // either one activates the view or opens the menu.
            pnItemList.Click += new EventHandler(Form_Click);
            pnItemList.MouseDown += new MouseEventHandler(Form_MouseDown);
            pnItemList.MouseUp += new MouseEventHandler(Form_MouseUp);

            vlTaskName.Click += new EventHandler(Form_Click);
            vlTaskName.MouseDown += new MouseEventHandler(Form_MouseDown);
            vlTaskName.MouseUp += new MouseEventHandler(Form_MouseUp);

            // Top lies at the label's height plus 100, below the control's height of 56 or 70, so
            // the tree view sits outside the visible area yet can still take focus.
            m_KeyEventControl.Location = new Point(vlTaskName.Left, vlTaskName.Top + vlTaskName.Height + 100);
            m_KeyEventControl.KeyDown += new KeyEventHandler(m_KeyEventControl_KeyDown);

            pnItemList.Paint += new PaintEventHandler(ItemList_Paint);

            this.ResumeLayout(true);

        }

        /// <summary>
        /// Keeps the horizontal scroll position where it was last recorded whenever the panel
        /// repaints, unless code is scrolling on purpose. Example: recorded X is -120 and the panel
        /// now reports -40; the setter gets (120, 0) because AutoScrollPosition is set with
        /// positive values but read back as negative, and -120 is recorded again. The vertical
        /// position is always set to 0.
        /// </summary>
        private void ItemList_Paint(object sender, PaintEventArgs e)
        {
            if (!_SettingAutoScrollPosition)
            {
                Point p = pnItemList.AutoScrollPosition;
                if (_LastAutoScrollPosition.X != p.X)
                {
                    // Scroll is detached while the position is restored so ItemList_Scroll takes
                    // no part, and reattached once the new position has been recorded.
                    pnItemList.Scroll -= new ScrollEventHandler(ItemList_Scroll);
                    pnItemList.AutoScrollPosition = new Point(Math.Abs(_LastAutoScrollPosition.X), 0);
                    _LastAutoScrollPosition = pnItemList.AutoScrollPosition;
                    pnItemList.Scroll += new ScrollEventHandler(ItemList_Scroll);
                }
            }
        }

        /// <summary>
        /// Records the position after a user scroll so the Paint handler restores this one rather
        /// than an older one.
        /// </summary>
        private void ItemList_Scroll(object sender, ScrollEventArgs e)
        {
            if (!_SettingAutoScrollPosition)
            {
                _LastAutoScrollPosition = pnItemList.AutoScrollPosition;
            }
        }

        /// <summary>
        /// Returns the robot configuration that applies at item Index: the item's own setting if it
        /// is a motion instruction, else the nearest prior motion item's (circle points excluded).
        /// An index out of range, or no motion item before it, falls back to the task mechanism's
        /// configuration, and a task without a mechanism yields a new default RobotConfiguration.
        /// </summary>
        public RobotConfiguration GetConfigSetting(int Index)
        {
            if (Index >= 0 && Index < pnItemList.Controls.Count)
            {
                PathItem Item = (PathItem)pnItemList.Controls[Index];
                if (!Item.IsMotionInst)
                {
                    Item = ListViewHelper.GetPriorMotionItem(pnItemList, Index, false, false, true);
                }
                if (Item != null)
                {
                    return Item.GetConfigSetting;
                }
            }
            Mechanism MainMechUnit = new LgTask(_RsData).Task.Mechanism;
            if (MainMechUnit != null)
            {
                LgMech Mech = new LgMech(MainMechUnit);
                return Mech.GetConfigSetting();
            }
            return new RobotConfiguration();
        } // fn GetConfigSetting

        /// <summary>
        /// Builds a default name for a search instruction inserted at Index: the search prefix plus
        /// a seam name. It walks forward from the item after the path's start, counting proc
        /// instructions. The first proc after Index gives its own seam name if it has one,
        /// otherwise the task's seam prefix plus the count; reaching a divider first gives the
        /// count plus one. Example: start at 5, Index 8, procs at 6 and 10 with no seam name; 6
        /// makes the count 1, 10 makes it 2 and returns prefix+seam prefix+"2". Index equal to the
        /// start, or no start found, gives number 1.
        /// </summary>
        public string InitSearchName(int Index)
        {
            int SeamNr = 0;
            LgTask lgTask = new LgTask(_RsData);
            string PreFix = Properties.Resources.DEFAULT_SEARCH_PRE_FIX;
            int StartPathIndex = ListViewHelper.ItemIndexForPathOfStart(pnItemList, Index);
            if (StartPathIndex != -1 && Index != StartPathIndex)
            {
                for (int i = StartPathIndex + 1; i < pnItemList.Controls.Count; i++)
                {
                    PathItem Item = (PathItem)pnItemList.Controls[i];
                    if (Item.ItemType == PathItem.PathItemType.ItemTypePathDevider)
                    {
                        SeamNr++;
                        return PreFix + lgTask.SeamNamePrefix + SeamNr.ToString();
                    }
                    if (Item.InstructionType == PathInst.pitTypeProc)
                    {
                        SeamNr++;
                        if (i > Index)
                        {
                            // The proc item's instruction is read from its path procedure at its
                            // own instruction index and must be an RsMoveInstruction for the cast.
                            LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Item.PathProcedure.Instructions[Item.InstructionIndex]);
                            string sName = lgMoveInstruction.GetSeamName(true);
                            if (sName != string.Empty)
                            {
                                return PreFix + sName;
                            }
                            return PreFix + lgTask.SeamNamePrefix + SeamNr.ToString();
                        }
                    }
                }
            }
            SeamNr++;
            return PreFix + lgTask.SeamNamePrefix + SeamNr.ToString();
        }

        /// <summary>
        /// Checks the mechanical unit history built while loading, not the controller's current
        /// activation state.
        /// </summary>
        public bool IsInMechUnitCollection(string MechUnitName)
        {
            return _activeMechUnitsList.Contains(MechUnitName);
        }

        /// <summary>
        /// Thin wrapper: the lookup logic sits in ListViewHelper and works on the panel's item
        /// order.
        /// </summary>
        public string GetProcessTemplateName(int Index, bool SearchForward)
        {
            return ListViewHelper.GetProcessTemplateNameByIndex(pnItemList, Index, SearchForward);
        }

        /// <summary>
        /// Like GetProcessTemplateName, but asks ListViewHelper for the stored template name.
        /// </summary>
        public string GetStoredProcessTemplateName(int Index, bool SearchForward)
        {
            return ListViewHelper.StoredProcessTemplateNameByIndex(pnItemList, Index, SearchForward);
        }

        /// <summary>
        /// Finds the stored template name for the item and resolves it to a Process through the
        /// browser tool window, which must host a PpBrowser for the casts to succeed.
        /// </summary>
        public Process GetPpProcessDefinitionByIndex(int Index, bool SearchForward)
        {
            string AppTemplateName = ListViewHelper.StoredProcessTemplateNameByIndex(pnItemList, Index, SearchForward);
            return ((PathViews.PpBrowser)((Window)MainClass.m_BrowserToolWindow).Control).PpApplicationTemplateByName(_RsData.ControllerIndex, _RsData.TaskIndex, AppTemplateName);
        }

        public PathItem GetPathItemByIndex(int Index)
        {
            return ListViewHelper.PathItemByIndex(pnItemList, Index);
        }

        /// <summary>
        /// Parameters pass through to ListViewHelper.GetPriorMotionItem; the other wrappers below
        /// do the same for their helper calls.
        /// </summary>
        public PathItem GetPriorMotionPathItemByIndex(int Index, bool TargetItemOnly, bool SamePathOnly, bool ExcludeCircPoints)
        {
            return ListViewHelper.GetPriorMotionItem(pnItemList, Index, TargetItemOnly, SamePathOnly, ExcludeCircPoints);
        }

        public PathItem GetNextMotionPathItemByIndex(int Index, bool TargetItemOnly)
        {
            return ListViewHelper.GetNextMotionItem(pnItemList, Index, TargetItemOnly);
        }

        public PathItem GetMotionItemByIndex(int Index, bool TargetItemOnly, bool SamePathOnly)
        {
            return ListViewHelper.GetMotionItem(pnItemList, Index, TargetItemOnly, SamePathOnly);
        }

        /// <summary>
        /// Finds the item that matches SyncMoveData within a synchronized section, scanning forward
        /// from StartIndex. With SyncMoveOn it matches IdentNo, otherwise MotionItemIndex, within
        /// items whose SyncIdentName equals the requested one. Fallbacks, in order: the last
        /// same-name item with a smaller number, then the last motion item seen before the matching
        /// sync item, then null. StartIndex out of range returns null at once.
        /// </summary>
        public PathItem GetPathItemBySyncIdentAndIdentNo(int StartIndex, PpSyncMoveData SyncMoveData)
        {
            if (StartIndex < 0 || StartIndex >= pnItemList.Controls.Count)
            {
                return null;
            }
            // Chooses between the two matching modes below for the whole scan.
            bool SyncIdentFoundOnly = SyncMoveData.SyncMoveOn;
            PathItem MinNextSyncIdentFound = null;
            PathItem SyncIdentFound = null;
            bool SyncIdentNameStarted = false;
            PathItem SyncPathStart = null;
            for (int i = StartIndex; i < pnItemList.Controls.Count; i++)
            {
                PathItem Item = (PathItem)pnItemList.Controls[i];
                // Sync wait/start/end items open the search window when their ident name matches;
                // a sync item with another name after that closes it.
                if (Item.ItemType == PathItem.PathItemType.ItemTypeSyncPathWait ||
                    Item.ItemType == PathItem.PathItemType.ItemTypeSyncPathStart ||
                    Item.ItemType == PathItem.PathItemType.ItemTypeSyncPathEnd)
                {
                    if (Item.SyncMoveData.SyncIdentName == SyncMoveData.SyncIdentName)
                    {
                        SyncIdentNameStarted = true;
                    }
                    else
                    {
                        if (SyncIdentNameStarted)
                        {
                            break;
                        }
                    }
                }
                else if (Item.IsMotionInst)
                {
                    // Updated only until the first matching sync item appears, so it ends as the
                    // motion item nearest before the section.
                    if (!SyncIdentNameStarted)
                    {
                        MinNextSyncIdentFound = Item;
                    }
                    if (SyncIdentFoundOnly)
                    {
                        if (Item.SyncMoveData.SyncIdentName == SyncMoveData.SyncIdentName)
                        {
                            // Example: looking for IdentNo 3 and seeing 1 and 2 keeps item 2; a 3
                            // is returned at once.
                            if (Item.SyncMoveData.IdentNo < SyncMoveData.IdentNo)
                            {
                                SyncIdentFound = Item;
                            }
                            else if (Item.SyncMoveData.IdentNo == SyncMoveData.IdentNo)
                            {
                                return Item;
                            }
                        }
                    }
                    else
                    {
                        bool ProcIdentFound = false;
                        bool SyncIdentStartFound = false;
                        // SyncPathStart holds the item of the previous iteration, so this checks
                        // whether the immediately preceding item was a sync item.
                        if (SyncPathStart != null)
                        {
                            int iType = SyncPathStart.ItemType;
                            if (iType == PathItem.PathItemType.ItemTypeSyncPathWait || iType == PathItem.PathItemType.ItemTypeSyncPathStart || iType == PathItem.PathItemType.ItemTypeSyncPathEnd)
                            {
                                SyncIdentStartFound = true;
                            }
                        }
                        // A motion item with MotionItemIndex 0 right after a same-name sync item
                        // is taken as the first motion of that section.
                        if (SyncIdentStartFound && SyncPathStart.SyncMoveData.SyncIdentName == SyncMoveData.SyncIdentName && Item.SyncMoveData.MotionItemIndex == 0)
                        {
                            ProcIdentFound = true;
                        }

                        // When a later motion in the section is requested, this first motion item
                        // is returned.
                        if (ProcIdentFound && SyncMoveData.MotionItemIndex > 0)
                        {
                            return Item;
                        }

                        if (Item.SyncMoveData.SyncIdentName == SyncMoveData.SyncIdentName)
                        {
                            // Same smaller/equal rule as the IdentNo mode, applied to
                            // MotionItemIndex.
                            if (Item.SyncMoveData.MotionItemIndex < SyncMoveData.MotionItemIndex)
                            {
                                SyncIdentFound = Item;
                            }
                            else if (Item.SyncMoveData.MotionItemIndex == SyncMoveData.MotionItemIndex)
                            {
                                return Item;
                            }
                        }
                        else
                        {
                            // A motion item with another ident name after a smaller match ends the
                            // search with that match.
                            if (SyncIdentFound != null)
                            {
                                return SyncIdentFound;
                            }
                        }
                    }
                }
                // Remembered for the check at the top of the motion branch in the next iteration.
                SyncPathStart = Item;
            }
            if (SyncIdentFound != null)
            {
                return SyncIdentFound; // in case we find no exact match
            }

            if (MinNextSyncIdentFound != null)
            {
                return MinNextSyncIdentFound;
            }
            return null;
        }

        public int PathViewListIndex
        {
            get { return _pathViewListIndex; }
        }

        public int ControllerIndex
        {
            get { return _RsData.ControllerIndex; }
        }

        public int TaskIndex
        {
            get { return _RsData.TaskIndex; }
        }

        /// <summary>
        /// Returns a new PpRsData built from the current indices, so a caller's changes to it do
        /// not reach _RsData.
        /// </summary>
        public PpRsData RsData
        {
            get { return new PpRsData(_RsData.ControllerIndex, _RsData.TaskIndex); }
        }

        /// <summary>
        /// -1 when no item is active. The setter activates with motion-only on, so a non-motion
        /// index moves forward to the next motion item.
        /// </summary>
        public int ActiveIndex
        {
            get
            {
                if (ActivePathItem != null)
                {
                    return ActivePathItem.Index;
                }
                return -1;
            }
            set
            {
                pvActivateItem(value, true, false);
            }
        }

        /// <summary>
        /// Work object of the active motion item; for another item, that of the nearest prior
        /// target item in the same path, then the next target item, and finally the task's active
        /// work object; with no active item, the task's active work object.
        /// </summary>
        public string WorkObjectName
        {
            get
            {
                if (ActivePathItem != null)
                {
                    if (ActivePathItem.ItemType == PathItem.PathItemType.ItemTypeMotionInst)
                    {
                        return ActivePathItem.LgTarget.Target.WorkObject.Name;
                    }
                    else
                    {
                        PathItem Item1 = ListViewHelper.GetPriorMotionItem(pnItemList, ActivePathItem.Index, true, true, false);
                        if (Item1 != null)
                        {
                            return Item1.LgTarget.Target.WorkObject.Name;
                        }
                        PathItem Item2 = ListViewHelper.GetNextMotionItem(pnItemList, ActivePathItem.Index, true);
                        if (Item2 != null)
                        {
                            return Item2.LgTarget.Target.WorkObject.Name;
                        }
                        return ((Station)Project.ActiveProject).Irc5Controllers[_RsData.ControllerIndex].Tasks[_RsData.TaskIndex].ActiveWorkObject.Name;
                    }
                }
                else
                {
                    return ((Station)Project.ActiveProject).Irc5Controllers[_RsData.ControllerIndex].Tasks[_RsData.TaskIndex].ActiveWorkObject.Name;
                }
            }
        }

        /// <summary>
        /// Tool name found by the same fallback order as WorkObjectName, ending with the task's
        /// active tool.
        /// </summary>
        public string ToolDataName
        {
            get
            {
                if (ActivePathItem != null)
                {
                    if (ActivePathItem.ItemType == PathItem.PathItemType.ItemTypeMotionInst)
                    {
                        return ActivePathItem.Tool.Name;
                    }
                    else
                    {
                        PathItem Item1 = ListViewHelper.GetPriorMotionItem(pnItemList, ActivePathItem.Index, true, true, false);
                        if (Item1 != null)
                        {
                            return Item1.Tool.Name;
                        }
                        PathItem Item2 = ListViewHelper.GetNextMotionItem(pnItemList, ActivePathItem.Index, true);
                        if (Item2 != null)
                        {
                            return Item2.Tool.Name;
                        }
                        return ((Station)Project.ActiveProject).Irc5Controllers[_RsData.ControllerIndex].Tasks[_RsData.TaskIndex].ActiveTool.Name;
                    }
                }
                else
                {
                    return ((Station)Project.ActiveProject).Irc5Controllers[_RsData.ControllerIndex].Tasks[_RsData.TaskIndex].ActiveTool.Name;
                }
            }
        }

        /// <summary>
        /// A range may be deleted unless it starts inside the preceding path's items; a single
        /// selection may be deleted unless it is a path divider. With one or no selected item it
        /// reads ActivePathItem.
        /// </summary>
        public bool SelectionCanBeDeleted
        {
            get
            {
                if (SelectedItems.Count > 1)
                {
                    if (SelectedIndexMin < _indexStartOfFirstPath)
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    if (ActivePathItem.ItemType == PathItem.PathItemType.ItemTypePathDevider)
                    {
                        return false;
                    }
                    return true;
                }
            }
        }

        /// <summary>
        /// True only if every item from SelectedIndexMin to SelectedIndexMax is selected or marked,
        /// lies in the same path procedure as the first, has a target and is a pitTypeMoveL
        /// instruction; the first gap or mismatch gives false.
        /// </summary>
        public bool SelectionCanBeConvertedToProcess
        {
            get
            {
                bool Result = true;
                PathItem Item = (PathItem)pnItemList.Controls[SelectedIndexMin];
                string CurrentPath = Item.PathProcedure.Name;
                for (int i = SelectedIndexMin; i <= SelectedIndexMax; i++)
                {
                    Item = (PathItem)pnItemList.Controls[i];
                    if (Item.Selected || Item.Marked)
                    {
                        if (Item.PathProcedure.Name != CurrentPath)
                        {
                            Result = false;
                            break;
                        }
                        if (!Item.HasTarget || Item.InstructionType != PathInst.pitTypeMoveL)
                        {
                            Result = false;
                            break;
                        }
                    }
                    else
                    {
                        Result = false;
                        break;
                    }
                }
                return Result;
            }
        }

        /// <summary>
        /// True when the range starts on a sync-path-start item and ends on a sync-path-end item;
        /// both lookups must return an item.
        /// </summary>
        public bool IsMultiMoveSection
        {
            get
            {
                if (ListViewHelper.PathItemByIndex(pnItemList, SelectedIndexMin).ItemType != PathItem.PathItemType.ItemTypeSyncPathStart)
                {
                    return false;
                }
                if (ListViewHelper.PathItemByIndex(pnItemList, SelectedIndexMax).ItemType != PathItem.PathItemType.ItemTypeSyncPathEnd)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// True as soon as any item in the selected range carries sync move data with SyncMoveOn.
        /// </summary>
        public bool HasMultiMoveInstructions
        {
            get
            {
                for (int i = SelectedIndexMin; i <= SelectedIndexMax; i++)
                {
                    PathItem Item = (PathItem)pnItemList.Controls[i];
                    if (Item.SyncMoveData.SyncMoveOn)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The active item must be a pitTypeMoveL with a robtarget rather than a joint target, and
        /// the item right after it must be a proc instruction.
        /// </summary>
        public bool SelectionCanBeConvertedToApproach
        {
            get
            {
                if (ActivePathItem.InstructionType == PathInst.pitTypeMoveL && !ActivePathItem.HasJointTarget)
                {
                    PathItem Item = ListViewHelper.PathItemByIndex(pnItemList, ActivePathItem.Index + 1);
                    if (Item != null)
                    {
                        if (Item.InstructionType == PathInst.pitTypeProc)
                        {
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Offered for a proc item whose RelatedIndex is -1, meaning LoadPathProcedure linked no
        /// search item before it.
        /// </summary>
        public bool ShowAddApproachInstructionMenu
        {
            get
            {
                if (ActivePathItem.InstructionType == PathInst.pitTypeProc && ActivePathItem.RelatedIndex == -1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Offered for a pitTypeMoveC item that is not a circle point and has no linked
        /// pitTypeMoveBlend item after it.
        /// </summary>
        public bool ShowAddDepartInstructionMenu
        {
            get
            {
                if (ActivePathItem.InstructionType == PathInst.pitTypeMoveC && ActivePathItem.RelatedIndex == -1 && !ActivePathItem.IsCircTarget)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The active proc item, not a circle point, must directly follow a pitTypeMoveC item.
        /// </summary>
        public bool SelectionCanBeConvertedToProcVia
        {
            get
            {
                if (!ActivePathItem.IsCircTarget && ActivePathItem.InstructionType == PathInst.pitTypeProc)
                {
                    PathItem Item = ListViewHelper.PathItemByIndex(pnItemList, ActivePathItem.Index - 1);
                    if (Item != null)
                    {
                        if (Item.InstructionType == PathInst.pitTypeMoveC)
                        {
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Same as the approach check, but the neighbour examined is the item before, which must be
        /// a pitTypeMoveC.
        /// </summary>
        public bool SelectionCanBeConvertedToDepart
        {
            get
            {
                if (ActivePathItem.InstructionType == PathInst.pitTypeMoveL && !ActivePathItem.HasJointTarget)
                {
                    PathItem Item = ListViewHelper.PathItemByIndex(pnItemList, ActivePathItem.Index - 1);
                    if (Item != null)
                    {
                        if (Item.InstructionType == PathInst.pitTypeMoveC)
                        {
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Search, proc and sync-move-start types never allow it; a pitTypeMoveC allows it only
        /// without a linked item; every other type allows it outside a process section.
        /// </summary>
        public bool AllButProcCanbeAdded
        {
            get
            {
                switch (ActivePathItem.InstructionType)
                {
                    case PathInst.pitTypeSearch:
                    case PathInst.pitTypeProc:
                    case PathInst.pitTypeSyncMoveStart:
                        {
                            return false;
                        }
                    case PathInst.pitTypeMoveC:
                        {
                            if (ActivePathItem.RelatedIndex != -1)
                                return false;
                            return true;
                        }
                    default:
                        {
                            if (ActivePathItem.IsProcessSection)
                                return false;
                            return true;
                        }
                }
            }
        }

        public bool ActiveItemIsCircOrViaTarget
        {
            get
            {
                if (ActivePathItem.IsCircTarget || ActivePathItem.IsViaTarget)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Exactly two adjacent items: the first must be a circle point of a circular move, the
        /// second the circular move's own target, and neither may be a proc, search or (second)
        /// blend type; the first also may not be a pitTypeMoveC.
        /// </summary>
        public bool SelectionCanBeConvertedToLinear
        {
            get
            {
                if (TwoConsecutiveItemsSelected())
                {
                    PathItem Item1 = (PathItem)pnItemList.Controls[SelectedIndexMin];
                    PathItem Item2 = (PathItem)pnItemList.Controls[SelectedIndexMax];
                    if (Item1.MotionType != _MotionTypeCircle || !Item1.IsCircTarget)
                    {
                        return false;
                    }
                    if (Item1.InstructionType == PathInst.pitTypeProc)
                    {
                        return false;
                    }
                    if (Item1.InstructionType == PathInst.pitTypeMoveC)
                    {
                        return false;
                    }
                    if (Item1.InstructionType == PathInst.pitTypeSearch)
                    {
                        return false;
                    }
                    if (Item2.MotionType != _MotionTypeCircle || Item2.IsCircTarget)
                    {
                        return false;
                    }
                    if (Item2.InstructionType == PathInst.pitTypeProc)
                    {
                        return false;
                    }
                    if (Item2.InstructionType == PathInst.pitTypeSearch)
                    {
                        return false;
                    }
                    if (Item2.InstructionType == PathInst.pitTypeMoveBlend)
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Exactly two adjacent linear items, neither a proc, search or sync-move-end type; the
        /// first may not be a pitTypeMoveC and the second not a pitTypeMoveBlend.
        /// </summary>
        public bool SelectionCanBeConvertedToCircular
        {
            get
            {
                if (TwoConsecutiveItemsSelected())
                {
                    PathItem Item1 = (PathItem)pnItemList.Controls[SelectedIndexMin];
                    PathItem Item2 = (PathItem)pnItemList.Controls[SelectedIndexMax];
                    if (Item1.MotionType != _MotionTypeLinear)
                    {
                        return false;
                    }
                    if (Item1.InstructionType == PathInst.pitTypeProc)
                    {
                        return false;
                    }
                    if (Item1.InstructionType == PathInst.pitTypeMoveC)
                    {
                        return false;
                    }
                    if (Item1.InstructionType == PathInst.pitTypeSearch)
                    {
                        return false;
                    }
                    if (Item1.InstructionType == PathInst.pitTypeSyncMoveEnd)
                    {
                        return false;
                    }
                    if (Item2.MotionType != _MotionTypeLinear)
                    {
                        return false;
                    }
                    if (Item2.InstructionType == PathInst.pitTypeProc)
                    {
                        return false;
                    }
                    if (Item2.InstructionType == PathInst.pitTypeSearch)
                    {
                        return false;
                    }
                    if (Item2.InstructionType == PathInst.pitTypeMoveBlend)
                    {
                        return false;
                    }
                    if (Item2.InstructionType == PathInst.pitTypeSyncMoveEnd)
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Two entries in SelectedItems whose maximum is the minimum plus one, e.g. indices 6 and
        /// 7, in either order.
        /// </summary>
        private bool TwoConsecutiveItemsSelected()
        {
            if (SelectedItems.Count == 2)
            {
                if (SelectedIndexMin == SelectedIndexMax - 1)
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True when the selected range begins in the preceding path's items.
        /// </summary>
        public bool SelectionIncludesItemFromPriorPath
        {
            get
            {
                if (SelectedIndexMin < _indexStartOfFirstPath)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Reads ActivePathItem, so an active item is required.
        /// </summary>
        public bool ItemFromPriorPath
        {
            get
            {
                if (ActivePathItem.Index < _indexStartOfFirstPath)
                {
                    return true;
                }
                return false;
            }
        }

        public bool RangeSelected
        {
            get
            {
                if (SelectedItems.Count > 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool SingleItemSelected
        {
            get
            {
                if (SelectedItems.Count == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Computed once from SelectedItems and cached until a handler resets _selectedIndexMin to
        /// -1. Example: SelectedItems [7, 5, 6] gives 5. An empty selection returns 0, the same as
        /// a real index 0, and is not cached.
        /// </summary>
        public int SelectedIndexMin
        {
            get
            {
                if (_selectedIndexMin != -1)
                {
                    return _selectedIndexMin;
                }
                else if (SelectedItems.Count > 0)
                {
                    _selectedIndexMin = (int)SelectedItems[0];
                    for (int i = 0; i < SelectedItems.Count; i++)
                    {
                        if (_selectedIndexMin > (int)SelectedItems[i])
                        {
                            _selectedIndexMin = (int)SelectedItems[i];
                        }
                    }
                    return _selectedIndexMin;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Mirror of SelectedIndexMin: [7, 5, 6] gives 7; an empty selection returns 0 without
        /// caching.
        /// </summary>
        public int SelectedIndexMax
        {
            get
            {
                if (_selectedIndexMax != -1)
                {
                    return _selectedIndexMax;
                }
                else if (SelectedItems.Count > 0)
                {
                    _selectedIndexMax = (int)SelectedItems[0];
                    for (int i = 0; i < SelectedItems.Count; i++)
                    {
                        if (_selectedIndexMax < (int)SelectedItems[i])
                        {
                            _selectedIndexMax = (int)SelectedItems[i];
                        }
                    }
                    return _selectedIndexMax;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Shows a range as "firstId - lastId" from the items at the two ends; a single selection
        /// shows the active item's id.
        /// </summary>
        public string SelectedRangeAsText
        {
            get
            {
                int Min = SelectedIndexMin;
                int Max = SelectedIndexMax;
                if (Min != Max)
                {
                    PathItem Item1 = (PathItem)pnItemList.Controls[Min];
                    PathItem Item2 = (PathItem)pnItemList.Controls[Max];
                    return Item1.ItemId + " - " + Item2.ItemId;
                }
                else
                {
                    return ActivePathItem.ItemId;
                }
            }
        }
        /// <summary>
        /// Refreshes items affected by a changed object, only while paths are open. The branches
        /// are tried in order target, joint target, work object, tool data, and the first whose
        /// condition holds decides for that item. A work object change refreshes every item with a
        /// target and a tool change refreshes every motion item, whichever object changed.
        /// </summary>
        public void UpdateItem(PpObjectChangedData ChangedData)
        {
            if (HasOpenNodes)
            {
                for (int i = 0; i < pnItemList.Controls.Count; i++)
                {
                    PathItem Item = (PathItem)pnItemList.Controls[i];
                    if (ChangedData.Target != null && Item.HasTarget)
                    {
                        if (ChangedData.Target == Item.LgTarget.Target)
                        {
                            Item.UpdateMotionItem();
                        }
                    }
                    else if (ChangedData.JointTarget != null && Item.HasJointTarget)
                    {
                        if (ChangedData.JointTarget == Item.JointTarget)
                        {
                            Item.UpdateMotionItem();
                        }
                    }
                    else if (ChangedData.WorkObject != null && Item.HasTarget)
                    {
                        Item.UpdateMotionItem();
                    }
                    else if (ChangedData.ToolData != null && Item.IsMotionInst)
                    {
                        Item.UpdateMotionItem();
                    }
                }
            }
        }

        /// <summary>
        /// Widens the refresh so a circle or via point and the move it belongs to are refreshed
        /// together. Example: item 12 is a circle point, so 12 to 13 are refreshed; item 13 whose
        /// predecessor 12 is one gives 12 to 13 as well. An index with no item passes through
        /// unchanged and the range check below drops it.
        /// </summary>
        public void UpdateItem(int Index)
        {
            int IndexFrom = Index;
            int IndexTo = Index;
            PathItem Item = GetPathItemByIndex(Index);
            if (Item != null)
            {
                // Wenn das Zielobjekt ein Circ Target ist ganze Circ-Anweisung aktualisieren
                if (Item.IsCircTarget)
                {
                    IndexTo++;
                }
                // Wenn das Zielobjekt ein Via-Punkt ist
                else if (Item.IsViaTarget)
                {
                    IndexTo++;
                }
                else if (Item.IsViaJointPos)
                {
                    IndexTo++;
                }
                else
                {
                    Item = GetPathItemByIndex(Index - 1);
                    if (Item != null)
                    {
                        if (Item.IsCircTarget)
                        {
                            IndexFrom--;
                        }
                        // Wenn das vorherige Element ein Via-Punkt ist
                        else if (Item.IsViaTarget)
                        {
                            IndexFrom--;
                        }
                        else if (Item.IsViaJointPos)
                        {
                            IndexFrom--;
                        }
                    }
                }
            }
            UpdateItem(IndexFrom, IndexTo);
        }

        /// <summary>
        /// Refreshes each item in the inclusive range by its kind; any bound out of range, or Start
        /// above End, does nothing.
        /// </summary>
        public void UpdateItem(int StartIndex, int EndIndex)
        {
            if (StartIndex <= EndIndex && StartIndex >= 0 && StartIndex < pnItemList.Controls.Count && EndIndex >= 0 && EndIndex < pnItemList.Controls.Count)
            {
                for (int i = StartIndex; i <= EndIndex; i++)
                {
                    PathItem Item = (PathItem)pnItemList.Controls[i];
                    if (Item.IsMotionInst)
                    {
                        Item.UpdateMotionItem();
                    }
                    else if (Item.ItemType != PathItem.PathItemType.ItemTypePathDevider)
                    {
                        Item.UpdateActionItem();
                    }
                    else if (Item.ItemType == PathItem.PathItemType.ItemTypePathDevider)
                    {
                        Item.UpdatePathDevider();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first motion item whose robtarget has the same name as Target's, searching
        /// only when the target belongs to this task; item 0 is never returned. -1 when nothing
        /// matches.
        /// </summary>
        public int FindItemIndexByTarget(RsTarget Target)
        {
            RsTask Task = ((Station)Project.ActiveProject).Irc5Controllers[_RsData.ControllerIndex].Tasks[_RsData.TaskIndex];
            if (pnItemList.Controls.Count > 0 && Target.Parent.Name == Task.Name)
            {
                for (int i = 1; i < pnItemList.Controls.Count; i++) // Start with index 1 !!! 
                {
                    PathItem Item = (PathItem)pnItemList.Controls[i];
                    if (Item.ItemType == PathItem.PathItemType.ItemTypeMotionInst && Target.RobTarget.Name == Item.LgTarget.Target.RobTarget.Name)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns ItemIndex itself when it is 1 or less, out of range, or has no motion item
        /// before it, so callers detect a miss by equality.
        /// </summary>
        public int GetPriorMotionItemIndex(int ItemIndex)
        {
            int Result = ItemIndex;
            if (ItemIndex > 1 && ItemIndex < pnItemList.Controls.Count)
            {
                for (int i = (ItemIndex - 1); i >= 0; i--)
                {
                    PathItem Item = (PathItem)pnItemList.Controls[i];
                    if (Item.IsMotionInst)
                    {
                        Result = i;
                        break;
                    }
                }
            }
            return Result;
        }

        public TreeNode SelectedBrowserNode
        {
            get { return _selectedBrowserNode; }
        }

        /// <summary>
        /// Returns ItemIndex itself when it is the last item, out of range, or has no motion item
        /// after it.
        /// </summary>
        public int GetNextMotionItemIndex(int ItemIndex)
        {
            int Result = ItemIndex;
            if (ItemIndex >= 0 && ItemIndex < pnItemList.Controls.Count - 1)
            {
                for (int i = ItemIndex + 1; i < pnItemList.Controls.Count; i++)
                {
                    PathItem Item = (PathItem)pnItemList.Controls[i];
                    if (Item.IsMotionInst)
                    {
                        Result = i;
                        break;
                    }
                }
            }
            return Result;
        }

        /// <summary>
        /// ListViewHelper returns -1 when no process start is found, which becomes null here.
        /// </summary>
        public PathItem GetStartOfProcessItem(int ItemIndex, bool IncludeApproach)
        {
            int i = ListViewHelper.IndexStartProcess(pnItemList, ItemIndex, IncludeApproach);
            if (i != -1)
            {
                return (PathItem)pnItemList.Controls[i];
            }
            else
            {
                return null;
            }
        }

        public PathItem GetEndOfProcessItem(int ItemIndex, bool IncludeDepart)
        {
            int i = ListViewHelper.IndexEndProcess(pnItemList, ItemIndex, IncludeDepart);
            if (i != -1)
            {
                return (PathItem)pnItemList.Controls[i];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Relies on GetNextMotionItemIndex returning its argument on a miss.
        /// </summary>
        public PathItem GetNextMotionItem(int ItemIndex)
        {
            int i = GetNextMotionItemIndex(ItemIndex);
            if (i != ItemIndex)
            {
                return (PathItem)pnItemList.Controls[i];
            }
            else
            {
                return null;
            }
        }

        public bool IsMotionInstruction(int ItemIndex)
        {
            if (ItemIndex >= 0 && ItemIndex < pnItemList.Controls.Count)
            {
                PathItem Item = (PathItem)pnItemList.Controls[ItemIndex];
                if (Item.IsMotionInst)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Scrolls only when a pointer item exists.
        /// </summary>
        public void ProgPointerEnsureVisible()
        {
            if (m_PointerItem != null)
            {
                pvSetAutoScrollPosition(m_PointerItem);
            }
        }

        /// <summary>
        /// Moves the program pointer flag to the item at ItemIndex if it is a motion instruction; a
        /// non-motion index or an index out of range leaves the pointer unchanged. Layout is
        /// suspended while two items change their flags.
        /// </summary>
        public void SetProgPointer(int ItemIndex)
        {
            if (ItemIndex >= 0 && ItemIndex < pnItemList.Controls.Count)
            {
                pnItemList.SuspendLayout();
                PathItem Item = (PathItem)pnItemList.Controls[ItemIndex];
                if (m_PointerItem != null && Item.IsMotionInst)
                {
                    if (m_PointerItem.Index != ItemIndex)
                    {
                        m_PointerItem.ShowProgPointer = false;
                        m_PointerItem = Item;
                        m_PointerItem.ShowProgPointer = true;
                    }
                }
                else if (Item.IsMotionInst)
                {
                    m_PointerItem = Item;
                    m_PointerItem.ShowProgPointer = true;
                }
                pnItemList.ResumeLayout(true);
            }
        }

        public void ClearProgPointer()
        {
            if (m_PointerItem != null)
            {
                m_PointerItem.ShowProgPointer = false;
                m_PointerItem = null;
            }
        }

        /// <summary>
        /// Resets the view, but only when paths are open. It restores the task's mechanical unit
        /// activation to the base set, closes the open path nodes and clears all selection and path
        /// state. With ClearItemList false the PathItem controls stay in the panel for
        /// RefreshItemList to reuse; FillItemList uses that.
        /// </summary>
        public void Clear(bool UpdateStationGrapichs, bool ClearItemList)
        {
            if (_PathNodeList.Count > 0)
            {
                if (Project.ActiveProject != null)
                {
                    LgTask lgTask = new LgTask(((Station)Project.ActiveProject).Irc5Controllers[_RsData.ControllerIndex].Tasks[_RsData.TaskIndex]);
                    if (_activeMechUnitsList.Count > 0)
                    {
                        // Entry 0 of the history is the base set recorded by FillItemList.
                        lgTask.SetMechanicalUnitActivationMode(_activeMechUnitsList[0]);
                    }
                    // Skipped without an active project; the lists below are cleared in either
                    // case.
                    pvCloseOpenPaths(_PathNodeList, UpdateStationGrapichs);
                }
                _activeMechUnitsList.Clear();
                _selectedBrowserNode.BackColor = AppSettings.TreeNodeDefaultBackColor;
                _selectedBrowserNode = null;
                _PathNodeList.Clear();
                _PathNamesOpenPaths.Clear();
                if (ClearItemList)
                {
                    pnItemList.Controls.Clear();
                }
                SelectedItems.Clear();
                vlTaskName.Text = "";
                if (ActivePathItem != null)
                {
                    ActivePathItem = null;
                }
                if (m_CursorItem != null)
                {
                    m_CursorItem = null;
                }
                if (m_PointerItem != null)
                {
                    m_PointerItem = null;
                }
            }
        }

        /// <summary>
        /// Shows the paths of SelectedNode: resets the view, reads the task of the node, records
        /// base frame coordination and the task's active mechanical units, then rebuilds the strip.
        /// </summary>
        public void FillItemList(TreeNode SelectedNode)
        {
            // Parent is captured before Clear so that the node can still be found if Clear leaves
            // SelectedNode without a parent.
            TreeNode Parent = SelectedNode.Parent;
            this.Clear(false, false);
            // The replacement is the node under the old parent with the same text; with several
            // equal texts the last one wins.
            if (SelectedNode.Parent == null && Parent != null)
            {
                foreach (TreeNode node in Parent.Nodes) // Rootnode
                {
                    if (node.Text == SelectedNode.Text)
                    {
                        SelectedNode = node;
                    }
                }
            }

            // Set here so the Paint handler does not restore an old scroll position while the
            // strip is rebuilt from the start.
            _SettingAutoScrollPosition = true;
            _LastAutoScrollPosition = new Point(0, 0);
            pnItemList.AutoScrollPosition = new Point(0, 0);
            _activeMechUnitsList = new PpActiveMechUnitsList();
            PpActiveMechUnits Units = new PpActiveMechUnits();
            _selectedBrowserNode = SelectedNode;
            NodeBase ni = (NodeBase)_selectedBrowserNode.Tag;
            // Controller and task indices come from the node's tag; everything after this uses the
            // new task.
            _RsData = new PpRsData(ni.ControllerIndex, ni.TaskIndex);
            Station station = (Station)Project.ActiveProject;
            LgTask lgTask = new LgTask(_RsData);
            vlTaskName.Text = lgTask.Task.Name;
            PpRsTaskInfo aTaskInfo = lgTask.GetPpRsTaskInfo;
            BaseFrameMoved = aTaskInfo.BaseFrameMoved;
            MovedByMechUnit = null;
            // Searches the other tasks of the same controller for the mechanical unit named as the
            // base frame coordinator; the first match ends both loops.
            if (BaseFrameMoved)
            {
                for (int i = 0; i < station.Irc5Controllers[_RsData.ControllerIndex].Tasks.Count; i++)
                {
                    RsTask task = station.Irc5Controllers[_RsData.ControllerIndex].Tasks[i];
                    if (task.Name != lgTask.Task.Name)
                    {
                        RsMechanicalUnit[] UnitArray = RsIrc5Controller.FindMechanicalUnitsByTask(task);
                        for (int j = 0; j < UnitArray.Length; j++)
                        {
                            if (UnitArray[j].Name == aTaskInfo.BaseFrameCoordinated)
                            {
                                MovedByMechUnit = new PpActiveMechUnit(UnitArray[j].Name, false, task.Name);
                                break;
                            }
                        }
                    }
                    if (MovedByMechUnit != null)
                    {
                        break;
                    }
                }
            }
            // Builds the base set: task-frame units, marked as not deactivatable, plus coordinated
            // or rigid units that are active, with their own DeactivationAllowed flag.
            RsMechanicalUnit[] Units2 = RsIrc5Controller.FindMechanicalUnitsByTask(lgTask.Task);
            foreach (RsMechanicalUnit Unit in Units2)
            {
                if (Unit.Mechanism.MechanismType == MechanismType.TaskFrame)
                {
                    Units.Add(new PpActiveMechUnit(Unit.Name, false));
                }
                if (Unit.MechanicalUnitType == MechanicalUnitType.Coordinated || Unit.MechanicalUnitType == MechanicalUnitType.Rigid)
                {
                    if (Unit.ActivationMode == MechanicalUnitActivationMode.Active)
                    {
                        Units.Add(new PpActiveMechUnit(Unit.Name, Unit.DeactivationAllowed));
                    }
                }
            }
            // Becomes entry 0 of the history, the one ClearKeepFisrt keeps and Clear restores.
            _activeMechUnitsList.Add(Units);
            // Index -1 is clamped to 0, then moved to the first divider and on to the first motion
            // item after it.
            this.RefreshItemList(-1, true);
            _SettingAutoScrollPosition = false;
        }

        /// <summary>
        /// After an instruction is inserted into a path, shifts the instruction index of every item
        /// from StartItemIndex up to the next divider by one. Items of later paths refer to other
        /// procedures and are left alone.
        /// </summary>
        public void InstructionAddedToPath(int StartItemIndex)
        {
            Helper.OutputLogDebug("InstructionAddedToPath, StartItemIndex: " + StartItemIndex.ToString());
            if (StartItemIndex >= 0 && StartItemIndex < pnItemList.Controls.Count)
            {
                for (int i = StartItemIndex; i < pnItemList.Controls.Count; i++)
                {
                    PathItem Item = (PathItem)pnItemList.Controls[i];
                    // Tests the divider bit of ItemType.
                    if ((Item.ItemType & PathItem.PathItemType.ItemTypePathDevider) != 0)
                    {
                        break;
                    }
                    Item.IncrementInstructionIndex();
                }
            }
        }

        /// <summary>
        /// Counterpart of InstructionAddedToPath for a removed instruction.
        /// </summary>
        public void InstructionRemovedFromPath(int StartItemIndex)
        {
            Helper.OutputLogDebug("InstructionRemovedFromPath, StartItemIndex: " + StartItemIndex.ToString());
            if (StartItemIndex >= 0 && StartItemIndex < pnItemList.Controls.Count)
            {
                for (int i = StartItemIndex; i < pnItemList.Controls.Count; i++)
                {
                    PathItem Item = (PathItem)pnItemList.Controls[i];
                    if ((Item.ItemType & PathItem.PathItemType.ItemTypePathDevider) != 0)
                    {
                        break;
                    }
                    Item.DecrementInstructionIndex();
                }
            }
        }

        /// <summary>
        /// Rebuilds while keeping the current active index; with no active item that is -1, which
        /// activates the first motion item.
        /// </summary>
        public void RefreshItemList(bool ClearNodeList)
        {
            RefreshItemList(ActiveIndex, ClearNodeList);
        }

        public bool RefreshItemList(int SelectIndex, bool ClearNodeList)
        {
            return RefreshItemList(SelectIndex, ClearNodeList, true);
        }

        /// <summary>
        /// Rebuilds the strip from the task's current paths and reactivates the item at
        /// SelectIndex. Returns false when an exception occurred; it is logged and layout is
        /// resumed anyway.
        /// </summary>
        public bool RefreshItemList(int SelectIndex, bool ClearNodeList, bool ActivateMotionItemOnly)
        {
            bool result = false;
            _SettingAutoScrollPosition = true;
            try
            {
                pnItemList.SuspendLayout();
                // Drops every set but the base one, so the history is rebuilt from the set/reset
                // actions met while loading.
                _activeMechUnitsList.ClearKeepFisrt();
                // Starts with no sync section; the loaders update it as they meet sync
                // instructions.
                PpSyncMoveData SyncMoveData = new PpSyncMoveData(-1, string.Empty, false);
                _selectedIndexMin = -1;
                _selectedIndexMax = -1;
                RsTask Task = ((Station)Project.ActiveProject).Irc5Controllers[_RsData.ControllerIndex].Tasks[_RsData.TaskIndex];
                LgTask lgTask = new LgTask(Task);
                vlTaskName.BackColor = lgTask.PathColor;
                SelectedItems.Clear();
                ActivePathItem = null;
                m_CursorItem = null;
                m_PointerItem = null;
                if (ClearNodeList)
                {
                    _PathNodeList.Clear();
                }
                _PathNamesOpenPaths.Clear();

                // Handlers are removed from every existing item because the loaders attach them
                // again; a reused control would otherwise call each handler twice per event.
                for (int i = 0; i < pnItemList.Controls.Count; i++)
                {
                    PathItem Item = (PathItem)pnItemList.Controls[i];
                    Item.ItemClick -= new PathItem.PathItemEventHandler(pathItem_ItemClick);
                    Item.CursorImageChanged -= new PathItem.PathItemEventHandler(pathItem_ImageChanged);
                }
                // The path before the first opened one provides context items at the start of the
                // strip.
                RsPathProcedure PathBefore = ListViewHelper.FindPathBefore(lgTask, _selectedBrowserNode);
                int ItemCount = LoadEndOfLastPathProcedure(pnItemList, lgTask, _RsData, SyncMoveData, PathBefore);
                _indexStartOfFirstPath = ItemCount;

                NodeBase activeNodeInfo = (NodeBase)_selectedBrowserNode.Tag;
                // A part cycle opens all its child path nodes; a process section opens its parent
                // path; any other node is opened as a path itself.
                if (activeNodeInfo.NodeType == eNodeType.PartCycle)
                {
                    _selectedBrowserNode.BackColor = lgTask.PathColor;
                    for (int i = 0; i < _selectedBrowserNode.Nodes.Count; i++)
                    {
                        NodePath nodePath = (NodePath)_selectedBrowserNode.Nodes[i].Tag;
                        nodePath.OpenPath(_selectedBrowserNode.Nodes[i]);
                        ItemCount = LoadPathProcedure(pnItemList, ItemCount, Task, nodePath.LgPath, SyncMoveData);
                        if (ClearNodeList)
                        {
                            _PathNodeList.Add(_selectedBrowserNode.Nodes[i]);
                        }
                        // Lets the UI process pending messages between loading the paths.
                        Application.DoEvents();
                    }
                    // Surplus controls left from the previous content are removed after all paths
                    // are loaded.
                    RemoveUnusedPathItems(pnItemList, ItemCount);
                    pvActivateItem(SelectIndex, ActivateMotionItemOnly, true);
                }
                else
                    if (activeNodeInfo.NodeType == eNodeType.ProcessSection)
                    {
                        NodePath nodePath = (NodePath)_selectedBrowserNode.Parent.Tag;
                        nodePath.OpenPath(_selectedBrowserNode.Parent);
                        ItemCount = LoadPathProcedure(pnItemList, ItemCount, Task, nodePath.LgPath, SyncMoveData);
                        if (ClearNodeList)
                        {
                            _PathNodeList.Add(_selectedBrowserNode.Parent);
                        }
                        RemoveUnusedPathItems(pnItemList, ItemCount);
                        pvActivateItem(SelectIndex, ActivateMotionItemOnly, true);
                    }
                    else
                    {
                        NodePath nodePath = (NodePath)_selectedBrowserNode.Tag;
                        nodePath.OpenPath(_selectedBrowserNode);
                        ItemCount = LoadPathProcedure(pnItemList, ItemCount, Task, nodePath.LgPath, SyncMoveData);
                        if (ClearNodeList)
                        {
                            _PathNodeList.Add(_selectedBrowserNode);
                        }
                        RemoveUnusedPathItems(pnItemList, ItemCount);
                        pvActivateItem(SelectIndex, ActivateMotionItemOnly, true);
                    }
                // The scroll offset is read and set back to 0 before PositionPathItems because
                // child locations in an auto-scroll panel are relative to the visible area; Width
                // * i is only correct at offset 0.
                _LastAutoScrollPosition = pnItemList.AutoScrollPosition;
                if (_LastAutoScrollPosition.X != 0)
                {
                    pnItemList.AutoScrollPosition = new Point(0, 0);
                }
                PositionPathItems();

                // If the view was scrolled before, it is brought back to show the active item.
                if (_LastAutoScrollPosition.X != 0 && ActivePathItem != null)
                {
                    pvSetAutoScrollPosition(ActivePathItem);
                }

                // Newly loaded or reused items get the active look again.
                if (_IsActive)
                {
                    SetItemListActive();
                }

                ItemListRefreshed = true;
                result = true;
            }
            catch (Exception e)
            {
                Helper.OutputLog("ItemListView - RefreshItemList: ", e);
            }
            finally
            {
                pnItemList.ResumeLayout(true);
            }
            _SettingAutoScrollPosition = false;
            return result;
        }

        /// <summary>
        /// Loads context from the preceding path: its last move instruction plus some action
        /// instructions, all marked PriorPath. Every action instruction is Init'ed into the current
        /// slot, but ItemCount grows only for the kinds kept, so a skipped one is overwritten by
        /// the next. Returns the number of slots used.
        /// </summary>
        public int LoadEndOfLastPathProcedure(Panel List, LgTask lgTask, PpRsData RsData, PpSyncMoveData SyncMoveData, RsPathProcedure PathBefore)
        {
            int ItemCount = 0;
            int PrgPointerRelatedIndex = -1;
            if (PathBefore != null)
            {
                // Hashtable.Add throws on a name already present; RefreshItemList clears the table
                // just before this call.
                _PathNamesOpenPaths.Add(PathBefore.Name, string.Empty);

                if (PathBefore.Instructions.Count > 0)
                {
                    // Finds the last move instruction; earlier moves of that path produce no
                    // items.
                    int LastMovIndex = -1;
                    for (int j = (PathBefore.Instructions.Count - 1); j >= 0; j--)
                    {
                        LgInstruction inst = new LgInstruction(PathBefore.Instructions[j]);
                        if (inst.IsPpMoveInstruction)
                        {
                            LastMovIndex = j;
                            break;
                        }
                    }
                    for (int j = 0; j < PathBefore.Instructions.Count; j++)
                    {
                        if (j == LastMovIndex)
                        {
                            if (List.Controls.Count <= ItemCount)
                            {
                                List.Controls.Add(new PathItem());
                            }
                            PathItem Item = (PathItem)List.Controls[ItemCount];
                            // Remembers the slot of that move so a later sync-wait can copy its
                            // sync data onto it.
                            PrgPointerRelatedIndex = ItemCount;
                            Item.Init(ItemCount, RsData, PathBefore, j, false, false, SyncMoveData);
                            ItemCount++;
                            Item.PriorPath = true;
                            Item.ItemClick += new PathItem.PathItemEventHandler(pathItem_ItemClick);
                            Item.CursorImageChanged += new PathItem.PathItemEventHandler(pathItem_ImageChanged);
                            // The move item gets the mechanical unit set valid at that point of
                            // loading.
                            Item.ActiveMechUnits = _activeMechUnitsList.LastActiveMechUnits;
                        }
                        else if (PathBefore.Instructions[j] is RsActionInstruction)
                        {
                            if (List.Controls.Count <= ItemCount)
                            {
                                List.Controls.Add(new PathItem());
                            }
                            PathItem Item = (PathItem)List.Controls[ItemCount];
                            Item.Init(ItemCount, RsData, PathBefore, j);
                            Item.PriorPath = true;
                            int Itemtype = Item.ItemType;
                            switch (Itemtype)
                            {
                                case PathItem.PathItemType.ItemTypeSyncPathWait:
                                    {
                                        // A sync-wait is kept only after the last move, and only
                                        // the first one updates the move item's sync data.
                                        if (j > LastMovIndex)
                                        {
                                            SyncMoveData = Item.SyncMoveData;
                                            ItemCount++;
                                            if (PrgPointerRelatedIndex != -1)
                                            {
                                                ((PathItem)List.Controls[PrgPointerRelatedIndex]).UpdateSyncData(SyncMoveData);
                                                PrgPointerRelatedIndex = -1;
                                            }
                                        }
                                        break;
                                    }
                                // A sync-start only updates the sync data; its slot is not kept.
                                case PathItem.PathItemType.ItemTypeSyncPathStart:
                                    {
                                        SyncMoveData = Item.SyncMoveData;
                                        break;
                                    }
                                case PathItem.PathItemType.ItemTypeSyncPathEnd:
                                    {
                                        SyncMoveData = Item.SyncMoveData;
                                        if (j > LastMovIndex)
                                        {
                                            ItemCount++;
                                        }
                                        break;
                                    }
                                // Approach instructions are always kept.
                                case PathItem.PathItemType.ItemTypeApproachInstruction:
                                    {
                                        ItemCount++;
                                        break;
                                    }
                                // Pushes a copy of the latest set with the named unit added, if
                                // the unit exists and is not already in it. The item is kept only
                                // when the instruction has a MechUnit argument.
                                case PathItem.PathItemType.ItemTypeMechUnitActionSet:
                                    {
                                        PpActiveMechUnits Units = _activeMechUnitsList.LastActiveMechUnits.Copy();
                                        LgActionInstruction ActionItem = new LgActionInstruction((RsActionInstruction)PathBefore.Instructions[j]);
                                        string ArgValue = ActionItem.GetArgumentValueByArgName("MechUnit");
                                        if (ArgValue.Length > 0)
                                        {
                                            RsMechanicalUnit Unit = lgTask.GetMechUnitByName(ArgValue);
                                            if (Unit != null)
                                            {
                                                if (!Units.Contains(Unit.Name))
                                                {
                                                    Units.Add(new PpActiveMechUnit(Unit.Name, Unit.DeactivationAllowed));
                                                    _activeMechUnitsList.Add(Units);
                                                }
                                            }
                                            ItemCount++;
                                        }
                                        break;
                                    }
                                // Pushes a copy of the latest set without the named unit; as
                                // above, only instructions with a MechUnit argument are kept.
                                case PathItem.PathItemType.ItemTypeMechUnitActionReset:
                                    {
                                        PpActiveMechUnits Units = _activeMechUnitsList.LastActiveMechUnits.Copy();
                                        LgActionInstruction ActionItem = new LgActionInstruction((RsActionInstruction)PathBefore.Instructions[j]);
                                        string ArgValue = ActionItem.GetArgumentValueByArgName("MechUnit");
                                        if (ArgValue.Length > 0)
                                        {
                                            RsMechanicalUnit Unit = lgTask.GetMechUnitByName(ArgValue);
                                            if (Unit != null)
                                            {
                                                Units.Remove(Unit.Name);
                                                _activeMechUnitsList.Add(Units);
                                            }
                                            ItemCount++;
                                        }
                                        break;
                                    }
                            }
                            // Assigned after the switch, so a set/reset item shows the set
                            // including its own change.
                            Item.ActiveMechUnits = _activeMechUnitsList.LastActiveMechUnits;
                        }
                    }
                }
            }
            return ItemCount;
        }

        /// <summary>
        /// Removes controls from the end down to ItemCount. Example: 40 controls and ItemCount 32
        /// remove indices 39 to 32.
        /// </summary>
        private void RemoveUnusedPathItems(Panel List, int ItemCount)
        {
            if (ItemCount < List.Controls.Count)
            {
                for (int i = List.Controls.Count - 1; i >= ItemCount; i--)
                {
                    List.Controls.Remove(List.Controls[i]);
                }
            }
        }

        /// <summary>
        /// Loads one path procedure starting at slot ItemCount and returns the next free slot. A
        /// divider comes first, then one item per instruction, plus an extra circle or via point
        /// item placed before its move. Circle and via points that fail validation are converted to
        /// linear moves first. It links search/proc and pitTypeMoveC/blend pairs, passes the
        /// process-section flag to action items, fills in sync data and tracks the mechanical unit
        /// sets.
        /// </summary>
        private int LoadPathProcedure(Panel List, int ItemCount, RsTask Task, LgPath lgPth, PpSyncMoveData SyncMoveData)
        {
            // The Contains check allows the same path name to be met again without Add throwing.
            if (!_PathNamesOpenPaths.Contains(lgPth.Path.Name))
            {
                _PathNamesOpenPaths.Add(lgPth.Path.Name, string.Empty);
            }
            // The path is cleaned and verified before its instructions are read.
            lgPth.RemoveInvalidInstructions();
            lgPth.VerifyPath();
            RsPathProcedure Path = lgPth.Path;
            // The divider takes slot ItemCount; the returned value is the next free slot.
            int PrgPointerRelatedIndex = AddPathDivider(List, ItemCount, Path);
            if (Path.Instructions.Count > 0)
            {
                PathItem lastMoveItem = null;
                PathItem AppItem = null;
                PathItem IncItem = null;
                for (int j = 0; j < Path.Instructions.Count; j++)
                {
                    LgInstruction Inst = new LgInstruction(Path.Instructions[j]);
                    if (Inst.IsPpMoveInstruction)
                    {
                        // Counts motion instructions within the current sync section; items
                        // receive the count through Init.
                        SyncMoveData.IncrementMotionItemIndex();
                        RsMoveInstruction MoveInst = (RsMoveInstruction)Path.Instructions[j];
                        if (MoveInst.GetCirPointArgument() != null)
                        {
                            LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[j]);
                            if (lgMoveInstruction.CirclePointValid())
                            {
                                if (List.Controls.Count <= PrgPointerRelatedIndex)
                                {
                                    List.Controls.Add(new PathItem());
                                }
                                PathItem Item = (PathItem)List.Controls[PrgPointerRelatedIndex];
                                // The first flag marks this item as the circle point of the move,
                                // which gets its own item before the main one.
                                Item.Init(PrgPointerRelatedIndex, _RsData, Path, j, true, false, SyncMoveData);
                                PrgPointerRelatedIndex++;
                                Item.ActiveMechUnits = _activeMechUnitsList.LastActiveMechUnits;
                                Item.ItemClick += new PathItem.PathItemEventHandler(pathItem_ItemClick);
                                Item.CursorImageChanged += new PathItem.PathItemEventHandler(pathItem_ImageChanged);
                            }
                            else
                            {
                                // MoveInst is read again so it reflects the instruction now at
                                // position j.
                                lgPth.ConvertBadCircularToLinear(j);
                                MoveInst = (RsMoveInstruction)Path.Instructions[j];
                            }
                        }
                        else if (MoveInst.GetViaPointArgument() != null)
                        {
                            LgMoveInstruction lgMoveInstruction = new LgMoveInstruction((RsMoveInstruction)Path.Instructions[j]);
                            // A via point with a to-point is validated; one with a joint position
                            // gets its item without validation; a via argument with neither adds
                            // no extra item.
                            if (lgMoveInstruction.HasToPoint)
                            {
                                if (lgMoveInstruction.ViaPointValid())
                                {
                                    if (List.Controls.Count <= PrgPointerRelatedIndex)
                                    {
                                        List.Controls.Add(new PathItem());
                                    }
                                    PathItem Item = (PathItem)List.Controls[PrgPointerRelatedIndex];
                                    Item.Init(PrgPointerRelatedIndex, _RsData, Path, j, false, true, SyncMoveData);
                                    PrgPointerRelatedIndex++;
                                    Item.ActiveMechUnits = _activeMechUnitsList.LastActiveMechUnits;
                                    Item.ItemClick += new PathItem.PathItemEventHandler(pathItem_ItemClick);
                                    Item.CursorImageChanged += new PathItem.PathItemEventHandler(pathItem_ImageChanged);
                                }
                                else
                                {
                                    lgPth.ConvertBadViaToLinear(j);
                                    MoveInst = (RsMoveInstruction)Path.Instructions[j];
                                }
                            }
                            else if (lgMoveInstruction.HasJointPos)
                            {
                                if (List.Controls.Count <= PrgPointerRelatedIndex)
                                {
                                    List.Controls.Add(new PathItem());
                                }
                                PathItem Item = (PathItem)List.Controls[PrgPointerRelatedIndex];
                                Item.Init(PrgPointerRelatedIndex, _RsData, Path, j, false, true, SyncMoveData);
                                PrgPointerRelatedIndex++;
                                Item.ActiveMechUnits = _activeMechUnitsList.LastActiveMechUnits;
                                Item.ItemClick += new PathItem.PathItemEventHandler(pathItem_ItemClick);
                                Item.CursorImageChanged += new PathItem.PathItemEventHandler(pathItem_ImageChanged);
                            }
                        }
                        if (List.Controls.Count <= PrgPointerRelatedIndex)
                        {
                            List.Controls.Add(new PathItem());
                        }
                        // The main item of every move instruction, after any circle or via point
                        // item.
                        lastMoveItem = (PathItem)List.Controls[PrgPointerRelatedIndex];
                        lastMoveItem.Init(PrgPointerRelatedIndex, _RsData, Path, j, false, false, SyncMoveData);
                        PrgPointerRelatedIndex++;
                        lastMoveItem.ActiveMechUnits = _activeMechUnitsList.LastActiveMechUnits;
                        lastMoveItem.ItemClick += new PathItem.PathItemEventHandler(pathItem_ItemClick);
                        lastMoveItem.CursorImageChanged += new PathItem.PathItemEventHandler(pathItem_ImageChanged);
                        // IncItem is the previous motion-instruction item; action instructions in
                        // between do not clear it. Example: search at item 5, proc at item 6 gives
                        // 5 the RelatedIndex 6 and the proc's target as reference, and gives 6 the
                        // RelatedIndex 5. A pitTypeMoveC at 8 followed by a blend at 9 links both,
                        // and the blend takes the pitTypeMoveC target as reference.
                        if (IncItem != null && lastMoveItem.ItemType == PathItem.PathItemType.ItemTypeMotionInst)
                        {
                            switch (lastMoveItem.LgTarget.InstructionType)
                            {
                                case PathInst.pitTypeProc:
                                    {
                                        if (IncItem.InstructionType == PathInst.pitTypeSearch)
                                        {
                                            IncItem.RelatedIndex = lastMoveItem.Index;
                                            IncItem.LgTarget.ReferenceTarget = lastMoveItem.LgTarget.Target;
                                            lastMoveItem.RelatedIndex = IncItem.Index;
                                        }
                                        break;
                                    }
                                case PathInst.pitTypeMoveBlend:
                                    {
                                        if (IncItem.InstructionType == PathInst.pitTypeMoveC)
                                        {
                                            IncItem.RelatedIndex = lastMoveItem.Index;
                                            lastMoveItem.LgTarget.ReferenceTarget = IncItem.LgTarget.Target;
                                            lastMoveItem.RelatedIndex = IncItem.Index;
                                        }
                                        break;
                                    }
                            }
                        }
                        if (lastMoveItem.ItemType == PathItem.PathItemType.ItemTypeMotionInst)
                        {
                            IncItem = lastMoveItem;
                        }
                        else
                        {
                            IncItem = null;
                        }
                        AppItem = null;
                    }
                    else if (Path.Instructions[j] is RsActionInstruction)
                    {
                        if (List.Controls.Count <= PrgPointerRelatedIndex)
                        {
                            List.Controls.Add(new PathItem());
                        }
                        AppItem = (PathItem)List.Controls[PrgPointerRelatedIndex];
                        AppItem.Init(PrgPointerRelatedIndex, _RsData, Path, j);
                        PrgPointerRelatedIndex++;
                        // Action items take the process-section flag of the preceding motion item,
                        // except after a pitTypeMoveC.
                        if (IncItem != null && IncItem.InstructionType != PathInst.pitTypeMoveC)
                        {
                            AppItem.IsProcessSection = IncItem.IsProcessSection;
                        }

                        int Itemtype = AppItem.ItemType;
                        switch (Itemtype)
                        {
                            // A sync-wait or sync-start gives its data to the last move item if
                            // that item has no sync move yet; lastMoveItem is then cleared so only
                            // one item is filled in.
                            case PathItem.PathItemType.ItemTypeSyncPathWait:
                                {
                                    SyncMoveData = AppItem.SyncMoveData;
                                    if (lastMoveItem != null)
                                    {
                                        if (!lastMoveItem.SyncMoveData.SyncMoveOn)
                                        {
                                            lastMoveItem.UpdateSyncData(SyncMoveData);
                                        }
                                        lastMoveItem = null;
                                    }
                                    break;
                                }
                            case PathItem.PathItemType.ItemTypeSyncPathStart:
                                {
                                    SyncMoveData = AppItem.SyncMoveData;
                                    if (lastMoveItem != null)
                                    {
                                        if (!lastMoveItem.SyncMoveData.SyncMoveOn)
                                        {
                                            lastMoveItem.UpdateSyncData(SyncMoveData);
                                        }
                                        lastMoveItem = null;
                                    }
                                    break;
                                }
                            case PathItem.PathItemType.ItemTypeSyncPathEnd:
                                {
                                    SyncMoveData = AppItem.SyncMoveData;
                                    break;
                                }
                            // Same set/reset handling as for the preceding path, but every action
                            // item is kept whether or not it has a MechUnit argument.
                            case PathItem.PathItemType.ItemTypeMechUnitActionSet:
                                {
                                    PpActiveMechUnits Units = _activeMechUnitsList.LastActiveMechUnits.Copy();
                                    LgActionInstruction ActionItem = new LgActionInstruction((RsActionInstruction)Path.Instructions[j]);
                                    string ArgValue = ActionItem.GetArgumentValueByArgName("MechUnit");
                                    if (ArgValue.Length > 0)
                                    {
                                        LgTask AlgTask = new LgTask(Task);
                                        RsMechanicalUnit Unit = AlgTask.GetMechUnitByName(ArgValue);
                                        if (Unit != null)
                                        {
                                            if (!Units.Contains(Unit.Name))
                                            {
                                                Units.Add(new PpActiveMechUnit(Unit.Name, Unit.DeactivationAllowed));
                                                _activeMechUnitsList.Add(Units);
                                            }
                                        }
                                    }
                                    break;
                                }
                            case PathItem.PathItemType.ItemTypeMechUnitActionReset:
                                {
                                    PpActiveMechUnits Units = _activeMechUnitsList.LastActiveMechUnits.Copy();
                                    LgActionInstruction ActionItem = new LgActionInstruction((RsActionInstruction)Path.Instructions[j]);
                                    string ArgValue = ActionItem.GetArgumentValueByArgName("MechUnit");
                                    if (ArgValue.Length > 0)
                                    {
                                        LgTask AlgTask = new LgTask(Task);
                                        RsMechanicalUnit Unit = AlgTask.GetMechUnitByName(ArgValue);
                                        if (Unit != null)
                                        {
                                            Units.Remove(Unit.Name);
                                            _activeMechUnitsList.Add(Units);
                                        }
                                    }
                                    break;
                                }
                        }
                        AppItem.ActiveMechUnits = _activeMechUnitsList.LastActiveMechUnits;
                        AppItem.ItemClick += new PathItem.PathItemEventHandler(pathItem_ItemClick);
                    }
                }
            }
            // The divider in slot ItemCount ends up with the set valid at the end of this path,
            // replacing the one AddPathDivider gave it.
            if (_activeMechUnitsList.Count > 0)
            {
                ((PathItem)List.Controls[ItemCount]).ActiveMechUnits = _activeMechUnitsList.LastActiveMechUnits;
            }
            return PrgPointerRelatedIndex;
        }

        /// <summary>
        /// Places the divider item for Path at slot ItemCount, creating it if the panel has too few
        /// controls, and returns the next slot.
        /// </summary>
        private int AddPathDivider(Panel List, int ItemCount, RsPathProcedure Path)
        {
            int KeepItemcount = ItemCount;
            if (List.Controls.Count <= KeepItemcount)
            {
                List.Controls.Add(new PathItem());
            }
            PathItem Item = (PathItem)List.Controls[KeepItemcount];
            // The set is assigned before Init, and only when the history has entries.
            if (_activeMechUnitsList.Count > 0)
            {
                Item.ActiveMechUnits = _activeMechUnitsList.LastActiveMechUnits;
            }
            Item.Init(KeepItemcount, _RsData, Path);
            KeepItemcount++;
            Item.ItemClick += new PathItem.PathItemEventHandler(pathItem_ItemClick);
            return KeepItemcount;
        }

        /// <summary>
        /// True when the task's entry point is the routine name "PpTempSim"; a task that cannot be
        /// resolved gives false.
        /// </summary>
        public bool TempEntryPointSet
        {
            get
            {
                LgTask lgTask = new LgTask(RsData);
                if (lgTask.Task != null)
                {
                    if (lgTask.Task.EntryPoint == "PpTempSim")
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public bool HasOpenNodes
        {
            get
            {
                if (_PathNodeList.Count > 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// The Count test only shortcuts the key lookup.
        /// </summary>
        public bool PathIsOpen(string PathName)
        {
            if (_PathNamesOpenPaths.Count > 0)
            {
                if (_PathNamesOpenPaths.ContainsKey(PathName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// False when no node is shown, when a part cycle's procedure or any open path's procedure
        /// has no parent, or when any exception is thrown while checking.
        /// </summary>
        public bool OpenPathsValid
        {
            get
            {
                try
                {
                    if (_selectedBrowserNode == null)
                    {
                        return false;
                    }
                    NodeBase activeNodeInfo = (NodeBase)_selectedBrowserNode.Tag;
                    if (activeNodeInfo.NodeType == eNodeType.PartCycle)
                    {
                        NodePartCycle partCycleInfo = (NodePartCycle)_selectedBrowserNode.Tag;
                        if (partCycleInfo.LgPartCycleProc.Path.Parent == null)
                        {
                            return false;
                        }
                    }
                    if (_PathNodeList.Count > 0)
                    {
                        for (int i = 0; i < _PathNodeList.Count; i++)
                        {
                            NodePath nodePath = (NodePath)((TreeNode)_PathNodeList[i]).Tag;
                            if (nodePath.LgPath.Path.Parent == null)
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                }
                catch
                {
                    return false;
                }
            }
        }

        public string TaskName
        {
            set
            {
                vlTaskName.Text = value;
            }
            get
            {
                return vlTaskName.Text;
            }
        }

        /// <summary>
        /// Applies the colours only when the value really changes.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _IsActive;
            }
            set
            {
                if (_IsActive != value)
                {
                    _IsActive = value;
                    if (_IsActive)
                    {
                        SetItemListActive();
                    }
                    else
                    {
                        SetItemListNotActive();
                    }
                }
            }
        }

        public int ControlSize
        {
            get { return _SizeLast; }
        }

        /// <summary>
        /// Turns the selected items with targets into a process: each gets the inverse of its
        /// target as reference matrix, the first becomes pitTypeProc, later ones
        /// pitTypeSyncMoveStart and the last pitTypeMoveC. Example: targets at 4 to 7 give 4 proc,
        /// 5 and 6 sync-move-start, 7 pitTypeMoveC; a single target item ends as pitTypeMoveC. At
        /// least one item in the range must have a target. LgPathMath then computes reference
        /// frames for the range and each is set with false.
        /// </summary>
        public void ConvertSelectionToProcess()
        {
            int InstructionType = PathInst.pitTypeProc;
            PathItem Item = null;
            for (int i = SelectedIndexMin; i <= SelectedIndexMax; i++)
            {
                PathItem CurrentItem = (PathItem)pnItemList.Controls[i];
                if (CurrentItem.HasTarget)
                {
                    CurrentItem.LgTarget.SetRefMatrixInvertOfTarget();
                    CurrentItem.LgTarget.InstructionType = InstructionType;
                    InstructionType = PathInst.pitTypeSyncMoveStart;
                    Item = CurrentItem;
                }
            }
            Item.LgTarget.InstructionType = PathInst.pitTypeMoveC;
            LgPathMath math = new LgPathMath(pnItemList, SelectedIndexMin, SelectedIndexMax);
            math.UpdatePathCoordinateSystem();
            for (int i = 0; i < math.RefFrameDatas.Count; i++)
            {
                RefFrameData data = (RefFrameData)math.RefFrameDatas[i];
                PathItem item = (PathItem)pnItemList.Controls[data.PathItemIndex];
                item.LgTarget.RefMatrixSet(data.RefMatrix, false);
            }
        }

        /// <summary>
        /// Recomputes the path coordinate frames around a motion item with a target in a process
        /// section and writes back the frames LgPathMath marks modified. After a proc item's frame
        /// changes, its approach point is updated, and after a pitTypeMoveC's, its depart point;
        /// the item at ItemIndex gets this update even if its frame is unchanged.
        /// </summary>
        public void UpdatePathCoordinateSystem(int ItemIndex)
        {
            if (ItemIndex >= 0 && ItemIndex < pnItemList.Controls.Count)
            {
                PathItem Item = (PathItem)pnItemList.Controls[ItemIndex];
                if (Item.IsMotionInst && Item.HasTarget && Item.LgTarget.IsProcessSection)
                {
                    LgPathMath math = new LgPathMath(pnItemList, ItemIndex);
                    math.UpdatePathCoordinateSystem();
                    for (int i = 0; i < math.RefFrameDatas.Count; i++)
                    {
                        RefFrameData data = (RefFrameData)math.RefFrameDatas[i];
                        PathItem item = (PathItem)pnItemList.Controls[data.PathItemIndex];
                        if (data.Modified)
                        {
                            item.LgTarget.RefMatrixSet(data.RefMatrix, true);
                            if (data.InstructionType == PathInst.pitTypeProc)
                            {
                                this.UpdateApproachPointIfPresent(data.PathItemIndex);
                            }
                            if (data.InstructionType == PathInst.pitTypeMoveC)
                            {
                                this.UpdateDepartPointIfPresent(data.PathItemIndex);
                            }
                        }
                        else if (data.PathItemIndex == ItemIndex)
                        {
                            if (data.InstructionType == PathInst.pitTypeProc)
                            {
                                this.UpdateApproachPointIfPresent(data.PathItemIndex);
                            }
                            if (data.InstructionType == PathInst.pitTypeMoveC)
                            {
                                this.UpdateDepartPointIfPresent(data.PathItemIndex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the item at ItemIndexToPoint is a pitTypeSyncMoveEnd with a target, not itself a
        /// via point, and the item before it is a via point, aligns that via point to it. With
        /// SearchType 0 the via point keeps its own x offset and takes y and z from the current
        /// item, e.g. (10, 2, 3) and (0, 5, 6) give (10, 5, 6). Otherwise it takes the current
        /// item's XYS angles.
        /// </summary>
        public void AdjustViaPoint(int ItemIndexToPoint)
        {
            if (ItemIndexToPoint >= 0 && ItemIndexToPoint < pnItemList.Controls.Count)
            {
                PathItem ViaItemCurrent = (PathItem)pnItemList.Controls[ItemIndexToPoint];
                if (ViaItemCurrent.HasTarget && ViaItemCurrent.InstructionType == PathInst.pitTypeSyncMoveEnd && ViaItemCurrent.IsViaTarget == false)
                {
                    PathItem ViaItemPrior = this.GetPathItemByIndex(ItemIndexToPoint - 1);
                    if (ViaItemPrior != null && ViaItemPrior.HasTarget && ViaItemPrior.IsViaTarget == true)
                    {
                        LgTargetMath mathCurrent = new LgTargetMath(ViaItemCurrent.LgTarget.Target);
                        if (ViaItemCurrent.LgTarget.SearchType == 0)
                        {
                            Vector3 OffsetPrior = ViaItemPrior.LgTarget.Offset;
                            Vector3 OffsetVector = new Vector3(ViaItemPrior.LgTarget.Offset.x, mathCurrent.Offset.y, mathCurrent.Offset.z);
                            LgTargetMath mathPrior = mathCurrent.Copy();
                            mathPrior.SetOffset(OffsetVector, false);
                            ViaItemPrior.LgTarget.SetTargetMatrix(mathPrior);
                        }
                        else
                        {
                            Vector3 OffsetEuler = mathCurrent.AngleXYS;
                            ViaItemPrior.LgTarget.SetAngleXYS(OffsetEuler);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For a circular item, lets LgPathMath adjust the selected via point and applies every
        /// modified frame, updating approach and depart points as UpdatePathCoordinateSystem does.
        /// </summary>
        public void AdjustCirclePoint(int ItemIndex)
        {
            if (ItemIndex >= 0 && ItemIndex < pnItemList.Controls.Count)
            {
                PathItem Item = (PathItem)pnItemList.Controls[ItemIndex];
                if (Item.MotionType == _MotionTypeCircle)
                {
                    LgPathMath math = new LgPathMath(pnItemList, ItemIndex);
                    math.UpdateSelectedViaPoint();
                    for (int i = 0; i < math.RefFrameDatas.Count; i++)
                    {
                        RefFrameData data = (RefFrameData)math.RefFrameDatas[i];
                        if (data.Modified)
                        {
                            PathItem item = (PathItem)pnItemList.Controls[data.PathItemIndex];
                            item.LgTarget.RefMatrixSet(data.RefMatrix, true);
                            if (data.InstructionType == PathInst.pitTypeProc)
                            {
                                this.UpdateApproachPointIfPresent(data.PathItemIndex);
                            }
                            if (data.InstructionType == PathInst.pitTypeMoveC)
                            {
                                this.UpdateDepartPointIfPresent(data.PathItemIndex);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each helper checks the item's type itself, and an item cannot be both proc and
        /// pitTypeMoveC, so at most one of them acts.
        /// </summary>
        public void UpdateApproachOrDepartPoint(int ItemIndex)
        {
            UpdateApproachPointIfPresent(ItemIndex);
            UpdateDepartPointIfPresent(ItemIndex);
        }

        /// <summary>
        /// For a proc item, a prior target item in the same path (circle points excluded) of type
        /// pitTypeSearch has its approach point updated. ItemIndex must be a valid index.
        /// </summary>
        private void UpdateApproachPointIfPresent(int ItemIndex)
        {
            if (((PathItem)pnItemList.Controls[ItemIndex]).InstructionType == PathInst.pitTypeProc)
            {
                PathItem Approach = this.GetPriorMotionPathItemByIndex(ItemIndex, true, true, true);
                if (Approach != null && Approach.LgTarget.InstructionType == PathInst.pitTypeSearch)
                {
                    Approach.LgTarget.SetAppDepPoint(true);
                }
            }
        }

        /// <summary>
        /// For a pitTypeMoveC item, a following target item of type pitTypeMoveBlend has its depart
        /// point updated.
        /// </summary>
        private void UpdateDepartPointIfPresent(int ItemIndex)
        {
            if (((PathItem)pnItemList.Controls[ItemIndex]).InstructionType == PathInst.pitTypeMoveC)
            {
                PathItem Depart = this.GetNextMotionPathItemByIndex(ItemIndex, true);
                if (Depart != null && Depart.LgTarget.InstructionType == PathInst.pitTypeMoveBlend)
                {
                    Depart.LgTarget.SetAppDepPoint(true);
                }
            }
        }

        /// <summary>
        /// Sets the width, puts the 16-pixel label at the left and the panel beside it, then
        /// re-evaluates the height from the panel's client area. Example: at 56 the client height
        /// falls below 53, so everything becomes 70; at 70 with a client height above 56,
        /// everything returns to 56.
        /// </summary>
        public void SetControlsSizeAndLocation(int ControlLength)
        {
            Width = ControlLength;
            vlTaskName.Location = new Point(0, 0);
            vlTaskName.Size = new Size(16, _SizeLast);
            vlTaskName.DisplayNormal = false;
            pnItemList.Size = new Size(Width - vlTaskName.Width, _SizeLast);
            pnItemList.Location = new Point(vlTaskName.Width, 0);
            int i = SetItemListHeight(pnItemList);
            if (i != _SizeLast)
            {
                _SizeLast = i;
                vlTaskName.Height = _SizeLast;
                pnItemList.Height = _SizeLast;
                Height = _SizeLast;
            }
        }

        /// <summary>
        /// Below 53 gives _SizeWithSlideBar, above 56 gives _SizeWithNoSlideBar, and 53 to 56 keeps
        /// the current height.
        /// </summary>
        private int SetItemListHeight(Panel ItemList)
        {
            if (ItemList.ClientRectangle.Height < 53)
            {
                return _SizeWithSlideBar;
            }
            else if (ItemList.ClientRectangle.Height > _SizeWithNoSlideBar)
            {
                return _SizeWithNoSlideBar;
            }
            return _SizeLast;
        }

        /// <summary>
        /// Applies the same thresholds as SetItemListHeight to the client width.
        /// </summary>
        private int SetItemListWidth(Panel ItemList)
        {
            if (ItemList.ClientRectangle.Width < 53)
            {
                return _SizeWithSlideBar;
            }
            else if (ItemList.ClientRectangle.Width > _SizeWithNoSlideBar)
            {
                return _SizeWithNoSlideBar;
            }
            return _SizeLast;
        }

        /// <summary>
        /// Lines the items up left to right: item i goes to x = its width times i, e.g. width 40
        /// puts item 3 at 120. Needs the scroll offset at 0, which RefreshItemList ensures.
        /// </summary>
        private void PositionPathItems()
        {
            for (int i = 0; i < pnItemList.Controls.Count; i++)
            {
                PathItem Item = (PathItem)pnItemList.Controls[i];
                Item.PositionControls();
                Item.Location = new Point(Item.Width * i, 0);
            }
        }

        /// <summary>
        /// Focus goes to the hidden tree view so keyboard input reaches m_KeyEventControl_KeyDown.
        /// </summary>
        private void ActivateKeyBoardEvents()
        {
            m_KeyEventControl.Select();
        }

        /// <summary>
        /// Keys are ignored with an empty selection. Delete raises DeleteProc; Up and Down move by
        /// process section, Left and Right by one motion item; Shift with an arrow extends the
        /// range.
        /// </summary>
        private void m_KeyEventControl_KeyDown(object sender, KeyEventArgs e)
        {
            _selectedIndexMin = -1;
            _selectedIndexMax = -1;
            if (SelectedItems.Count > 0)
            {
                Keys keys = e.KeyCode;
                switch (keys)
                {
                    case Keys.Delete:
                        {
                            EventArgs ea = new EventArgs();
                            if (DeleteProc != null)
                            {
                                DeleteProc(this, ea);
                            }
                            break;
                        }
                    case Keys.Down:
                        {
                            pvItemIndexIncrement(true);
                            break;
                        }
                    case Keys.Up:
                        {
                            pvItemIndexDecrement(true);
                            break;
                        }
                    case Keys.Left:
                        {
                            pvItemIndexDecrement(false);
                            break;
                        }
                    case Keys.Right:
                        {
                            pvItemIndexIncrement(false);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Moves forward to a motion item: without Section, the next one; with Section, the next
        /// proc or pitTypeMoveC that is not a circle point, or the last motion item if none
        /// follows. With Shift the scan starts from the range end. Example: active 4, MoveL at 6,
        /// proc at 8: Right goes to 6, Down to 8. No motion item ahead means nothing happens.
        /// </summary>
        private void pvItemIndexIncrement(bool Section)
        {
            int IndexStart = ActivePathItem.Index;
            if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
                IndexStart = (int)SelectedItems[SelectedItems.Count - 1];
            }
            int ItemNewIndex = IndexStart;
            for (int i = IndexStart + 1; i < pnItemList.Controls.Count; i++)
            {
                PathItem Item = (PathItem)pnItemList.Controls[i];
                if (Item.IsMotionInst)
                {
                    ItemNewIndex = i;
                    if (Section == false)
                    {
                        break;
                    }
                    else
                    {
                        if ((Item.InstructionType == PathInst.pitTypeProc || Item.InstructionType == PathInst.pitTypeMoveC) && Item.IsCircTarget == false)
                        {
                            break;
                        }
                    }
                }
            }
            if (ItemNewIndex != IndexStart)
            {
                // With Shift the range runs from the active item to the new one; otherwise
                // ItemClick is raised before the new item is activated.
                if ((Control.ModifierKeys & Keys.Shift) != 0)
                {
                    SelectedRange(ItemNewIndex);
                }
                else
                {
                    EventArgs ea = new EventArgs();
                    if (ItemClick != null)
                    {
                        ItemClick(this, ea);
                    }
                    pvActivateItem(ItemNewIndex, true, false);
                }
            }
        }

        /// <summary>
        /// Backward counterpart of pvItemIndexIncrement; with Section it stops only at a proc item.
        /// </summary>
        private void pvItemIndexDecrement(bool Section)
        {
            int IndexStart = ActivePathItem.Index;
            if ((Control.ModifierKeys & Keys.Shift) != 0)
            {
                IndexStart = (int)SelectedItems[SelectedItems.Count - 1];
            }
            int ItemNewIndex = IndexStart;
            for (int i = IndexStart - 1; i >= 0; i--)
            {
                PathItem Item = (PathItem)pnItemList.Controls[i];
                if (Item.IsMotionInst)
                {
                    ItemNewIndex = i;
                    if (Section == false)
                    {
                        break;
                    }
                    else
                    {
                        if (Item.InstructionType == PathInst.pitTypeProc)
                        {
                            break;
                        }
                    }
                }
            }
            if (ItemNewIndex != IndexStart)
            {
                if ((Control.ModifierKeys & Keys.Shift) != 0)
                {
                    SelectedRange(ItemNewIndex);
                }
                else
                {
                    EventArgs ea = new EventArgs();
                    if (ItemClick != null)
                    {
                        ItemClick(this, ea);
                    }
                    pvActivateItem(ItemNewIndex, true, false);
                }
            }
        }

        /// <summary>
        /// Raises AnyClick, resets the range caches and acts on the PathItem's action code. Click
        /// and ControlClick activate the exact item (motion-only off) and raise MoveConvert;
        /// DoubleClick activates if needed, then raises ItemDoubleClick; the menu actions forward a
        /// copy of the data through ShowMenu. Any exception is caught and dropped, and focus then
        /// stays where it was.
        /// </summary>
        private void pathItem_ItemClick(object r, PathItemEventData e)
        {
            try
            {
                EventArgs ea = new EventArgs();
                if (AnyClick != null)
                {
                    AnyClick(this, ea);
                }
                _selectedIndexMin = -1;
                _selectedIndexMax = -1;
                ItemListView.e_ItemClickAction itemClickAction = (ItemListView.e_ItemClickAction)e.Action;
                switch (itemClickAction)
                {
                    case ItemListView.e_ItemClickAction.ActivateItemList:
                        {
                            EventArgs ea1 = new EventArgs();
                            if (SetViewActive != null)
                            {
                                SetViewActive(this, ea1);
                            }
                            break;
                        }
                    case ItemListView.e_ItemClickAction.MarkOne:
                        {
                            ((PathItem)pnItemList.Controls[e.Index]).Marked = true;
                            // Appends the index, so SelectedItems keeps the active item first and
                            // marked items after it.
                            SelectedItems.Add(e.Index);
                            EventArgs ea2 = new EventArgs();
                            if (UpdateToolbar != null)
                            {
                                UpdateToolbar(this, ea2);
                            }
                            break;
                        }
                    case ItemListView.e_ItemClickAction.MarkRange:
                        {
                            SelectedRange(e.Index);
                            EventArgs ea3 = new EventArgs();
                            if (UpdateToolbar != null)
                            {
                                UpdateToolbar(this, ea3);
                            }
                            break;
                        }
                    case ItemListView.e_ItemClickAction.Click:
                    case ItemListView.e_ItemClickAction.ControlClick:
                        {
                            EventArgs ea4 = new EventArgs();
                            if (ItemClick != null)
                            {
                                ItemClick(this, ea4);
                            }
                            pvActivateItem(e.Index, false, false);
                            if (MoveConvert != null)
                            {
                                MoveConvert(this, EventArgs.Empty);
                            }
                            break;
                        }
                    case ItemListView.e_ItemClickAction.DoubleClick:
                        {
                            if (ActiveIndex != e.Index)
                            {
                                EventArgs ea5 = new EventArgs();
                                if (ItemClick != null)
                                {
                                    ItemClick(this, ea5);
                                }
                                pvActivateItem(e.Index, false, false);
                            }
                            EventArgs ea6 = new EventArgs();
                            if (ItemDoubleClick != null)
                            {
                                ItemDoubleClick(this, ea6);
                            }
                            break;
                        }
                    case ItemListView.e_ItemClickAction.ShowMenu:
                    case ItemListView.e_ItemClickAction.ConnectorMenu:
                    case ItemListView.e_ItemClickAction.ClosePath:
                        {
                            PathItemEventData sia = new PathItemEventData(e.Index, e.ItemType, e.Action, e.MousePosition);
                            if (ShowMenu != null)
                            {
                                ShowMenu(this, sia);
                            }
                            break;
                        }
                }
                ActivateKeyBoardEvents();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps a single pointer and a single cursor item as PathItems toggle them. Action 9
        /// reports a program pointer change: the old pointer item is switched off, the sender
        /// becomes the pointer if its flag is on, and it is scrolled into view. Action 10 does the
        /// same for the cursor without scrolling.
        /// </summary>
        private void pathItem_ImageChanged(object r, PathItemEventData e)
        {
            PathItem Item = (PathItem)r;
            switch (e.Action)
            {
                case (int)ItemListView.e_ItemClickAction.DoubleClick:
                    {
                        if (m_PointerItem != null && m_PointerItem.Index != Item.Index)
                        {
                            m_PointerItem.ShowProgPointer = false;
                        }
                        if (Item.ShowProgPointer)
                        {
                            m_PointerItem = Item;
                            pvSetAutoScrollPosition(m_PointerItem);
                        }
                        else
                        {
                            m_PointerItem = null;
                        }
                        break;
                    }
                case _ActionCursorChanged:
                    {
                        if (m_CursorItem != null && m_CursorItem.Index != Item.Index)
                        {
                            m_CursorItem.ShowCursor = false;
                        }
                        if (Item.ShowCursor)
                        {
                            m_CursorItem = Item;
                        }
                        else
                        {
                            m_CursorItem = null;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Relies on Form_MouseDown having recorded the button before Click arrives. A left click
        /// on an inactive view raises SetViewActive, on the active view ReActivateView; a right
        /// click raises neither. Focus moves to the key receiver in every case.
        /// </summary>
        private void Form_Click(object sender, System.EventArgs e)
        {
            if (_IsActive == false && ucPathView.MouseButtenRightPressed == false)
            {
                EventArgs ea1 = new EventArgs();
                if (SetViewActive != null)
                {
                    SetViewActive(this, ea1);
                }
            }
            else
            if (_IsActive == true && ucPathView.MouseButtenRightPressed == false)
            {
                EventArgs ea2 = new EventArgs();
                if (ReActivateView != null)
                {
                    ReActivateView(this, ea2);
                }
            }
            ActivateKeyBoardEvents();
        }

        private void ItemList_MouseHover(object sender, System.EventArgs e)
        {
            if (_IsActive)
            {
                Helper.OutputLog(LogMessageSeverity.Information, "ItemList_MouseHover", "");
            }
        }

        /// <summary>
        /// Stores the button in a static flag of ucPathView that Form_Click reads.
        /// </summary>
        private void Form_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ucPathView.MouseButtenRightPressed = true;
            }
            else
            {
                ucPathView.MouseButtenRightPressed = false;
            }
        }

        /// <summary>
        /// A right button release opens the menu with the ClosePath action for the active index,
        /// passing item type 0 and the mouse position in the sender's coordinates.
        /// </summary>
        private void Form_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                PathItemEventData sia = new PathItemEventData(this.ActiveIndex, 0, (int)ItemListView.e_ItemClickAction.ClosePath, new Point(e.X, e.Y));
                if (ShowMenu != null)
                {
                    ShowMenu(this, sia);
                }
            }
        }

        /// <summary>
        /// Makes the item at ItemIndex the active, single selection. The index is clamped to the
        /// list; with FindFirstPathDivider and index 0 the target moves to the first divider, and
        /// with ActivateMotionItemOnly a non-motion target moves forward to the next motion item.
        /// Either scan that finds nothing ends on the last item. Example: -1, divider at 3, first
        /// motion at 5 gives 5. Then the view scrolls to it, SelectedItems becomes [index] and
        /// TargetSelected is raised; an empty panel returns at once.
        /// </summary>
        private void pvActivateItem(int ItemIndex, bool ActivateMotionItemOnly, bool FindFirstPathDivider)
        {
            _selectedIndexMin = -1;
            _selectedIndexMax = -1;
            if (pnItemList.Controls.Count == 0)
            {
                return;
            }
            // Unmarks the marked items of an old range; entry 0 is the old active item, deselected
            // below if it changes.
            if (SelectedItems.Count > 1)
            {
                for (int i = 1; i < SelectedItems.Count; i++)
                {
                    ((PathItem)pnItemList.Controls[(int)SelectedItems[i]]).Marked = false;
                }
            }
            if (ItemIndex < 0)
            {
                ItemIndex = 0;
            }
            if (ItemIndex >= pnItemList.Controls.Count)
            {
                ItemIndex = pnItemList.Controls.Count - 1;
            }
            PathItem TargetItem = (PathItem)pnItemList.Controls[ItemIndex];

            if (FindFirstPathDivider && ItemIndex == 0)
            {
                // The first RsPathProcedure may contain some instructions before the PathDevider
                // So look for the next PathDevider
                for (int i = ItemIndex; i < pnItemList.Controls.Count; i++)
                {
                    TargetItem = (PathItem)pnItemList.Controls[i];
                    if (TargetItem.ItemType == PathItem.PathItemType.ItemTypePathDevider)
                    {
                        break;
                    }
                }
            }

            if (ActivateMotionItemOnly && !TargetItem.IsMotionInst)
            {
                for (int i = TargetItem.Index; i < pnItemList.Controls.Count; i++)
                {
                    TargetItem = (PathItem)pnItemList.Controls[i];
                    if (TargetItem.IsMotionInst)
                    {
                        break;
                    }
                }
            }

            TargetItem.Selected = true;

            // The old active item is deselected only when the target is a different item.
            if (ActivePathItem != null && TargetItem.Selected)
            {
                if (ActivePathItem.Index != TargetItem.Index)
                {
                    ActivePathItem.Selected = false;
                }
                ActivePathItem = TargetItem;
            }
            else if (TargetItem.Selected)
            {
                ActivePathItem = TargetItem;
            }
            else
            {
                ActivePathItem = null;
            }
            if (ActivePathItem != null)
            {
                pvSetAutoScrollPosition(ActivePathItem);
                SelectedItems.Clear();
                SelectedItems.Add(ActivePathItem.Index);
                EventArgs ea = new EventArgs();
                if (TargetSelected != null)
                {
                    TargetSelected(this, ea);
                }
            }
            else
            {
                SelectedItems.Clear();
            }
        }

        /// <summary>
        /// Scrolls so that an item out of view becomes visible with some neighbours beside it. The
        /// step is half the visible width in items, at most 8: client width 400 and item width 40
        /// give 5, so for item 20 at the right item 25 is scrolled into view. The last item scrolls
        /// to the maximum; an item off the left brings 5 items earlier into view. The flag keeps
        /// the Paint handler from undoing this, and the finally block records the new position.
        /// </summary>
        private void pvSetAutoScrollPosition(PathItem Item)
        {
            if (Item == null)
            {
                return;
            }
            try
            {
                _SettingAutoScrollPosition = true;
                if (Item.Location.X > (pnItemList.ClientSize.Width - Item.Width))
                {
                    int MaxDisplayableWidth = pnItemList.ClientSize.Width / 2 / Item.Width;
                    if (MaxDisplayableWidth > 8)
                    {
                        MaxDisplayableWidth = 8;
                    }
                    int PossibleIndex = Item.Index + MaxDisplayableWidth;
                    if (PossibleIndex >= pnItemList.Controls.Count)
                    {
                        PossibleIndex = pnItemList.Controls.Count - 1;
                    }
                    Control possibleItem = pnItemList.Controls[PossibleIndex];
                    pnItemList.ScrollControlIntoView(possibleItem);
                    if (Item.Index == pnItemList.Controls.Count - 1)
                    {
                        pnItemList.HorizontalScroll.Value = pnItemList.HorizontalScroll.Maximum;
                    }
                }
                else if (Item.Location.X < 0)
                {
                    int MaxDisplayableWidth = pnItemList.ClientSize.Width / 2 / Item.Width;
                    if (MaxDisplayableWidth > 8)
                    {
                        MaxDisplayableWidth = 8;
                    }
                    int PossibleIndex = Item.Index - MaxDisplayableWidth;
                    if (PossibleIndex < 0)
                    {
                        PossibleIndex = 0;
                    }
                    Control possibleItem = pnItemList.Controls[PossibleIndex];
                    pnItemList.ScrollControlIntoView(possibleItem);
                }
            }
            catch
            {
                Helper.OutputLog(LogMessageSeverity.Information, "pvSetAutoScrollPosition", "Failed");
            }
            finally
            {
                _LastAutoScrollPosition = pnItemList.AutoScrollPosition;
                _SettingAutoScrollPosition = false;
            }
        }

        /// <summary>
        /// True when the item's right edge lies left of the panel's display rectangle width.
        /// </summary>
        private bool IsVisible(int ItemIndex)
        {
            PathItem Item = (PathItem)pnItemList.Controls[ItemIndex];
            if (Item.Location.X + Item.Width < pnItemList.DisplayRectangle.Width)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the range from the active item to Index inclusive: old marks after entry 0 are
        /// cleared, then items are marked moving away from the active one. Example: active 10,
        /// Index 7 gives [10, 9, 8, 7]. UpdateToolbar is raised at the end.
        /// </summary>
        private void SelectedRange(int Index)
        {
            for (int i = 1; i < SelectedItems.Count; i++)
            {
                ((PathItem)pnItemList.Controls[(int)SelectedItems[i]]).Marked = false;
            }
            SelectedItems.Clear();
            SelectedItems.Add(ActivePathItem.Index);
            if (Index > ActivePathItem.Index)
            {
                for (int i = ActivePathItem.Index + 1; i <= Index; i++)
                {
                    ((PathItem)pnItemList.Controls[i]).Marked = true;
                    SelectedItems.Add(i);
                }
            }
            else if (Index < ActivePathItem.Index)
            {
                for (int i = ActivePathItem.Index - 1; i >= Index; i--)
                {
                    ((PathItem)pnItemList.Controls[i]).Marked = true;
                    SelectedItems.Add(i);
                }
            }
            if (UpdateToolbar != null)
            {
                UpdateToolbar(this, new EventArgs());
            }
        }

        /// <summary>
        /// Sets the panel colour and the active flag on every item; SetItemListNotActive below is
        /// the reverse.
        /// </summary>
        private void SetItemListActive()
        {
            pnItemList.BackColor = _BackColorActive;
            for (int i = 0; i < pnItemList.Controls.Count; i++)
            {
                ((PathItem)pnItemList.Controls[i]).IsActive = true;
            }
        }

        private void SetItemListNotActive()
        {
            pnItemList.BackColor = _BackColorNotActive;
            for (int i = 0; i < pnItemList.Controls.Count; i++)
            {
                ((PathItem)pnItemList.Controls[i]).IsActive = false;
            }
        }

        /// <summary>
        /// With more than one node the nodes came from a part cycle, and their common parent's
        /// colour is reset. Each path node is closed; DoEvents between them runs only when station
        /// graphics are to be updated.
        /// </summary>
        private void pvCloseOpenPaths(ArrayList List, bool UpdateStationGrapichs)
        {
            if (List.Count > 0)
            {
                if (List.Count > 1)
                {
                    ((TreeNode)List[0]).Parent.BackColor = AppSettings.TreeNodeDefaultBackColor;
                }
                for (int i = 0; i < List.Count; i++)
                {
                    TreeNode node = (TreeNode)List[i];
                    NodePath nodePath = (NodePath)node.Tag;
                    nodePath.ClosePath(node);
                    if (UpdateStationGrapichs)
                    {
                        Application.DoEvents();
                    }
                }
            }
        }

        /// <summary>
        /// Walks up from the parent of Node and returns the text of the first ancestor whose tag
        /// has NodeType Robot; Node itself is not checked.
        /// </summary>
        private string GetRobotTaskName(TreeNode Node)
        {
            TreeNode actNode = Node;
            do
            {
                actNode = actNode.Parent;
                NodeBase NodeInfo = (NodeBase)actNode.Tag;
                if (NodeInfo.NodeType == eNodeType.Robot)
                {
                    return actNode.Text;
                }
            }
            while (true);
        }

        /// <summary>
        /// Action codes that PathItem sends as ints in PathItemEventData.Action; pathItem_ItemClick
        /// casts them back.
        /// </summary>
        public enum e_ItemClickAction : int
        {
            ActivateItemList = 0,
            ControlClick = 1,
            Click = 2,
            MarkOne = 3,
            MarkRange = 4,
            MarkSpecial = 5,
            ShowMenu = 6,
            ConnectorMenu = 7,
            ClosePath = 8,
            DoubleClick = 9,
        }
    }
}
