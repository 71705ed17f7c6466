/*
 * Public state of the process properties panel: the tab-dependent virtual-arc flag, externally
 * supplied parameters that override the stored robot configuration and name on apply, and the
 * instruction argument arrays that the load methods fetch from the template.
 */
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Quantity;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.GenericData;
using ProcessPac.InstTemplates;
using ProcessPac.ppSupport;
using ProcessPac.Properties;
using ProcessPac.ObjectLogic;

namespace ProcessPac.TreeViewUserControls
{
    public partial class ucProcessProperties
    {
        public bool IsVirtualArcData { get; set; }
        public ArcProcessParameters UpdatedProcessParameters { get; set; }
        public PpInstructionArgumentData[] _DepartInstructionArgumentDatas { get; set; }
        public PpInstructionArgumentData[] _ProcEndInstructionArgumentDatas { get; set; }
        public PpInstructionArgumentData[] _ProcViaInstructionArgumentDatas { get; set; }
        public PpInstructionArgumentData[] _ApproachInstructionArgumentDatas { get; set; }
        public PpInstructionArgumentData[] _ProcStartInstructionArgumentDatas { get; set; }
        /// <summary>
        /// Only its Name is read, as the undo step name in ApplyChanges; loading and saving use the
        /// separate _applicationTemplate field instead.
        /// </summary>
        public Process ApplicationTemplate { get; set; }
    }
}
