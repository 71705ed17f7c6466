/*
 * Shows details of the path view's active item: its tooltip text and, when it has a target placed
 * in the station, the target's angles, stick-out and offset in the active display units.
 * UpdateDataToUI picks a process-section update, a plain-target update or a reset. Either update
 * method starts a timer and records which kind ran, and each tick repeats that method. A reset
 * stops the timer, clears the target and shows dashes.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;

using ProcessPac.ppUserControls;
using ProcessPac.PathViews;
using ProcessPac.ObjectLogic;

namespace ProcessPac.OtherForms
{
  /// <summary>
  /// Summary description for ucItemInfo.
  /// </summary>
  public class ucItemInfo : UCBasePathViewOK
  {
    /// <summary>
    /// Target whose values are on display; it is null after a reset, and both update methods check
    /// it on every tick.
    /// </summary>
    private RsTarget _Target;
    /// <summary>
    /// Nominal stick-out of the process item's tool, passed to GetStickOut. It is set only for
    /// process sections, so otherwise it keeps the last process item's value.
    /// </summary>
    private double _NominalStickOut = 0.0;
    /// <summary>
    /// Chooses which update method each timer tick repeats.
    /// </summary>
    private bool _ProcessTargetSelected = false;
    private Button  m_Cancel;
    private Label m_PathAngle;
    private Label m_ToolAngle;
    private Label m_lbPathAngle;
    private Label m_lbToolAngle;
    private System.Windows.Forms.Timer tiAutoUpdate;
    private Label m_lbStickOut;
    private Label m_lbOffset;
    private Label m_StickOut;
    private Label m_Offset;        
    private Label m_lbItemToolTipText;
    private Label m_ItemToolTipText;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private ToolTip m_ToolTip;

    public ucItemInfo()
    {
      this.UserControlType   = eUserControlType.ShowInfo;
      this.ControlHeaderText = Properties.Resources.PathView_Show_ItemInfo;            
      // BuildControls must follow InitializeComponent, since it fills labels and tooltips on
      // controls created there.
      InitializeComponent();
      BuildControls();
    }    

    public override void UpdateDataToUI()
    {
      base.UpdateDataToUI();

      ItemListView lvActiveView = UIManager.PathView.ActiveView;
      PathItem lcActivePathItem = UIManager.PathView.ActivePathItem;      
      // End points and missing or invalid items leave the previous text, values and timer state
      // unchanged.
      if (lcActivePathItem != null && lcActivePathItem.IsValid && lcActivePathItem.ItemType != ItemType.EndPoint)
      {
        m_ItemToolTipText.Text = lcActivePathItem.ToolTipText;
        // Process sections also need the tool's nominal stick-out before the stick-out vector can
        // be computed.
        if (lcActivePathItem.IsProcessSection)
        {
          this._Target = lcActivePathItem.LgTarget.Target;
          // A target without a parent gets the dashes of a reset instead of computed values.
          if (_Target.Parent != null)
          {            
            LgPpTool lcTool = new LgPpTool(lcActivePathItem.Tool);
            this._NominalStickOut= lcTool.Properties.NominalStickOut;

            pvUpdateProcessTargetInfo();
          }
          else
          {
            pvResetTargetInfo();
          }
        }
        else if (lcActivePathItem.HasTarget)
        {                    
          this._Target = lcActivePathItem.LgTarget.Target;        
          if (_Target.Parent != null)
          {            
            pvUpdateTargetInfo();
          }
          else
          {
            pvResetTargetInfo();
          }
        }
        else
        {
          pvResetTargetInfo();
        }
      }
    }

    public override void DeactivateControl()
    {
      this.Text = ControlHeaderText;
      m_ItemToolTipText.Text = String.Empty;
      pvResetTargetInfo();
    }    

    private void pvUpdateProcessTargetInfo()
    {
      if (_Target != null)
      {        
          if (_Target.Parent != null)
          {
            LgTargetMath lcMath = new LgTargetMath(_Target);            
            // Angles and lengths come back in SI units and are converted to the active display
            // unit, so with degrees active π/2 rad shows as 90.00. All four values use two
            // decimals.
            double ldPathAngle     = ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(lcMath.GetPathAngle());
            double ldToolAngelInML = ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(lcMath.GetToolAngleInYZ_Plane());
            
            m_PathAngle.Text = ldPathAngle.ToString("0.00");
            m_ToolAngle.Text = ldToolAngelInML.ToString("0.00");
            // The y component of the stick-out vector is shown as the offset, and the z component
            // as the stick-out.
            Vector3 lcStickOut = lcMath.GetStickOut(_NominalStickOut);
            double  ldOffset   = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(lcStickOut.y);
            double  ldStickOut = ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.ConvertFromSI(lcStickOut.z);
            m_StickOut.Text = ldStickOut.ToString("0.00");
            m_Offset.Text = ldOffset.ToString("0.00");

            // Starting the timer here makes each tick repeat this method, so the values follow
            // later changes to the target.
            tiAutoUpdate.Enabled = true;
            _ProcessTargetSelected = true;
            tiAutoUpdate.Start();
          }
          else
          {
            // If the target has lost its parent by a later tick, the display is reset and the
            // timer stops.
            pvResetTargetInfo();
          }      
      }
      else
      {
        pvResetTargetInfo();        
      }                
    }

    private void pvUpdateTargetInfo()
    {      
      if (_Target != null)
      {        
          if (_Target.Parent != null)
          {
            LgTargetMath lcMath = new LgTargetMath(_Target);            
            double ldToolAngelInML = ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.ConvertFromSI(lcMath.TargetMatrixAngleToolZandRefZ());
            
            // A plain target shows only the angle between the tool Z axis and the reference Z
            // axis. The other boxes show a single dash, meaning not applicable, while three dashes
            // mean no target.
            m_PathAngle.Text = "-";
            m_ToolAngle.Text = ldToolAngelInML.ToString("0.00");
            m_StickOut.Text  = "-";
            m_Offset.Text    = "-";            

            tiAutoUpdate.Enabled = true;
            _ProcessTargetSelected = false;
            tiAutoUpdate.Start();
          }
          else
          {
            pvResetTargetInfo();
          } 
      }
      else
      {
        pvResetTargetInfo();        
      }      
    }

    private void pvResetTargetInfo()
    {
      // The timer is stopped first so no tick re-runs an update after the target is cleared.
      tiAutoUpdate.Stop();
      tiAutoUpdate.Enabled = false;
      this._Target = null;
      m_PathAngle.Text = "---";
      m_ToolAngle.Text = "---";
      m_StickOut.Text = "---";
      m_Offset.Text = "---";      
    }

    
    private void BuildControls()
    {        
      // This runs after InitializeComponent, so the size set here replaces the designer size.
      this.Size = new Size(300,1000);
      m_lbItemToolTipText.Text = Properties.Resources.Label_Instruction;      
      // Unit names are read once, when the control is built.
      m_lbPathAngle.Text = Properties.Resources.Label_PathAngle + " (" + ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
      m_lbToolAngle.Text = Properties.Resources.Label_ToolAngle + " (" + ABB.Robotics.RobotStudio.Quantity.Angle.ActiveMeasuringUnit.DisplayName + ")";
      m_lbStickOut.Text = Properties.Resources.Label_StickOut + " (" + ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";
      m_lbOffset.Text = Properties.Resources.Label_ToolOffset + " (" + ABB.Robotics.RobotStudio.Quantity.Length.ActiveMeasuringUnit.DisplayName + ")";

      // Existing tooltips are cleared before each display label gets its own.
      m_ToolTip.RemoveAll();
      m_ToolTip.SetToolTip(m_ItemToolTipText, Properties.Resources.Tooltip_ItemText);
      m_ToolTip.SetToolTip(m_PathAngle, Properties.Resources.Tooltip_PathAngle);
      m_ToolTip.SetToolTip(m_ToolAngle, Properties.Resources.Tooltip_ToolAngle);
      m_ToolTip.SetToolTip(m_StickOut, Properties.Resources.Tooltip_StickOut);
      m_ToolTip.SetToolTip(m_Offset, Properties.Resources.Tooltip_Offset);

      UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);      
    }

  
    private void tiAutoUpdate_Tick(object sender, EventArgs e)
    {
      // Repeats whichever update ran last, every 500 ms as set in InitializeComponent.
      if (_ProcessTargetSelected)
      {
        pvUpdateProcessTargetInfo();
      }
      else
      {
        pvUpdateTargetInfo();
      }

    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        // components owns the timer and the tooltip, so disposing it disposes both.
        if(components != null)
          components.Dispose();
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
      this.m_Cancel = new Button();
      this.m_PathAngle = new System.Windows.Forms.Label();
      this.m_ToolAngle = new System.Windows.Forms.Label();
      this.m_lbPathAngle = new System.Windows.Forms.Label();
      this.m_lbToolAngle = new System.Windows.Forms.Label();
      this.tiAutoUpdate = new System.Windows.Forms.Timer(this.components);
      this.m_lbStickOut = new System.Windows.Forms.Label();
      this.m_lbOffset = new System.Windows.Forms.Label();
      this.m_StickOut = new System.Windows.Forms.Label();
      this.m_Offset = new System.Windows.Forms.Label();
      this.m_lbItemToolTipText = new System.Windows.Forms.Label();
      this.m_ItemToolTipText = new System.Windows.Forms.Label();
      this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.SuspendLayout();
      // 
      // m_Cancel
      // 
      this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_Cancel.Location = new System.Drawing.Point(195, 343);
      this.m_Cancel.Name = "m_Cancel";
      this.m_Cancel.Size = new System.Drawing.Size(73, 25);
      this.m_Cancel.TabIndex = 0;
      this.m_Cancel.Text = "Cancel";
      this.m_Cancel.UseVisualStyleBackColor = true;
      // 
      // m_PathAngle
      // 
      this.m_PathAngle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_PathAngle.BackColor = System.Drawing.SystemColors.Window;
      this.m_PathAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_PathAngle.Enabled = false;
      this.m_PathAngle.Location = new System.Drawing.Point(2, 154);
      this.m_PathAngle.Name = "m_PathAngle";
      this.m_PathAngle.Size = new System.Drawing.Size(50, 20);
      this.m_PathAngle.TabIndex = 1;
      this.m_PathAngle.Text = "0.00";
      this.m_PathAngle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_ToolAngle
      // 
      this.m_ToolAngle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_ToolAngle.BackColor = System.Drawing.SystemColors.Window;
      this.m_ToolAngle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_ToolAngle.Enabled = false;
      this.m_ToolAngle.Location = new System.Drawing.Point(99, 154);
      this.m_ToolAngle.Name = "m_ToolAngle";
      this.m_ToolAngle.Size = new System.Drawing.Size(50, 20);
      this.m_ToolAngle.TabIndex = 2;
      this.m_ToolAngle.Text = "0.00";
      this.m_ToolAngle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lbPathAngle
      // 
      this.m_lbPathAngle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_lbPathAngle.AutoSize = true;
      this.m_lbPathAngle.Location = new System.Drawing.Point(-1, 137);
      this.m_lbPathAngle.Name = "m_lbPathAngle";
      this.m_lbPathAngle.Size = new System.Drawing.Size(59, 13);
      this.m_lbPathAngle.TabIndex = 3;
      this.m_lbPathAngle.Text = "Path Angle";
      // 
      // m_lbToolAngle
      // 
      this.m_lbToolAngle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_lbToolAngle.AutoSize = true;
      this.m_lbToolAngle.Location = new System.Drawing.Point(96, 137);
      this.m_lbToolAngle.Name = "m_lbToolAngle";
      this.m_lbToolAngle.Size = new System.Drawing.Size(58, 13);
      this.m_lbToolAngle.TabIndex = 4;
      this.m_lbToolAngle.Text = "Tool Angle";
      // 
      // tiAutoUpdate
      // 
      this.tiAutoUpdate.Interval = 500;
      this.tiAutoUpdate.Tick += new System.EventHandler(this.tiAutoUpdate_Tick);
      // 
      // m_lbStickOut
      // 
      this.m_lbStickOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_lbStickOut.AutoSize = true;
      this.m_lbStickOut.Location = new System.Drawing.Point(1, 180);
      this.m_lbStickOut.Name = "m_lbStickOut";
      this.m_lbStickOut.Size = new System.Drawing.Size(51, 13);
      this.m_lbStickOut.TabIndex = 5;
      this.m_lbStickOut.Text = "Stick-Out";
      // 
      // m_lbOffset
      // 
      this.m_lbOffset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_lbOffset.AutoSize = true;
      this.m_lbOffset.Location = new System.Drawing.Point(100, 180);
      this.m_lbOffset.Name = "m_lbOffset";
      this.m_lbOffset.Size = new System.Drawing.Size(35, 13);
      this.m_lbOffset.TabIndex = 6;
      this.m_lbOffset.Text = "Offset";
      // 
      // m_StickOut
      // 
      this.m_StickOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_StickOut.BackColor = System.Drawing.SystemColors.Window;
      this.m_StickOut.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_StickOut.Enabled = false;
      this.m_StickOut.Location = new System.Drawing.Point(2, 199);
      this.m_StickOut.Name = "m_StickOut";
      this.m_StickOut.Size = new System.Drawing.Size(50, 20);
      this.m_StickOut.TabIndex = 7;
      this.m_StickOut.Text = "0.00";
      this.m_StickOut.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_Offset
      // 
      this.m_Offset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.m_Offset.BackColor = System.Drawing.SystemColors.Window;
      this.m_Offset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_Offset.Enabled = false;
      this.m_Offset.Location = new System.Drawing.Point(99, 199);
      this.m_Offset.Name = "m_Offset";
      this.m_Offset.Size = new System.Drawing.Size(50, 20);
      this.m_Offset.TabIndex = 8;
      this.m_Offset.Text = "0.00";
      this.m_Offset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // m_lbItemToolTipText
      // 
      this.m_lbItemToolTipText.AutoSize = true;
      this.m_lbItemToolTipText.Location = new System.Drawing.Point(-1, 0);
      this.m_lbItemToolTipText.Name = "m_lbItemToolTipText";
      this.m_lbItemToolTipText.Size = new System.Drawing.Size(56, 13);
      this.m_lbItemToolTipText.TabIndex = 9;
      this.m_lbItemToolTipText.Text = "Instruction";
      // 
      // m_ItemToolTipText
      // 
      this.m_ItemToolTipText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ItemToolTipText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.m_ItemToolTipText.Location = new System.Drawing.Point(2, 18);
      this.m_ItemToolTipText.Name = "m_ItemToolTipText";
      this.m_ItemToolTipText.Size = new System.Drawing.Size(266, 109);
      this.m_ItemToolTipText.TabIndex = 10;
      this.m_ItemToolTipText.Text = "Line 1\r\nLine 2";
      this.m_ItemToolTipText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ucItemInfo
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.BackColor = System.Drawing.Color.Transparent;
      this.Controls.Add(this.m_ItemToolTipText);
      this.Controls.Add(this.m_lbItemToolTipText);
      this.Controls.Add(this.m_Cancel);
      this.Controls.Add(this.m_Offset);
      this.Controls.Add(this.m_StickOut);
      this.Controls.Add(this.m_lbOffset);
      this.Controls.Add(this.m_lbStickOut);
      this.Controls.Add(this.m_lbToolAngle);
      this.Controls.Add(this.m_lbPathAngle);
      this.Controls.Add(this.m_ToolAngle);
      this.Controls.Add(this.m_PathAngle);
      this.Name = "ucItemInfo";
      this.Size = new System.Drawing.Size(271, 371);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
