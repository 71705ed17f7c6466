/*
 * Tree node for a process template that keeps the given Process object and shows its name.
 */
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using PpObjectLogic = ProcessPac.ObjectLogic;
using PpSupport = ProcessPac.ppSupport;
using ProcessPac.ObjectLogic;
using ProcessPac.InstTemplates;

namespace ProcessPac.TreeViewNodeData
{
	public class NodeProcess : NodeBase
	{
        public Process Process;

        public NodeProcess(int ControllerIndex, int TaskIndex, int PathViewListIndex, Process Process)
            : base(eNodeType.ProcessTemplate, ControllerIndex, TaskIndex, PathViewListIndex)
		{
            // The base constructor sets "No default name" for this type, so the process name
            // replaces it.
            this.Process = Process;
            //Override node name
            NodeText = this.Process.Name;
		}
	}
}
