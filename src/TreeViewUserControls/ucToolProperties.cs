/*
 * Shows and edits a tool's search and wire settings: three points picked in the graphics view and
 * three lengths. The RsToolData constructor wraps the tool in LgPpTool, BuildControls lays out the
 * inputs, and UpdateDataToUI fills them. It turns stored tool-local points into global poses
 * through the tool frame, and turns SI lengths into the active length unit. ApplyChanges does the
 * reverse inside one undo step and writes the result back to the tool. Choosing a PosInput makes
 * it the active one for graphic picking, and a pick moves its point. _blockEventFlag keeps value
 * changes made by code from counting as user edits.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;

using ABB.Robotics.Math;

using ProcessPac.ppSupport;
using ProcessPac.ppUserControls;
using ProcessPac.ObjectLogic;
	
namespace ProcessPac.TreeViewUserControls
{
	/// <summary>
	/// User control for view and modify tool tip properties.
	/// Properties shown are reference entities angle and distance.
	/// </summary>
	public class ucToolProperties : ProcessPac.PathViews.UCBase
	{
		/// <summary>
		/// One-shot timer. UpdateDataToUI starts it, and its tick stops it and centers the view on
		/// the tool frame origin.
		/// </summary>
		private System.Windows.Forms.Timer tiSetViewCenter;
		private	System.ComponentModel.IContainer components;

		/// <summary>
		/// The PosInput that graphic picks currently go to, or null when none does.
		/// PosInput_SelectPosInput switches it, and GraphicPicker_GraphicPick writes into it.
		/// </summary>
		private ppUserControls.PosInput m_ActivePosInput;
		
		/// <summary>
		/// Index i lines up across posInputs, posInputDatas and the positions array in
		/// UpdateDataToUI: 0 is the search hit point, 1 the bottom of the gas cup, and 2 the end of
		/// the contact tip, which gives the stick-out.
		/// </summary>
		private ppUserControls.PosInput[] posInputs= new ppUserControls.PosInput[3];
		private ppUserControls.PosInputData[] posInputDatas= new ppUserControls.PosInputData[3];

		private ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray m_WireClearanceGasCupSearch;
		private ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray m_GasCupClearanceWireSearch;
		private ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray m_WireDiamter;

		/// <summary>
		/// Null until the RsToolData constructor runs, and null again after DeactivateControl
		/// disposes it. UpdateDataToUI does nothing while it is null.
		/// </summary>
		LgPpTool _LgToolData;

		/// <summary>
		/// Constructor
		/// </summary>
		public ucToolProperties()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			BuildControls();
		}


		public ucToolProperties(RsToolData ToolData)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			BuildControls();

			// Created after BuildControls because UpdateDataToUI fills the controls made there.
			_LgToolData= new LgPpTool(ToolData);
			UpdateDataToUI();
		}

		/// <summary>
		/// Create the sub-controls
		/// </summary>
		private void BuildControls()
		{
			// Keeps PosInput_ValueChanged quiet while controls are built. Only UpdateDataToUI
			// clears it again.
			_blockEventFlag = true;

			// The width is set first because each child below copies this.Width. The height is
			// replaced at the end by the stacked posY.
			this.Size = new System.Drawing.Size(288, 450);
			int posY= 0;
			int posX= 0;
						
			m_WireClearanceGasCupSearch = new NumericTextBoxArray();
			m_WireClearanceGasCupSearch.NumTextBoxes = 1;
			m_WireClearanceGasCupSearch.LabelQuantity = BuiltinQuantity.Length;
            m_WireClearanceGasCupSearch.LabelText = Properties.Resources.ToolProperty_WireClearanceForGasCupSearch;
			m_WireClearanceGasCupSearch.Width = this.Width;
			this.Controls.Add(m_WireClearanceGasCupSearch);

			m_GasCupClearanceWireSearch = new NumericTextBoxArray();
			m_GasCupClearanceWireSearch.NumTextBoxes = 1;
			m_GasCupClearanceWireSearch.LabelQuantity = BuiltinQuantity.Length;
            m_GasCupClearanceWireSearch.LabelText = Properties.Resources.ToolProperty_GasCupClearanceForWireSearch;
			m_GasCupClearanceWireSearch.Width = this.Width;
			this.Controls.Add(m_GasCupClearanceWireSearch);

			m_WireDiamter = new NumericTextBoxArray();
			m_WireDiamter.NumTextBoxes = 1;
			m_WireDiamter.LabelQuantity = BuiltinQuantity.Length;
            m_WireDiamter.LabelText = Properties.Resources.ToolProperty_WireDiameter;
			m_WireDiamter.Width = this.Width;
			this.Controls.Add(m_WireDiamter);

			// Rows are interleaved: point 0, wire clearance, point 1, gas cup clearance, point 2,
			// then wire diameter. Each row starts at the running posY, and 4 pixels are added
			// after each row.
			for (int i= 0; i < posInputs.Length; ++i)
			{
				posInputs[i]= new PosInput(i);
				posInputs[i].Location = new System.Drawing.Point(posX, posY);
				posInputs[i].Width = this.Width;
				posY += posInputs[i].Height + 4;
				posInputs[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				this.Controls.Add(posInputs[i]);

				posInputs[i].SelectPosInput += new PosInput.PosInputEventHandler(PosInput_SelectPosInput);
				posInputs[i].ValueChanged += new PosInput.PosInputEventHandler(PosInput_ValueChanged);

				if (i==0)
				{
					m_WireClearanceGasCupSearch.Location = new System.Drawing.Point(posX, posY);
					posY += m_WireClearanceGasCupSearch.Height + 4;
				}
				else if (i==1)
				{
					m_GasCupClearanceWireSearch.Location = new System.Drawing.Point(posX, posY);
					posY += m_GasCupClearanceWireSearch.Height + 4;
				}
			}

			m_WireDiamter.Location = new System.Drawing.Point(posX, posY);
			posY += m_WireDiamter.Height + 4;

			
			m_WireClearanceGasCupSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			m_GasCupClearanceWireSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			m_WireDiamter.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

            // Captions for the three points, in the same index order as posInputs.
            posInputDatas[0] = new PosInputData(Properties.Resources.ToolProperty_GasCupHitPoint, string.Empty, 16, 1, false, true);
            posInputDatas[1] = new PosInputData(Properties.Resources.ToolProperty_BottomOfGasCup, string.Empty, 16, 1, false, true);
            posInputDatas[2] = new PosInputData(Properties.Resources.ToolProperty_EndOfContactTip, string.Empty, 16, 1, false, true);

			// The timer stays off until UpdateDataToUI has loaded a tool.
			tiSetViewCenter.Interval= 1000;
			tiSetViewCenter.Enabled= false;
			tiSetViewCenter.Stop();

			// posY is now the bottom of the wire diameter row plus its 4 pixel gap.
			this.Height= posY;

		}

		/// <summary>
		/// Update Data on the UI
		/// </summary>
		public override void UpdateDataToUI()
		{
			base.UpdateDataToUI();

			if (_LgToolData == null)
				return;

			_blockEventFlag= true;

			Matrix4[] positions;
			positions= new Matrix4[3];
			// ApplyChanges builds the same tool-frame reference again so that ConvertToLocal can
			// undo the conversion done here.
			LgTargetMath targetMath= new LgTargetMath(_LgToolData.ToolData.Frame.GlobalMatrix, _LgToolData.ToolData.Frame.GlobalMatrix);
			targetMath.SetRefMatrixInvertOfTarget();

			positions[0]= ConvertToGlobal(_LgToolData.Properties.SearchHitPoint, targetMath.RefMatrix);
			positions[1]= ConvertToGlobal(_LgToolData.Properties.BottomOfGasCup, targetMath.RefMatrix);
			// Stick-out is stored only as a distance along the tool z axis, so the third point is
			// (0, 0, NominalStickOut) in tool coordinates. For example, a stick-out of 0.015 gives
			// (0, 0, 0.015).
			positions[2]= ConvertToGlobal(new Vector3(0, 0, _LgToolData.Properties.NominalStickOut), targetMath.RefMatrix);
			
			for (int i= 0; i < posInputs.Length; ++i)
			{
				posInputs[i].InitControl(i, 2, targetMath.RefMatrix);
				// Each point marker is drawn at half the global temporary sphere radius.
				posInputs[i].ActivateControl(posInputDatas[i], AppSettings.Global.TemporaryObjectSizes.SphereRadius/2, positions[i], true);
				posInputs[i].AutoViewCenter = true;
			}

			// The lengths are stored in SI units and shown in the active unit. For example, 0.0012
			// m shows as 1.2 when the unit is millimetres. ApplyChanges converts back with
			// ConvertToSI.
			m_WireClearanceGasCupSearch[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(_LgToolData.Properties.WireClearanceGasCupSearch);
			m_GasCupClearanceWireSearch[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(_LgToolData.Properties.GasCupClearanceWireSearch);
			m_WireDiamter[0].Value = Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(_LgToolData.Properties.WireDiameter);
			
			// Restarted on every load, so the view is recentered one second after the data
			// appears.
			tiSetViewCenter.Enabled= true;
			tiSetViewCenter.Start();

			// Cleared only after every control is filled, so none of the value changes above
			// enable applying.
			_blockEventFlag= false;
			
		}

		/// <summary>
		/// Apply data changed by the user
		/// </summary>
		public override void ApplyChanges()
		{
			// Every property write falls between UndoStepStart and UndoStepEnd, which use the same
			// text.
			string strBecomes = @"Edit " + _LgToolData.ToolData.Name;
            UIManager.Browser.UndoStepStart(strBecomes);

			base.ApplyChanges();
					
			LgTargetMath targetMath= new LgTargetMath(_LgToolData.ToolData.Frame.GlobalMatrix, _LgToolData.ToolData.Frame.GlobalMatrix);
			targetMath.SetRefMatrixInvertOfTarget();
			targetMath.RefMatrix.Inverse();

			// Turns the picked global positions back into tool-local vectors, the reverse of
			// ConvertToGlobal in UpdateDataToUI.
			_LgToolData.Properties.SearchHitPoint= ConvertToLocal(posInputs[0].Position, targetMath.RefMatrix);
			_LgToolData.Properties.BottomOfGasCup= ConvertToLocal(posInputs[1].Position, targetMath.RefMatrix);
			Vector3 pos4Stickout= ConvertToLocal(posInputs[2].Position, targetMath.RefMatrix);
			// Only z is kept for stick-out, so any x or y offset of the third point is dropped.
			// For example, a local point (0.002, 0, 0.018) stores 0.018.
			_LgToolData.Properties.NominalStickOut= pos4Stickout.z;

			_LgToolData.Properties.WireClearanceGasCupSearch= Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_WireClearanceGasCupSearch[0].Value);
			_LgToolData.Properties.GasCupClearanceWireSearch= Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_GasCupClearanceWireSearch[0].Value);
			_LgToolData.Properties.WireDiameter= Quantity.Length.ActiveMeasuringUnit.ConvertToSI(m_WireDiamter[0].Value);
			// Changes are made on the wrapper's Properties first and only pushed to the tool
			// object here.
			_LgToolData.WritePropertiesToObject();

            UIManager.Browser.UndoStepEnd(strBecomes, false);
		}

		/// <summary>
		/// Deactivate the control and releases resources.
		/// </summary>
		public override void DeactivateControl()
		{
            // reset all controls
			m_ActivePosInput = null;
			
            // release owned resources
			if (_LgToolData != null)
			{
				// Disposed and set to null before the inputs are reset and before base
				// deactivation. After this, UpdateDataToUI does nothing.
				_LgToolData.Dispose();
				_LgToolData= null;
			}

			for (int i= 0; i < posInputs.Length; ++i)
			{
				posInputs[i].ResetControl();
			}

			// base activation after all controls and resources were handled
			base.DeactivateControl();
		}

		/// <summary>
		/// Toggle logic for the active input. With none active, the clicked input becomes active
		/// and picking starts. Clicking the active input again stops picking and clears it.
		/// Clicking another input moves the arrow to it, and picking stays on.
		/// </summary>
		private void PosInput_SelectPosInput(object sender, EventArgs e)
		{
			PosInput senderPoseInput = (PosInput)sender;
			if (m_ActivePosInput != null)
			{
				if (senderPoseInput.Index != m_ActivePosInput.Index) 
				{
					m_ActivePosInput.ShowArrow = false;
					m_ActivePosInput = senderPoseInput;
					m_ActivePosInput.ShowArrow = true;
				}
				else
				{
					DisableGraphicPick();
					m_ActivePosInput.ShowArrow = false;
					m_ActivePosInput = null;
				}   
			}
			else
			{
				m_ActivePosInput = senderPoseInput;
				m_ActivePosInput.ShowArrow = true;
				EnableGraphicPick();
			}
			
			//workaround for Picker.OnPickStarted is failing, if nothing is selected
			Helper.GetGraphicControl().Picker.SelectionMode= SelectionModes.Components;
		}

		/// <summary>
		/// Handle value changed on user interface
		/// </summary>
		private void PosInput_ValueChanged(object sender, EventArgs e)
		{
			// Value changes made while the controls are filled by code are ignored here.
			if (!_blockEventFlag)
			{
				EnableApplyButton();
			}
		}

		private void EnableApplyButton()
		{
		}

		/// <summary>
		/// Treats pos as a translation-only matrix and premultiplies it by Reference. The result is
		/// a global pose whose translation is the point.
		/// </summary>
		private Matrix4 ConvertToGlobal(Vector3 pos, Matrix4 Reference)
		{
			Matrix4 matPos= new Matrix4(pos);
			return Reference.Multiply(matPos);
		}

		/// <summary>
		/// Multiplies the inverse of Reference by the point and keeps only the translation. For the
		/// same Reference, this undoes ConvertToGlobal.
		/// </summary>
		private Vector3 ConvertToLocal(Vector3 pos, Matrix4 Reference)
		{
			Matrix4 matPos= new Matrix4(pos);
			Matrix4 invert= Reference.Inverse();
			return invert.Multiply(matPos).Translation;
		}

		/// <summary>
		/// Activates the PosInput according to the clickPoint
		/// </summary>
		protected override void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
		{
			try 
			{
				// A pick applies only while an input is active and something was hit. The input's
				// current data is saved into posInputDatas at its index before its position is
				// replaced.
				if(m_ActivePosInput != null && e.PickedObject != null) 
				{
					posInputDatas[m_ActivePosInput.Index]= m_ActivePosInput.GetActivePosInputData();
					m_ActivePosInput.Position= e.PickedPosition;
				}
			} 
			catch (Exception ex) 
			{
				// A failing pick is only logged, and the exception is not passed on.
				Helper.OutputLogDebug("Modify tool properties", ex.Message);
			}
		}
	
		private void tiSetViewCenter_Tick(object sender, System.EventArgs e)
		{
			// Stopped first, so the timer fires once per start.
			tiSetViewCenter.Stop();
			tiSetViewCenter.Enabled= false;

			if (_LgToolData != null)
				Helper.SetViewCenter(_LgToolData.ToolData.Frame.GlobalMatrix.Translation);			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns tiSetViewCenter, so disposing components also disposes the timer.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tiSetViewCenter = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// tiSetViewCenter
			// 
			this.tiSetViewCenter.Interval = 1000;
			this.tiSetViewCenter.Tick += new System.EventHandler(this.tiSetViewCenter_Tick);
			// 
			// ucToolProperties
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "ucToolProperties";
			this.Size = new System.Drawing.Size(236, 254);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
