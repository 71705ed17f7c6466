/*
 * Shows one PpGenericDataDescription as a grid of argument rows, with the station value and the
 * matching value read back through MainClass.myVc side by side, and writes edits back into the
 * description. The constructor sets RefLgTask, then RefGenData, then calls UpdateDataToUI: the
 * task supplies the module lists and lookups, and the description builds the station-side
 * PpRapidExpressionEditor. UpdateDataToUI rebuilds the panel and tags each value control with its
 * component row, so the change handlers, validators and pvSaveDataValueToStationExpression can map
 * a control back to its component. A red back color is the shared invalid marker that pvEnableOK
 * scans before enabling OK and Apply, and _blockEventFlag silences the handlers while code sets
 * values itself. ApplyChanges and the sync button both copy edits into the expression, and the
 * sync button also pushes the data to the VC and refreshes the controller column.
 */
using System;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.Common;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.TreeViewUserControls;
using ProcessPac.Properties;
using System.Threading.Tasks;

namespace ProcessPac.GenericData
{
	public class ucEditGenericdata : UCBase
	{
		#region fileds

		/// <summary>
		/// Task whose module lists, data lookups and controller the whole UI relies on.
		/// UpdateDataToUI dereferences it without a null check once RefGenData is set, so it must
		/// be assigned first.
		/// </summary>
		LgTask m_refLgTask;
		/// <summary>
		/// Prefix for the log message written when pvEnteredNumIsValid fails to parse a number for
		/// a reason other than overflow.
		/// </summary>
		const string ucEditGenericData = "Ribbon_DataManagerWindow_EditGenericData";

		/// <summary>
		/// The description being edited. While it is null, UpdateDataToUI and ApplyChanges return
		/// at once.
		/// </summary>
		PpGenericDataDescription m_refGenData;
		/// <summary>
		/// Created by the RefLgTask setter only when a description is already set. In the
		/// constructor's order it stays null and is created on demand in selectImageButton_Click.
		/// </summary>
		LgController m_lgController;
		/// <summary>
		/// Editor over the station expression. Its ComponentCount decides how many rows are drawn,
		/// and every handler reads components from it by the row kept in a control's Tag.
		/// </summary>
		PpRapidExpressionEditor m_stationDataExpressionEditor;
		/// <summary>
		/// Editor over the expression read from the task. It is null when that data is not found,
		/// which hides the controller column and turns m_UpdateStnData_Click into a no-op.
		/// </summary>
		PpRapidExpressionEditor m_controllerDataExpressionEditor;

		/// <summary>
		/// Net count of argument labels currently carrying the "*" marker: incremented when a
		/// marker is added and decremented when one is removed. UpdateDataToUI does not reset it,
		/// so it keeps counting across rebuilds.
		/// </summary>
		int dataModifiedNotUpdatedCount;
		/// <summary>
		/// Controller value labels, one per row that has a controller component.
		/// pvUpdateVCExpressionToUIValue updates these in place when the list is not empty and
		/// creates them otherwise.
		/// </summary>
		List<Control> _controllerDataControlList = new List<Control>();
		/// <summary>
		/// Station value controls in row order. pvUpdateVCExpressionToUIValue indexes this list by
		/// component row, so the list index must equal the row, which holds while every component
		/// is non-null.
		/// </summary>
		List<Control> _stationDataControlList = new List<Control>();
		/// <summary>
		/// Argument name labels in the same row order as _stationDataControlList. They supply the
		/// size and alignment for controller labels added later.
		/// </summary>
		List<Label> _stationDataNameControlList = new List<Label>();
		/// <summary>
		/// Module list cached on the first UpdateDataToUI call, with the task's used modules merged
		/// in. Later rebuilds reuse it without fetching it again.
		/// </summary>
		CAPI.PpModuleInfoList _VCModuleList = null;

		#endregion

		#region Data properties

		/// <summary>
		/// The setter builds m_lgController from the task's parent only when a description is
		/// already present. The cast fails with InvalidCastException if that parent is not an
		/// RsIrc5Controller.
		/// </summary>
		public LgTask RefLgTask {
			get { return m_refLgTask; }
			set {
				m_refLgTask = value;
				if( m_refGenData == null )
					return;
				RsIrc5Controller controller = (RsIrc5Controller)m_refLgTask.Task.Parent;
				m_lgController = new LgController( controller );
			}
		}
		/// <summary>
		/// Every assignment rebuilds the station editor from the description's current Expression
		/// and sets the header to "type : name". For example, DataType num and DataName x give "num
		/// : x". Assigning null only clears the field.
		/// </summary>
		public PpGenericDataDescription RefGenData {
			get { return m_refGenData; }
			set {
				m_refGenData = value;
				if( m_refGenData == null )
					return;
				m_stationDataExpressionEditor = new PpRapidExpressionEditor( m_refGenData.DataName, m_refGenData.DataType, m_refGenData.Expression );
				this.ControlHeaderText = m_refGenData.DataType + " : " + m_refGenData.DataName;
			}
		}
		public int DataModifiedNotUpdatedCount { get => dataModifiedNotUpdatedCount; set => dataModifiedNotUpdatedCount = value; }

		#endregion
		/// <summary>
		/// Designer-style constructor: with no description set, UpdateDataToUI does nothing until
		/// RefLgTask and RefGenData are assigned and it is called again.
		/// </summary>
		public ucEditGenericdata()
		{
			InitializeComponent();
			BuildControls();
			m_ckbSyncAsInline.Visible = false;
		}

		/// <summary>
		/// The order matters: the task must be present before UpdateDataToUI reads its module
		/// infos, and the description must be set before the editor exists.
		/// </summary>
		public ucEditGenericdata( LgTask LgTask, PpGenericDataDescription GenericDataDescription )
		{
			InitializeComponent();
			BuildControls();
			m_ckbSyncAsInline.Visible = false;

			this.RefLgTask = LgTask;
			this.RefGenData = GenericDataDescription;
			this.UpdateDataToUI();
		}
		/// <summary>
		/// Fills the static labels and tooltips from localized resources. Text is copied from
		/// ControlHeaderText before any description sets it, so it holds the base header at this
		/// point.
		/// </summary>
		void BuildControls()
		{
			Text = ControlHeaderText;
			m_ToolTip.RemoveAll();

			m_ckbSyncAsInline.Text = Resources.CHECK_SyncAsInlineData;
			m_ToolTip.SetToolTip( m_ckbSyncAsInline, Resources.Tooltip_SyncAsInlineData );

			m_lbSyncToModule.Text = Resources.Label_SyncToModule;
			m_ToolTip.SetToolTip( m_cmbSyncToModule, Resources.Tooltip_SyncToModule );

			m_lbVariableType.Text = Resources.Label_VariableType;
			m_ToolTip.SetToolTip( m_cmbVariableType, Resources.Tooltip_VariableType );

			m_lbExpression.Text = Resources.Label_Expression;
			m_ToolTip.SetToolTip( m_UpdateToStnData, Resources.Tooltip_UpdateStnData );
			m_ToolTip.SetToolTip( m_SyncToVC, Resources.Tooltip_UpdateVCData );

			BackColor = Color.White;
			m_pnDataComponentList.BackColor = Color.White;
		}

