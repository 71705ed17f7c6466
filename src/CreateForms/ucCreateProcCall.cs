/*
 * A path-view panel that lets the user pick a setup or service cycle procedure of the active task
 * and insert a call to it into the active path procedure. UpdateDataToUI fills the drop-down from
 * the browser tree's setup and service cycle nodes for the active view's controller and task. It
 * leaves out the procedure being edited and drops duplicate names before sorting. ApplyChanges
 * reads Instruction, which builds an instruction from the chosen name using the _RsData stored by
 * the last UpdateDataToUI, so UpdateDataToUI has to run first. _SelectedIndex carries the user's
 * choice from one refresh to the next.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.Controllers;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.ppUserControls;
using ProcessPac.ppSupport;

namespace ProcessPac.CreateForms 
{
  public class ucCreateProcCall : UCBasePathViewOK
	{
		#region =========================================================================  Members  =====================================================================================
		private System.Windows.Forms.Label m_lbInstruction;
		private System.Windows.Forms.ComboBox m_Instruction;
		private System.Windows.Forms.Button m_Cancel;
		private System.Windows.Forms.Button m_OK;
		private System.Windows.Forms.ImageList m_FormImages;
    private System.Windows.Forms.Button m_Nailed;
		private System.ComponentModel.IContainer components;

    /// <summary>
    /// Values are positions in m_FormImages; only NotNailed (0) and Nailed (1) are used by the nail
    /// button.
    /// </summary>
    private enum e_FormImages { NotNailed = 0, Nailed, NotSelected, Selected };
    private int _ControllerIndex;
    private int _TaskIndex;
    /// <summary>
    /// Kept as the default whenever the active path procedure reports an empty module name.
    /// </summary>
    private string _ModuleName = @"module1";
		/// <summary>
		/// Position in the sorted drop-down, not a name, so if the list contents change a different
		/// procedure may be re-selected.
		/// </summary>
		private int _SelectedIndex;
		public ppSupport.PpInstructionArgumentData[] InstructionArgumentDatas;
    private ppSupport.PpRsData _RsData;
    #endregion


    #region ===========================================================================  Constructor(s)  ============================================================================
    public ucCreateProcCall()
    {
			// BuildControls must follow InitializeComponent because it relabels and restyles the
			// controls created there.
			UserControlType = eUserControlType.CreateInstruction;
      ControlHeaderText = Properties.Resources.PathView_Create + @" " + Properties.Resources.PathView_Create_Procedure_Call;
			InitializeComponent();
      BuildControls();
    }
		#endregion


    #region ============================================================================  Destructor(s)  =============================================================================
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
				if (components != null) 
				{
					components.Dispose();
				}
      }
      base.Dispose( disposing );
    }
		#endregion


    #region ==========================================================================  Initialization(s)  ===========================================================================
    private void InitializeComponent()
    {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucCreateProcCall));
			this.m_lbInstruction = new System.Windows.Forms.Label();
			this.m_Instruction = new System.Windows.Forms.ComboBox();
			this.m_Cancel = new System.Windows.Forms.Button();
			this.m_OK = new System.Windows.Forms.Button();
			this.m_FormImages = new System.Windows.Forms.ImageList(this.components);
			this.m_Nailed = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_lbInstruction
			// 
			this.m_lbInstruction.AutoSize = true;
			this.m_lbInstruction.Location = new System.Drawing.Point(3, 6);
			this.m_lbInstruction.Name = "m_lbInstruction";
			this.m_lbInstruction.Size = new System.Drawing.Size(165, 20);
			this.m_lbInstruction.TabIndex = 0;
			this.m_lbInstruction.Text = "Path Procedure Name";
			// 
			// m_Instruction
			// 
			this.m_Instruction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Instruction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_Instruction.Location = new System.Drawing.Point(3, 30);
			this.m_Instruction.Name = "m_Instruction";
			this.m_Instruction.Size = new System.Drawing.Size(238, 28);
			this.m_Instruction.TabIndex = 1;
			this.m_Instruction.SelectedIndexChanged += new System.EventHandler(this.m_Instruction_SelectedIndexChanged);
			// 
			// m_Cancel
			// 
			this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Cancel.Location = new System.Drawing.Point(171, 83);
			this.m_Cancel.MinimumSize = new System.Drawing.Size(70, 25);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(70, 25);
			this.m_Cancel.TabIndex = 2;
			this.m_Cancel.Text = "Cancel";
			// 
			// m_OK
			// 
			this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_OK.Location = new System.Drawing.Point(107, 83);
			this.m_OK.MinimumSize = new System.Drawing.Size(60, 25);
			this.m_OK.Name = "m_OK";
			this.m_OK.Size = new System.Drawing.Size(60, 25);
			this.m_OK.TabIndex = 3;
			this.m_OK.Text = "OK";
			// 
			// m_FormImages
			// 
			this.m_FormImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_FormImages.ImageStream")));
			this.m_FormImages.TransparentColor = System.Drawing.Color.Transparent;
			this.m_FormImages.Images.SetKeyName(0, "");
			this.m_FormImages.Images.SetKeyName(1, "");
			// 
			// m_Nailed
			// 
			this.m_Nailed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Nailed.ImageIndex = 0;
			this.m_Nailed.ImageList = this.m_FormImages;
			this.m_Nailed.Location = new System.Drawing.Point(218, 0);
			this.m_Nailed.Name = "m_Nailed";
			this.m_Nailed.Size = new System.Drawing.Size(24, 24);
			this.m_Nailed.TabIndex = 5;
			// 
			// ucCreateProcCall
			// 
			this.Controls.Add(this.m_Nailed);
			this.Controls.Add(this.m_OK);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_Instruction);
			this.Controls.Add(this.m_lbInstruction);
			this.Name = "ucCreateProcCall";
			this.Size = new System.Drawing.Size(244, 111);
			this.ResumeLayout(false);
			this.PerformLayout();

    }
		#endregion
    

    #region ========================================================================  Member Functions(s)  ===========================================================================
    private void BuildControls()
    {
			m_lbInstruction.Text = Properties.Resources.Label_PathProcedureName;
      UIHelper.DefineButton( this, m_Nailed, eInterfaceButtonType.Nail );
      UIHelper.DefineButton( this, m_Cancel, eInterfaceButtonType.Cancel );
      UIHelper.DefineButton( this, m_OK, eInterfaceButtonType.OK );
      this.AutoScroll = true;
      // The minimum scroll size is two pixels larger than the designed size, 244x111 becoming
      // 246x113, so scroll bars appear once the panel is shrunk below its layout.
      System.Drawing.Size panelAutoScrollMinSize = new System.Drawing.Size( this.Size.Width + 2, this.Size.Height + 2 );
      this.AutoScrollMinSize = panelAutoScrollMinSize;
    }

    public override void UpdateDataToUI()
    {
      base.UpdateDataToUI();

      ItemListView activeView = UIManager.PathView.ActiveView;

			LgTask.GetRsTask( activeView.ActivePathItem.PathProcedure );
      
			_ControllerIndex = activeView.ControllerIndex;
			_TaskIndex = activeView.TaskIndex;
			_RsData = activeView.RsData;

      // An empty module name leaves the previous or default value in place.
      if( activeView.ActivePathItem.PathProcedure.ModuleName.Length > 0 )
      {
        _ModuleName = activeView.ActivePathItem.PathProcedure.ModuleName;
      }

			LgTask activeLgTask = new LgTask( ((Station) Project.ActiveProject).Irc5Controllers[_ControllerIndex].Tasks[_TaskIndex] );

			PpBrowser tree = (PpBrowser) MainClass.m_BrowserToolWindow.Control;

      ArrayList index = new ArrayList();
			// The setup cycle names are collected first, skipping the procedure that is being
			// edited.
			System.Windows.Forms.TreeNode setupNode = tree.GetSetupCyclesNode( _RsData.ControllerIndex, _RsData.TaskIndex );
			if (setupNode.Nodes.Count > 0)
			{
				for (int item = 0; item < setupNode.Nodes.Count; item++)
				{
					if (activeView.ActivePathItem.PathProcedure.Name != setupNode.Nodes[item].Text)
					{
						index.Add(setupNode.Nodes[item].Text);
					}
				}
			}

			// Service cycle names are added only if not already taken from the setup node, so a
			// name present in both appears once.
			System.Windows.Forms.TreeNode serviceNode = tree.GetServiceCyclesNode( _RsData.ControllerIndex, _RsData.TaskIndex );
			if (serviceNode.Nodes.Count > 0)
			{
				for (int item = 0; item < serviceNode.Nodes.Count; item++)
				{
					if (activeView.ActivePathItem.PathProcedure.Name != serviceNode.Nodes[item].Text)
					{
						if (!index.Contains(serviceNode.Nodes[item].Text))
						{
							index.Add(serviceNode.Nodes[item].Text);
						}
					}
				}
			}

      // ArrayList.Sort uses the default string comparer, so the names appear in culture-sensitive
      // alphabetical order.
      if (index.Count > 0)
      {
        index.Sort();
        m_Instruction.Items.Clear();

        for (int item = 0; item < index.Count; item++)
        {
          m_Instruction.Items.Add((string)index[item]);
        }

        // The earlier choice is restored if it is still in range; for example, a stored index 3
        // with only two items falls back to 0.
        if (_SelectedIndex < (int)m_Instruction.Items.Count)
        {
          m_Instruction.SelectedIndex = _SelectedIndex;
        }
        else
        {
          m_Instruction.SelectedIndex = 0;
        }

        _SelectedIndex = m_Instruction.SelectedIndex;

        m_OK.Enabled = true;
      }
      else
      {
        // With no procedures to call, the list is emptied and OK is disabled so nothing can be
        // inserted.
        m_Instruction.Items.Clear();
        m_OK.Enabled = false;
      }
    }

    #endregion


    #region =========================================================================  Access Function(s)  ===========================================================================
    public override bool NailedToForm
    {
      get
      {
        // The nailed state lives only in the button's image index, which m_Nailed_Click toggles.
        if( m_Nailed.ImageIndex == (int) e_FormImages.Nailed )
        {
          return true;
        }
        return false;
      }
    }	
    public RsActionInstruction Instruction
    {
      get
      {
				// Reading this property also stores the current selection, so the next
				// UpdateDataToUI re-selects it.
				_SelectedIndex = m_Instruction.SelectedIndex;

				LgTask lgTask = new LgTask( _RsData );
				// The name is tried first as an action instruction with the "default" template; a
				// null result falls back to a plain procedure call.
				RsActionInstruction actionInstruction = lgTask.CreateActionInstruction( (string) m_Instruction.SelectedItem, @"default" ); 
				if( actionInstruction == null )
				{
					actionInstruction = lgTask.CreateProcedureCallInstruction( (string) m_Instruction.SelectedItem );
				}
	
				return actionInstruction;
      }
    }
    #endregion


    #region ============================================================================  Function(s)  ===============================================================================
		public override void ApplyChanges()
		{
			base.ApplyChanges();

      // Without a selected path item there is no insertion point, so nothing is created.
      if( UIManager.PathView.ActivePathItem == null )
      {
        return;
      }
      bool object_moved = false;
      PathItem activePathItem = UIManager.PathView.ActivePathItem;

      int index = activePathItem.Index;

      Station station = (Station) Project.ActiveProject;
      RsTask activeTask = UIManager.PathView.ActiveTask;
			// The station's active task is set before the instruction is created and inserted.
			station.ActiveTask = activeTask;

			RsActionInstruction actionInstruction = this.Instruction;
      if( actionInstruction == null )
      {
        return;
      }

      station.ActiveTask.ActivePathProcedure = activePathItem.PathProcedure;

      RsInstruction insertBefore = null;
      // For a divider item the call goes at the start of the procedure. With instructions [A,B], A
      // is copied ahead of itself ([A',A,B]), the call X is inserted before A ([A',X,A,B]), and
      // the copy at position 0 is then removed, leaving [X,A,B]. An empty procedure leaves
      // insertBefore null, so the call is appended.
      if( activePathItem.ItemType == PathItem.PathItemType.ItemTypePathDevider )
      {
        if( station.ActiveTask.ActivePathProcedure.Instructions.Count > 0 )
        {
          insertBefore = station.ActiveTask.ActivePathProcedure.Instructions[0];
          
					RsInstruction copy = (RsInstruction) insertBefore.Copy();
					station.ActiveTask.ActivePathProcedure.Instructions.Add( copy, insertBefore );

          object_moved = true;
        }
			}
      else
      {
        // Otherwise the call goes directly before the instruction that the selected item refers
        // to.
        insertBefore = station.ActiveTask.ActivePathProcedure.Instructions[UIManager.PathView.ActivePathItem.InstructionIndex];
      }

      if( insertBefore != null )
      {
        station.ActiveTask.ActivePathProcedure.Instructions.Add( actionInstruction, insertBefore );
      }
      else
      {
        station.ActiveTask.ActivePathProcedure.Instructions.Add( actionInstruction );
      }

      // The list is refreshed at the position after the original item, the row where the new call
      // now sits.
      ++index;
      if( object_moved )
      {
        RsInstruction positionInstruction = station.ActiveTask.ActivePathProcedure.Instructions[0];
        station.ActiveTask.ActivePathProcedure.Instructions.Remove( positionInstruction );
      }

			UIManager.PathView.ActiveView.RefreshItemList( index, false );
		}

    public override void m_Nailed_Click( object sender, System.EventArgs e )
    {
      // Switches between image 0 and image 1; the base handler runs after the new state is set.
      if( m_Nailed.ImageIndex == (int) e_FormImages.Nailed )
      {
        m_Nailed.ImageIndex = (int) e_FormImages.NotNailed;
      }
      else
      {
        m_Nailed.ImageIndex = (int) e_FormImages.Nailed;
      }
      base.m_Nailed_Click( sender, e );
    }

		/// <summary>
		/// Selection changes need no handling here; the chosen item is read only when Instruction
		/// is accessed.
		/// </summary>
		private void m_Instruction_SelectedIndexChanged( object sender, System.EventArgs e )
		{
		}
		#endregion
  }
}
