// Stand-in for the host program's numeric text boxes (ABB.Robotics.RobotStudio.Stations.Forms):
// a text box that holds a value in SI units and shows and reads it in the active unit of its quantity.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using QuantityType = ABB.Robotics.RobotStudio.Quantity;

namespace ABB.Robotics.RobotStudio.Stations.Forms
{
    public class NumericTextBox : UserControl
    {
        readonly Label m_label = new Label { Dock = DockStyle.Left, AutoSize = true, TextAlign = ContentAlignment.MiddleLeft };
        readonly TextBox m_box = new TextBox { Dock = DockStyle.Fill };
        BuiltinQuantity m_quantity = BuiltinQuantity.None;
        double m_value;
        bool m_typed;

        public NumericTextBox()
        {
            Controls.Add(m_box);
            Controls.Add(m_label);
            m_label.Visible = false;
            Height = m_box.PreferredHeight;
            m_box.TextChanged += (s, e) => m_typed = true;
            m_box.Leave += (s, e) => pvParse();
            m_box.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) pvParse(); };
            pvShow();
        }

        public event EventHandler ValueChanged;

        /// <summary>The value in SI units (metres, radians).</summary>
        public double Value
        {
            get { return m_value; }
            set
            {
                bool changed = m_value != value;
                m_value = value;
                pvShow();
                if (changed) ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public BuiltinQuantity Quantity
        {
            get { return m_quantity; }
            set { m_quantity = value; pvShow(); }
        }

        public double MinValue { get; set; } = double.MinValue;
        public double MaxValue { get; set; } = double.MaxValue;
        public double StepSize { get; set; } = 1;
        public bool UserEdited { get; set; }
        public ErrorProvider ErrorProviderControl { get; set; }
        public string ExpressionErrorString { get; set; } = "Bad expression";
        public string MinValueErrorString { get; set; } = "Value is below minimum";
        public string MaxValueErrorString { get; set; } = "Value exceeds maximum";

        public bool ReadOnly
        {
            get { return m_box.ReadOnly; }
            set { m_box.ReadOnly = value; }
        }

        public bool ShowLabel
        {
            get { return m_label.Visible; }
            set { m_label.Visible = value; }
        }

        public string LabelText
        {
            get { return m_label.Text; }
            set { m_label.Text = value; }
        }

        /// <summary>The quantity whose active unit the box shows, or null for plain numbers.</summary>
        internal static QuantityType QuantityOf(BuiltinQuantity q)
        {
            switch (q)
            {
                case BuiltinQuantity.Length:
                case BuiltinQuantity.Distance:
                case BuiltinQuantity.Position:
                    return QuantityType.Length;
                case BuiltinQuantity.Angle:
                    return QuantityType.Angle;
                default:
                    return null;
            }
        }

        void pvShow()
        {
            QuantityType q = QuantityOf(m_quantity);
            double shown = q == null ? m_value : q.ActiveMeasuringUnit.ConvertFromSI(m_value);
            m_box.Text = shown.ToString("0.####", CultureInfo.CurrentCulture);
            m_typed = false;
        }

        /// <summary>Reads what the user typed, in the active unit; a bad or out-of-range entry is shown
        /// on the error provider and the old value kept.</summary>
        void pvParse()
        {
            if (!m_typed) return;
            string error = null;
            if (!double.TryParse(m_box.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out double shown))
                error = ExpressionErrorString;
            else
            {
                QuantityType q = QuantityOf(m_quantity);
                double si = q == null ? shown : q.ActiveMeasuringUnit.ConvertToSI(shown);
                if (si < MinValue) error = MinValueErrorString;
                else if (si > MaxValue) error = MaxValueErrorString;
                else
                {
                    UserEdited = true;
                    Value = si;
                }
            }
            ErrorProviderControl?.SetError(this, error ?? "");
            if (error != null) pvShow();
        }
    }

    /// <summary>A row (or column) of numeric text boxes under one label, e.g. the x, y, z of a position.</summary>
    public class NumericTextBoxArray : UserControl
    {
        readonly Label m_label = new Label { AutoSize = true };
        readonly List<NumericTextBox> m_boxes = new List<NumericTextBox>();
        BuiltinQuantity m_quantity = BuiltinQuantity.None;
        bool m_readOnly, m_vertical;
        ErrorProvider m_errorProvider;
        string m_labelText, m_expressionError = "Bad expression", m_minError = "Value is below minimum", m_maxError = "Value exceeds maximum";

        public NumericTextBoxArray()
        {
            Controls.Add(m_label);
            NumTextBoxes = 3;
        }

        public event EventHandler ValueChanged;

        public NumericTextBox this[int index] => m_boxes[index];

        public int NumTextBoxes
        {
            get { return m_boxes.Count; }
            set
            {
                while (m_boxes.Count > value)
                {
                    Controls.Remove(m_boxes[m_boxes.Count - 1]);
                    m_boxes.RemoveAt(m_boxes.Count - 1);
                }
                while (m_boxes.Count < value)
                {
                    NumericTextBox box = new NumericTextBox();
                    box.ValueChanged += (s, e) => ValueChanged?.Invoke(this, e);
                    m_boxes.Add(box);
                    Controls.Add(box);
                }
                pvApply();
            }
        }

        public BuiltinQuantity LabelQuantity
        {
            get { return m_quantity; }
            set { m_quantity = value; pvApply(); }
        }

        /// <summary>The label; the active unit of LabelQuantity is shown after it.</summary>
        public string LabelText
        {
            get { return m_labelText; }
            set { m_labelText = value; pvApply(); }
        }

        public bool ShowLabel
        {
            get { return m_label.Visible; }
            set { m_label.Visible = value; PerformLayout(); }
        }

        public bool ReadOnly
        {
            get { return m_readOnly; }
            set { m_readOnly = value; pvApply(); }
        }

        public bool VerticalLayout
        {
            get { return m_vertical; }
            set { m_vertical = value; PerformLayout(); }
        }

        public ErrorProvider ErrorProviderControl
        {
            get { return m_errorProvider; }
            set { m_errorProvider = value; pvApply(); }
        }

        public string ExpressionErrorString
        {
            get { return m_expressionError; }
            set { m_expressionError = value; pvApply(); }
        }

        public string MinValueErrorString
        {
            get { return m_minError; }
            set { m_minError = value; pvApply(); }
        }

        public string MaxValueErrorString
        {
            get { return m_maxError; }
            set { m_maxError = value; pvApply(); }
        }

        void pvApply()
        {
            QuantityType q = NumericTextBox.QuantityOf(m_quantity);
            m_label.Text = q == null ? m_labelText : m_labelText + " (" + q.ActiveMeasuringUnit.DisplayName + ")";
            foreach (NumericTextBox b in m_boxes)
            {
                b.Quantity = m_quantity;
                b.ReadOnly = m_readOnly;
                b.ErrorProviderControl = m_errorProvider;
                b.ExpressionErrorString = m_expressionError;
                b.MinValueErrorString = m_minError;
                b.MaxValueErrorString = m_maxError;
            }
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int top = m_label.Visible ? m_label.Height + 2 : 0;
            m_label.Location = new Point(0, 0);
            int n = System.Math.Max(1, m_boxes.Count);
            for (int i = 0; i < m_boxes.Count; i++)
            {
                NumericTextBox b = m_boxes[i];
                if (m_vertical)
                    b.SetBounds(0, top + i * (b.Height + 2), ClientSize.Width, b.Height);
                else
                    b.SetBounds(i * ClientSize.Width / n, top, ClientSize.Width / n - 4, b.Height);
            }
        }
    }
}