		/// <summary>
		/// Rebuilds the whole editor from m_refGenData. It selects the sync module and storage
		/// class, looks up the same data in the task to build the controller editor, then lays out
		/// one row per component: a name label at x 0, a value control or read-only label at x 151,
		/// and a controller label at x 301. Rows start at y 22 under the headers and step by label
		/// height plus 2.
		/// </summary>
		public override void UpdateDataToUI()
		{
			if( m_refGenData == null )
				return;
			base.UpdateDataToUI();
			// Set before any combo is filled or selected, so the SelectedIndexChanged and
			// TextChanged handlers return without enabling Apply or touching the "*" markers. It
			// is cleared as the last step.
			_blockEventFlag = true;
			m_cmbVariableType.Enabled = true;
			pvUpdateStationExpressionString();

			m_ckbSyncAsInline.Visible = false;

			//Determine sync option
			int selectedIndex = 0;
			if( m_refGenData.SyncAsInline ) { //Should be Global Module or Program Module as Defined
				selectedIndex = 0;
				m_cmbSyncToModule.Enabled = false;
			} else {
				switch( m_refGenData.SyncToModuleSetting ) {
					case 1: //Global
						selectedIndex = 3;
						break;
					case 2://Program Module as Defined
						selectedIndex = 0;
						break;
					case 3://Process Module as Loaded
						selectedIndex = 1;
						break;
					case 4://Calibration Module as Loaded
						selectedIndex = 2;
						break;
				}
				m_cmbSyncToModule.Enabled = true;
			}

			string defaultModuleName = string.Empty;
			m_cmbSyncToModule.DropDownStyle = ComboBoxStyle.DropDownList;
			m_cmbSyncToModule.Items.Clear();
			// Only setting 2 shows the stored module name inside the first entry. The other
			// settings show the plain "Program Module" text.
			if( m_refGenData.SyncToModuleSetting == 2 ) {
				m_cmbSyncToModule.Items.Add( "Program Module [" + m_refGenData.ModuleName + "]" );
			} else {
				m_cmbSyncToModule.Items.Add( "Program Module" );
			}
			// Entries 1 and 2 always name the task's process and calibration data modules, which
			// is why indexes 1 and 2 map to settings 3 and 4.
			m_cmbSyncToModule.Items.Add( "Process Module [" + m_refLgTask.VcProcessDataModuleInfo.Name + "]" );
			m_cmbSyncToModule.Items.Add( "Calibration Module [" + m_refLgTask.VcCalibDataModuleInfo.Name + "]" );

			// For setting 1 the stored module name is placed at index 3, so selectedIndex 3 lands
			// on it. For other settings index 3 is whichever open module is added first below.
			if( m_refGenData.SyncToModuleSetting == 1 ) {
				defaultModuleName = m_refGenData.ModuleName;
				m_cmbSyncToModule.Items.Add( defaultModuleName );
			}

			// Filled once and then reused. Used modules are appended only when the task reports at
			// least one.
			if( _VCModuleList == null ) {
				_VCModuleList = MainClass.myVc.GetModuleList( m_refLgTask.Task );
				CAPI.PpModuleInfoList usedModuleList = m_refLgTask.GetUsedModuleList();
				if( usedModuleList.Count > 0 )
					_VCModuleList.AddList( usedModuleList );
			}
			// Adds each open module except those already listed. For example, a module named like
			// the process data module is skipped because it already sits at index 1.
			for( int i = 0; i < _VCModuleList.Count; i++ ) {
				if( _VCModuleList[i].IsOpen && _VCModuleList[i].Name != defaultModuleName && _VCModuleList[i].Name != m_refLgTask.VcProcessDataModuleInfo.Name && _VCModuleList[i].Name != m_refLgTask.VcCalibDataModuleInfo.Name ) {
					m_cmbSyncToModule.Items.Add( _VCModuleList[i].Name );
				}
			}

			m_cmbSyncToModule.SelectedIndex = selectedIndex;

			//Determine Program Storage type
			m_cmbVariableType.Items.Clear();
			// The items are added in enum order, so SelectedIndex equals the integer value of
			// RapidStorageType, and pvSaveSyncSettingsToStationExpression stores the index back
			// directly.
			m_cmbVariableType.Items.Add( RapidStorageType.VAR );
			m_cmbVariableType.Items.Add( RapidStorageType.PERS );
			m_cmbVariableType.Items.Add( RapidStorageType.TASK_PERS );
			m_cmbVariableType.Items.Add( RapidStorageType.RAPIDALIAS );
			m_cmbVariableType.SelectedIndex = (int)m_refGenData.RapidStorageType;

			// When the task already holds this data, the storage class is locked and the
			// controller editor is built from the task's expression. If the two editors disagree
			// on component count, the station expression is replaced by the controller's so that
			// rows line up by index.
			if( m_refLgTask.IsGenericDataPresent( m_refGenData.DataType, m_refGenData.DataName, true, false ) ) { //excl Arrays
				PpGenericDataDescription vcGenericDataDescription =
					MainClass.myVc.GetGenericDatasInTask( m_refLgTask.Task, m_refGenData.DataType, m_refGenData.DataName );
				if( vcGenericDataDescription != null ) {
					m_cmbVariableType.Enabled = false;
					m_controllerDataExpressionEditor = new PpRapidExpressionEditor( vcGenericDataDescription.DataName,
											vcGenericDataDescription.DataType,
											vcGenericDataDescription.Expression );
					m_UpdateToStnData.Enabled = m_refGenData.CanBeModifed;
					if( m_controllerDataExpressionEditor.ComponentCount != m_stationDataExpressionEditor.ComponentCount ) {
						m_refGenData.Expression = vcGenericDataDescription.Expression;
						m_stationDataExpressionEditor = new PpRapidExpressionEditor( m_refGenData.DataName, m_refGenData.DataType, m_refGenData.Expression );
					}
				} else {
					// The lookup found the name but returned no description, so there is no
					// controller column and nothing to copy back to the station.
					m_controllerDataExpressionEditor = null;
					m_cmbVariableType.Enabled = true;
					m_UpdateToStnData.Enabled = false;
				}
			} else {
				m_controllerDataExpressionEditor = null;
				// Not in the task: storage class follows the sync combo, so it is editable only
				// when the data is not synced inline.
				m_cmbVariableType.Enabled = m_cmbSyncToModule.Enabled;
				m_UpdateToStnData.Enabled = false;
			}
			m_SyncToVC.Enabled = m_refGenData.CanBeModifed;
			//
			// Build the dynamic controls for editing the Expression
			//
			m_pnDataComponentList.Controls.Clear();
			// Cleared together with the panel so that list positions keep matching the rows drawn
			// below.
			_controllerDataControlList.Clear();
			_stationDataControlList.Clear();
			_stationDataNameControlList.Clear();
			// triggdata gets no header row, but data rows still start at y 22.
			if( m_stationDataExpressionEditor.GetType != "triggdata" ) {
				Label argumentHeaderLabel = new Label();
				argumentHeaderLabel.BorderStyle = BorderStyle.FixedSingle;
				argumentHeaderLabel.Font = new Font( argumentHeaderLabel.Font.FontFamily, argumentHeaderLabel.Font.Size, FontStyle.Bold );
				argumentHeaderLabel.AutoSize = false;
				argumentHeaderLabel.Width = 150;
				argumentHeaderLabel.Location = new Point( 0, 0 );
				argumentHeaderLabel.TextAlign = ContentAlignment.MiddleCenter;
				argumentHeaderLabel.Text = "Arguments";
				argumentHeaderLabel.BackColor = Color.LightGray;
				m_pnDataComponentList.Controls.Add( argumentHeaderLabel );

				Label stationExpHeaderLabel = new Label();
				stationExpHeaderLabel.BorderStyle = BorderStyle.FixedSingle;
				stationExpHeaderLabel.Font = new Font( stationExpHeaderLabel.Font.FontFamily, stationExpHeaderLabel.Font.Size, FontStyle.Bold );
				stationExpHeaderLabel.AutoSize = false;
				stationExpHeaderLabel.Width = 150;
				stationExpHeaderLabel.Location = new Point( 150 + 1, 0 );
				stationExpHeaderLabel.TextAlign = ContentAlignment.MiddleCenter;
				stationExpHeaderLabel.Text = "Station Value";
				stationExpHeaderLabel.BackColor = Color.LightGray;
				m_pnDataComponentList.Controls.Add( stationExpHeaderLabel );

				Label controllerExpHeaderLabel = new Label();
				controllerExpHeaderLabel.BorderStyle = BorderStyle.FixedSingle;
				controllerExpHeaderLabel.Font = new Font( controllerExpHeaderLabel.Font.FontFamily, controllerExpHeaderLabel.Font.Size, FontStyle.Bold );
				controllerExpHeaderLabel.AutoSize = false;
				controllerExpHeaderLabel.Width = 150;
				controllerExpHeaderLabel.Location = new Point( 301, 0 );
				controllerExpHeaderLabel.TextAlign = ContentAlignment.MiddleCenter;
				controllerExpHeaderLabel.Text = "Controller Value";
				controllerExpHeaderLabel.BackColor = Color.LightGray;
				m_pnDataComponentList.Controls.Add( controllerExpHeaderLabel );
			}
			// 22 leaves room for the header labels, and 20 is the height given to value controls.
			int curTop = 22;
			int dataComponentLabelHeight = 20;
			m_DynToolTip.RemoveAll();
			// Components that come back null are skipped entirely: no label, no control, and no
			// advance of curTop.
			for( int dataRow = 0; dataRow < m_stationDataExpressionEditor.ComponentCount; dataRow++ ) {
				bool currentDataChanged = false;
				PpRapidDataComponent dataComponent = m_stationDataExpressionEditor.GetDataComponent( dataRow );
				if( dataComponent != null ) {
					// For types other than robtarget and jointtarget, the owning tree is reached
					// through a fixed parent chain: the first control of the split container's
					// Panel1 (the order of the container's Controls differs between frameworks).
					// The row is marked changed when the comma-separated part at this row index
					// differs between GenData and GenDataCopy.
					if( m_refGenData.DataType.ToLower() != "robtarget" && m_refGenData.DataType.ToLower() != "jointtarget" && Parent != null ) {
						// Matching is case-insensitive on type and name; if several nodes match,
						// the last one decides. Splitting on ',' compares the raw pieces, so
						// "[1,2,3]" against "[1,5,3]" gives "[1","2","3]" and "[1","5","3]", and
						// only row 1 is marked.
						foreach( TreeNode node in ( ( (SplitContainer)Parent.Parent ).Panel1.Controls[0] as TreeViewMS ).Nodes) {
							if( node.Text.ToLower() == m_refGenData.DataType.ToLower() ) {
								foreach( TreeNode node1 in node.Nodes ) {
									if( node1.Text.ToLower() == m_refGenData.DataName.ToLower() ) {
										GenDataDescriptionNode description = node1 as GenDataDescriptionNode;
										if( description != null ) {
											string[] newExpressions = description.GenData.Expression.Split( ',' );
											string[] oldExpressions = description.GenDataCopy.Expression.Split( ',' );
											if( newExpressions[dataRow] != oldExpressions[dataRow] )
												currentDataChanged = true;
											else
												currentDataChanged = false;
										}
									}
								}
							}
						}
					}
					// Name of the argument label
					Label nameArgLabel = new Label();
					nameArgLabel.BorderStyle = BorderStyle.FixedSingle;
					nameArgLabel.AutoSize = false;
					nameArgLabel.Width = 150;
					nameArgLabel.Location = new Point( 0, curTop );
					nameArgLabel.TextAlign = ContentAlignment.MiddleCenter;
					// Name is set to the component name so that Controls.Find in the
					// UpdateArgumentLabelText methods can locate this label later.
					nameArgLabel.Text = nameArgLabel.Name = dataComponent.ComponentName;
					// The "*" suffix in bold marks a row whose value differs from the copy kept in
					// the tree node.
					if( currentDataChanged ) {
						nameArgLabel.Text += "*";
						nameArgLabel.Font = new Font( nameArgLabel.Font.FontFamily, nameArgLabel.Font.Size, FontStyle.Bold );
					}
					_stationDataNameControlList.Add( nameArgLabel );
					m_pnDataComponentList.Controls.Add( nameArgLabel );

					// Only editable descriptions get input controls. Otherwise every row shows a
					// read-only label with the component's ToString text.
					if( m_refGenData.CanBeModifed ) {
						switch( dataComponent.AtomicDataType ) {
							#region DataType.BOOL
							// Bool rows use a fixed list: index 0 holds FalseItem and index 1
							// holds TrueItem. Only the exact text "FALSE" selects index 0; any
							// other value, including "false", selects TRUE.
							case DataType.BOOL: {
									ComboBox comboBoxVariableValue = new ComboBox();
									comboBoxVariableValue.DropDownStyle = ComboBoxStyle.DropDownList;
									comboBoxVariableValue.Location = new Point( 150 + 1, curTop );
									nameArgLabel.TextAlign = ContentAlignment.MiddleCenter;
									// pvCalcObjectWidth may widen the name label to the minimum
									// and returns its width, so the value control is as wide as
									// the label.
									comboBoxVariableValue.Width = pvCalcObjectWidth( nameArgLabel, 75 );
									comboBoxVariableValue.Height = dataComponentLabelHeight;
									comboBoxVariableValue.Anchor = AnchorStyles.Left | AnchorStyles.Top;
									// The component row travels in Tag; every handler and the save
									// routine cast it back to int to fetch the component.
									comboBoxVariableValue.Tag = dataRow;
									comboBoxVariableValue.Items.Add( dataComponent.BoolDataDescriptor.FalseItem ); //index 0
									comboBoxVariableValue.Items.Add( dataComponent.BoolDataDescriptor.TrueItem );// index 1
									if( dataComponent.ComponentValue == "FALSE" )
										comboBoxVariableValue.SelectedIndex = 0;
									else
										comboBoxVariableValue.SelectedIndex = 1;
									comboBoxVariableValue.SelectedIndexChanged += new EventHandler( cmbBox_SelectedIndexChanged );
									pvSetBoolToolTip( comboBoxVariableValue, dataComponent );
									_stationDataControlList.Add( comboBoxVariableValue );
									m_pnDataComponentList.Controls.Add( comboBoxVariableValue );
									break;
								}
							#endregion
							#region DataType.NUM
							case DataType.NUM: {
									// If enumerations have been defined, add a drop down list combo box
									if( dataComponent.NumDataDescriptor.Enumerations.Enabled ) {
										ComboBox comboBoxVariableValue = new ComboBox();
										comboBoxVariableValue.Location = new Point( 150 + 1, curTop );
										nameArgLabel.TextAlign = ContentAlignment.MiddleCenter;
										comboBoxVariableValue.Width = pvCalcObjectWidth( nameArgLabel, 150 );
										comboBoxVariableValue.Height = dataComponentLabelHeight;
										comboBoxVariableValue.Anchor = AnchorStyles.Left | AnchorStyles.Top;
										comboBoxVariableValue.Tag = dataRow;
										for( int i = 0; i < dataComponent.NumDataDescriptor.Enumerations.Items.Count; i++ )
											comboBoxVariableValue.Items.Add( dataComponent.NumDataDescriptor.Enumerations.Items[i] );
										// Enumeration-only rows are locked to the list, so only
										// SelectedIndexChanged is wired and the saved value comes
										// from the selected item's Value.
										if( dataComponent.NumDataDescriptor.Enumerations.UseEnumerationsOnly ) {
											pvSetNumToolTip( comboBoxVariableValue, dataComponent );
											comboBoxVariableValue.DropDownStyle = ComboBoxStyle.DropDownList;
											// The index from GetCurrentIndex is applied as is; the
											// found flag is not checked here.
											comboBoxVariableValue.SelectedIndex = dataComponent.NumDataDescriptor.Enumerations.GetCurrentIndex( dataComponent.ComponentValue, out bool found );
											comboBoxVariableValue.SelectedIndexChanged += new EventHandler( cmbBox_SelectedIndexChanged );
										} else {
											// Editable combo: a value matching an enumeration
											// selects that item, and any other value is shown as
											// typed text.
											comboBoxVariableValue.DropDownStyle = ComboBoxStyle.DropDown;
											int index = dataComponent.NumDataDescriptor.Enumerations.GetCurrentIndex( dataComponent.ComponentValue, out bool found );
											if( found )
												comboBoxVariableValue.SelectedIndex = index;
											else
												comboBoxVariableValue.Text = dataComponent.ComponentValue;
											comboBoxVariableValue.SelectedIndexChanged += new EventHandler( cmbBox_SelectedIndexChanged );
											// Integer validation is used only when the descriptor
											// is IntegerOnly and the current value is already an
											// integer. Otherwise the float validator applies.
											if( dataComponent.NumDataDescriptor.IntegerOnly && dataComponent.ComponentValueIsInteger ) {
												pvSetIntToolTip( comboBoxVariableValue, dataComponent );
												comboBoxVariableValue.TextChanged += new EventHandler( cmbBox_TextChangedInt );
											} else {
												pvSetNumToolTip( comboBoxVariableValue, dataComponent );
												comboBoxVariableValue.TextChanged += new EventHandler( cmbBox_TextChangedNum );
											}
										}
										_stationDataControlList.Add( comboBoxVariableValue );
										m_pnDataComponentList.Controls.Add( comboBoxVariableValue );
									} else {
										// add a text box to modify the value
										TextBox textBoxVariableValue = new TextBox();
										textBoxVariableValue.Location = new Point( 150 + 1, curTop );
										textBoxVariableValue.TextAlign = HorizontalAlignment.Center;
										textBoxVariableValue.Height = dataComponentLabelHeight;
										textBoxVariableValue.Anchor = AnchorStyles.Left | AnchorStyles.Top;
										textBoxVariableValue.Tag = dataRow;
										textBoxVariableValue.Text = dataComponent.ComponentValue;
										if( dataComponent.NumDataDescriptor.IntegerOnly && dataComponent.ComponentValueIsInteger ) {
											textBoxVariableValue.Width = pvCalcObjectWidth( nameArgLabel, 50 );
											textBoxVariableValue.TextChanged += new EventHandler( txtBox_TextChangedInt );
											pvSetIntToolTip( textBoxVariableValue, dataComponent );
										} else {
											textBoxVariableValue.Width = pvCalcObjectWidth( nameArgLabel, 100 );
											textBoxVariableValue.TextChanged += new EventHandler( txtBox_TextChangedNum );
											pvSetNumToolTip( textBoxVariableValue, dataComponent );
										}
										_stationDataControlList.Add( textBoxVariableValue );
										m_pnDataComponentList.Controls.Add( textBoxVariableValue );
									}
									break;
								}
							#endregion
							#region DataType.STRING
							case DataType.STRING: {
									// A non-empty ListDataTypeName turns the string row into a
									// pick list of names of that data type in the task.
									if( dataComponent.StringDataDescriptor.ListDataTypeName != "" ) {
										ComboBox comboBoxVariableValue = new ComboBox();
										comboBoxVariableValue.DropDownStyle = ComboBoxStyle.DropDownList;
										comboBoxVariableValue.Location = new Point( 150 + 1, curTop );
										nameArgLabel.TextAlign = ContentAlignment.MiddleCenter;
										comboBoxVariableValue.Width = pvCalcObjectWidth( nameArgLabel, 150 );
										comboBoxVariableValue.Height = dataComponentLabelHeight;
										comboBoxVariableValue.Anchor = AnchorStyles.Left | AnchorStyles.Top;
										comboBoxVariableValue.Tag = dataRow;
										// Index 0 is a string made of two double-quote characters,
										// standing for the empty string. A current value longer
										// than 2 characters is added at index 1 and selected.
										comboBoxVariableValue.Items.Add( "\"\"" ); //empty item with empty string is 0-index
										if( dataComponent.ComponentValue.Length > 2 ) { //add current value but a current value is not always gicven
											comboBoxVariableValue.Items.Add( dataComponent.ComponentValue );
											comboBoxVariableValue.SelectedIndex = 1;
										} else {
											comboBoxVariableValue.SelectedIndex = 0;
										}
										// Names are fetched sorted, passing the current value with
										// its quotes removed. Each name is quoted through
										// RapidStringValue so it matches the format of the other
										// items.
										ArrayList list = m_refLgTask.GetDataNamesByTypeAsSortedList( dataComponent.StringDataDescriptor.ListDataTypeName, true, true, Helper.RemoveDoubleQuotes( dataComponent.ComponentValue ) );
										if( list.Count > 0 ) {
											for( int n = 0; n < list.Count; n++ )
												comboBoxVariableValue.Items.Add( Helper.RapidStringValue( (string)list[n], true ) );
										}
										pvSetStringToolTip( comboBoxVariableValue, dataComponent );
										comboBoxVariableValue.SelectedIndexChanged += new EventHandler( cmbBox_SelectedIndexChanged );
										_stationDataControlList.Add( comboBoxVariableValue );
										m_pnDataComponentList.Controls.Add( comboBoxVariableValue );
									} else {
										// Free string entry; its length is checked against
										// MaxStringLength in txtBox_TextChanged.
										TextBox textBoxVariableValue = new TextBox();
										textBoxVariableValue.Location = new Point( 150 + 1, curTop );
										textBoxVariableValue.TextAlign = HorizontalAlignment.Center;
										nameArgLabel.TextAlign = ContentAlignment.MiddleCenter;
										textBoxVariableValue.Height = dataComponentLabelHeight;
										textBoxVariableValue.Anchor = AnchorStyles.Left | AnchorStyles.Top;
										textBoxVariableValue.Tag = dataRow;
										textBoxVariableValue.BorderStyle = BorderStyle.FixedSingle;
										textBoxVariableValue.Text = dataComponent.ComponentValue;
										pvSetStringToolTip( textBoxVariableValue, dataComponent );
										_stationDataControlList.Add( textBoxVariableValue );
										m_pnDataComponentList.Controls.Add( textBoxVariableValue );
										// Image file names get a "..." button that opens a file
										// dialog and writes the chosen name into this text box.
										if( dataComponent.StringDataDescriptor.IsImageFileName ) {
											// add a "..." button to let the user search for file name
											Button selectImageButton = new Button();
											// Tag holds the panel index of the text box just added
											// (Count - 1). selectImageButton_Click uses it to find
											// the box, so nothing may be inserted between the two
											// Controls.Add calls.
											selectImageButton.Tag = m_pnDataComponentList.Controls.Count - 1;
											selectImageButton.AutoSize = false;
											selectImageButton.Text = "...";
											selectImageButton.TextAlign = ContentAlignment.MiddleCenter;
											selectImageButton.FlatStyle = FlatStyle.Flat;
											selectImageButton.Size = new Size( 24, dataComponentLabelHeight );
											// The text box gives up the button's width plus 1
											// pixel. For example, a 150-wide label gives a
											// 125-wide box, and the 24-wide button starts 1 pixel
											// after it.
											textBoxVariableValue.Width = pvCalcObjectWidth( nameArgLabel, selectImageButton, 150 );
											selectImageButton.Location = new Point( textBoxVariableValue.Left + textBoxVariableValue.Width + 1, textBoxVariableValue.Top );
											m_DynToolTip.SetToolTip( selectImageButton, Resources.Tooltip_SelectImageFile );
											m_pnDataComponentList.Controls.Add( selectImageButton );
											selectImageButton.Click += new System.EventHandler( selectImageButton_Click );
										} else {
											textBoxVariableValue.Width = pvCalcObjectWidth( nameArgLabel, 150 );
										}
										// Wired after Text is set, so the initial value does not
										// raise the handler.
										textBoxVariableValue.TextChanged += new EventHandler( txtBox_TextChanged );
									}
									break;
								}
								#endregion
						}
					} else {
						// Read-only row: the label starts with the name label's size, then the
						// width is set by data type, using minimums of 75, 150 or 100, and 200.
						Label dataValue = new Label();
						dataValue.AutoSize = false;
						dataValue.Size = nameArgLabel.Size;
						dataValue.BorderStyle = BorderStyle.FixedSingle;
						dataValue.Location = new Point( 150 + 1, curTop );
						dataValue.TextAlign = nameArgLabel.TextAlign;
						dataValue.Text = dataComponent.ToString();
						dataValue.Tag = dataRow;
						switch( dataComponent.AtomicDataType ) {
							case DataType.BOOL: {
									dataValue.Width = pvCalcObjectWidth( nameArgLabel, 75 );
									break;
								}
							case DataType.NUM: {
									if( dataComponent.NumDataDescriptor.Enumerations.Enabled )
										dataValue.Width = pvCalcObjectWidth( nameArgLabel, 150 );
									else
										dataValue.Width = pvCalcObjectWidth( nameArgLabel, 100 );
									break;
								}
							case DataType.STRING: {

									dataValue.Width = pvCalcObjectWidth( nameArgLabel, 200 );
									break;
								}
						}
						_stationDataControlList.Add( dataValue );
						m_pnDataComponentList.Controls.Add( dataValue );
					}
					// The controller column is filled only for rows where the controller editor
					// also has a component.
					if( m_controllerDataExpressionEditor != null ) {
						PpRapidDataComponent dataComponent2 = m_controllerDataExpressionEditor.GetDataComponent( dataRow );
						if( dataComponent2 != null ) {
							Label dataValue = new Label();
							dataValue.AutoSize = false;
							dataValue.Size = nameArgLabel.Size;
							dataValue.BorderStyle = BorderStyle.FixedSingle;
							dataValue.Location = new Point( 301, curTop );
							dataValue.TextAlign = nameArgLabel.TextAlign;
							dataValue.Text = dataComponent2.ToString();
							dataValue.Tag = dataRow;

							_controllerDataControlList.Add( dataValue );
							m_pnDataComponentList.Controls.Add( dataValue );
						}
					}
					// Advances by the name label's height, which pvCalcObjectWidth keeps
					// unchanged.
					curTop += nameArgLabel.Height + 2; // get ready to draw the next data element		
				}
			}
			// triggdata always sets SelectedValue to RAPIDALIAS and disables the storage class
			// combo, overriding the enabled states chosen above.
			if( m_refGenData.DataType == "triggdata" ) {
				m_cmbVariableType.SelectedValue = RapidStorageType.RAPIDALIAS;
				m_cmbVariableType.Enabled = false;
			}

			// Handlers react to user input again from here on.
			_blockEventFlag = false;
		}

