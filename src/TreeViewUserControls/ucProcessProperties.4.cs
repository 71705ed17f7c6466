/*
 * Declares per-panel state shared by the load and apply methods: the task, the properties being
 * edited and the template, which DeactivateControl clears, plus the record of edited instructions.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.InstTemplates;
using ProcessPac.ppSupport;
using ProcessPac.ObjectLogic;
using ProcessPac.GenericData;
using ProcessPac.Properties;
using ProcessPac.PathViews;
using RobotStudio.Services.RobApi.RapidData;

namespace ProcessPac.TreeViewUserControls
{
    public partial class ucProcessProperties : UCBase, IEditableObject
    {
        private RsTask _refRsTask = null;
        private ArcProcessProperties _processProperties = null;
        private bool _isDataChanged;
        private List<PpActiveMotionType> _editedInstructions = null;
        /// <summary>
        /// Keyed by the motion type's ToString(), with the instruction type name in front for
        /// Approach and Depart entries.
        /// </summary>
        private Dictionary<string, PpInstructionArgumentData[]> _editedInstructionArgumentList;
        private Process _applicationTemplate = null;

    }
}
