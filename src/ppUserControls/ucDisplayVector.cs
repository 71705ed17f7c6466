/*
 * Shows a Vector3 as three read-only labels with two decimals beside an edit button, and lets the
 * user change it through a modal FormDataInput dialog. The label widths split the space right of
 * the button into thirds and are recomputed whenever the vector or the width is set. ValueChanged
 * is raised only after the dialog returns OK, never when a caller assigns Vector or Vector_4.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Environment;
using ProcessPac.OtherForms;

namespace ProcessPac.ppUserControls
{
    public partial class ucDisplayVector : UserControl
    {

        #region Variables

        public delegate void DisplayVectorEventHandler( object r, EventArgs e );
        public event DisplayVectorEventHandler ValueChanged;
        private Vector3 _Vector;
        #endregion


        public ucDisplayVector()
        {
            InitializeComponent();
            BuildControls();
        }


        #region Properties

        public string LabelText
        {
            set { m_LabelText.Text = value; }
        }

        public Vector3 Vector
        {
            get { return _Vector; }
            set 
            { 
                _Vector = value;
                this.UpdateNumBoxes(_Vector);
                this.SetControlsWidth();

            }
        }

        public Vector4 Vector_4
        {
            set 
            {
                _Vector = new Vector3(value);
                this.UpdateNumBoxes(_Vector);
                this.SetControlsWidth();
            }
        }

        public int NewWidth
        {
            set 
            { 
                this.Width = value;
                this.SetControlsWidth();
            }
        }

        #endregion

        #region GUI Methods

        private void BuildControls()
        {
            Point getPoint;
            
            getPoint = new Point(0, 0);
            m_LabelText.Location = getPoint;

            getPoint = new Point(0, m_LabelText.Height);
            m_Edit.Location = getPoint;
            m_Edit.Text = Properties.Resources.COMMAND_BUTTON_TEXT_MODIFY;


            // Centres x vertically on the button: with the designer heights of 23 and 19 it sits 2
            // pixels below the button's top.
            getPoint = new Point(m_Edit.Width + 2, m_Edit.Top + (m_Edit.Height - m_x.Height) / 2);
            m_x.Location = getPoint;

            this.SetControlsWidth();

            // The control's height ends at the button's bottom edge.
            this.Height = m_Edit.Top + m_Edit.Height;
        }

        private void SetControlsWidth()
        {
            // Each box gets a third of the width left after the button and two separators of 4
            // pixels. For a width of 224 and a 50-wide button that is (224 - 50 - 8) / 3 = 55
            // pixels, with integer division dropping the rest. The boxes are then placed 2 pixels
            // apart.
            int conSep = 4;

            // number boxes
            m_x.Width = ((this.Width - m_Edit.Width) - (2 * conSep)) / 3;
            m_y.Width = m_x.Width;
            m_z.Width = m_x.Width;

            m_y.Location = new Point(m_x.Left + m_x.Width + 2, m_x.Top);
            m_z.Location = new Point(m_y.Left + m_y.Width + 2, m_x.Top);
        }

        private void UpdateNumBoxes(Vector3 v)
        {
            // Rounds to two decimals and formats with the current culture.
            string sFormat = "0.00";
            m_x.Text = v.x.ToString( sFormat );
            m_y.Text = v.y.ToString( sFormat );
            m_z.Text = v.z.ToString( sFormat );
        }

        void m_Edit_Click(object sender, EventArgs e)
        {
            FormDataInput f = new FormDataInput( 
                UIHelper.TextApplicationName + ": " + m_Edit.Text, 
                m_LabelText.Text, m_LabelText.Text, Vector3.Zero, this._Vector, true, true);
            // Opens the dialog at the mouse position, vertically centred on the pointer.
            f.Location = new Point(
                Control.MousePosition.X,
                Control.MousePosition.Y - f.Height/2);
            if (f.ShowDialog(UIEnvironment.MainWindow) == DialogResult.OK)
            {
                // Stores the dialog's vector and refreshes the labels before listeners are
                // notified; the widths are not recomputed here.
                this._Vector = f.Vector;
                this.UpdateNumBoxes(this._Vector);
                EventArgs eArgs = new EventArgs( );
                if (this.ValueChanged != null)
                    this.ValueChanged( this, eArgs );
            }
        }

        #endregion

    }
}
