/*
 * Collection node for process templates that also stores an ActiveProcessIndex supplied by the
 * caller.
 */
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using PpObjectLogic = ProcessPac.ObjectLogic;
using PpSupport = ProcessPac.ppSupport;

namespace ProcessPac.TreeViewNodeData
{
	public class NodeProcesses : NodeBase
	{
        public int ActiveProcessIndex;

        public NodeProcesses(int ControllerIndex, int TaskIndex, int PathViewListIndex, int ActiveProcessIndex)
            : base(eNodeType.ProcessTemplates, ControllerIndex, TaskIndex, PathViewListIndex)
        {
            // Stored as given, without any range check.
            this.ActiveProcessIndex = ActiveProcessIndex; 
        }
	}
}
