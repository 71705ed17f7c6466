using System;
using System.Windows.Forms;


namespace ProcessPac.Slider
{
	class SliderMetrics
	{
		public static int SliderHeight = 18;
		public static int SliderMinWidth = 50;
		public static int SliderGripperWidth = 35;
		public static int SliderButtonWidth = 22;
		public static int SliderButtonHeight = 18;
	}


	class ValidChars
	{
		/// <summary>
		/// These keys open the edit box from a slider button. Validation also accepts comma, period
		/// and space.
		/// </summary>
		public static string activateChars = "-0123456789";
		public static string validateChars = "-0123456789,. ";
	}




	class SliderButton : Button
	{
		internal bool m_bForward;
		Timer m_Timer;
		bool m_isDragging;

		public SliderButton()
		{
			//This prevents focus from shifting otherwise, the focus would go to the control 
			//above that happens to be a photo, or a read-only textbox, on which the use of 
			//mouse scroll wheel fails miserably!
			this.SetStyle(ControlStyles.Selectable, false);

			m_Timer = new Timer();
			m_Timer.Tick += new EventHandler(TimerEventProcessor);
		}

		private void TimerEventProcessor(Object myObject, EventArgs myEventArgs)
		{
			// The button works only inside a SliderEx; any other parent throws on the cast.
			SliderEx slider = (SliderEx)Parent;

			if (slider.m_bEditMode)
			{
				m_Timer.Stop();
				return; // don't try to move slider while entering text
			}

			// Shift picks the large step. Fine-tune mode overrides this with the fine step, or ten
			// times it when Shift is held.
			double deltaAmount = (ModifierKeys & Keys.Shift) == Keys.Shift ? slider.m_largeDelta : slider.m_smallDelta;
			if (slider.m_bFineTune)
				deltaAmount = (ModifierKeys & Keys.Shift) == Keys.Shift ? slider.m_fineTuneDelta * 10 : slider.m_fineTuneDelta;

			slider.Value += m_bForward ? deltaAmount : -deltaAmount;
			// The first repeat comes after 300 ms, set in OnMouseDown, and later repeats every 40
			// ms.
			m_Timer.Interval = 40;
		}

		//Handled the processing of the Space key press on the button
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == System.Windows.Forms.Keys.Space)
			{
				MoveSlider();
			}

			base.OnKeyDown(e);
		}

		//Handles processing of KeyPress event on the button, such that when the 
		//user types a valid character, which can also be a digit, the 
		//editbox will turn on with the input character
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			char c = e.KeyChar;
			if (ValidChars.activateChars.IndexOf(c) != -1)
			{
				((SliderEx)Parent).DisplayEditBox(c.ToString());
			}

			base.OnKeyPress(e);
		}

		private void MoveSlider()
		{
			SliderEx slider = (SliderEx)Parent;

			if (slider.m_bEditMode)
				return; // don't try to move slider while entering text

			double deltaAmount = (ModifierKeys & Keys.Shift) == Keys.Shift ? slider.m_largeDelta : slider.m_smallDelta;
			if (slider.m_bFineTune)
				deltaAmount = (ModifierKeys & Keys.Shift) == Keys.Shift ? slider.m_fineTuneDelta * 10 : slider.m_fineTuneDelta;

			slider.Value += m_bForward ? deltaAmount : -deltaAmount;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			//make sure the mouse is actually down before doing anything
			//use ClientRectangle.Contains to check if mouse is down on the button and not somewhere else on the slider
			if (ClientRectangle.Contains(e.X, e.Y))
			{
				m_isDragging = true;

				((SliderEx)Parent).OnBeginDrag();
				// Focus moves to the slider, since the button itself is made non-selectable.
				Parent.Focus();

				base.OnMouseDown(e);
				// One step happens at once on press; the timer then supplies auto-repeat while the
				// button is held.
				MoveSlider();

				m_Timer.Interval = 300;
				m_Timer.Start();
			}
			else
			{
				base.OnMouseDown(e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			// Only a press that began inside the button ends a drag, so OnBeginDrag and OnEndDrag
			// stay paired.
			if (m_isDragging)
			{
				m_Timer.Stop();
				((SliderEx)Parent).OnEndDrag();
				m_isDragging = false;
			}
		}

	}


	class SliderTextBox : TextBox
	{
		public bool m_bCancelled;
		public ErrorProvider m_errorProvider;

		private bool m_bPressedBackKey;

		public SliderTextBox()
		{
			m_bCancelled = false;
			m_bPressedBackKey = false;
			m_errorProvider = new ErrorProvider();
		}

		public override bool PreProcessMessage(ref Message msg)
		{
			// 256 is the key-down message. Return and Escape are taken here, before the text box
			// handles them, and focus moves to the slider's container.
			if (msg.Msg == 256)
			{
				Keys k = (Keys)(int)msg.WParam;
				if (k == Keys.Return || k == Keys.Return)
				{
					((SliderEx)Parent).m_bAutoFocus = true;
					Parent.Parent.Focus();
					return true;
				}
				else if (k == Keys.Escape)
				{
					// Marks the entry as cancelled for the parent slider to read; Return leaves
					// the flag as it is.
					m_bCancelled = true;
					((SliderEx)Parent).m_bAutoFocus = true;
					Parent.Parent.Focus();
					return true;
				}
			}
			return base.PreProcessMessage(ref msg);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
			{
				// Up and Down move focus to the previous or next control around the slider,
				// wrapping at the ends.
				Parent.Parent.SelectNextControl(Parent, e.KeyCode == Keys.Down, true, false, true);
			}

			base.OnKeyDown(e);

			if (e.KeyCode == Keys.Back)
			{
				// Backspace sends a KeyPress char that is not in validateChars, so this flag lets
				// the next press through the filter.
				m_bPressedBackKey = true;
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
		}

		protected override void OnGotFocus(System.EventArgs e)
		{
			base.OnGotFocus(e);

			this.Select(0, this.Text.Length);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			char c = e.KeyChar;
			if ((ValidChars.validateChars.IndexOf(c) == -1)	//if the KeyChar isn't contained in validateChars
				&& !m_bPressedBackKey)							//and isn't pressed Back key
			{
				// Blocks any character outside validateChars. The text is not parsed here, so
				// invalid combinations such as "--" can still be typed.
				e.Handled = true;								//means that the char won't be handled by anyone else...
			}
			m_bPressedBackKey = false;
			base.OnKeyPress(e);
		}



	}
}
