/*
 * Keeps one double value inside limits and draws it as a gripper between two step buttons. Every
 * change from track clicks, dragging, arrow keys and the edit box goes through the Value setter,
 * so clamping by pvLimit and raising ValueChanged happen in one place; the limit setters clamp the
 * value without raising the event. pvTrackRectangle and pvPositionOf give the geometry that both
 * painting and mouse hit tests use, so what is drawn matches what is clicked. m_bEditMode is
 * shared with the edit box: while it is set, mouse-down and arrow-key handling are skipped, and
 * m_EditBox_Leave clears it.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace ProcessPac.Slider
{
	/// <summary>
	/// A value slider: a back and a forward button at the ends and a gripper showing the value
	/// between them. The track spans the outer limits; the value is kept within the inner limits,
	/// which are drawn lighter. The buttons step by the small delta (large delta with Shift, the
	/// fine-tune delta in fine-tune mode), the gripper can be dragged, and with AllowEdit a
	/// double-click or a typed digit opens a box to enter the value.
	/// </summary>
	public class SliderEx : UserControl
	{
		public event EventHandler ValueChanged;

		/// <summary>
		/// The step sizes for keys, track clicks and drag snapping; while m_bFineTune is set, all
		/// of them are based on m_fineTuneDelta instead.
		/// </summary>
		internal double m_smallDelta = 1;
		internal double m_largeDelta = 10;
		internal double m_fineTuneDelta = 0.1;
		internal bool m_bFineTune;
		internal bool m_bEditMode;
		/// <summary>
		/// When set, closing the edit box gives focus back to the slider and clears this flag.
		/// </summary>
		internal bool m_bAutoFocus;

		private double _Value;
		private double _InnerMinLimit;
		private double _InnerMaxLimit = 100;
		private double _OuterMinLimit;
		private double _OuterMaxLimit = 100;
		private bool _AllowEdit = true;
		private bool _Dragging;
		/// <summary>
		/// Distance from the gripper's left edge to the point where it was grabbed, so that
		/// dragging moves the gripper without making it jump under the cursor.
		/// </summary>
		private int _DragOffset;

		private SliderButton m_Back;
		private SliderButton m_Forward;
		private SliderTextBox m_EditBox;

		public SliderEx()
		{
			// Selectable lets the control take focus so that it receives arrow keys and typed
			// characters; ResizeRedraw repaints the whole track after a size change.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.Selectable, true);
			BuildControls();
		}

		#region Properties

		/// <summary>
		/// Setting a value outside the inner limits keeps it at the nearest limit. ValueChanged is
		/// raised only when the value really changes.
		/// </summary>
		public double Value
		{
			get { return _Value; }
			set
			{
				double newValue = pvLimit(value);
				// The comparison is made after clamping. With inner limits 0..100 and a value of
				// 100, setting 150 clamps to 100, so no event is raised.
				if (newValue != _Value)
				{
					_Value = newValue;
					this.Invalidate();
					if (ValueChanged != null)
						ValueChanged(this, EventArgs.Empty);
				}
			}
		}

		public double InnerMinLimit
		{
			get { return _InnerMinLimit; }
			// The setters do not check that min is not above max; pvLimit falls back to the outer
			// limits in that case.
			set { _InnerMinLimit = value; pvLimitsChanged(); }
		}

		public double InnerMaxLimit
		{
			get { return _InnerMaxLimit; }
			set { _InnerMaxLimit = value; pvLimitsChanged(); }
		}

		public double OuterMinLimit
		{
			get { return _OuterMinLimit; }
			set { _OuterMinLimit = value; pvLimitsChanged(); }
		}

		public double OuterMaxLimit
		{
			get { return _OuterMaxLimit; }
			set { _OuterMaxLimit = value; pvLimitsChanged(); }
		}

		public double SmallDelta
		{
			get { return m_smallDelta; }
			set { m_smallDelta = value; }
		}

		public double LargeDelta
		{
			get { return m_largeDelta; }
			set { m_largeDelta = value; }
		}

		public bool FineTune
		{
			get { return m_bFineTune; }
			set { m_bFineTune = value; }
		}

		public double FineTuneDelta
		{
			get { return m_fineTuneDelta; }
			set { m_fineTuneDelta = value; }
		}

		public bool AllowEdit
		{
			get { return _AllowEdit; }
			set { _AllowEdit = value; }
		}

		#endregion

		#region GUI Methods

		private void BuildControls()
		{
			m_Back = new SliderButton();
			m_Back.m_bForward = false;
			m_Back.Text = "<";
			m_Forward = new SliderButton();
			m_Forward.m_bForward = true;
			m_Forward.Text = ">";
			m_EditBox = new SliderTextBox();
			m_EditBox.Visible = false;
			m_EditBox.BorderStyle = BorderStyle.FixedSingle;
			m_EditBox.Leave += new EventHandler(m_EditBox_Leave);
			foreach (Button button in new Button[] { m_Back, m_Forward })
			{
				button.FlatStyle = FlatStyle.System;
				button.Size = new Size(SliderMetrics.SliderButtonWidth, SliderMetrics.SliderButtonHeight);
			}
			this.Controls.Add(m_Back);
			this.Controls.Add(m_Forward);
			this.Controls.Add(m_EditBox);
			this.MinimumSize = new Size(SliderMetrics.SliderMinWidth, SliderMetrics.SliderHeight);
			this.Size = new Size(150, SliderMetrics.SliderHeight);
			pvLayout();
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			pvLayout();
		}

		private void pvLayout()
		{
			// Layout is skipped until BuildControls has created the child controls.
			if (m_Back == null)
				return;
			m_Back.Location = new Point(0, 0);
			// Math.Max keeps the forward button at x 0 or more when the control is narrower than
			// one button.
			m_Forward.Location = new Point(Math.Max(0, this.ClientSize.Width - m_Forward.Width), 0);
			m_Back.Height = this.ClientSize.Height;
			m_Forward.Height = this.ClientSize.Height;
			Rectangle track = pvTrackRectangle();
			// The edit box covers exactly the track, between the two buttons.
			m_EditBox.Location = new Point(track.Left, 0);
			m_EditBox.Width = track.Width;
			this.Invalidate();
		}

		/// <summary>
		/// The area between the two buttons.
		/// </summary>
		private Rectangle pvTrackRectangle()
		{
			int left = SliderMetrics.SliderButtonWidth;
			int width = Math.Max(0, this.ClientSize.Width - 2 * SliderMetrics.SliderButtonWidth);
			return new Rectangle(left, 0, width, this.ClientSize.Height);
		}

		private int pvPositionOf(double Value, Rectangle Track)
		{
			double range = _OuterMaxLimit - _OuterMinLimit;
			// Travel is the track width less the gripper width, so the gripper's right edge stays
			// inside the track at the maximum.
			int travel = Math.Max(0, Track.Width - SliderMetrics.SliderGripperWidth);
			// An empty or inverted outer range puts the gripper at the left edge and avoids a
			// division by zero.
			if (range <= 0)
				return Track.Left;
			// Example: outer limits 0..100, value 25, travel 80 gives a share of 0.25 and a
			// position of Track.Left + 20. Values outside the outer limits are pinned to the ends.
			double share = (Value - _OuterMinLimit) / range;
			share = Math.Max(0.0, Math.Min(1.0, share));
			return Track.Left + (int)Math.Round(share * travel);
		}

		private Rectangle pvGripperRectangle()
		{
			Rectangle track = pvTrackRectangle();
			return new Rectangle(pvPositionOf(_Value, track), 0, Math.Min(SliderMetrics.SliderGripperWidth, track.Width), track.Height);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle track = pvTrackRectangle();
			if (track.Width <= 0)
				return;
			Graphics g = e.Graphics;
			using (SolidBrush outer = new SolidBrush(this.Enabled ? SystemColors.ControlDark : SystemColors.Control))
			using (SolidBrush inner = new SolidBrush(this.Enabled ? SystemColors.Window : SystemColors.Control))
			{
				g.FillRectangle(outer, track);
				// The lighter band runs from the gripper position at the inner min to the
				// gripper's right edge at the inner max. Inner limits are first cut to the outer
				// ones, and the band is cut at track.Right.
				int innerLeft = pvPositionOf(Math.Max(_InnerMinLimit, _OuterMinLimit), track);
				int innerRight = pvPositionOf(Math.Min(_InnerMaxLimit, _OuterMaxLimit), track) + SliderMetrics.SliderGripperWidth;
				if (innerRight > innerLeft)
					g.FillRectangle(inner, new Rectangle(innerLeft, track.Top + 2, Math.Min(innerRight, track.Right) - innerLeft, track.Height - 4));
			}
			Rectangle gripper = pvGripperRectangle();
			ControlPaint.DrawButton(g, gripper, this.Enabled ? (_Dragging ? ButtonState.Pushed : ButtonState.Normal) : ButtonState.Inactive);
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = StringAlignment.Center;
				format.LineAlignment = StringAlignment.Center;
				Color textColor = this.Enabled ? SystemColors.ControlText : SystemColors.GrayText;
				using (SolidBrush text = new SolidBrush(textColor))
				{
					g.DrawString(pvValueText(), this.Font, text, gripper, format);
				}
			}
			if (this.Focused)
				ControlPaint.DrawFocusRectangle(g, gripper);
		}

		private string pvValueText()
		{
			// Shows at most two decimals with no trailing zeros, using the current culture's
			// separator: 3.14159 shows as "3.14" and 12.5 as "12.5".
			return _Value.ToString("0.##", CultureInfo.CurrentCulture);
		}

		#endregion

		#region Value and limits

		/// <summary>
		/// Keeps a value within the inner limits, or within the outer ones while the inner limits
		/// are not a valid range.
		/// </summary>
		private double pvLimit(double value)
		{
			double min = _InnerMinLimit;
			double max = _InnerMaxLimit;
			// Example: inner min 50 and inner max 20 are not a range, so the outer limits are
			// used. If those are inverted too, the value is not clamped at all.
			if (min > max)
			{
				min = _OuterMinLimit;
				max = _OuterMaxLimit;
			}
			if (min > max)
				return value;
			return Math.Max(min, Math.Min(max, value));
		}

		/// <summary>
		/// The value is brought back within new limits without raising ValueChanged.
		/// </summary>
		private void pvLimitsChanged()
		{
			// The field is written directly, so ValueChanged is not raised here.
			_Value = pvLimit(_Value);
			this.Invalidate();
		}

		#endregion

		#region Drag

		/// <summary>
		/// Calls the base handler directly, so MouseDown subscribers are notified without this
		/// class's gripper and track hit testing or drag state.
		/// </summary>
		internal void OnBeginDrag()
		{
			base.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
		}

		internal void OnEndDrag()
		{
			base.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && !m_bEditMode)
			{
				// Focus is taken so that the following arrow keys and typed characters reach this
				// control.
				this.Focus();
				Rectangle gripper = pvGripperRectangle();
				Rectangle track = pvTrackRectangle();
				if (gripper.Contains(e.Location))
				{
					_Dragging = true;
					_DragOffset = e.X - gripper.Left;
					// Mouse capture keeps move and up messages coming while the cursor is outside
					// the control during a drag.
					this.Capture = true;
				}
				else if (track.Contains(e.Location))
				{
					// A click on the track beside the gripper makes one large step towards it.
					double delta = m_bFineTune ? m_fineTuneDelta * 10 : m_largeDelta;
					Value += e.X < gripper.Left ? -delta : delta;
				}
				this.Invalidate();
			}
			base.OnMouseDown(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (_Dragging)
			{
				Rectangle track = pvTrackRectangle();
				// When the track is no wider than the gripper, dragging does not change the value.
				int travel = track.Width - SliderMetrics.SliderGripperWidth;
				if (travel > 0)
				{
					// Example: track left 20, offset 5, mouse X 65 and travel 80 give a share of
					// 0.5; outer limits 0..100 then give 50.
					double share = (double)(e.X - _DragOffset - track.Left) / travel;
					share = Math.Max(0.0, Math.Min(1.0, share));
					double value = _OuterMinLimit + share * (_OuterMaxLimit - _OuterMinLimit);
					double step = m_bFineTune ? m_fineTuneDelta : m_smallDelta;
					if (step > 0)
						value = Math.Round(value / step) * step;
					Value = value;
				}
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (_Dragging)
			{
				_Dragging = false;
				this.Capture = false;
				this.Invalidate();
			}
			base.OnMouseUp(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			// Only a double-click on the gripper opens the box, starting with the displayed text.
			if (pvGripperRectangle().Contains(e.Location))
				DisplayEditBox(pvValueText());
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			this.Invalidate();
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			this.Invalidate();
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			this.Invalidate();
		}

		#endregion

		#region Keyboard and edit box

		protected override bool IsInputKey(Keys keyData)
		{
			// Reporting Left and Right as input keys makes them arrive at OnKeyDown instead of
			// moving focus to another control.
			Keys key = keyData & Keys.KeyCode;
			if (key == Keys.Left || key == Keys.Right)
				return true;
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (!m_bEditMode && (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right))
			{
				// Right adds and Left subtracts: the small delta, or the large delta with Shift.
				// In fine-tune mode it is the fine delta, or ten fine deltas with Shift.
				double delta = e.Shift ? m_largeDelta : m_smallDelta;
				if (m_bFineTune)
					delta = e.Shift ? m_fineTuneDelta * 10 : m_fineTuneDelta;
				Value += e.KeyCode == Keys.Right ? delta : -delta;
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			// A character found in ValidChars.activateChars starts editing with that character
			// already in the box.
			if (ValidChars.activateChars.IndexOf(e.KeyChar) != -1)
			{
				DisplayEditBox(e.KeyChar.ToString());
				e.Handled = true;
			}
			base.OnKeyPress(e);
		}

		/// <summary>
		/// Opens the box over the track with the given start text; does nothing without AllowEdit.
		/// </summary>
		internal void DisplayEditBox(string StartText)
		{
			if (!_AllowEdit || m_bEditMode || !this.Enabled)
				return;
			m_bEditMode = true;
			// Clears the cancel flag and any error mark left over from an earlier entry.
			m_EditBox.m_bCancelled = false;
			m_EditBox.m_errorProvider.SetError(m_EditBox, string.Empty);
			m_EditBox.Text = StartText;
			m_EditBox.Visible = true;
			m_EditBox.BringToFront();
			m_EditBox.Focus();
			// Puts the caret after the start text, so that typing continues behind the first
			// digit.
			m_EditBox.SelectionStart = m_EditBox.Text.Length;
		}

		/// <summary>
		/// Leaving the box takes the typed value (a comma or a point as decimal separator, spaces
		/// ignored) unless Escape cancelled it; text that is no number leaves the value unchanged.
		/// </summary>
		private void m_EditBox_Leave(object sender, EventArgs e)
		{
			// A Leave while not in edit mode is ignored.
			if (!m_bEditMode)
				return;
			if (!m_EditBox.m_bCancelled)
			{
				// Both comma and point become the culture's decimal separator. Example, with a
				// comma culture: "1 234.5" becomes "1234.5", then "1234,5", which parses as
				// 1234.5.
				string text = m_EditBox.Text.Replace(" ", "");
				string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
				text = text.Replace(",", separator).Replace(".", separator);
				double value;
				// The parsed value goes through the setter and is clamped to the limits like any
				// other input.
				if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value))
					Value = value;
				else
					Helper.OutputLogDebug("SliderEx: '" + m_EditBox.Text + "' is no number");
			}
			// The box is reset and hidden before edit mode ends, so that keys and clicks go back
			// to the slider.
			m_EditBox.m_bCancelled = false;
			m_EditBox.Visible = false;
			m_bEditMode = false;
			if (m_bAutoFocus)
			{
				m_bAutoFocus = false;
				this.Focus();
			}
			this.Invalidate();
		}

		#endregion
	}
}
