using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ppUserControls;

namespace ProcessPac.PathViews
{
    /// <summary>
    /// Summary description for UCBase
    /// </summary>
    public class UCBase : UserControl
    {
        public delegate void CommonUCEventEnabled(object r, bool enable);
        public delegate void CommonUCEventGenData(object r, PathViewEventData e);
        public delegate void CommonUCEventUndo(object r, PathViewEventData e);

        public virtual event CommonUCEventEnabled OKEnabled;
        public virtual event CommonUCEventEnabled ApplyEnabled;
        public virtual event CommonUCEventUndo UndoHandler;
        public virtual event CommonUCEventGenData CreateGenData;
        public virtual event CommonUCEventGenData EditGenData;

        public EventHandler OKPressed;
        public EventHandler ApplyPressed;
        public EventHandler CancelPressed;
        public EventHandler AutoOK;

        public PathViewEventData UndoEventData;
        public PathViewEventData CreateGenDataEventData;
        public PathViewEventData EditGenDataEventData;

        private object _parentObject;

        /// <summary>
        /// Derived controls set this flag to keep their own events from being raised while they
        /// fill the UI.
        /// </summary>
        protected bool _blockEventFlag = false;        // don't allow raising events
        public bool UcDataChanged;

        //============================================================
        // Handle UserControl Properties
        //============================================================
        private eUserControlType _userControlType;

        private
           bool m_ucSizable = true;

        private string _userControlHeader;   // the header Text of the control

        private bool _userControlVisibleFlag;  // is the User Control Visible
        private bool _userControlNailedFlag;   // is the User Control Nailed

        // Set up HELP Topic associated with this control
        private string m_helpTopic;
        private string m_undoName;

        // GraphicPick member variables
        protected bool _GraphicPickModeActive;

        // GraphicPick temporary hide variables
        protected bool _TemporaryGraphicPickHidden;

        public object ParentObject
        {
            get { return _parentObject; }

            set { _parentObject = value; }
        }

        protected virtual void SendOKPressed()
        {
            if (OKPressed != null) OKPressed(this, new EventArgs());
        }

        protected virtual void SendApplyPressed()
        {
            if (ApplyPressed != null) ApplyPressed(this, new EventArgs());
        }

        protected virtual void SendCancelPressed()
        {
            if (CancelPressed != null) CancelPressed(this, new EventArgs());
        }

        protected virtual void SendAutoOK()
        {
            if (AutoOK != null) AutoOK(this, new EventArgs());
        }

        protected virtual void SendOKEnabled(bool enable)
        {
            if (OKEnabled != null) OKEnabled(this, enable);
        }

        protected virtual void SendApplyEnabled(bool enable)
        {
            if (ApplyEnabled != null) ApplyEnabled(this, enable);
        }

        protected virtual void SendUndoHandler()
        {
            if (UndoHandler != null) UndoHandler(this, UndoEventData);
        }

        protected virtual void SendCreateGenDataEvent()
        {
            if (CreateGenData != null) CreateGenData(this, CreateGenDataEventData);
        }

        protected virtual void SendEditGenDataEvent()
        {
            if (EditGenData != null) EditGenData(this, EditGenDataEventData);
        }

        public eUserControlType UserControlType
        {
            get { return _userControlType; }

            set { _userControlType = value; }
        }

        public string ControlHeaderText
        {
            get { return _userControlHeader; }

            set { _userControlHeader = value; }
        }

        public bool UserControlVisibleFlag
        {
            get { return _userControlVisibleFlag; }

            set { _userControlVisibleFlag = value; }
        }

        public bool UserControlNailedFlag
        {
            get { return _userControlNailedFlag; }

            set { _userControlNailedFlag = value; }
        }

        /// <summary>
        /// This reports the nailed flag. Derived controls may override it to decide whether OK
        /// keeps the control open.
        /// </summary>
        public virtual bool NailedToForm
        {
            get { return _userControlNailedFlag; }
        }

        public bool UcSizable
        {
            get { return m_ucSizable; }
            set { m_ucSizable = value; }
        }

        public string HelpTopic
        {
            get { return m_helpTopic; }

            set { m_helpTopic = value; }
        }

        public string UndoName
        {
            get { return m_undoName; }

            set { m_undoName = value; }
        }

        public virtual System.Drawing.Point LastWindowPosition
        {
            // The base control keeps no position: it returns the origin and ignores any value that
            // is set.
            get { return new Point(); }

            set { }
        }

        // Size object for the last size of the window
        public virtual System.Drawing.Size LastWindowSize
        {
            // The base control keeps no size: it returns zero and ignores any value that is set.
            get { return new Size(0, 0); }

            set { }
        }

