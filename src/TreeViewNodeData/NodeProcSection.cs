/*
 * Tree node for a process section that keeps a configuration status and derives its image from it.
 * SelectImages updates both the stored status and the TreeNode images.
 */
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Stations;

namespace ProcessPac.TreeViewNodeData
{
	public class NodeProcSection : NodeBase
	{
		private ConfigurationStatus pathStatus;
		public NodeProcSection(int ControllerIndex, int TaskIndex, int PathViewListIndex, ConfigurationStatus PathStatus)
			: base(eNodeType.ProcessSection , ControllerIndex, TaskIndex, PathViewListIndex )
		{
			pathStatus = PathStatus;
		}

        public ConfigurationStatus PathStatus { get => pathStatus; set => pathStatus = value; }

		public override int ImageIndex
		{
			get
			{
				return GetImageIndex(pathStatus);
			}
		}

        public void SelectImages(ConfigurationStatus PathStatus, TreeNode n)
        {
			pathStatus = PathStatus;
            n.ImageIndex = GetImageIndex(pathStatus);
            n.SelectedImageIndex = GetImageIndex(pathStatus);
        }

		/// <summary>
		/// Uses the same offsets as NodePath on base image 20: Unknown gives 20, InReach 21,
		/// ABBAlgorithmFailed 22, ReachabilityProblem 23 and any other status 22.
		/// </summary>
		private int GetImageIndex(ConfigurationStatus pathStatus)
		{
			switch ((int)pathStatus)
			{
				case (int)ConfigurationStatus.InReach:
					return this.BaseImageIndex + 1;
				case (int)ConfigurationStatus.ABBAlgorithmFailed:
					return this.BaseImageIndex + 2;
				case (int)ConfigurationStatus.ReachabilityProblem:
					return this.BaseImageIndex + 3;
				case (int)ConfigurationStatus.Unknown:
					return this.BaseImageIndex;
				default:
					return this.BaseImageIndex + 2;
			}
		}
	}
}
