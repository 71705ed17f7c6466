/*
 * Pairs a controller index with a task index. Both are stored unchanged by the only constructor.
 */
using ABB.Robotics.Math;

using ABB.Robotics.Controllers;

using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;

using ABB.Robotics.RobotStudio.Stations.Forms;

using ProcessPac.ppSupport;


namespace ProcessPac.ppSupport
{
    public class PpRsData
    {
        public int ControllerIndex;
        public int TaskIndex;



        public PpRsData(int ControllerIndex, int TaskIndex)
        {
            this.ControllerIndex =  ControllerIndex;
            this.TaskIndex =TaskIndex;
        }
    }



}
