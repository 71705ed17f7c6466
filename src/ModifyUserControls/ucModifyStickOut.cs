/*
 * Edit panel in the path view for changing the stick-out offset of process targets. UpdateDataToUI
 * fills the two-field numeric box from the active path item's target, converted from SI into the
 * active length unit. A user edit enables OK. ApplyChanges then reads the box back in SI and
 * applies the same offset to each selected or marked process item with a target inside the
 * selected index range.
 */
using System;
using System.Windows.Forms;
using ProcessPac.ppUserControls;
using ABB.Robotics.RobotStudio.Stations.Forms;
using static ABB.Robotics.RobotStudio.Quantity;
using ABB.Robotics.RobotStudio;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;

namespace ProcessPac.ModifyUserControls
{
    public partial class ucModifyStickOut : UCBasePathViewOKMultiSelection
    {
        /// <summary>
        /// Field 0 maps to z and field 1 to y, and x stays zero. Values are converted from the
        /// display unit to SI; for example, if the active unit is millimetres, 10 becomes 0.01.
        /// </summary>
        public ABB.Robotics.Math.Vector3 OffsetStickOut
        {
            get
            {
                ABB.Robotics.Math.Vector3 diff = new ABB.Robotics.Math.Vector3(0, 0, 0);
                diff.y = Length.ActiveMeasuringUnit.ConvertToSI(m_OffsetStickOut[1].Value);
                diff.z = Length.ActiveMeasuringUnit.ConvertToSI(m_OffsetStickOut[0].Value);
                return diff;
            }
        }

        public ucModifyStickOut()
        {
            UserControlType = eUserControlType.EditTarget;
            ControlHeaderText = Properties.Resources.PathView_Edit + " " + Properties.Resources.PathView_Edit_StickOut;
            InitializeComponent();

            // The event wiring in BuildControls needs the text boxes created by the designer, so
            // it must run after InitializeComponent.
            BuildControls();

        }

        private void BuildControls()
        {
            m_OffsetStickOut.LabelText = ProcessPac.Properties.Resources.Label_StickOutOffset;
            
            m_OffsetStickOut[0].ValueChanged += new EventHandler(ucModifyStickOut_ValueChanged);
            m_OffsetStickOut[1].ValueChanged += new EventHandler(ucModifyStickOut_ValueChanged);

            UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);
            UIHelper.DefineButton(this, m_OK, eInterfaceButtonType.OK);
           
        }

        public override void UpdateDataToUI()
        {
            base.UpdateDataToUI();

            ItemListView targetListView = UIManager.PathView.ActiveView;
            // Suppresses the ValueChanged handler while values are written here, so loading data
            // does not enable the OK button.
            _blockEventFlag = true;
            PathItem pathItem = targetListView.ActivePathItem;
            if (pathItem.HasTarget && pathItem.IsProcessSection)
            {

                LgTargetMath TargMath = new LgTargetMath( pathItem.LgTarget.Target);
                ProcessPacToolGeometryProperties Tool = new LgPpTool(pathItem.Tool).Properties;

                // The current offset is measured relative to the tool's nominal stick-out.
                ABB.Robotics.Math.Vector3 oldoffset = TargMath.GetStickOut(Tool.NominalStickOut);

                m_OffsetStickOut[1].Value = Length.ActiveMeasuringUnit.ConvertFromSI(oldoffset.y);
                m_OffsetStickOut[0].Value = Length.ActiveMeasuringUnit.ConvertFromSI(oldoffset.z);
            }
            else
            {
                // Items without a target, or outside a process section, show a zero offset.
                m_OffsetStickOut[1].Value = 0.0;
                m_OffsetStickOut[0].Value = 0.0;
            }
            
            _blockEventFlag = false;
        }

        void ucModifyStickOut_ValueChanged(object sender, EventArgs e)
        {
            if (_blockEventFlag) return;
            m_OK.Enabled = true;
        }


        public override void ApplyChanges()
        {
            base.ApplyChanges();

            // The same offset vector goes to each qualifying item. Items in the range that have no
            // target or are not in a process section are skipped without notice.
            for (int i = UIManager.PathView.ActiveView.SelectedIndexMin; i <= UIManager.PathView.ActiveView.SelectedIndexMax; i++)
            {
                PathItem pi = (PathItem)UIManager.PathView.ActiveView.pnItemList.Controls[i];
                if (pi.Selected || pi.Marked)
                {
                    if (pi.HasTarget && pi.IsProcessSection)
                    {
                        pi.SetOffsetFromStickOut(OffsetStickOut);
                    }
                }
            }

            if (!UIManager.PathView.ActiveView.RangeSelected)
            {
                UIManager.PathView.ActiveView.ActiveIndex = UIManager.PathView.ActiveView.ActiveIndex;
            }
        }

    }
}
