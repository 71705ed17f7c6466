/*
 * Lets the user move the targets of the active path view by a vector, either in each target's
 * reference frame or as a change of its stick-out. The combo box sets _SelectedOffsetType, and
 * that value is read by the validity checks, by the OK button state and by ApplyChanges.
 * ApplyChanges walks the same index range and applies the same tests as pvHasValidItem, then moves
 * each accepted target. Afterwards it refreshes approach and depart points and the view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppUserControls;

namespace ProcessPac.EditForms
{
    /// <summary>
    /// Moves the selected (or marked) targets of the active range by one vector, either in the
    /// reference frame of each target or as a change of its stick-out (across and along the torch).
    /// Approach and depart targets follow their reference target and are not moved themselves.
    /// </summary>
    public class ucModifyOffset : UCBasePathViewOKMultiSelection
    {
        /// <summary>
        /// These values are also the combo box indices, because _SelectedOffsetType is copied
        /// straight from SelectedIndex.
        /// </summary>
        private const int cOffsetTypeTargetReference = 0;
        private const int cOffsetTypeStickOut = 1;

        private ComboBox m_OffsetType;
        private NumericTextBoxArray m_Offset;
        private Label m_InfoLabel;
        private Button m_OK;
        private Button m_Cancel;

        private int _SelectedOffsetType = cOffsetTypeTargetReference;

        public ucModifyOffset()
        {
            UserControlType = eUserControlType.EditTarget;
            ControlHeaderText = Properties.Resources.ToolWindow_ModifyOffset;
            pvBuildControls();
        }

        #region Properties
        /// <summary>
        /// The offset in SI units; the boxes show the active length unit.
        /// </summary>
        public Vector3 Offset
        {
            get
            {
                // Each box is converted on its own from the active unit to SI; with millimetres
                // active, an entry of 5 gives 0.005.
                return new Vector3(Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_Offset[0].Value),
                                   Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_Offset[1].Value),
                                   Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_Offset[2].Value));
            }
        }

        public bool OffsetAsStickOut
        {
            get { return _SelectedOffsetType == cOffsetTypeStickOut; }
        }
        #endregion

        #region UCBase overrides
        public override void UpdateDataToUI()
        {
            base.UpdateDataToUI();

            // While the flag is set, the change handler ignores the SelectedIndex assignment
            // below, so filling the UI does not count as a user choice.
            _blockEventFlag = true;
            m_Offset.LabelText = Properties.Resources.Label_Offset + " (" + Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
            m_OffsetType.SelectedIndex = _SelectedOffsetType;
            // OK is recomputed here and on every type change, because validity depends on the
            // type: a stick-out offset accepts only process-section targets.
            m_OK.Enabled = pvHasValidItem();
            _blockEventFlag = false;
        }

        public override void ApplyChanges()
        {
            base.ApplyChanges();

            ItemListView view = UIManager.PathView.ActiveView;
            Vector3 offset = Offset;

            // Only indices from SelectedIndexMin to SelectedIndexMax are visited, and within that
            // range an item must still be selected or marked, so other items in the range stay
            // untouched.
            for (int i = view.SelectedIndexMin; i <= view.SelectedIndexMax; i++)
            {
                PathItem item = view.GetPathItemByIndex(i);
                if (item == null || !(item.Selected || item.Marked) || !pvIsValidItem(item))
                    continue;

                if (item.IsApproachOrDepart)
                {
                    // Approach and depart items are logged by name and skipped. pvHasValidItem
                    // excludes them in the same way, so a selection made only of such items leaves
                    // OK disabled.
                    Helper.OutputLog(LogMessageSeverity.Information, "", Properties.Resources.TextAppDepIgnored + ": " + item.ItemNameWithID);
                    continue;
                }

                if (OffsetAsStickOut)
                {
                    // The current stick-out is read against the tool's nominal stick-out, the
                    // offset is added, and the target is rebuilt from the sum. For example,
                    // (0,0,0.015) plus (0,0,0.005) gives (0,0,0.020).
                    double nominalStickOut = new LgPpTool(item.Tool).Properties.NominalStickOut;
                    LgTargetMath targetMath = new LgTargetMath(item.LgTarget.Target);
                    Vector3 stickOut = targetMath.GetStickOut(nominalStickOut);
                    targetMath.SetOffsetFromStickOut(stickOut.Add(offset), nominalStickOut);
                    item.LgTarget.SetTargetMatrix(targetMath);
                }
                else
                {
                    item.LgTarget.SetOffset(offset, true);
                }

                // An approach or depart point of the moved target keeps its distance to it.
                view.UpdateApproachOrDepartPoint(item.Index);
            }

            // The whole range is refreshed once, after every target in it has been moved, rather
            // than after each item.
            view.UpdateItem(view.SelectedIndexMin, view.SelectedIndexMax);
            if (!view.RangeSelected)
                view.ActiveIndex = view.ActiveIndex;
        }
        #endregion

        #region Private helpers
        /// <summary>
        /// A target can always be offset in its reference; a stick-out needs a process target.
        /// </summary>
        private bool pvIsValidItem(PathItem Item)
        {
            if (!Item.HasTarget)
                return false;
            if (OffsetAsStickOut)
                return Item.IsProcessSection;
            return true;
        }

        private bool pvHasValidItem()
        {
            ItemListView view = UIManager.PathView.ActiveView;
            // With no active view there is nothing to move, so OK stays disabled.
            if (view == null)
                return false;
            for (int i = view.SelectedIndexMin; i <= view.SelectedIndexMax; i++)
            {
                PathItem item = view.GetPathItemByIndex(i);
                // These are the same tests ApplyChanges uses, and the loop returns at the first
                // match. OK is therefore enabled exactly when ApplyChanges would move at least one
                // target of the current view.
                if (item != null && (item.Selected || item.Marked) && pvIsValidItem(item) && !item.IsApproachOrDepart)
                    return true;
            }
            return false;
        }

        private void m_OffsetType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changes made by UpdateDataToUI are ignored here. A change by the user stores the
            // index as the offset type.
            if (_blockEventFlag)
                return;
            _SelectedOffsetType = m_OffsetType.SelectedIndex;
            m_OK.Enabled = pvHasValidItem();
        }

        private void pvBuildControls()
        {
            // Layout stays suspended while the controls are created, and PerformLayout then lays
            // them out in a single pass.
            SuspendLayout();

            m_OffsetType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(6, 8), Width = 300, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            // The item order matches cOffsetTypeTargetReference and cOffsetTypeStickOut.
            m_OffsetType.Items.Add(Properties.Resources.OffsetType_PositionInTargetReference);
            m_OffsetType.Items.Add(Properties.Resources.OffsetType_PositionAsStickout);
            m_OffsetType.SelectedIndexChanged += new EventHandler(m_OffsetType_SelectedIndexChanged);

            m_Offset = new NumericTextBoxArray { Location = new Point(6, 42), Width = 300, Height = 47, NumTextBoxes = 3, ShowLabel = true, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            // This is only the initial text; UpdateDataToUI later appends the active length unit
            // to the label.
            m_Offset.LabelText = Properties.Resources.Label_Offset;

            m_InfoLabel = new Label { AutoSize = true, Location = new Point(6, 96), Text = Properties.Resources.TextAppDepIgnored };

            m_OK = new Button { Location = new Point(186, 126), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            m_Cancel = new Button { Location = new Point(250, 126), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            UIHelper.DefineButton(this, m_OK, eInterfaceButtonType.OK);
            UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);

            Controls.AddRange(new Control[] { m_OffsetType, m_Offset, m_InfoLabel, m_OK, m_Cancel });
            Name = "ucModifyOffset";
            Size = new Size(312, 158);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
