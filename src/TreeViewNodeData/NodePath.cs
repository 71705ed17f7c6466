/*
 * Tree node for a path procedure that tracks whether its path is open or selected and mirrors that
 * state onto a WinForms TreeNode. Selection and open/close calls go through PathValid, which asks
 * LgTask for the path's task, so a path whose task cannot be found is ignored. While a path is
 * open, selection changes are only recorded. ClosePath then refreshes the path and passes the
 * recorded selection to LgPath. UpdateTreeNode draws the node from these flags and the path's
 * configuration status, and it can rebuild the process section children.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ppSupport = ProcessPac.ppSupport;
using PpObjectLogic = ProcessPac.ObjectLogic;

namespace ProcessPac.TreeViewNodeData
{
	public class NodePath : NodeBase
	{
        /// <summary>
        /// While _PathOpen is true, SelectPath does not forward the selection to LgPath and
        /// UpdateTreeNode only sets the background color.
        /// </summary>
        private bool _PathOpen = false;
        private bool _PathSelected = false;
        public PpObjectLogic.LgPath LgPath;

        /// <summary>
        /// NodeText is set before NodeType, so the NodeType setter, which rewrites the text only
        /// for non-editable types, keeps the path name for editable path kinds.
        /// </summary>
        public NodePath(int ControllerIndex, int TaskIndex, int PathViewListIndex, RsPathProcedure Path)
            : base(ControllerIndex, TaskIndex, PathViewListIndex)
		{
            this.LgPath = new PpObjectLogic.LgPath(Path);
            NodeText = LgPath.Path.Name;
            NodeType = LgPath.PathType;
            LgPath.IsPathVisible = LgPath.IsPathVisible;
        }

        /// <summary>
        /// Here the type flows the other way: the given node type is written to the path's
        /// PathType.
        /// </summary>
        public NodePath(eNodeType NodeType, int ControllerIndex, int TaskIndex, int PathViewListIndex, RsPathProcedure Path)
            : base(NodeType, ControllerIndex, TaskIndex, PathViewListIndex)
        {
            this.LgPath = new PpObjectLogic.LgPath(Path);
            LgPath.PathType = NodeType;
            NodeText = LgPath.Path.Name;
            LgPath.IsPathVisible = LgPath.IsPathVisible;
        }


        /// <summary>
        /// False when LgPath is null, when GetRsTask returns null or when it throws.
        /// </summary>
        public bool PathValid
        {
            get 
            {
                if (LgPath != null)
                {
                    try 
                    {
                        var tempRsT = ObjectLogic.LgTask.GetRsTask(LgPath.Path);
                        if (tempRsT != null) return true;
                        else return false;                       
                    } 
                    catch 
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
        /// When the path is open, the selection is only stored; ClosePath passes it to LgPath
        /// later.
        /// </summary>
        public void SelectPath(bool Select)
        {
            if (PathValid)
            {
                _PathSelected = Select;
                if(!_PathOpen)
                    LgPath.SelectPath(_PathSelected);          
            }
        }

        public void SelectPath(bool Select, bool ShowPath)
        {
            if (PathValid)
            {
                LgPath.IsPathVisible = ShowPath;
                SelectPath(Select);
            }
        }

        public bool PathSelected { get => _PathSelected; }
        
        public bool PathIsOpen { get => _PathOpen; }

        public void OpenPath(TreeNode n)
        {
            if (PathValid)
            {
                _PathOpen = true;
                LgPath.SetVisibleAsPathOpen();
                this.UpdateTreeNode(n, false);
            }
        }

        /// <summary>
        /// _PathOpen is cleared before the validity check, so the node leaves the open state even
        /// when its path is no longer valid. RefreshProcessSection is true, so the child sections
        /// are rebuilt.
        /// </summary>
        public void ClosePath(TreeNode n)
        {
            _PathOpen = false;
            if (PathValid)
            {
                LgPath.UpdatePath();          
                LgPath.SetVisibleAsPathClose(_PathSelected);
                this.UpdateTreeNode(n, true);
            }
        }

        /// <summary>
        /// An open node only gets the path color as its background and returns early, which leaves
        /// its font, image and children untouched.
        /// </summary>
        public void UpdateTreeNode(TreeNode tn, bool RefreshProcessSection)
        {
            if (_PathOpen)
            {
                tn.BackColor = LgPath.Color;
                return;
            }
            else
            {
                tn.BackColor = ppSupport.AppSettings.TreeNodeDefaultBackColor;
            }
          
            //NOT OPEN! Reset values
            if (_PathSelected)
            {
                //Elseif its just selected use underlined font
                tn.NodeFont = new Font(SystemInformation.MenuFont, FontStyle.Underline);
            }
            else
            {
                //Else use default
                tn.NodeFont = new Font(SystemInformation.MenuFont, FontStyle.Regular);
            }

            tn.ImageIndex = GetImageIndex();
            tn.SelectedImageIndex = tn.ImageIndex;
            // Existing children are discarded. Only ProcessPath nodes get new ones: one
            // NodeProcSection per ProcessSectionInfoList entry, stored in the child's Tag, with
            // the section name as its text.
            if (RefreshProcessSection)
            {
                //Also refresh process section subnodes
                tn.Nodes.Clear();
                if (NodeType == eNodeType.ProcessPath)
                {
                    ArrayList ProcessSectionInfoList = LgPath.ProcessSectionInfoList;
                    for (int i = 0; i < ProcessSectionInfoList.Count; i++)
                    {
                        ProcessSectionInfo psInfo = (ProcessSectionInfo)ProcessSectionInfoList[i];
                        NodeProcSection nps = new NodeProcSection(ControllerIndex, TaskIndex, PathViewListIndex, psInfo.ConfigurationStatus);
                        nps.NodeText = psInfo.SectionName;
                        TreeNode childTN = new TreeNode(nps.NodeText, nps.ImageIndex, nps.ImageIndex);
                        childTN.Tag = nps;
                        tn.Nodes.Add(childTN);
                    }
                }
            }
        }
	
		public override int ImageIndex
		{
			get
			{
                return GetImageIndex();
            }
		}

        public void SelectImages(TreeNode n)
        {
            int ImageIndex = GetImageIndex();
            n.ImageIndex = ImageIndex;
            n.SelectedImageIndex = ImageIndex;
        }

        /// <summary>
        /// Renames only when the active station's controller and task at this node's indexes accept
        /// newName as a RAPID name in task scope; otherwise nothing changes and false is returned.
        /// </summary>
        public bool ModifyPathName(string newName)
        {
            //Check if name is a valid rapid name
            if (((Station)Project.ActiveProject).Irc5Controllers[this.ControllerIndex].Tasks[this.TaskIndex].IsValidRapidNameInTaskScope(newName))
            {
                LgPath.Path.Name = newName;
                this.NodeText = newName;
                return true;
            }
            else
            {
                return false; 
            }
        }

        /// <summary>
        /// Offsets the base image by status: InReach +1, ABBAlgorithmFailed +2, ReachabilityProblem
        /// +3, Unknown +0 and any other status +2. A ProcessPath (12) that is in reach gets 13. If
        /// reading PathStatus throws, the base image is used.
        /// </summary>
        private int GetImageIndex()
        {
            int NewImageIndex = this.BaseImageIndex;
            try
            {
                ConfigurationStatus PathStatus = LgPath.PathStatus;
                switch ((int)PathStatus)
                {
                    case (int)ConfigurationStatus.InReach:
                        NewImageIndex = NewImageIndex + 1;
                        break;
                    case (int)ConfigurationStatus.ABBAlgorithmFailed:
                        NewImageIndex = NewImageIndex + 2;
                        break;
                    case (int)ConfigurationStatus.ReachabilityProblem:
                        NewImageIndex = NewImageIndex + 3;
                        break;
                    case (int)ConfigurationStatus.Unknown:
                        NewImageIndex = NewImageIndex;
                        break;
                    default:
                        NewImageIndex = this.BaseImageIndex + 2;
                        break;
                }
            }
            catch { NewImageIndex = this.BaseImageIndex; }
            return NewImageIndex;
        }
    }
}
