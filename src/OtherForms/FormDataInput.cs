/*
 * Shows a dialog where the user edits a position and a direction vector, each in three numeric
 * boxes, and hands both back through read-only properties. The constructor builds the buttons
 * first, then the box arrays and layout, then fills the boxes from its arguments and enables each
 * array by its flag. OK reads both arrays, stores the position, and stores the direction scaled to
 * unit length. A zero-length direction keeps the dialog open. Invert negates the stored direction
 * and rewrites its boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations.Forms;

namespace ProcessPac.OtherForms
{
    public class FormDataInput : Form
    {
        private NumericTextBoxArray m_Position;

        private NumericTextBoxArray m_Vector;

        /// <summary>
        /// Keeps the constructor's value until OK succeeds, so after Cancel the property still
        /// returns the value passed in.
        /// </summary>
        private Vector3 _Position;

        /// <summary>
        /// Holds the constructor's direction until OK stores a unit vector here. Invert also writes
        /// it, so after Cancel it may hold the negated input.
        /// </summary>
        private Vector3 _Vector;

        private IContainer components;

        private Button m_OK;

        private Button m_Cancel;

        private Button m_Invert;

        public Vector3 Position
        {
            get
            {
                return _Position;
            }
        }

        public Vector3 Vector
        {
            get
            {
                return _Vector;
            }
        }

        public FormDataInput(string Header, string PosLabel, string VectorLabel, Vector3 Position, Vector3 Vector, bool PosChangable, bool VectorChangable)
        {
            this.InitializeComponent();
            // Must follow InitializeComponent, which creates the buttons it positions, and precede
            // the lines below, which need the box arrays it creates.
            this.BuildControls();
            this.Text = Header;
            this.m_Position.LabelText = PosLabel;
            this.m_Vector.LabelText = VectorLabel;
            this._Position = Position;
            this.UpdateNumBoxes(this.m_Position, this._Position);
            this._Vector = Vector;
            // Replaces the 0, 0, 1 defaults that BuildControls put in the direction boxes.
            this.UpdateNumBoxes(this.m_Vector, this._Vector);
            this.m_Position.Enabled = PosChangable;
            this.m_Vector.Enabled = VectorChangable;
        }

        private void BuildControls()
        {
            int nLeft = 8;
            int nTop = 8;
            UIHelper.FormSettings(this);
            UIHelper.DefineButton(this, this.m_OK, eInterfaceButtonType.OK);
            UIHelper.DefineButton(this, this.m_Cancel, eInterfaceButtonType.Cancel);
            UIHelper.DefineButton(this, this.m_Invert, eInterfaceButtonType.Invert);
            this.m_Position = new NumericTextBoxArray();
            this.m_Position.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.m_Position.LabelText = "vector +z";
            this.m_Position.Location = new Point(nLeft, nTop);
            this.m_Position.Name = "m_Vector";
            this.m_Position.NumTextBoxes = 3;
            this.m_Position.ShowLabel = true;
            this.m_Position.Width = base.ClientSize.Width - 2 * this.m_Position.Left;
            this.m_Position.TabIndex = 0;
            this.m_Position.VerticalLayout = false;
            base.Controls.Add(this.m_Position);
            // Stacks the next control 2 pixels below the bottom of the previous one.
            nTop = this.m_Position.Top + this.m_Position.Height + 2;
            this.m_Vector = new NumericTextBoxArray();
            this.m_Vector.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            this.m_Vector.LabelText = "vector +z";
            this.m_Vector.Location = new Point(nLeft, nTop);
            this.m_Vector.Name = "m_Vector";
            this.m_Vector.NumTextBoxes = 3;
            this.m_Vector.ShowLabel = true;
            this.m_Vector.Width = base.ClientSize.Width - 2 * this.m_Vector.Left;
            this.m_Vector.TabIndex = 1;
            this.m_Vector.VerticalLayout = false;
            base.Controls.Add(this.m_Vector);
            this.m_Vector[0].Value = 0;
            this.m_Vector[1].Value = 0;
            this.m_Vector[2].Value = 1;
            this.m_Vector[0].MinValue = -1;
            this.m_Vector[0].MaxValue = 1;
            this.m_Vector[1].MinValue = -1;
            this.m_Vector[1].MaxValue = 1;
            this.m_Vector[2].MinValue = -1;
            this.m_Vector[2].MaxValue = 1;
            this.m_Vector[0].StepSize = 0.1;
            this.m_Vector[1].StepSize = 0.1;
            this.m_Vector[2].StepSize = 0.1;
            nTop = this.m_Vector.Top + this.m_Vector.Height + 2;
            // Right-aligns the buttons: Cancel sits 12 pixels from the right edge, OK 4 pixels to
            // its left, and Invert 4 pixels left of OK, using OK's width since all three are 60
            // wide.
            this.m_Cancel.Location = new Point(base.ClientSize.Width - this.m_Cancel.Width - 12, nTop);
            this.m_OK.Location = new Point(this.m_Cancel.Left - this.m_OK.Width - 4, this.m_Cancel.Top);
            this.m_Invert.Location = new Point(this.m_OK.Left - this.m_OK.Width - 4, this.m_OK.Top);
            // Makes the minimum width fit three 60-pixel buttons plus 48 pixels of margin, which
            // is 228.
            base.MinimumSize = new Size(3 * this.m_Cancel.Width + 48, 20);
            base.MaximumSize = new Size(base.MaximumSize.Width, base.MaximumSize.Width);
            // Fits the client height to the bottom of the buttons plus the bottom border. The next
            // two lines then pin both minimum and maximum height to that outer height, so the form
            // can only be resized horizontally.
            base.ClientSize = new Size(base.MinimumSize.Width, this.m_Cancel.Top + this.m_Cancel.Height + UIHelper.BottomBorder);
            base.MinimumSize = new Size(base.MinimumSize.Width, base.Height);
            base.MaximumSize = new Size(base.MaximumSize.Width, base.Height);
        }

        /// <summary>
        /// Assumes the array holds at least three boxes. Both arrays here are set to three.
        /// </summary>
        private void UpdateNumBoxes(NumericTextBoxArray NumBox, Vector3 v)
        {
            NumBox[0].Value = v.x;
            NumBox[1].Value = v.y;
            NumBox[2].Value = v.z;
        }

        public void m_OK_Click(object sender, EventArgs e)
        {
            Vector3 newVector = new Vector3(this.m_Vector[0].Value, this.m_Vector[1].Value, this.m_Vector[2].Value);
            // Scaling needs a nonzero length. For example, (0.3, 0.4, 0) has length 0.5 and
            // becomes (0.6, 0.8, 0).
            if (newVector.Length() > 0)
            {
                newVector.Normalize();
                this._Vector = newVector;
                this._Position = new Vector3(this.m_Position[0].Value, this.m_Position[1].Value, this.m_Position[2].Value);
                return;
            }
            UserMessage message = new UserMessage(this.m_Vector.LabelText, UserMessage.eType.InvalidVector);
            // Overrides the OK button's DialogResult so the form stays open for another try.
            base.DialogResult = DialogResult.None;
        }

        private void m_Invert_Click(object sender, EventArgs e)
        {
            // Negates the last stored direction, not the current box values. For example, (0, 0,
            // 1) becomes (0, 0, -1), replacing whatever was typed.
            this._Vector = new Vector3(-this._Vector.x, -this._Vector.y, -this._Vector.z);
            this.UpdateNumBoxes(this.m_Vector, this._Vector);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the three buttons and wires their handlers, with Enter mapped to OK and Escape
        /// to Cancel. BuildControls later replaces the button locations and the form sizes set
        /// here.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_OK = new Button();
            this.m_Cancel = new Button();
            this.m_Invert = new Button();
            base.SuspendLayout();
            this.m_OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_OK.DialogResult = DialogResult.OK;
            this.m_OK.Location = new Point(105, 126);
            this.m_OK.Name = "m_OK";
            this.m_OK.Size = new Size(60, 25);
            this.m_OK.TabIndex = 3;
            this.m_OK.Text = "OK";
            this.m_OK.UseVisualStyleBackColor = true;
            this.m_OK.Click += new EventHandler(this.m_OK_Click);
            this.m_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_Cancel.DialogResult = DialogResult.Cancel;
            this.m_Cancel.Location = new Point(170, 126);
            this.m_Cancel.Name = "m_Cancel";
            this.m_Cancel.Size = new Size(60, 25);
            this.m_Cancel.TabIndex = 4;
            this.m_Cancel.Text = "Cancel";
            this.m_Cancel.UseVisualStyleBackColor = true;
            this.m_Invert.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_Invert.Location = new Point(40, 126);
            this.m_Invert.Name = "m_Invert";
            this.m_Invert.Size = new Size(60, 25);
            this.m_Invert.TabIndex = 2;
            this.m_Invert.Text = "Invert";
            this.m_Invert.UseVisualStyleBackColor = true;
            this.m_Invert.Click += new EventHandler(this.m_Invert_Click);
            base.AcceptButton = this.m_OK;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            base.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            base.CancelButton = this.m_Cancel;
            base.ClientSize = new Size(237, 158);
            base.ControlBox = false;
            base.Controls.Add(this.m_Invert);
            base.Controls.Add(this.m_Cancel);
            base.Controls.Add(this.m_OK);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormDataInput";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.SizeGripStyle = SizeGripStyle.Show;
            base.StartPosition = FormStartPosition.Manual;
            this.Text = "FormDataInput";
            base.ResumeLayout(false);
        }
    }
}
