/*
 * Declares LgBase as an empty internal class with no members or logic.
 */
using RobotStudio.Services.RobApi;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio;

namespace ProcessPac.ObjectLogic
{
    class LgBase
    {

    }
}
