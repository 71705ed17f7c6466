/*
 * Builds the page that shows the joint target of the active path item as six robot axis boxes and
 * six external axis boxes. pvFillAxes finds the task's robot and the movable joints of its active
 * units, stores their mechanisms and one mapping per external slot, and fills limits, units and
 * values; boxes without an axis stay hidden. Typing a value moves the mechanism through the
 * ValueChanged handlers, and Present copies the mechanisms' present joints back into the boxes.
 * Apply converts the boxes to SI and writes them into the joint target between start and end undo
 * events. pvInitControls clears this state on each refresh and on deactivation, and
 * _blockEventFlag stops handlers from moving mechanisms while boxes are filled.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using ProcessPac.ppUserControls;

namespace ProcessPac.EditForms
{
    /// <summary>
    /// Edits the robot and external axis values of the joint target of the active path item. A
    /// changed value moves the mechanism at once, so the pose can be looked at; Apply writes the
    /// values into the joint target inside one undo step and raises UpdateToolIndicator.
    /// </summary>
    public class ucEditAxesValues : UCBasePathView
    {
        public delegate void FormEditAxesValuesEventHandler(object r, EventArgs e);
        /// <summary>
        /// Raised after Apply has written the values, with EventArgs.Empty.
        /// </summary>
        public event FormEditAxesValuesEventHandler UpdateToolIndicator;

        /// <summary>
        /// Six robot axes and six external slots, matching Rax_1 to Rax_6 and Eax_a to Eax_f.
        /// </summary>
        private const int cAxesCount = 6;

        private GroupBox m_grRobotAxes;
        private GroupBox m_grExternalAxes;
        private NumericTextBox[] m_RobotAxes = new NumericTextBox[cAxesCount];
        private NumericTextBox[] m_ExtAxes = new NumericTextBox[cAxesCount];
        private Button m_Present;
        private Button m_Apply;
        private Button m_Cancel;
        private ToolTip m_ToolTip;

        private PathItem _Item;
        /// <summary>
        /// Null when the active item has no joint target; Apply, Present and ApplyChanges check it
        /// before doing anything.
        /// </summary>
        private RsJointTarget _JointTarget;
        /// <summary>
        /// Mechanism of the first matching robot unit, or null when the task has none, in which
        /// case the robot boxes stay hidden.
        /// </summary>
        private Mechanism _RobotMech;
        // One mapping per external slot (logical axis 7 to 12), null for a slot without a movable axis.
        private ExtAxesMapping[] _ExtAxesMapping = new ExtAxesMapping[cAxesCount];
        /// <summary>
        /// Mechanisms of the external units, keyed by mechanism name and unit name joined with an
        /// underscore; lookups go through each mapping's MechanismName.
        /// </summary>
        private Dictionary<string, Mechanism> _ExtAxesMechs = new Dictionary<string, Mechanism>();

        public ucEditAxesValues()
        {
            UserControlType = eUserControlType.EditTarget;
            ControlHeaderText = Properties.Resources.ToolWindow_EditAxesValues;
            pvBuildControls();
        }

        #region UCBase overrides
        protected override void UpdateUcHeaderText()
        {
            ItemListView view = UIManager.PathView.ActiveView;
            if (view.ActivePathItem != null)
                Text = ControlHeaderText + ": " + view.ActivePathItem.ItemNameWithID;
        }

        /// <summary>
        /// Fills the boxes from the joint target of the active item; axes the task cannot move are
        /// hidden. An item without a joint target leaves the page disabled.
        /// </summary>
        public override void UpdateDataToUI()
        {
            base.UpdateDataToUI();

            _blockEventFlag = true;
            pvInitControls();

            ItemListView view = UIManager.PathView.ActiveView;
            // pvInitControls has already cleared the old item, mappings and mechanisms, so nothing
            // from a previous item survives.
            _Item = view != null ? view.ActivePathItem : null;
            if (_Item != null && _Item.HasJointTarget && _Item.JointTarget != null)
            {
                _JointTarget = _Item.JointTarget;
                // The undo data is made once per fill; pvUndo sets its action to start or end
                // before each send.
                UndoEventData = new PathViewEventData((int)Common.eUndoAction.EndUndo, view.TaskName + " " + Text);
                pvFillAxes(LgTask.GetRsTask(_Item.PathProcedure));
            }

            // Present needs a joint target and at least one axis group that received a box; Apply
            // waits for a change.
            bool valid = _JointTarget != null && (m_grRobotAxes.Enabled || m_grExternalAxes.Enabled);
            m_Apply.Enabled = false;
            m_Present.Enabled = valid;
            _blockEventFlag = false;
        }

        public override void DeactivateControl()
        {
            base.DeactivateControl();
            // Dropping the item, target and mechanisms here keeps a closed page from moving or
            // writing anything.
            pvInitControls();
        }

        /// <summary>
        /// Writes the shown values (SI) into the joint target; hidden external slots keep theirs.
        /// </summary>
        public override void ApplyChanges()
        {
            base.ApplyChanges();
            if (_JointTarget == null)
                return;

            if (_RobotMech != null)
            {
                double[] robotValues = pvRobotValues();
                // The stored robot axes are read first and only the six values replaced before
                // writing back.
                RobotAxisValues robotAxes = _JointTarget.GetRobotAxes(true);
                robotAxes.Rax_1 = robotValues[0];
                robotAxes.Rax_2 = robotValues[1];
                robotAxes.Rax_3 = robotValues[2];
                robotAxes.Rax_4 = robotValues[3];
                robotAxes.Rax_5 = robotValues[4];
                robotAxes.Rax_6 = robotValues[5];
                _JointTarget.SetRobotAxes(robotAxes, true);
            }

            // Reading the stored external axes first means slots without a mapping are written
            // back unchanged.
            ExternalAxisValues extAxes = _JointTarget.GetExternalAxes(true);
            for (int i = 0; i < cAxesCount; i++)
            {
                if (_ExtAxesMapping[i] != null)
                    pvSetExtAxisValue(ref extAxes, i, pvQuantity(_ExtAxesMapping[i]).ActiveMeasuringUnit.ConvertToSI(m_ExtAxes[i].Value));
            }
            _JointTarget.SetExternalAxes(extAxes, true);
        }

        public override void m_Apply_Click(object sender, EventArgs e)
        {
            if (_JointTarget == null)
                return;
            // The index is taken before applying so the same row can be updated afterwards.
            int index = _Item.Index;
            try
            {
                pvUndo(Common.eUndoAction.StartUndo);
                ApplyChanges();
            }
            catch (Exception ex)
            {
                Helper.OutputLog(Text + ": ", ex);
            }
            // The end undo event is sent even after an exception, so the undo step opened above is
            // always closed.
            pvUndo(Common.eUndoAction.EndUndo);

            m_Apply.Enabled = false;
            UIManager.PathView.ActiveView.UpdateItem(index);
            UpdateToolIndicator?.Invoke(this, EventArgs.Empty);
            SendApplyPressed();
        }

        /// <summary>
        /// Takes the present joint values of the mechanisms into the boxes.
        /// </summary>
        public override void m_Present_Click(object sender, EventArgs e)
        {
            if (_blockEventFlag || _JointTarget == null)
                return;
            // The flag keeps the ValueChanged handlers from moving the mechanisms again while the
            // boxes are set.
            _blockEventFlag = true;
            if (_RobotMech != null)
            {
                double[] values = _RobotMech.GetJointValues();
                // The loop also stops at the mechanism's joint count, so a robot with fewer than
                // six joints fills only its own boxes.
                for (int i = 0; i < cAxesCount && i < values.Length; i++)
                    m_RobotAxes[i].Value = pvRobotQuantity(i).ActiveMeasuringUnit.ConvertFromSI(values[i]);
            }
            for (int i = 0; i < cAxesCount; i++)
            {
                ExtAxesMapping map = _ExtAxesMapping[i];
                if (map != null)
                    m_ExtAxes[i].Value = pvQuantity(map).ActiveMeasuringUnit.ConvertFromSI(_ExtAxesMechs[map.MechanismName].GetJointValues()[map.JointIndex]);
            }
            _blockEventFlag = false;
            // The boxes may now differ from the stored target, so Apply is enabled.
            m_Apply.Enabled = true;
            base.m_Present_Click(sender, e);
        }
        #endregion

        #region Private helpers
        /// <summary>
        /// Resets all state and hides every box; pvFillAxes shows only the ones it fills.
        /// </summary>
        private void pvInitControls()
        {
            _Item = null;
            _JointTarget = null;
            _RobotMech = null;
            _ExtAxesMechs.Clear();
            for (int i = 0; i < cAxesCount; i++)
            {
                _ExtAxesMapping[i] = null;
                m_RobotAxes[i].Visible = false;
                m_ExtAxes[i].Visible = false;
            }
            m_grRobotAxes.Enabled = false;
            m_grExternalAxes.Enabled = false;
            m_ToolTip.RemoveAll();
        }

        /// <summary>
        /// The robot is the task's TCP robot; external axes are the movable joints of the task's
        /// other active units, placed by their logical axis (7 to 12).
        /// </summary>
        private void pvFillAxes(RsTask Task)
        {
            // The robot values come in RAPID order; extValues is indexed by slot, 0 being eax_a.
            RobotAxisValues robotAxes = _JointTarget.GetRobotAxes(true);
            double[] robotValues = { robotAxes.Rax_1, robotAxes.Rax_2, robotAxes.Rax_3, robotAxes.Rax_4, robotAxes.Rax_5, robotAxes.Rax_6 };
            double[] extValues = _JointTarget.GetExternalAxes(true).GetAxisValues();

            // The task's own robot counts as its TCP robot too.
            Mechanism taskRobot = (Task.Mechanism != null && Task.Mechanism.MechanismType == MechanismType.Robot) ? Task.Mechanism : null;
            foreach (RsMechanicalUnit mu in RsIrc5Controller.FindMechanicalUnitsByTask(Task))
            {
                // Only the first unit that is a TCP robot, or whose mechanism is the task's own
                // robot, fills the robot group; once _RobotMech is set, later units go to the
                // external check below.
                if (_RobotMech == null && (mu.MechanicalUnitType == MechanicalUnitType.TcpRobot || (taskRobot != null && mu.Mechanism == taskRobot)))
                {
                    _RobotMech = mu.Mechanism;
                    double[] min, max;
                    // Static joint limits bound the robot boxes, converted from SI into each
                    // axis's unit.
                    _RobotMech.GetStaticJointLimits(out min, out max);
                    for (int i = 0; i < cAxesCount && i < min.Length; i++)
                    {
                        MeasuringUnit unit = pvRobotQuantity(i).ActiveMeasuringUnit;
                        m_RobotAxes[i].MinValue = unit.ConvertFromSI(min[i]);
                        m_RobotAxes[i].MaxValue = unit.ConvertFromSI(max[i]);
                        m_RobotAxes[i].Value = unit.ConvertFromSI(robotValues[i]);
                        m_RobotAxes[i].LabelText = (i + 1).ToString() + " (" + unit.DisplayName + ")";
                        m_RobotAxes[i].Visible = true;
                        m_ToolTip.SetToolTip(m_RobotAxes[i], mu.Name + ": " + (i + 1).ToString() + " : " + _RobotMech.Name);
                    }
                    m_grRobotAxes.Enabled = true;
                }
                else if ((mu.MechanicalUnitType == MechanicalUnitType.Single || mu.MechanicalUnitType == MechanicalUnitType.Robot)
                    && mu.ActivationMode == MechanicalUnitActivationMode.Active)
                {
                    string key = mu.Mechanism.Name + "_" + mu.Name;
                    // A unit already listed under the same key is skipped.
                    if (_ExtAxesMechs.ContainsKey(key))
                        continue;
                    _ExtAxesMechs.Add(key, mu.Mechanism);

                    double[] min, max;
                    mu.Mechanism.GetJointLimits(out min, out max);
                    int[] jointIndex = mu.GetMechanismJointIndex();
                    int[] logicalAxis = mu.GetLogicalAxis();
                    JointType[] jointTypes = mu.Mechanism.GetJointTypes();
                    string robotTypeName = string.Empty;
                    // A robot type name is looked up only for external axis mechanisms; other
                    // units pass an empty one.
                    if (mu.Mechanism.MechanismType == MechanismType.ExternalAxis)
                        robotTypeName = new LgController((RsIrc5Controller)Task.Parent).GetRobotTypeName(mu.Name);

                    for (int j = 0; j < jointIndex.Length; j++)
                    {
                        ExtAxesMapping map = new ExtAxesMapping(mu.Name, key, jointIndex[j], logicalAxis[j], jointTypes[j], robotTypeName);
                        // Joints that AxesCanBeMoved rejects get no slot, and their box stays
                        // hidden.
                        if (!map.AxesCanBeMoved(ref min, ref max))
                            continue;
                        // Logical axes 7 to 12 map to slots 0 to 5; for example logical axis 9
                        // gives slot 2, written back as Eax_c.
                        int slot = map.LogicalAxis - 7;
                        Quantity quantity = pvQuantity(map);
                        _ExtAxesMapping[slot] = map;
                        // Limits are indexed by the joint's index in its mechanism, while the
                        // shown value is indexed by its slot in the joint target.
                        m_ExtAxes[slot].MinValue = quantity.ActiveMeasuringUnit.ConvertFromSI(min[map.JointIndex]);
                        m_ExtAxes[slot].MaxValue = quantity.ActiveMeasuringUnit.ConvertFromSI(max[map.JointIndex]);
                        m_ExtAxes[slot].Value = quantity.ActiveMeasuringUnit.ConvertFromSI(extValues[slot]);
                        m_ExtAxes[slot].LabelText = map.LogicalAxisName + " (" + quantity.ActiveMeasuringUnit.DisplayName + ")";
                        m_ExtAxes[slot].Visible = true;
                        m_ToolTip.SetToolTip(m_ExtAxes[slot], map.InfoString);
                        m_grExternalAxes.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Converts the six robot boxes to SI; callers check _RobotMech first, since
        /// pvRobotQuantity reads its joint types.
        /// </summary>
        private double[] pvRobotValues()
        {
            double[] values = new double[cAxesCount];
            for (int i = 0; i < cAxesCount; i++)
                values[i] = pvRobotQuantity(i).ActiveMeasuringUnit.ConvertToSI(m_RobotAxes[i].Value);
            return values;
        }

        /// <summary>
        /// A prismatic robot joint (e.g. a gantry's) is a length, any other an angle.
        /// </summary>
        private Quantity pvRobotQuantity(int Axis)
        {
            JointType[] types = _RobotMech.GetJointTypes();
            // Axes past the mechanism's joint count are treated as angles.
            return Axis < types.Length && types[Axis] == JointType.Prismatic ? Quantity.Length : Quantity.Angle;
        }

        private static Quantity pvQuantity(ExtAxesMapping Map)
        {
            return Map.JointType == JointType.Prismatic ? Quantity.Length : Quantity.Angle;
        }

        /// <summary>
        /// The struct is passed by ref so the assignments reach the caller's copy; a slot outside 0
        /// to 5 changes nothing.
        /// </summary>
        private static void pvSetExtAxisValue(ref ExternalAxisValues Values, int Slot, double Value)
        {
            switch (Slot)
            {
                case 0: Values.Eax_a = Value; break;
                case 1: Values.Eax_b = Value; break;
                case 2: Values.Eax_c = Value; break;
                case 3: Values.Eax_d = Value; break;
                case 4: Values.Eax_e = Value; break;
                case 5: Values.Eax_f = Value; break;
            }
        }

        private void pvUndo(Common.eUndoAction Action)
        {
            // An item without a joint target has no undo data, so nothing is sent.
            if (UndoEventData == null)
                return;
            UndoEventData.Action = (int)Action;
            SendUndoHandler();
        }

        /// <summary>
        /// Moves the robot (or the external axis of the changed box) to the shown values.
        /// </summary>
        private void m_RobotAxes_ValueChanged(object sender, EventArgs e)
        {
            if (_blockEventFlag || _RobotMech == null)
                return;
            // All six robot joints are set from the boxes, not only the changed one.
            _RobotMech.SetJointValues(pvRobotValues(), false);
            m_Apply.Enabled = true;
        }

        private void m_ExtAxes_ValueChanged(object sender, EventArgs e)
        {
            if (_blockEventFlag)
                return;
            // The slot is the sender's position in m_ExtAxes; a box with no mapping does nothing.
            int slot = Array.IndexOf(m_ExtAxes, sender);
            ExtAxesMapping map = slot >= 0 ? _ExtAxesMapping[slot] : null;
            if (map == null)
                return;
            Mechanism mech = _ExtAxesMechs[map.MechanismName];
            // The mechanism's other joints keep their present values; only the mapped joint is
            // replaced.
            double[] values = mech.GetJointValues();
            values[map.JointIndex] = pvQuantity(map).ActiveMeasuringUnit.ConvertToSI(m_ExtAxes[slot].Value);
            mech.SetJointValues(Helper.CleanJointValues(values), false);
            m_Apply.Enabled = true;
        }

        private void pvBuildControls()
        {
            SuspendLayout();
            m_ToolTip = new ToolTip();

            m_grRobotAxes = new GroupBox { Text = Properties.Resources.Label_RobotAxes, Location = new Point(4, 4), Size = new Size(264, 190), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            m_grExternalAxes = new GroupBox { Text = Properties.Resources.Label_ExternalAxes, Location = new Point(4, 198), Size = new Size(264, 190), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            for (int i = 0; i < cAxesCount; i++)
            {
                // Each row has a robot box and an external box at the same height, both hidden
                // until pvFillAxes shows them.
                m_RobotAxes[i] = pvNewAxisBox("m_RobotAxes_" + i.ToString(), i);
                m_RobotAxes[i].ValueChanged += new EventHandler(m_RobotAxes_ValueChanged);
                m_grRobotAxes.Controls.Add(m_RobotAxes[i]);

                m_ExtAxes[i] = pvNewAxisBox("m_ExtAxes_" + i.ToString(), i);
                m_ExtAxes[i].ValueChanged += new EventHandler(m_ExtAxes_ValueChanged);
                m_grExternalAxes.Controls.Add(m_ExtAxes[i]);
            }

            m_Present = new Button { Location = new Point(60, 394), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            m_Apply = new Button { Location = new Point(120, 394), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            m_Cancel = new Button { Location = new Point(180, 394), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            UIHelper.DefineButton(this, m_Present, eInterfaceButtonType.Present);
            UIHelper.DefineButton(this, m_Apply, eInterfaceButtonType.Apply);
            UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Close);

            Controls.AddRange(new Control[] { m_grRobotAxes, m_grExternalAxes, m_Present, m_Apply, m_Cancel });
            Name = "ucEditAxesValues";
            Size = new Size(272, 424);
            AutoScroll = true;
            ResumeLayout(false);
        }

        /// <summary>
        /// Rows are 27 pixels apart starting at y 20, so row 5 sits at y 155.
        /// </summary>
        private NumericTextBox pvNewAxisBox(string Name, int Row)
        {
            return new NumericTextBox
            {
                Name = Name,
                ShowLabel = true,
                Location = new Point(6, 20 + Row * 27),
                Width = 250,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                Visible = false
            };
        }
        #endregion
    }
}
