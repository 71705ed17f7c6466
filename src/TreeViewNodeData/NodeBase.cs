/*
 * Holds the data shared by the tree view nodes: the node type, the controller, task and path view
 * list indexes given at construction, the display text, the base image index and whether the label
 * may be edited. The node type drives the rest. Each time it is set, through a constructor or the
 * NodeType setter, SetAllowLabelEdit decides label editing and UpdateData recomputes the base
 * image index and, when asked, the default text. Subclasses override ImageIndex to add status
 * offsets to the base index.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;

namespace ProcessPac.TreeViewNodeData
{
	[Serializable]
	public class NodeBase  //Node Base contains the base information to keep track off all sorts of
                           //nodes in the TreeView object
    {

		#region e_TreeViewImage enum for easy referencing to image indexes

		/// <summary>
		/// Values are indexes into the tree view image list. NodePath and NodeProcSection add 1, 2
		/// or 3 to a base index for reachability status, so for ProcessPath (12) the status images
		/// sit at 13, 14 and 15. ServiceCycle and SetupCycle share 12 with it.
		/// </summary>
		public enum e_TreeViewImage 
		{
				RobotActive					= 4,
                RobotNotActive              = 5,
                ProcessTemplates            = 3,
                ProcessTemplate             = 2,
				GeometryTemplates			= 11,
				GeometryTemplate			= 10,
				SearchTemplates				= 7,
				SearchTemplate				= 6,
                PartCycles                  = 1,
                PartCycle                   = 0,
                ProcessPath                 = 12,
                ProcessSection              = 20,
                ServiceCycles               = 8,
                ServiceCycle                = 12,
                SetupCycles                 = 9,
                SetupCycle                  = 12
        }

		#endregion

		private eNodeType _NodeType;
		private int _ControllerIndex;
		private int _TaskIndex;
		private int _PathViewListIndex;
        private int _BaseImageIndex;
		private string _NodeText;
		
		/// <summary>
		/// Set from the node type by SetAllowLabelEdit whenever the type is set; a subclass may
		/// overwrite it afterwards, as NodePartCycle does.
		/// </summary>
		public bool AllowLabelEdit;


        /// <summary>
        /// Starts as ServiceCycle, which gives image 12 and the text "No default name". NodePath
        /// uses this constructor and then assigns NodeType from its path.
        /// </summary>
        public NodeBase(int ControllerIndex, int TaskIndex, int PathViewListIndex)
        {
            //Node root constructor
            _NodeType = eNodeType.ServiceCycle; //Determined at initialization
            _ControllerIndex = ControllerIndex;
            _TaskIndex = TaskIndex;
            _PathViewListIndex = PathViewListIndex;
            AllowLabelEdit = SetAllowLabelEdit(_NodeType);
            UpdateData(true);
        }

        public NodeBase(eNodeType NodeType, int ControllerIndex, int TaskIndex, int PathViewListIndex)
        {
            //Constructor
            _NodeType = NodeType;
            _ControllerIndex = ControllerIndex;
            _TaskIndex = TaskIndex;
            _PathViewListIndex = PathViewListIndex;
            AllowLabelEdit = SetAllowLabelEdit(_NodeType);
            UpdateData(true);
        }

        /// <summary>
        /// Builds a new PpRsData from the controller and task indexes on every read; nothing is
        /// cached.
        /// </summary>
        public ProcessPac.ppSupport.PpRsData RsData { get => new ProcessPac.ppSupport.PpRsData(_ControllerIndex, _TaskIndex); }

        /// <summary>
        /// Two nodes count as the same task when both controller and task indexes match; the path
        /// view list index is not compared.
        /// </summary>
        public bool IsSameTask(NodeBase nb) 
        {
            if (ControllerIndex == nb.ControllerIndex && TaskIndex == nb.TaskIndex)
                return true;
            else
                return false;
        }
		
		/// <summary>
		/// True only when this node is a path procedure and nb is a PartCycle, ProcessPath,
		/// SetupCycles, SetupCycle, ServiceCycles or ServiceCycle node; any other pairing gives
		/// false.
		/// </summary>
		public bool ValidDropDestinationNode(NodeBase nb)
		{
            if (this.IsPathProcedure)
            {
                if (nb.NodeType == eNodeType.PartCycle) return true;
                if (nb.NodeType == eNodeType.ProcessPath) return true;
                if (nb.NodeType == eNodeType.SetupCycles) return true;
                if (nb.NodeType == eNodeType.SetupCycle) return true;
                if (nb.NodeType == eNodeType.ServiceCycles) return true;
                if (nb.NodeType == eNodeType.ServiceCycle) return true;
                return false;                                
            }
            else
            {
                return false;
            }
		}


		public eNodeType NodeType
		{
			get 
			{
				return _NodeType;
			} 

			// Replaces the node text only for types whose label cannot be edited, so a name
			// already set on an editable node survives. For example, a NodePath named after its
			// path keeps that name when its type becomes ProcessPath.
			set 
			{
				_NodeType = value;
				AllowLabelEdit = SetAllowLabelEdit(_NodeType);
				UpdateData(!AllowLabelEdit);
			}
		}

		/// <summary>
		/// Gets the set controller index
		/// </summary>
		public int ControllerIndex
		{
			get
			{
				return _ControllerIndex;
			}
        }

        /// <summary>
        /// Gets the set task index
        /// </summary>
        public int TaskIndex
        {
            get
            {
                return _TaskIndex;
            }
        }

        /// <summary>
        /// Gets the path view list index
        /// </summary>
        public int PathViewListIndex
		{
			get
			{
				return _PathViewListIndex;
			}
		}

		public int BaseImageIndex
		{
			get
			{
				return _BaseImageIndex;
			}
		}

		/// <summary>
		/// Returns the base index unchanged; NodePath and NodeProcSection override it to add a
		/// status offset.
		/// </summary>
		public virtual int ImageIndex 
		{
			get
			{
				//Return Base image index
				return _BaseImageIndex;
			}
		}

		public string NodeText
		{
			get
			{
				return _NodeText;
			}
			set
			{
				_NodeText = value;
			}
		}

		/// <summary>
		/// ProcessPath, ServiceCycle and SetupCycle nodes count as path procedures; their
		/// collection nodes do not.
		/// </summary>
		public bool IsPathProcedure
		{
			get
			{
				switch (_NodeType)
				{
					case eNodeType.ProcessPath:
					case eNodeType.ServiceCycle:
					case eNodeType.SetupCycle:
						//Weldpath or service path/procedure
						return true;
					default:
						return false;
				}
			}
		}

		private void UpdateData(bool UpdateNodeText)
		{
			_BaseImageIndex = GetBaseImageIndex(_NodeType);
			if (UpdateNodeText)
			{
				_NodeText = GetNodeText(_NodeType);
			}

		}

		/// <summary>
		/// Templates and both tool template types reuse the ProcessTemplates image, and
		/// SearchSequence uses the SearchTemplate image. Any type not listed falls back to
		/// RobotActive (4).
		/// </summary>
		private int GetBaseImageIndex(eNodeType NodeType)
		{
			switch(NodeType)
			{
				case eNodeType.Robot:
					return (int)e_TreeViewImage.RobotActive;
				case eNodeType.Templates:
					return (int)e_TreeViewImage.ProcessTemplates;
                case eNodeType.ProcessTemplates:
					return (int)e_TreeViewImage.ProcessTemplates;
				case eNodeType.ProcessTemplate:
					return (int)e_TreeViewImage.ProcessTemplate;
				case eNodeType.GeometryTemplates:
					return (int)e_TreeViewImage.GeometryTemplates;
				case eNodeType.GeometryTemplate:
					return (int)e_TreeViewImage.GeometryTemplate;
				case eNodeType.SearchTemplates:
					return (int)e_TreeViewImage.SearchTemplates;
				case eNodeType.SearchSequence:
					return (int)e_TreeViewImage.SearchTemplate;
				case eNodeType.SearchTemplate:
					return (int)e_TreeViewImage.SearchTemplate;
				case eNodeType.ToolTemplates:
					return (int)e_TreeViewImage.ProcessTemplates;
				case eNodeType.ToolTemplate:
					return (int)e_TreeViewImage.ProcessTemplates;
				case eNodeType.PartCycles:
					return (int)e_TreeViewImage.PartCycles;
				case eNodeType.PartCycle:
					return (int)e_TreeViewImage.PartCycle;
				case eNodeType.ProcessPath:
					return (int)e_TreeViewImage.ProcessPath;
				case eNodeType.ProcessSection:
					return (int)e_TreeViewImage.ProcessSection;
				case eNodeType.ServiceCycles:
					return (int)e_TreeViewImage.ServiceCycles;
				case eNodeType.ServiceCycle:
					return (int)e_TreeViewImage.ServiceCycle;
                case eNodeType.SetupCycles:
                    return (int)e_TreeViewImage.SetupCycles;
                case eNodeType.SetupCycle:
                    return (int)e_TreeViewImage.SetupCycle;
                default:
					return (int)e_TreeViewImage.RobotActive;
			}
		}

		/// <summary>
		/// Robots, collection nodes, process sections, search templates, search sequences and tool
		/// templates keep fixed labels. Every type not listed, such as paths and cycles, may be
		/// renamed.
		/// </summary>
		private bool SetAllowLabelEdit(eNodeType NodeType)
		{
			switch(NodeType)
			{
				case eNodeType.Robot:
				case eNodeType.Templates:
                case eNodeType.ProcessTemplates:			
                case eNodeType.GeometryTemplates:
				case eNodeType.SearchTemplates:
				case eNodeType.SearchTemplate:
				case eNodeType.PartCycles:
				case eNodeType.ProcessSection:
				case eNodeType.ServiceCycles:
                case eNodeType.SetupCycles:
                case eNodeType.SearchSequence:
				case eNodeType.ToolTemplates:
				case eNodeType.ToolTemplate:
					return false;
				default:
					return true;
			}
		}

		/// <summary>
		/// Only collection nodes get a fixed caption. Every other type gets "No default name",
		/// which a subclass replaces, as NodeProcess does with the process name.
		/// </summary>
		private string GetNodeText(eNodeType NodeType)
		{
			switch(NodeType)
			{
				case eNodeType.ProcessTemplates:
					return "Process templates";
				case eNodeType.GeometryTemplates:
					return "Weld templates";
				case eNodeType.SearchTemplates:
					return "Search templates";
				case eNodeType.PartCycles:
					return "Part programs";
                case eNodeType.SetupCycles:
                    return "Setup procedures";
                case eNodeType.ServiceCycles:
					return "Service procedures";
				default:
					return "No default name";
			}
		}
	}
}