		/// <summary>
		/// Sync settings are written to the description before validation, so they change even when
		/// the values are rejected. The expression is replaced only when every value control
		/// passes; otherwise an error box is shown and the old expression stays.
		/// </summary>
		public override void ApplyChanges()
		{
			if( m_refGenData == null )
				return;
			base.ApplyChanges();
			pvSaveSyncSettingsToStationExpression();
			if( pvSaveDataValueToStationExpression() ) { // will stop if input was not correct in one of the data items
				m_refGenData.Expression = m_stationDataExpressionEditor.Expression;
			} else {
				MessageBox.Show( Resources.MSG_OneOrMoreItemsAreInvalid, UIHelper.TextApplicationName + Resources.MSG_InvalidInput, MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
		}
		/// <summary>
		/// Tooltip text is the component description on its own line, if it has one, followed by
		/// the type. For example, description "Speed" gives "Speed\r\nBOOL".
		/// </summary>
		void pvSetBoolToolTip( Control Control, PpRapidDataComponent RapidDataComponent )
		{
			string toolTip = "";
			if( RapidDataComponent.ComponentDescription.Length > 0 )
				toolTip = RapidDataComponent.ComponentDescription + "\r\n";
			toolTip += "BOOL";
			m_DynToolTip.SetToolTip( Control, toolTip );
		}
		void pvSetNumToolTip( Control Control, PpRapidDataComponent RapidDataComponent )
		{
			string toolTip = "";
			if( RapidDataComponent.ComponentDescription.Length > 0 )
				toolTip = RapidDataComponent.ComponentDescription + "\r\n";
			// When limits are enabled the range is appended. For example, Min 0 and Max 100 give
			// "NUM, " followed by the Tooltip_Range resource and ": 0 - 100".
			if( RapidDataComponent.NumDataDescriptor.Limits.Enabled )
				toolTip += "NUM, " + Resources.Tooltip_Range + ": " + RapidDataComponent.NumDataDescriptor.Limits.Min.ToString() + " - " + RapidDataComponent.NumDataDescriptor.Limits.Max.ToString();
			else
				toolTip += "NUM";
			m_DynToolTip.SetToolTip( Control, toolTip );
		}
		void pvSetIntToolTip( Control Control, PpRapidDataComponent RapidDataComponent )
		{
			string toolTip = "";
			if( RapidDataComponent.ComponentDescription.Length > 0 )
				toolTip = RapidDataComponent.ComponentDescription + "\r\n";
			// Same layout as the NUM tooltip, but tagged INT for rows validated as integers.
			if( RapidDataComponent.NumDataDescriptor.Limits.Enabled )
				toolTip += "INT, " + Resources.Tooltip_Range + ": " + RapidDataComponent.NumDataDescriptor.Limits.Min.ToString() + " - " + RapidDataComponent.NumDataDescriptor.Limits.Max.ToString();
			else
				toolTip += "INT";
			m_DynToolTip.SetToolTip( Control, toolTip );
		}
		void pvSetStringToolTip( Control Control, PpRapidDataComponent RapidDataComponent )
		{
			string toolTip = "";
			if( RapidDataComponent.ComponentDescription.Length > 0 )
				toolTip = RapidDataComponent.ComponentDescription + "\r\n";
			// String rows always show the maximum length, and image file rows add the
			// Tooltip_IsImageFile line.
			toolTip += Resources.Tooltip_TypeString + ", "
							+ Resources.Tooltip_StringMaxLength + ":"
							+ RapidDataComponent.StringDataDescriptor.MaxStringLength.ToString();
			if( RapidDataComponent.StringDataDescriptor.IsImageFileName )
				toolTip += "\r\n" + Resources.Tooltip_IsImageFile;
			m_DynToolTip.SetToolTip( Control, toolTip );
		}
		/// <summary>
		/// Widens the label to MinWidth when it is narrower and returns its width. With 150-wide
		/// name labels, a minimum of 75 returns 150, while 200 widens the label and returns 200.
		/// </summary>
		int pvCalcObjectWidth( Label HeaderLabel, int MinWidth )
		{
			if( HeaderLabel.Width < MinWidth ) {
				int height = HeaderLabel.Height;
				HeaderLabel.AutoSize = false;
				HeaderLabel.Size = new Size( MinWidth, height );
			}
			return HeaderLabel.Width;
		}
		/// <summary>
		/// Same widening, but returns the width left for a text box beside ModifyButton. For
		/// example, a 150-wide label and a 24-wide button give 125.
		/// </summary>
		int pvCalcObjectWidth( Label HeaderLabel, Button ModifyButton, int MinWidth )
		{
			if( HeaderLabel.Width < MinWidth ) {
				int height = HeaderLabel.Height;
				HeaderLabel.AutoSize = false;
				HeaderLabel.Size = new Size( MinWidth, height );
			}
			return HeaderLabel.Width - ModifyButton.Width - 1;
		}
		/// <summary>
		/// Inverse of the mapping in UpdateDataToUI. Index 0 maps to setting 2, index 1 to setting
		/// 3, index 2 to setting 4, and anything higher to setting 1, which takes the selected
		/// module name, falling back to "Module1" when it is empty. The storage class index is
		/// always stored.
		/// </summary>
		void pvSaveSyncSettingsToStationExpression()
		{
			if( !m_ckbSyncAsInline.Checked ) {
				if( m_cmbSyncToModule.SelectedIndex == 0 ) {
					m_refGenData.SyncToModuleSetting = 2;
				} else if( m_cmbSyncToModule.SelectedIndex == 1 ) {
					m_refGenData.SyncToModuleSetting = 3;
					m_refGenData.ModuleName = m_refLgTask.VcProcessDataModuleInfo.Name;
				} else if( m_cmbSyncToModule.SelectedIndex == 2 ) {
					m_refGenData.SyncToModuleSetting = 4;
					m_refGenData.ModuleName = m_refLgTask.VcCalibDataModuleInfo.Name;
				} else {
					m_refGenData.SyncToModuleSetting = 1;
					string dataModuleName = (string)m_cmbSyncToModule.SelectedItem;
					if( dataModuleName.Length > 0 ) {
						m_refGenData.ModuleName = dataModuleName;
					} else {
						m_refGenData.ModuleName = "Module1";
					}
				}
			}
			m_refGenData.RapidStorageType = m_cmbVariableType.SelectedIndex;
		}
		/// <summary>
		/// Copies each TextBox and ComboBox value into the station editor's component at the row
		/// held in its Tag, and returns pvEnableOK's verdict. Non-string text that is empty or only
		/// a sign is marked red and left unwritten. String values are quoted through
		/// RapidStringValue.
		/// </summary>
		bool pvSaveDataValueToStationExpression()
		{
			for( int ctrlIndex = 0; ctrlIndex < m_pnDataComponentList.Controls.Count; ctrlIndex++ ) {
				if( m_pnDataComponentList.Controls[ctrlIndex] is TextBox ) {
					TextBox textBox = (TextBox)m_pnDataComponentList.Controls[ctrlIndex];
					int dataRow = (int)textBox.Tag;
					PpRapidDataComponent dataComponent = m_stationDataExpressionEditor.GetDataComponent( dataRow );
					if( dataComponent.IsString )
						dataComponent.ComponentValue = Helper.RapidStringValue( textBox.Text, true );
					else {
						if( pvIsPlussMinusOrEmpty( textBox.Text ) ) //they do not yet belong to the integer numbers 
							textBox.BackColor = Color.Red;
						else
							dataComponent.ComponentValue = textBox.Text;
					}
				} else if( m_pnDataComponentList.Controls[ctrlIndex] is ComboBox ) {
					ComboBox comboBox = (ComboBox)m_pnDataComponentList.Controls[ctrlIndex];
					int dataRow = (int)comboBox.Tag;
					PpRapidDataComponent dataComponent = m_stationDataExpressionEditor.GetDataComponent( dataRow );
					// Locked combos: strings save the displayed text, already quoted by the list
					// builder. Bool and enumeration rows save the selected item's Value, not its
					// display text.
					if( comboBox.DropDownStyle == ComboBoxStyle.DropDownList ) {
						//Search for the Value coresspondning to the text and set that
						if( dataComponent.IsString ) {
							dataComponent.ComponentValue = comboBox.Text;
						} else {
							PpRapidDataSelectionItem item = (PpRapidDataSelectionItem)comboBox.SelectedItem;
							dataComponent.ComponentValue = item.Value;
						}
					} else {
						// Editable combos save the item's Value when the text still equals the
						// selected item's display text, and the trimmed typed text otherwise.
						if( comboBox.SelectedItem != null ) {
							PpRapidDataSelectionItem item = (PpRapidDataSelectionItem)comboBox.SelectedItem;
							if( item.ToString() == comboBox.Text ) { //item was selected from Combobox - use value
								dataComponent.ComponentValue = item.Value;
							} else { //text was entered in Combobox - use value if it is a valid
								if( dataComponent.IsString ) {
									dataComponent.ComponentValue = Helper.RapidStringValue( comboBox.Text, true );
								} else {
									if( pvIsPlussMinusOrEmpty( comboBox.Text ) ) //they do not belong yet to the integer numbers
										comboBox.BackColor = Color.Red;
									else
										dataComponent.ComponentValue = comboBox.Text.Trim();
								}
							}
						} else {
							if( dataComponent.IsString ) {
								dataComponent.ComponentValue = Helper.RapidStringValue( comboBox.Text, true );
							} else {
								if( pvIsPlussMinusOrEmpty( comboBox.Text ) ) //they do not yet belong to the integer numbers 
									comboBox.BackColor = Color.Red;
								else
									dataComponent.ComponentValue = comboBox.Text.Trim();
							}
						}
					}
				}
			}
			return pvEnableOK();
		}
		/// <summary>
		/// Refreshes existing controller labels from m_controllerDataExpressionEditor. If none
		/// exist yet, it creates a label per row at the right edge of that row's station control.
		/// </summary>
		bool pvUpdateVCExpressionToUIValue()
		/*
		 * This method is used only if the user requested the Sync to be redone and an update of the VC values has been requested
		 */
		{
			if( _controllerDataControlList.Count > 0 ) {
				for( int labelIndex = 0; labelIndex < _controllerDataControlList.Count; labelIndex++ ) {
					Label dataValueLabel = (Label)_controllerDataControlList[labelIndex];
					PpRapidDataComponent dataComponent = m_controllerDataExpressionEditor.GetDataComponent( (int)_controllerDataControlList[labelIndex].Tag );
					dataValueLabel.Text = dataComponent.ToString();
				}
			} else if( m_controllerDataExpressionEditor != null ) {
				for( int dataRow = 0; dataRow < m_controllerDataExpressionEditor.ComponentCount; dataRow++ ) {
					PpRapidDataComponent dataComponent2 = m_controllerDataExpressionEditor.GetDataComponent( dataRow );
					if( dataComponent2 != null ) {
						// Indexes the station lists by component row, which relies on one entry
						// having been added per row in UpdateDataToUI.
						Control stationDataValueControl = _stationDataControlList[dataRow];
						Label nameArgLabel = (Label)_stationDataNameControlList[dataRow];

						Label controllerDataValue = new Label();
						controllerDataValue.AutoSize = false;
						controllerDataValue.Size = nameArgLabel.Size;
						controllerDataValue.BorderStyle = BorderStyle.FixedSingle;
						controllerDataValue.Location = new Point( stationDataValueControl.Right, stationDataValueControl.Top );
						controllerDataValue.TextAlign = nameArgLabel.TextAlign;
						controllerDataValue.Text = dataComponent2.ToString();
						controllerDataValue.Tag = dataRow;

						_controllerDataControlList.Add( controllerDataValue );
						m_pnDataComponentList.Controls.Add( controllerDataValue );
					}
				}

			}
			return pvEnableOK();
		}
		#region control events
		/// <summary>
		/// A selection clears any red marker, re-runs pvEnableOK and updates the row's "*" marker.
		/// </summary>
		void cmbBox_SelectedIndexChanged( object sender, EventArgs e )
		{
			if( _blockEventFlag )
				return;
			ComboBox selectedComboBox = (ComboBox)sender;
			selectedComboBox.BackColor = SystemColors.Window;
			pvEnableOK();
			int rowInRapid = (int)selectedComboBox.Tag;
			PpRapidDataComponent comp = m_stationDataExpressionEditor.GetDataComponent( rowInRapid );
			UpdateArgumentLabelTextForComboBoxValues( selectedComboBox, comp );
		}
		/// <summary>
		/// Validates typed numbers in editable enumeration combos. Text equal to the selected
		/// item's display text is skipped because it came from the list.
		/// </summary>
		void cmbBox_TextChangedNum( object sender, EventArgs e )
		{
			if( _blockEventFlag )
				return;
			ComboBox selectedComboBox = (ComboBox)sender;
			int rowInRapid = (int)selectedComboBox.Tag;
			PpRapidDataComponent comp = m_stationDataExpressionEditor.GetDataComponent( rowInRapid );

			if( selectedComboBox.SelectedItem != null ) { //Item was selected no need to check the value - it must be an item in the list 
				if( ( (PpRapidDataSelectionItem)selectedComboBox.SelectedItem ).ToString() != selectedComboBox.Text ) { //text was entered in Combobox - check if value is valid number
					if( pvEnteredNumIsValid( selectedComboBox.Text, comp ) ) {
						selectedComboBox.BackColor = SystemColors.Window;
						UpdateArgumentLabelTextForComboBoxValues( selectedComboBox, comp );
					} else
						selectedComboBox.BackColor = Color.Red;
				}
			} else if( pvEnteredNumIsValid( selectedComboBox.Text, comp ) ) {
				selectedComboBox.BackColor = SystemColors.Window;
				UpdateArgumentLabelTextForComboBoxValues( selectedComboBox, comp );
			} else
				selectedComboBox.BackColor = Color.Red;

			pvEnableOK();
		}
		/// <summary>
		/// Integer counterpart of cmbBox_TextChangedNum, using pvEnteredIntIsValid for the check.
		/// </summary>
		void cmbBox_TextChangedInt( object sender, EventArgs e )
		{
			if( _blockEventFlag )
				return;
			ComboBox selectedComboBox = (ComboBox)sender;
			int rowInRapid = (int)selectedComboBox.Tag;
			PpRapidDataComponent comp = m_stationDataExpressionEditor.GetDataComponent( rowInRapid );

			if( selectedComboBox.SelectedItem != null ) { //Item was selected no need to check the value - it must be an item in the list 
				if( ( (PpRapidDataSelectionItem)selectedComboBox.SelectedItem ).ToString() != selectedComboBox.Text ) { //text was entered in Combobox - check if value is valid number
					if( pvEnteredIntIsValid( selectedComboBox.Text, comp ) ) {
						selectedComboBox.BackColor = SystemColors.Window;
						UpdateArgumentLabelTextForComboBoxValues( selectedComboBox, comp );
					} else
						selectedComboBox.BackColor = Color.Red;
				}
			} else if( pvEnteredIntIsValid( selectedComboBox.Text, comp ) ) {
				selectedComboBox.BackColor = SystemColors.Window;
				UpdateArgumentLabelTextForComboBoxValues( selectedComboBox, comp );
			} else
				selectedComboBox.BackColor = Color.Red;
			pvEnableOK();
		}
		/// <summary>
		/// String rows: the length is counted without double quotes, so "abc" with its quotes
		/// counts as 3. Too long text shows a message on every change and turns the box red.
		/// </summary>
		void txtBox_TextChanged( object sender, EventArgs e )
		{
			if( _blockEventFlag )
				return;
			TextBox selectedText = (TextBox)sender;
			int rowInRapid = (int)selectedText.Tag;
			PpRapidDataComponent comp = m_stationDataExpressionEditor.GetDataComponent( rowInRapid );
			if( Helper.RemoveDoubleQuotes( selectedText.Text ).Length > comp.StringDataDescriptor.MaxStringLength ) {
				MessageBox.Show( Resources.MSG_StringTooLong + ": " + comp.StringDataDescriptor.MaxStringLength.ToString(), UIHelper.TextApplicationName + Resources.MSG_InvalidInput, MessageBoxButtons.OK, MessageBoxIcon.Error );
				selectedText.BackColor = Color.Red;
			} else {
				selectedText.BackColor = SystemColors.Window;
				UpdateArgumentLabelTextForTextBoxValuesNotNumber( selectedText, comp );
			}
			pvEnableOK();
		}
		/// <summary>
		/// Disables the control and its handlers while the dialog is open. The dialog starts in the
		/// base directory's HOME folder and lists the VC image directories marked ShowInList,
		/// followed by the user project directory.
		/// </summary>
		void selectImageButton_Click( object sender, EventArgs e )
		{
			if( _blockEventFlag )
				return;
			this.Enabled = false;
			_blockEventFlag = true;
			if( m_lgController == null ) {
				RsIrc5Controller controller = (RsIrc5Controller)m_refLgTask.Task.Parent;
				m_lgController = new LgController( controller );
			}
			// Refreshes the image directory list so that ShowInList and
			// PathInVcImageFileDirectoryList below see current entries.
			m_lgController.UpdateVcImageFileDirectoryList();

			Button imgButton = (Button)sender;

			ShellOpenFileDialog dlgOpenImageFile = new ShellOpenFileDialog();
			dlgOpenImageFile.Title = "Select Image File";
			string initDir = Path.Combine( m_lgController.GetBaseDirectory(), "HOME" );
			dlgOpenImageFile.InitialDirectory = initDir;
			dlgOpenImageFile.SetFilter( "Image Files(*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF" );
			List<string> imageFilePaths = new List<string>( 5 );
			if( m_lgController.VcImageFileDirectoryList.Count > 0 ) {
				for( int i = 0; i < m_lgController.VcImageFileDirectoryList.Count; i++ ) {
					PpVcImageFileDirectory imageFileDirectory = m_lgController.VcImageFileDirectoryList[i];
					if( imageFileDirectory.ShowInList )
						imageFilePaths.Add( imageFileDirectory.Path );
				}
			}
			imageFilePaths.Add( AppConfiguration.UserProjectDirectory );
			dlgOpenImageFile.SetPlaces( imageFilePaths.ToArray() );

			if( dlgOpenImageFile.ShowDialog() == DialogResult.OK ) {
				string fileName = dlgOpenImageFile.FileName;

				// Only the file name, quoted, goes into the text box. Because _blockEventFlag is
				// set, txtBox_TextChanged does not run and the row's "*" marker is not updated
				// here.
				int textBoxIndex = (int)imgButton.Tag;
				( (TextBox)m_pnDataComponentList.Controls[textBoxIndex] ).Text = Helper.RapidStringValue( Path.GetFileName( fileName ), true );

				string directoryName = Path.GetDirectoryName( fileName );
				// If the file was not selected in one of the declared image file directories
				// we copy the file to the active directory
				if( !m_lgController.PathInVcImageFileDirectoryList( directoryName ) ) {
					// Files chosen outside the declared image directories are copied into HOME
					// under the same name.
					string to = m_lgController.GetBaseDirectory() + "\\HOME\\" + Path.GetFileName( fileName );
					pvCopyFileIfNotPresent( fileName, to );
				}
			}
			pvEnableOK();
			_blockEventFlag = false;
			this.Enabled = true;
		}
		/// <summary>
		/// An existing target is never overwritten. Any copy error is logged as a warning with the
		/// source path instead of being thrown.
		/// </summary>
		void pvCopyFileIfNotPresent( string From, string To )
		{
			try {
				if( !File.Exists( To ) )
					File.Copy( From, To );
			} catch {
				Helper.OutputLog( LogMessageSeverity.Warning, Resources.OUTPUT_FailedToCopyFile, From );
			}
		}
		/// <summary>
		/// Numeric text boxes: valid input clears red and updates the "*" marker; invalid input
		/// turns the box red. pvEnableOK then recomputes the OK state.
		/// </summary>
		void txtBox_TextChangedNum( object sender, EventArgs e )
		{
			if( _blockEventFlag )
				return;
			TextBox selectedText = (TextBox)sender;
			int rowInRapid = (int)selectedText.Tag;
			PpRapidDataComponent comp = m_stationDataExpressionEditor.GetDataComponent( rowInRapid );
			if( pvEnteredNumIsValid( selectedText.Text, comp ) ) {
				selectedText.BackColor = SystemColors.Window;
				UpdateArgumentLabelTextForTextBoxValues( selectedText, comp );
			} else
				selectedText.BackColor = Color.Red;

			pvEnableOK();
		}
		/// <summary>
		/// Empty text or a lone sign counts as valid so typing can continue. Other text is parsed
		/// as float in the invariant culture and checked against enabled limits. For example, 12.5
		/// with limits 0 to 10 shows the max-limit message and returns false.
		/// </summary>
		bool pvEnteredNumIsValid( string EnteredText, PpRapidDataComponent DataComponent )
		{
			// first check if unfinished input
			if( pvIsPlussMinusOrEmpty( EnteredText ) ) {
				return true;
			}
			try {
				float newValue = float.Parse( EnteredText, System.Globalization.CultureInfo.InvariantCulture );
				if( DataComponent.NumDataDescriptor.Limits.Enabled ) {
					if( newValue > DataComponent.NumDataDescriptor.Limits.Max ) {
						MessageBox.Show( Resources.MSG_ValueMoreThanMaxLimit + ": " + DataComponent.NumDataDescriptor.Limits.Max.ToString(), UIHelper.TextApplicationName + Resources.MSG_InvalidInput, MessageBoxButtons.OK, MessageBoxIcon.Error );
						return false;
					}
					if( newValue < DataComponent.NumDataDescriptor.Limits.Min ) {
						MessageBox.Show( Resources.MSG_ValueLessThanMinLimit + ": " + DataComponent.NumDataDescriptor.Limits.Min.ToString() , UIHelper.TextApplicationName + Resources.MSG_InvalidInput, MessageBoxButtons.OK, MessageBoxIcon.Error );
						return false;
					}
				}
			} catch( OverflowException ) { // we would like to give some information to the user
				// Overflow is reported as above the maximum unless the text starts with '-', in
				// which case it is reported as below the minimum.
				if( !EnteredText.StartsWith( "-" ) ) {
					MessageBox.Show( Resources.MSG_ValueMoreThanMaxLimit, UIHelper.TextApplicationName + Resources.MSG_InvalidInput, MessageBoxButtons.OK, MessageBoxIcon.Error );
					return false;
				}
				MessageBox.Show( Resources.MSG_ValueLessThanMinLimit, UIHelper.TextApplicationName + Resources.MSG_InvalidInput, MessageBoxButtons.OK, MessageBoxIcon.Error );
				return false;
			} catch( Exception e ) {
				MessageBox.Show( Resources.MSG_MustBeANumber, UIHelper.TextApplicationName + Resources.MSG_InvalidInput, MessageBoxButtons.OK, MessageBoxIcon.Error );
				Logger.AddMessage( new LogMessage( ucEditGenericData + e.Message, "Data Manager Window", LogMessageSeverity.Error ) );
				return false;
			}
			return true;
		}
		void txtBox_TextChangedInt( object sender, EventArgs e )
		{
			if( _blockEventFlag )
				return;
			TextBox selectedText = (TextBox)sender;
			int rowInRapid = (int)selectedText.Tag;
			PpRapidDataComponent comp = m_stationDataExpressionEditor.GetDataComponent( rowInRapid );
			if( pvEnteredIntIsValid( selectedText.Text, comp ) ) {
				selectedText.BackColor = SystemColors.Window;
				UpdateArgumentLabelTextForTextBoxValues( selectedText, comp );
			} else
				selectedText.BackColor = Color.Red;
			pvEnableOK();
		}
		/// <summary>
		/// Convert.ToInt32 parses with the current culture, so text such as 2.5 fails and shows
		/// "Must be a number". In-range integers pass only when they fall within enabled limits.
		/// </summary>
		bool pvEnteredIntIsValid( string EnteredText, PpRapidDataComponent DataComponent )
		{
			// first check if unfinished input
			if( pvIsPlussMinusOrEmpty( EnteredText ) ) {
				return true;
			}
			try {
				int newValue = Convert.ToInt32( EnteredText );
				if( DataComponent.NumDataDescriptor.Limits.Enabled ) {
					if( newValue > DataComponent.NumDataDescriptor.Limits.Max ) {
						MessageBox.Show( "Value > Max, Limit: " + DataComponent.NumDataDescriptor.Limits.Max.ToString(),
										UIHelper.TextApplicationName + Resources.MSG_InvalidInput, MessageBoxButtons.OK, MessageBoxIcon.Error );
						return false;
					}
					if( newValue < DataComponent.NumDataDescriptor.Limits.Min ) {
						MessageBox.Show( "Value < Min, Limit: " + DataComponent.NumDataDescriptor.Limits.Min.ToString(),
										UIHelper.TextApplicationName + Resources.MSG_InvalidInput, MessageBoxButtons.OK, MessageBoxIcon.Error );
						return false;
					}
				}
			} catch {
				MessageBox.Show( "Must be a number",
							UIHelper.TextApplicationName + Resources.MSG_InvalidInput, MessageBoxButtons.OK, MessageBoxIcon.Error );
				return false;
			}
			return true;
		}
		/// <summary>
		/// Turns edit text into a number for the "*" comparison: empty or "+" gives 0 and "-" gives
		/// -1. Anything else is parsed as double in the invariant culture.
		/// </summary>
		double pvTextBoxNumValue( string TextString )
		{
			string trimmedText = TextString.Trim();
			if( trimmedText.Length == 0 || trimmedText == "+" )
				return 0.0d;
			if( trimmedText == "-" )
				return -1.0d;
			return double.Parse( trimmedText, System.Globalization.CultureInfo.InvariantCulture );
		}
		/// <summary>
		/// True for text that is empty or only "+" or "-" after trimming. Validators accept such
		/// text, while saving marks it red.
		/// </summary>
		bool pvIsPlussMinusOrEmpty( string TextString )
		{
			string trimmedText = TextString.Trim();
			if( trimmedText.Length == 0 )
				return true;
			if( trimmedText == "-" )
				return true;
			if( trimmedText == "+" )
				return true;
			return false;
		}
		#endregion
		/// <summary>
		/// Any red TextBox or ComboBox disables OK and returns false, leaving Apply as it is. With
		/// none, the expression preview is refreshed and both Apply and OK are enabled.
		/// </summary>
		bool pvEnableOK()
		{
			for( int i = 0; i < m_pnDataComponentList.Controls.Count; i++ ) {
				if( m_pnDataComponentList.Controls[i] is TextBox ) {
					TextBox textValue = (TextBox)m_pnDataComponentList.Controls[i];
					if( textValue.BackColor == Color.Red ) {
						SendOKEnabled( false );
						return false;
					}
				} else if( m_pnDataComponentList.Controls[i] is ComboBox ) {
					ComboBox comboboxValue = (ComboBox)m_pnDataComponentList.Controls[i];
					if( comboboxValue.BackColor == Color.Red ) {
						SendOKEnabled( false );
						return false;
					}
				}
			}
			pvUpdateStationExpressionString();
			SendApplyEnabled( true );
			SendOKEnabled( true );
			return true;
		}
		/// <summary>
		/// The preview shows m_refGenData.Expression, which holds edits only after ApplyChanges or
		/// a sync. Inline data gets the " Inline " prefix.
		/// </summary>
		void pvUpdateStationExpressionString()
		{
			_lbDataNameValue.Text = m_refGenData.DataName;
			if( m_refGenData.SyncAsInline == true ) {
				_tbDataExpValue.Text = " Inline " + m_refGenData.Expression;
			} else {
				_tbDataExpValue.Text = m_refGenData.Expression;
			}
		}

		#region misc events
		/// <summary>
		/// Any user edit of the sync module text enables Apply.
		/// </summary>
		void m_SyncToModule_TextChanged( object sender, EventArgs e )
		{
			if( _blockEventFlag )
				return;
			SendApplyEnabled( true );
		}
		void m_VariableType_SelectedIndexChanged( object sender, EventArgs e )
		{
			if( _blockEventFlag )
				return;
			SendApplyEnabled( true );
		}
		void m_SyncAsInline_CheckedChanged( object sender, EventArgs e )
		{
			if( _blockEventFlag )
				return;
			_blockEventFlag = true;
			_blockEventFlag = false;
		}
		/// <summary>
		/// Copies controller values into the station controls with handlers muted, so no validation
		/// or "*" update happens. The values reach the description only on ApplyChanges or a sync.
		/// String combos select an exact match, or append the controller value and select it.
		/// </summary>
		void m_UpdateStnData_Click( object sender, EventArgs e )
		{

			if( m_controllerDataExpressionEditor == null )
				return;
			_blockEventFlag = true;
			SendApplyEnabled( true );
			for( int ctrlIndex = 0; ctrlIndex < m_pnDataComponentList.Controls.Count; ctrlIndex++ ) {
				if( m_pnDataComponentList.Controls[ctrlIndex] is TextBox ) {
					TextBox textBox = (TextBox)m_pnDataComponentList.Controls[ctrlIndex];
					int dataRow = (int)textBox.Tag;
					// Text boxes take the controller's ComponentValue verbatim.
					PpRapidDataComponent dataComponent = m_controllerDataExpressionEditor.GetDataComponent( dataRow );
					textBox.Text = dataComponent.ComponentValue;

				} else if( m_pnDataComponentList.Controls[ctrlIndex] is ComboBox ) {
					ComboBox comboBox = (ComboBox)m_pnDataComponentList.Controls[ctrlIndex];
					int dataRow = (int)comboBox.Tag;
					PpRapidDataComponent dataComponent = m_stationDataExpressionEditor.GetDataComponent( dataRow );
					PpRapidDataComponent dataComponent2 = m_controllerDataExpressionEditor.GetDataComponent( dataRow );
					if( dataComponent.IsBool ) {
						if( dataComponent2.ComponentValue == "FALSE" )
							comboBox.SelectedIndex = 0;
						else
							comboBox.SelectedIndex = 1;
					} else if( dataComponent.IsString ) {
						bool found = false;
						for( int i = 0; i < comboBox.Items.Count; i++ ) {
							if( (string)comboBox.Items[i] == dataComponent2.ComponentValue ) {
								comboBox.SelectedIndex = i;
								found = true;
								break;
							}
						}
						if( !found ) {
							comboBox.Items.Add( dataComponent2.ComponentValue );
							comboBox.SelectedIndex = comboBox.Items.Count - 1;
						}
					} else {
						// Numeric combos reuse the station descriptor's enumerations to place the
						// controller value. Free-text combos show the raw value when no
						// enumeration matches.
						if( dataComponent.NumDataDescriptor.Enumerations.UseEnumerationsOnly ) {
							comboBox.SelectedIndex = dataComponent.NumDataDescriptor.Enumerations.GetCurrentIndex( dataComponent2.ComponentValue, out bool found );
						} else {
							int index = dataComponent.NumDataDescriptor.Enumerations.GetCurrentIndex( dataComponent2.ComponentValue, out bool found );
							if( found )
								comboBox.SelectedIndex = index;
							else
								comboBox.Text = dataComponent2.ComponentValue;
						}
					}
				}
			}
			_blockEventFlag = false;
		}
		/// <summary>
		/// Updates the "*" marker for combo rows with more than one item by comparing the selection
		/// with the component's stored ComponentValue, which changes only on save. For example,
		/// stored "TRUE" with index 0 selected adds "*" and increments the counter, and selecting
		/// index 1 again removes it.
		/// </summary>
		void UpdateArgumentLabelTextForComboBoxValues( ComboBox editBox, PpRapidDataComponent comp )
		{
			if( editBox.Items.Count > 1 ) {
				var arg1 = m_pnDataComponentList.Controls.Find( comp.ComponentName, true );
				if( comp.ComponentValue.ToLower() == "true" || comp.ComponentValue.ToLower() == "false" ) {
					// implemented the *-effect in argument label name if argument is different from default
					// false -> true or true -> false
					if( arg1 != null ) {
						if( !( (Label)arg1[0] ).Text.EndsWith( "*" ) ) {
							if( ( editBox.SelectedIndex == 0 && comp.ComponentValue.ToLower() == "true" )
								|| ( editBox.SelectedIndex == 1 && comp.ComponentValue.ToLower() == "false" ) ) {
								( (Label)arg1[0] ).Text += "*";
								( (Label)arg1[0] ).Font = new Font( ( (Label)arg1[0] ).Font.FontFamily, ( (Label)arg1[0] ).Font.Size, FontStyle.Bold );
								dataModifiedNotUpdatedCount++;
								return;
							}
						}
						// true -> false or false -> true
						if( ( ( editBox.SelectedIndex == 0 && comp.ComponentValue.ToLower() == "false" )
							|| ( editBox.SelectedIndex == 1 && comp.ComponentValue.ToLower() == "true" ) )
							&& ( (Label)arg1[0] ).Text.EndsWith( "*" ) ) {
							( (Label)arg1[0] ).Text = ( (Label)arg1[0] ).Text.Remove( ( (Label)arg1[0] ).Text.Length - 1, 1 );
							( (Label)arg1[0] ).Font = new Font( ( (Label)arg1[0] ).Font.FontFamily, ( (Label)arg1[0] ).Font.Size, FontStyle.Regular );
							dataModifiedNotUpdatedCount--;
							return;
						}
					}
				} else if( !comp.IsString ) {
					// Numeric rows compare SelectedIndex as text with the stored value, treating
					// negative values as "0". For example, stored "2" with index 1 selected is
					// marked, and selecting index 2 clears the marker.
					string Value = Convert.ToInt32( comp.ComponentValue ) < 0 ? "0" : comp.ComponentValue;
					if( arg1 != null ) {
						if( !( (Label)arg1[0] ).Text.EndsWith( "*" ) ) {
							if( editBox.SelectedIndex.ToString() != Value ) { // it's not true - not default ==>add '*'-sign
								( (Label)arg1[0] ).Text += "*";
								( (Label)arg1[0] ).Font = new Font( ( (Label)arg1[0] ).Font.FontFamily, ( (Label)arg1[0] ).Font.Size, FontStyle.Bold );
								dataModifiedNotUpdatedCount++;
								return;
							}
						}
						if( editBox.SelectedIndex == Convert.ToInt16( Value ) && ( (Label)arg1[0] ).Text.EndsWith( "*" ) ) { // default value (false or true settet) or unchecked
							( (Label)arg1[0] ).Text = ( (Label)arg1[0] ).Text.Remove( ( (Label)arg1[0] ).Text.Length - 1, 1 );
							( (Label)arg1[0] ).Font = new Font( ( (Label)arg1[0] ).Font.FontFamily, ( (Label)arg1[0] ).Font.Size, FontStyle.Regular );
							dataModifiedNotUpdatedCount--;
							return;
						}
						if( Convert.ToInt16( Value ) < 0 && editBox.SelectedIndex == 0 ) { // -1 data of type signal !
							( (Label)arg1[0] ).Text = ( (Label)arg1[0] ).Text.Remove( ( (Label)arg1[0] ).Text.Length - 1, 1 );
							( (Label)arg1[0] ).Font = new Font( ( (Label)arg1[0] ).Font.FontFamily, ( (Label)arg1[0] ).Font.Size, FontStyle.Regular );
							dataModifiedNotUpdatedCount--;
						}
					}
				}
			}
		}
		/// <summary>
		/// Numeric text box rows compare numerically against the stored value. For example, stored
		/// 5 and typed 5.0 differ by 0, so no marker is added. An empty box counts as 0 and "-" as
		/// -1.
		/// </summary>
		void UpdateArgumentLabelTextForTextBoxValues( TextBox editBox, PpRapidDataComponent comp )
		{
			var arg1 = m_pnDataComponentList.Controls.Find( comp.ComponentName, true );
			if( arg1 != null ) {
				if( !( (Label)arg1[0] ).Text.EndsWith( "*" ) ) {
					if( pvTextBoxNumValue( editBox.Text ) - double.Parse( comp.ComponentValue, System.Globalization.CultureInfo.InvariantCulture ) != 0.0d ) {
						( (Label)arg1[0] ).Text += "*";
						( (Label)arg1[0] ).Font = new Font( ( (Label)arg1[0] ).Font.FontFamily, ( (Label)arg1[0] ).Font.Size, FontStyle.Bold );
						dataModifiedNotUpdatedCount++;
						return;
					}
				}
				if( pvTextBoxNumValue( editBox.Text ) - double.Parse( comp.ComponentValue, System.Globalization.CultureInfo.InvariantCulture ) == 0.0d && ( (Label)arg1[0] ).Text.EndsWith( "*" ) ) {
					( (Label)arg1[0] ).Text = ( (Label)arg1[0] ).Text.Remove( ( (Label)arg1[0] ).Text.Length - 1, 1 );
					( (Label)arg1[0] ).Font = new Font( ( (Label)arg1[0] ).Font.FontFamily, ( (Label)arg1[0] ).Font.Size, FontStyle.Regular );
					dataModifiedNotUpdatedCount--;
				}
			}
		}
		/// <summary>
		/// String rows compare by containment. If the stored value is ab, typing abc still contains
		/// it and stays unmarked, while typing a adds "*".
		/// </summary>
		void UpdateArgumentLabelTextForTextBoxValuesNotNumber( TextBox editBox, PpRapidDataComponent comp )
		{
			var arg1 = m_pnDataComponentList.Controls.Find( comp.ComponentName, true );
			if( arg1 != null ) {
				if( !( (Label)arg1[0] ).Text.EndsWith( "*" ) ) {
					if( !editBox.Text.Contains( comp.ComponentValue ) ) {
						( (Label)arg1[0] ).Text += "*";
						( (Label)arg1[0] ).Font = new Font( ( (Label)arg1[0] ).Font.FontFamily, ( (Label)arg1[0] ).Font.Size, FontStyle.Bold );
						dataModifiedNotUpdatedCount++;
						return;
					}
				}
				if( editBox.Text.Contains( comp.ComponentValue ) && ( (Label)arg1[0] ).Text.EndsWith( "*" ) ) {
					( (Label)arg1[0] ).Text = ( (Label)arg1[0] ).Text.Remove( ( (Label)arg1[0] ).Text.Length - 1, 1 );
					( (Label)arg1[0] ).Font = new Font( ( (Label)arg1[0] ).Font.FontFamily, ( (Label)arg1[0] ).Font.Size, FontStyle.Regular );
					dataModifiedNotUpdatedCount--;
				}
			}
		}
		/// <summary>
		/// Handler for the sync button; it awaits UpdateSyncToVc so the rest runs back on the UI
		/// thread after the sync.
		/// </summary>
		async void m_SyncToVC_Click( object sender, EventArgs e )
		{
			await UpdateSyncToVc();
		}
		/// <summary>
		/// Saves the sync settings and values first; the expression is replaced only when they are
		/// valid, but the sync proceeds in either case. It then pushes the description through
		/// LgGenericDataDeclaration and re-reads the data from the task to refresh the controller
		/// column. If no declaration exists, it stops before pushing.
		/// </summary>
		async Task UpdateSyncToVc()
		{
			pvSaveSyncSettingsToStationExpression();
			if( pvSaveDataValueToStationExpression() ) { // will stop if input was not correct in one of the data items
				m_refGenData.Expression = m_stationDataExpressionEditor.Expression;
			}
			LgGenericDataDeclaration generic = new LgGenericDataDeclaration( m_refLgTask.Task, RefGenData.DataType, RefGenData.DataName );
			if( generic.GenericDataDeclaration == null )
				return;
			generic.UpdateRsData( m_refGenData );
			await generic.SyncDataToVc();
			// Reading the task again after SyncDataToVc makes the controller column show what the
			// sync produced.
			PpGenericDataDescription vcGenericDataDescription = MainClass.myVc.GetGenericDatasInTask( m_refLgTask.Task, m_refGenData.DataType, m_refGenData.DataName );
			if( vcGenericDataDescription != null ) {
				m_controllerDataExpressionEditor = new PpRapidExpressionEditor( vcGenericDataDescription.DataName, vcGenericDataDescription.DataType, vcGenericDataDescription.Expression );
				pvUpdateVCExpressionToUIValue();
				m_UpdateToStnData.Enabled = m_refGenData.CanBeModifed;
			}
			pvUpdateStationExpressionString();
		}
		#endregion

		#region  Visual components

		/// <summary>
		/// Container that owns both ToolTip components and is disposed in Dispose.
		/// </summary>
		private IContainer components;

		private ToolTip m_ToolTip;
		private ComboBox m_cmbSyncToModule;
		private Label m_lbSyncToModule;
		private Label m_lbVariableType;
		private ComboBox m_cmbVariableType;
		private Label m_lbExpression;
		private Button m_UpdateToStnData;
		private Panel m_pnDataComponentList;
		/// <summary>
		/// Tooltips for the dynamic row controls; UpdateDataToUI clears it before each rebuild so
		/// old controls' tips are dropped.
		/// </summary>
		private ToolTip m_DynToolTip;
		private CheckBox m_ckbSyncAsInline;
		private Button m_SyncToVC;
		private Label _lbDataExp;
		private Label _lbDataNameValue;
		private Label _lbDataName;
		private TextBox _tbDataExpValue;
		/// <summary>
		/// Disposes the component container when disposing, then defers to the base class.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Lays out the fixed controls and wires their designer events. The two arrow button images
		/// are rotated with Rotate90FlipX when the control is built, and the expression box is
		/// read-only.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_cmbSyncToModule = new System.Windows.Forms.ComboBox();
			this.m_lbSyncToModule = new System.Windows.Forms.Label();
			this.m_lbVariableType = new System.Windows.Forms.Label();
			this.m_cmbVariableType = new System.Windows.Forms.ComboBox();
			this.m_lbExpression = new System.Windows.Forms.Label();
			this.m_UpdateToStnData = new System.Windows.Forms.Button();
			this.m_pnDataComponentList = new System.Windows.Forms.Panel();
			this.m_DynToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_ckbSyncAsInline = new System.Windows.Forms.CheckBox();
			this.m_SyncToVC = new System.Windows.Forms.Button();
			this._lbDataExp = new System.Windows.Forms.Label();
			this._lbDataNameValue = new System.Windows.Forms.Label();
			this._lbDataName = new System.Windows.Forms.Label();
			this._tbDataExpValue = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			//
			// m_cmbSyncToModule
			//
			this.m_cmbSyncToModule.FormattingEnabled = true;
			this.m_cmbSyncToModule.Location = new System.Drawing.Point(8, 99);
			this.m_cmbSyncToModule.Name = "m_cmbSyncToModule";
			this.m_cmbSyncToModule.Size = new System.Drawing.Size(178, 21);
			this.m_cmbSyncToModule.TabIndex = 4;
			this.m_cmbSyncToModule.TextChanged += new System.EventHandler(this.m_SyncToModule_TextChanged);
			//
			// m_lbSyncToModule
			//
			this.m_lbSyncToModule.AutoSize = true;
			this.m_lbSyncToModule.Location = new System.Drawing.Point(8, 81);
			this.m_lbSyncToModule.Name = "m_lbSyncToModule";
			this.m_lbSyncToModule.Size = new System.Drawing.Size(81, 13);
			this.m_lbSyncToModule.TabIndex = 5;
			this.m_lbSyncToModule.Text = "Sync to Module";
			//
			// m_lbVariableType
			//
			this.m_lbVariableType.AutoSize = true;
			this.m_lbVariableType.Location = new System.Drawing.Point(8, 125);
			this.m_lbVariableType.Name = "m_lbVariableType";
			this.m_lbVariableType.Size = new System.Drawing.Size(72, 13);
			this.m_lbVariableType.TabIndex = 6;
			this.m_lbVariableType.Text = "Storage Class";
			//
			// m_cmbVariableType
			//
			this.m_cmbVariableType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cmbVariableType.FormattingEnabled = true;
			this.m_cmbVariableType.Location = new System.Drawing.Point(8, 142);
			this.m_cmbVariableType.MaxDropDownItems = 4;
			this.m_cmbVariableType.Name = "m_cmbVariableType";
			this.m_cmbVariableType.Size = new System.Drawing.Size(178, 21);
			this.m_cmbVariableType.TabIndex = 7;
			this.m_cmbVariableType.SelectedIndexChanged += new System.EventHandler(this.m_VariableType_SelectedIndexChanged);
			//
			// m_lbExpression
			//
			this.m_lbExpression.AutoSize = true;
			this.m_lbExpression.Location = new System.Drawing.Point(10, 191);
			this.m_lbExpression.Name = "m_lbExpression";
			this.m_lbExpression.Size = new System.Drawing.Size(84, 13);
			this.m_lbExpression.TabIndex = 8;
			this.m_lbExpression.Text = "Data Expression";
			this.m_lbExpression.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// m_UpdateToStnData
			//
			this.m_UpdateToStnData.Image = global::ProcessPac.Properties.Resources.ArrowUp;
			this.m_UpdateToStnData.Image.RotateFlip( System.Drawing.RotateFlipType.Rotate90FlipX );
			this.m_UpdateToStnData.Location = new System.Drawing.Point(282, 184);
			this.m_UpdateToStnData.Name = "m_UpdateToStnData";
			this.m_UpdateToStnData.Size = new System.Drawing.Size(30, 23);
			this.m_UpdateToStnData.TabIndex = 12;
			this.m_UpdateToStnData.UseVisualStyleBackColor = true;
			this.m_UpdateToStnData.Click += new System.EventHandler(this.m_UpdateStnData_Click);
			//
			// m_pnDataComponentList
			//
			this.m_pnDataComponentList.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom )
																							| System.Windows.Forms.AnchorStyles.Left ) ) );
			this.m_pnDataComponentList.AutoScroll = true;
			this.m_pnDataComponentList.BackColor = System.Drawing.SystemColors.Window;
			this.m_pnDataComponentList.Location = new System.Drawing.Point(10, 211);
			this.m_pnDataComponentList.Name = "m_pnDataComponentList";
			this.m_pnDataComponentList.Size = new System.Drawing.Size(469, 233);
			this.m_pnDataComponentList.TabIndex = 13;
			//
			// m_ckbSyncAsInline
			//
			this.m_ckbSyncAsInline.AutoSize = true;
			this.m_ckbSyncAsInline.Location = new System.Drawing.Point(8, 57);
			this.m_ckbSyncAsInline.Name = "m_ckbSyncAsInline";
			this.m_ckbSyncAsInline.Size = new System.Drawing.Size(92, 17);
			this.m_ckbSyncAsInline.TabIndex = 15;
			this.m_ckbSyncAsInline.Text = "Sync as Inline";
			this.m_ckbSyncAsInline.UseVisualStyleBackColor = true;
			this.m_ckbSyncAsInline.CheckedChanged += new System.EventHandler(this.m_SyncAsInline_CheckedChanged);
			//
			// m_SyncToVC
			//
			this.m_SyncToVC.Image = global::ProcessPac.Properties.Resources.ArrowDown;
			this.m_SyncToVC.Image.RotateFlip( System.Drawing.RotateFlipType.Rotate90FlipX );
			this.m_SyncToVC.Location = new System.Drawing.Point(312, 184);
			this.m_SyncToVC.Name = "m_SyncToVC";
			this.m_SyncToVC.Size = new System.Drawing.Size(30, 23);
			this.m_SyncToVC.TabIndex = 17;
			this.m_SyncToVC.UseVisualStyleBackColor = true;
			this.m_SyncToVC.Click += new System.EventHandler(this.m_SyncToVC_Click);
			//
			// _lbDataExp
			//
			this._lbDataExp.AutoSize = true;
			this._lbDataExp.Location = new System.Drawing.Point(5, 33);
			this._lbDataExp.Name = "_lbDataExp";
			this._lbDataExp.Size = new System.Drawing.Size(37, 13);
			this._lbDataExp.TabIndex = 18;
			this._lbDataExp.Text = "Value:";
			//
			// _lbDataNameValue
			//
			this._lbDataNameValue.AutoSize = true;
			this._lbDataNameValue.Location = new System.Drawing.Point(61, 8);
			this._lbDataNameValue.Name = "_lbDataNameValue";
			this._lbDataNameValue.Size = new System.Drawing.Size(10, 13);
			this._lbDataNameValue.TabIndex = 21;
			this._lbDataNameValue.Text = ".";
			//
			// _lbDataName
			//
			this._lbDataName.AutoSize = true;
			this._lbDataName.Location = new System.Drawing.Point(4, 8);
			this._lbDataName.Name = "_lbDataName";
			this._lbDataName.Size = new System.Drawing.Size(38, 13);
			this._lbDataName.TabIndex = 20;
			this._lbDataName.Text = "Name:";
			//
			// _tbDataExpValue
			//
			this._tbDataExpValue.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
																							| System.Windows.Forms.AnchorStyles.Right ) ) );
			this._tbDataExpValue.BackColor = System.Drawing.SystemColors.Control;
			this._tbDataExpValue.Location = new System.Drawing.Point(60, 30);
			this._tbDataExpValue.Name = "_tbDataExpValue";
			this._tbDataExpValue.Size = new System.Drawing.Size(465, 20);
			this._tbDataExpValue.TabIndex = 22;
			this._tbDataExpValue.Text = ".";
			this._tbDataExpValue.ReadOnly = true;
			//
			// ucEditGenericdata
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add( this._tbDataExpValue );
			this.Controls.Add( this._lbDataNameValue );
			this.Controls.Add( this._lbDataName );
			this.Controls.Add( this._lbDataExp );
			this.Controls.Add( this.m_SyncToVC );
			this.Controls.Add( this.m_ckbSyncAsInline );
			this.Controls.Add( this.m_pnDataComponentList );
			this.Controls.Add( this.m_UpdateToStnData );
			this.Controls.Add( this.m_lbExpression );
			this.Controls.Add( this.m_cmbVariableType );
			this.Controls.Add( this.m_lbVariableType );
			this.Controls.Add( this.m_lbSyncToModule );
			this.Controls.Add( this.m_cmbSyncToModule );
			this.Name = "ucEditGenericdata";
			this.Size = new System.Drawing.Size(528, 444);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