        /// <summary>
        /// initializes user control type
        /// </summary>
        public UCBase()
        {
            // Until a derived control sets it, the type is None.
            this.UserControlType = eUserControlType.None;
        }

        /// <summary>
        /// Is called just before the UserControl is loaded to update the displayed data
        /// </summary>
        public virtual void UpdateDataToUI()
        {
            // no action in base class
        }

        //
        // Is called just after the UserControl is removed from the display
        //
        public virtual void DeactivateControl()
        {
            // Any control that leaves the display stops receiving graphic picks.
            DisableGraphicPick();
        }

        protected virtual void UpdateUcHeaderText()
        {
            ItemListView temp = UIManager.PathView.ActiveView;

            // A range takes priority over a single item. If neither is set, Text is left
            // unchanged.
            if (temp.RangeSelected)
            {
                Text = ControlHeaderText + ": "
                     + temp.SelectedIndexMin.ToString() + " - "
                     + temp.SelectedIndexMax.ToString();
            }
            else if (temp.ActivePathItem != null)
            {
                Text = ControlHeaderText + ": " + temp.ActivePathItem.PathProcedure.DisplayName;
            }
        }

        #region GraphicPick
        // ----------------------------------------------------------------------
        // turns On the pick Mode

        public virtual void EnableGraphicPick()
        {
            // The flag keeps repeated calls from adding the handler more than once, which would
            // raise GraphicPicker_GraphicPick once per subscription.
            if (!_GraphicPickModeActive)
            {
                GraphicPicker.GraphicPick += new GraphicPickEventHandler(GraphicPicker_GraphicPick);
                _GraphicPickModeActive = true;
            }
        }

        // turns Off the pick Mode
        public virtual void DisableGraphicPick()
        {
            if (_GraphicPickModeActive)
            {
                GraphicPicker.GraphicPick -= new GraphicPickEventHandler(GraphicPicker_GraphicPick);
                _GraphicPickModeActive = false;
            }
        }

        // ----------------------------------------------------------------------

        protected virtual void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
        {
            // NEED to override functionality here.
        }

        /// <summary>
        /// EF 225: make possible to temporary switch off the Graphic picker.
        /// </summary>
        /// <param name="show"></param>
        public virtual void TemporaryShowOrHideControl(bool show)
        {
            if (show)
            {
                // Picking is subscribed again only if an earlier hide took it away. A show without
                // a hide does nothing, so the handler is never attached twice.
                if (_TemporaryGraphicPickHidden)
                {
                    GraphicPicker.GraphicPick += new GraphicPickEventHandler(GraphicPicker_GraphicPick);
                    _TemporaryGraphicPickHidden = false;
                }
            }
            else
            {
                // Only an active pick mode is unhooked. _GraphicPickModeActive stays true while
                // hidden, so EnableGraphicPick will not subscribe again; calling this with show
                // set to true is the way back.
                if (_GraphicPickModeActive)
                {
                    // Removing a new delegate instance works because delegates compare equal by
                    // target and method. The same holds in DisableGraphicPick.
                    GraphicPicker.GraphicPick -= new GraphicPickEventHandler(GraphicPicker_GraphicPick);
                    _TemporaryGraphicPickHidden = true;
                }
            }
        }

        #endregion GraphicPick

