using System;
using System.Drawing;
using System.Windows.Forms;

namespace ProcessPac.ppUserControls
{
    /// <summary>
    /// A label that draws its text turned by 90 degrees (read from bottom to top), for the narrow
    /// task name strip beside a path list. With DisplayNormal it draws the text level, like a
    /// plain label.
    /// </summary>
    public class VLabel : UserControl
    {
        private bool _DisplayNormal = true;

        public VLabel()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            this.Name = "VLabel";
            this.Size = new Size(16, 56);
        }

        public bool DisplayNormal
        {
            get { return _DisplayNormal; }
            set
            {
                _DisplayNormal = value;
                this.Invalidate();
            }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (string.IsNullOrEmpty(this.Text))
                return;
            using (SolidBrush brush = new SolidBrush(this.ForeColor))
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                if (_DisplayNormal)
                {
                    e.Graphics.DrawString(this.Text, this.Font, brush, this.ClientRectangle, format);
                }
                else
                {
                    // Turned about the control's centre, so the text runs along its height.
                    e.Graphics.TranslateTransform(this.ClientSize.Width / 2f, this.ClientSize.Height / 2f);
                    e.Graphics.RotateTransform(-90f);
                    RectangleF rect = new RectangleF(-this.ClientSize.Height / 2f, -this.ClientSize.Width / 2f, this.ClientSize.Height, this.ClientSize.Width);
                    e.Graphics.DrawString(this.Text, this.Font, brush, rect, format);
                    e.Graphics.ResetTransform();
                }
            }
        }
    }
}
