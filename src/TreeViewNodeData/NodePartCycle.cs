/*
 * Tree node for a part cycle procedure that holds an LgPath built from the given path procedure.
 */
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using PpObjectLogic = ProcessPac.ObjectLogic;

namespace ProcessPac.TreeViewNodeData
{
	public class NodePartCycle : NodeBase
	{
        public PpObjectLogic.LgPath LgPartCycleProc;

        public NodePartCycle(int ControllerIndex, int TaskIndex, int PathViewListIndex, RsPathProcedure PartCycleProc)
            : base(eNodeType.PartCycle, ControllerIndex, TaskIndex, PathViewListIndex)
		{
            // Must follow the base constructor, which marks PartCycle as editable.
            AllowLabelEdit = false;//Cant rename a partcycle node from here!
            LgPartCycleProc = new PpObjectLogic.LgPath(PartCycleProc);
		} 
	}
}
