/*
 * Declares the panel's grids, combos, text boxes and numeric-value arrays that the apply code
 * reads, plus the caseFile path, and releases the designer component container on dispose.
 */
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.InstTemplates;
using ProcessPac.Properties;
using ProcessPac.PathViews;
using ProcessPac.ObjectLogic;
using RobotStudio.Services.RobApi.RapidData;
using ProcessPac.ppSupport;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.GenericData;

namespace ProcessPac.TreeViewUserControls
{
    partial class ucProcessProperties
    {
        #region Designer Code
        private System.ComponentModel.IContainer components = null;
        private DataGridView dgrdvSimulationData;
        private DataGridView dgrdvArcProcess;
        private DataGridView dgrdvObjConfig;
        /// <summary>
        /// Index 0 selects the TCP position on apply; any other index, or no selection at all,
        /// selects the electrode position.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBox_ToolPositionOptions;
        private TextBox txtPowerSourceManufacturer;
        private TextBox txtPowerSourceName;
        private TextBox m_InstructionsAfter;
        private ComboBox cboInstructionName;
        private DataGridView dgrdvProcessInstructions;
        private ComboBox cboRSProcessDefenitions;
        /// <summary>
        /// Each NumericTextBoxArray is read by index: the offset, approach, depart and angle arrays
        /// use 0, 1, 2 for x, y, z, and the torch array uses 0 for extension and 1 for offset.
        /// </summary>
        private NumericTextBoxArray numericUpDown_Torch;
        private NumericTextBoxArray numericUpDown_Angle;
        private NumericTextBoxArray numericUpDown_ApproachOffset;
        private NumericTextBoxArray numericUpDown_DepartOffset;
        private ComboBox cboGeneralInstructionNames;
        private DataGridView dgrdvGeneralInstructions;
        private DataGridView dgrdvDepartInstructions;
        private ComboBox cboDepartInstructionNames;
        private CheckBox chkBoxAddDepart;
        private CheckBox chkBoxAddApproach;
        private NumericTextBoxArray numericUpDown_Offset;
        /// <summary>
        /// Wrapped in a new ArcVirtualArcCaseFile and stored on the properties at every apply.
        /// </summary>
        private string caseFile;
        private TextBox txtDescription;
        private DataGridView dgrvProcessData;
        private Label lblHash;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; base.Dispose still runs when disposing
            // is false.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
