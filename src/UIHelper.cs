/*
 * Centralizes Windows Forms setup and localized UI text for the ProcessPac dialogs. FormSettings
 * applies a shared size range and window behavior to a form and picks one of three preset sizes.
 * DefineButton sizes a button and sets its caption from resources. For several button kinds it
 * also wires Click to handler methods on the parent, when that parent is a PathViews.UCBase or
 * PathViews.FrmBase. The static Text properties return strings from the project resources, and
 * since the class keeps no state its members can be called in any order.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ABB.Robotics.RobotStudio;

namespace ProcessPac
{
    public sealed class UIHelper
    {
        /// <summary>
        /// The private constructor and the sealed class mean no instance can be made, so every
        /// member is reached statically.
        /// </summary>
        private UIHelper()
        {
        }

        public static void FormSettings(Form Form)
        {
            // Delegates with preset 1, so the form opens at 300 by 400.
            UIHelper.FormSettings(Form, 1);
        }

        public static void FormSettings(Form Form, int Size)
        {
            // The limits are set before Size because Windows Forms clamps Size into
            // MinimumSize..MaximumSize; with 100..800 already in place, each preset below fits
            // without being cut.
            Form.MinimumSize = new Size(100, 100);
            Form.MaximumSize = new Size(800, 800);

            // Any value other than 1, 2 or 3 leaves the form's current size unchanged. It still
            // applies the 100 to 800 limits set above and the window settings that follow.
            switch (Size)
            {
                case 1:
                    Form.Size = new Size(300, 400);
                    break;
                case 2:
                    Form.Size = new Size(300, 475);
                    // Preset 2 lets the width grow only to 600. Preset 3 below pins the width at
                    // 700 while still allowing the height to reach 800.
                    Form.MaximumSize = new Size(600, 800);
                    break;
                case 3:
                    Form.Size = new Size(700, 700);
                    Form.MaximumSize = new Size(700, 800);
                    break;
            }

            Form.SizeGripStyle = SizeGripStyle.Show;
            Form.MinimizeBox = false;
            Form.MaximizeBox = false;
            Form.ShowInTaskbar = false;
            // With a manual start position the form opens at its Location property rather than a
            // system-chosen spot, so placement comes from whatever Location the caller sets.
            Form.StartPosition = FormStartPosition.Manual;
            
            // Resets the background to the system control color, overriding any BackColor set on
            // the form before this call.
            Form.BackColor = System.Drawing.SystemColors.Control;

        }
        /// <summary>
        /// Returns a fixed 12 on every read; unlike the properties after it, it is not a resource
        /// lookup.
        /// </summary>
        public static int BottomBorder
        {
            get { return 12; }
        }

        /// <summary>
        /// Each Text property reads its string from the generated resource class at call time. The
        /// returned text therefore follows the resource culture in effect at that moment, not a
        /// value captured once.
        /// </summary>
        public static string TextRelativeModification
        {
            get { return Properties.Resources.RELATIVE_MODIFICATION; }
        }

        public static string TextPositionXYZ
        {
            get { return Properties.Resources.TextPositionXYZ; }
        }

        public static string TextRotationXYS
        {
            get { return Properties.Resources.TextRotationXYS; }
        }

        public static string TextAngle
        {
            get { return Properties.Resources.TextAngle; }
        }

        public static string TextApplyOnProcInst
        {
            get { return Properties.Resources.TextApplyOnProcInst; }
        }

        public static string TextApplyOn
        {
            get { return Properties.Resources.TextApplyOn; }
        }

        public static string TextInstruction
        {
            get { return Properties.Resources.TextInstruction; }
        }

        public static string TextSeamName
        {
            get { return Properties.Resources.TextSeamName; }
        }

        public static string TextProcess
        {
            get { return Properties.Resources.TextProcess; }
        }

        public static string TextTemplate
        {
            get { return Properties.Resources.TextTemplate; }
        }

        public static string TextAddApproach
        {
            get { return Properties.Resources.TextAddApproach; }
        }

        public static string TextAddDepart
        {
            get { return Properties.Resources.TextAddDepart; }
        }

        public static string TextDistance
        {
            get { return Properties.Resources.TextDistance; }
        }

        public static string TextAfter
        {
            get { return Properties.Resources.TextAfter; }
        }

        public static string TextDataInput
        {
            get { return Properties.Resources.TextDataInput; }
        }

        /// <summary>
        /// The resource key read here is TextTargetSettings, without the s after Target that the
        /// property name has.
        /// </summary>
        public static string TextTargetsSettings
        {
            get { return Properties.Resources.TextTargetSettings; }
        }

        public static string TextLinkToTargetRef
        {
            get { return Properties.Resources.TextLinkToTargetRef; }
        }

        public static string TextEnable
        {
            get { return Properties.Resources.TextEnable; }
        }

        public static string TextAlign
        {
            get { return Properties.Resources.TextAlign; }
        }

        public static string Textrotation
        {
            get { return Properties.Resources.Textrotation; }
        }

        public static string TextRotateAround
        {
            get { return Properties.Resources.TextRotateAround; }
        }

        public static string Textvector
        {
            get { return Properties.Resources.Textvector; }
        }

        public static string TextSet
        {
            get { return Properties.Resources.TextSet; }
        }

        public static string TextNormalVector
        {
            get { return Properties.Resources.TextNormalVector; }
        }

        public static string TextInvert
        {
            get { return Properties.Resources.TextInvert; }
        }

        public static string TextWeldStart
        {
            get { return Properties.Resources.TextWeldStart; }
        }

        public static string TextWeldEnd
        {
            get { return Properties.Resources.TextWeldEnd; }
        }

        public static string TextBasePlate
        {
            get { return Properties.Resources.TextBasePlate; }
        }

        public static string TextCorner
        {
            get { return Properties.Resources.TextCorner; }
        }

        public static string TextBasePlateNormal
        {
            get { return Properties.Resources.TextBasePlateNormal; }
        }

        public static string TextSearchVector
        {
            get { return Properties.Resources.TextSearchVector; }
        }

        public static string TextStartCircle
        {
            get { return Properties.Resources.TextStartCircle; }
        }

        public static string TextEndCircle
        {
            get { return Properties.Resources.TextEndCircle; }
        }

        public static string TextPreviousPosition
        {
            get { return Properties.Resources.TextPreviousPosition; }
        }

        public static string TextToPoint
        {
            get { return Properties.Resources.TextToPoint; }
        }

        public static string TextCircPoint
        {
            get { return Properties.Resources.TextCircPoint; }
        }

        public static string TextImportReferencePos
        {
            get { return Properties.Resources.TextImportReferencePos; }
        }

        /// <summary>
        /// Reads the key TOPMENU_ARCWELD_APPNAME rather than a key matching the property name.
        /// </summary>
        public static string TextApplicationName
        {
            get { return Properties.Resources.TOPMENU_ARCWELD_APPNAME; }
        }

        /// <summary>
        /// Maps an axis index to its letter: 0 gives "x", 1 gives "y" and 2 gives "z". Any other
        /// value, such as 3 or -1, also gives "x", so the method never throws.
        /// </summary>
        public static string TextVectorIndex(int Index)
        {
            switch (Index)
            {
                case 0:
                    return "x";
                case 1:
                    return "y";
                case 2:
                    return "z";
                default:
                    return "x";
            }
        }

        /// <summary>
        /// These caption getters read the same resource keys DefineButton uses, so code outside
        /// DefineButton can label a button identically.
        /// </summary>
        public static string StringOK()
        {
            return Properties.Resources.COMMAND_BUTTON_TEXT_OK;
        }

        public static string StringApply()
        {
            return Properties.Resources.COMMAND_BUTTON_TEXT_APPLY;
        }

        public static string StringCancel()
        {
            return Properties.Resources.COMMAND_BUTTON_TEXT_CANCEL;
        }

        public static string StringClose()
        {
            return Properties.Resources.COMMAND_BUTTON_TEXT_CLOSE;
        }

        /// <summary>
        /// Call this once per button, because each call adds handlers with +=. A second call on the
        /// same button would run the parent's handler twice per click. When parentControl is
        /// neither a UCBase nor a FrmBase, including null, only the size and caption are set.
        /// </summary>
        public static void DefineButton(Control parentControl, Button Button, eInterfaceButtonType ButtonType)
        {
            // Button Common Settings
            Button.Size = new System.Drawing.Size(55, 25);
            
            // Both casts use as, which gives null on a mismatch. Every case below checks UCBase
            // first, so the FrmBase handler is used only when the UCBase cast fails.
            PathViews.UCBase ctrl = parentControl as PathViews.UCBase;
            PathViews.FrmBase frmctrl = parentControl as PathViews.FrmBase;
            
            switch (ButtonType)
            {
                // Only Add changes Anchor, pinning the button to the top-left; the other kinds
                // keep their existing anchoring.
                case eInterfaceButtonType.Add:
                    
                    Button.Anchor = (AnchorStyles.Top | AnchorStyles.Left);

                    Button.Text = Properties.Resources.COMMAND_BUTTON_TEXT_ADD;
                    break;

                case eInterfaceButtonType.OK:
                    Button.Text = Properties.Resources.COMMAND_BUTTON_TEXT_OK;
                    if (ctrl != null)
                        Button.Click += new System.EventHandler(ctrl.m_OK_Click);
                    else if (frmctrl != null)
                        Button.Click += new System.EventHandler(frmctrl.m_OK_Click);
                    
                    break;

                case eInterfaceButtonType.Apply:
                    Button.Text = Properties.Resources.COMMAND_BUTTON_TEXT_APPLY;

                    if (ctrl != null)
                        Button.Click += new System.EventHandler(ctrl.m_Apply_Click);
                    else if (frmctrl != null)
                        Button.Click += new System.EventHandler(frmctrl.m_Apply_Click);

                    break;

                // Close and Cancel both route to m_Cancel_Click and differ only in caption.
                case eInterfaceButtonType.Close:
                    Button.Text = Properties.Resources.COMMAND_BUTTON_TEXT_CLOSE;

                    if (ctrl != null)
                        Button.Click += new System.EventHandler(ctrl.m_Cancel_Click);
                    else if (frmctrl != null)
                        Button.Click += new System.EventHandler(frmctrl.m_Cancel_Click);

                    break;

                case eInterfaceButtonType.Cancel:
                    Button.Text = Properties.Resources.COMMAND_BUTTON_TEXT_CANCEL;

                    if (ctrl != null)
                        Button.Click += new System.EventHandler(ctrl.m_Cancel_Click);
                    else if (frmctrl != null)
                        Button.Click += new System.EventHandler(frmctrl.m_Cancel_Click);

                    break;

                // Invert, Modify, Add and SyncToStation get no Click handler here, so any click
                // behavior for them has to be attached elsewhere.
                case eInterfaceButtonType.Invert:
                    Button.Text = UIHelper.TextInvert;
                    break;

                case eInterfaceButtonType.Modify:
                    Button.Text = Properties.Resources.COMMAND_BUTTON_TEXT_MODIFY;
                    // Modify starts disabled and stays unclickable until something sets Enabled
                    // back to true.
                    Button.Enabled = false;
                    break; 

                case eInterfaceButtonType.Present:
                    Button.Text = Properties.Resources.COMMAND_BUTTON_TEXT_PRESENT;

                    if (ctrl != null)
                        Button.Click += new System.EventHandler(ctrl.m_Present_Click);
                    else if (frmctrl != null)
                        Button.Click += new System.EventHandler(frmctrl.m_Present_Click);

                    break;

                case eInterfaceButtonType.Nail:
                    // Nail shrinks to 21 wide and shows image 0 from the button's ImageList
                    // instead of text. With no ImageList assigned, the button shows neither text
                    // nor image.
                    Button.Width = 21;
                    Button.Text = "";
                    Button.ImageIndex = 0;

                    if (ctrl != null)
                        Button.Click += new System.EventHandler(ctrl.m_Nailed_Click);
                    else if (frmctrl != null)
                        Button.Click += new System.EventHandler(frmctrl.m_Nailed_Click);

                    break;

                case eInterfaceButtonType.SyncToStation:
                    // Widened from the common 55 to 140, while the height stays at 25.
                    Button.Width = 140;
                    Button.Text = Properties.Resources.COMMAND_BUTTON_SYNC_TO_STATION;
                    break;
            }
        }
    }
}