        /// <summary>
        /// Only a button whose DialogResult is not Cancel does the work here, so sender must be a
        /// Button or the cast throws. A Cancel button is left to its form, which closes through its
        /// own dialog result without DeactivateControl or CancelPressed.
        /// </summary>
        public virtual void m_Cancel_Click(object sender, System.EventArgs e)
        {
            if (((Button)sender).DialogResult != DialogResult.Cancel)
            {
                // Picking is switched off before listeners hear of the cancel, so a pick cannot
                // reach a control that is being dismissed.
                DeactivateControl();
                SendCancelPressed();

                // To prevent the control from disappearing, we reset the dialog result from the button.
                ((Button)sender).DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// base virtual method - Overload this to do something
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void m_Apply_Click(object sender, System.EventArgs e)
        {
            // apply changes to instruction
            ApplyChanges();

            // fire an event that something happened in the control
            SendApplyPressed();
        }

        /// <summary>
        /// base virtual method - Overload this to do the update action
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void m_OK_Click(object sender, System.EventArgs e)
        {
            // apply changes
            ApplyChanges();

            // fire an event that the OK key was pressed
            SendOKPressed();
        }

        /// <summary>
        /// virtual function to overload
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void m_Present_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// virtual function to overload
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void m_Nailed_Click(object sender, System.EventArgs e)
        {
            // toggle the nailed state of this control
            UserControlNailedFlag = !UserControlNailedFlag;
        }

        /// <summary>
        /// virtual function to overload - should be called just before saving data to the System
        /// </summary>
        /// <returns></returns>
        public virtual void ApplyChanges()
        {
        }

        /// <summary>
        /// virtual function to overload - should be called just before start saving data to system
        /// </summary>
        /// <returns></returns>
        public virtual bool ValidateDataOnUI(out string errorInfo)
        {
            // The base control accepts all input and gives an empty error text.
            errorInfo = "";
            return true;
        }
    }

    public class UCBasePathView : UCBase
    {
        public override void UpdateDataToUI()
        {
            base.UpdateDataToUI();

            // The header cannot be built without an active view, because UpdateUcHeaderText reads
            // it without a null check.
            if (UIManager.PathView == null || UIManager.PathView.ActiveView == null)
            {
                return;
            }

            // UndoName follows the freshly built header, so undo steps carry the current
            // selection. For example, a header "Move" with a range of 3 to 7 selected gives "Move:
            // 3 - 7".
            UpdateUcHeaderText();
            UndoName = Text;
        }
    }

    public class UCBasePathViewOK : UCBasePathView
    {
        protected override void UpdateUcHeaderText()
        {
            ItemListView temp = UIManager.PathView.ActiveView;
            if (temp.RangeSelected)
            {
                // "After" marks where inserted items go. For example, a header "Add" with a range
                // of 2 to 5 selected gives "Add: After 2 - 5".
                Text = ControlHeaderText + ": After "
                     + temp.SelectedIndexMin.ToString() + " - "
                     + temp.SelectedIndexMax.ToString();
            }
            else if (temp.ActivePathItem != null)
            {
                Text = ControlHeaderText + ": After " + temp.ActivePathItem.ItemNameWithID;
            }
        }

        public override void m_OK_Click(object sender, System.EventArgs e)
        {
            string undoName = UndoName;

            try
            {
                // The start and end use the same name, taken from UndoName before any change.
                // ApplyChanges therefore falls inside a single undo step named after the header
                // set in UpdateDataToUI.
                UIManager.PathView.UndoStepStart(undoName);
                ApplyChanges();
                UIManager.PathView.UndoStepEnd(undoName);

                // A nailed control stays open after OK. Otherwise it is closed and the path view
                // controls are refreshed.
                if (NailedToForm)
                {
                    UIManager.PathView.SetOpenUC(this);
                }
                else
                {
                    UIManager.PathView.SetCloseUC(this);
                    UIManager.PathView.UpdatePathViewUc();
                }
            }
            catch (Exception ex)
            {
                // If ApplyChanges throws, the step is still closed, with the extra flag set, and
                // the error is logged. The open or close of the control is then skipped.
                UIManager.PathView.UndoStepEnd(undoName, true);
                Helper.OutputLog(Text + ": ", ex);
            }

            // OKPressed is raised whether or not the changes were applied without error.
            SendOKPressed();
        }

        public override void m_Cancel_Click(object sender, System.EventArgs e)
        {
            base.m_Cancel_Click(sender, e);
        }
    }

    public class UCBasePathViewApply : UCBasePathView
    {
        public override void m_Apply_Click(object sender, System.EventArgs e)
        {
            string undoName = UndoName;
            try
            {
                // This uses the same undo pattern as m_OK_Click, but the control stays open.
                // ApplyPressed is raised afterwards whether or not the step failed.
                UIManager.PathView.UndoStepStart(undoName);
                ApplyChanges();
                UIManager.PathView.UndoStepEnd(undoName);
                UIManager.PathView.UpdatePathViewUc();
            }
            catch (Exception ex)
            {
                UIManager.PathView.UndoStepEnd(undoName, true);
                Helper.OutputLog(Text + ": ", ex);
            }

            // ApplyPressed is raised once the changes have been handled above.
            SendApplyPressed();
        }
    }

    public class UCBasePathViewOKMultiSelection : UCBasePathViewOK
    {
        protected override void UpdateUcHeaderText()
        {
            ItemListView temp = UIManager.PathView.ActiveView;
            if (temp.RangeSelected)
            {
                // This uses the header form without "After", but names a single item by
                // ItemNameWithID rather than by procedure.
                Text = ControlHeaderText + ": "
                     + temp.SelectedIndexMin.ToString() + " - "
                     + temp.SelectedIndexMax.ToString();
            }
            else if (temp.ActivePathItem != null)
            {
                Text = ControlHeaderText + ": " + temp.ActivePathItem.ItemNameWithID;
            }
        }
    }
}
