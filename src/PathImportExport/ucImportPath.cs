/*
 * Shows a path or part description read for import and lets the user pick the reference frame,
 * tool, work object, module and new names before the import runs. UpdateControl fills every combo
 * from the task's data declarations and from the description, with the inherited _blockEventFlag
 * raised so handlers ignore its own changes. The public getters read the choices back, and the
 * part and menu data getters rewrite their cloned descriptions from the current name box each time
 * they are read. The OK button passes on to the base class only after pvDataIsValidInTask accepts
 * the entries. The module combo loads its list of existing modules only the first time it gets
 * focus.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

using ABB.Robotics.Math;

using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;

using ProcessPac.GenericData;
using ProcessPac.ObjectLogic;
using ProcessPac.TreeViewNodeData;


namespace ProcessPac.PathImportExport
{
	public class ucImportPath : ProcessPac.PathViews.UCBase
	{
		/// <summary>
		/// World, robot base and UCS frames, created in UpdateControl and added to
		/// m_ImportReference as entries 0, 1 and 2, which is the order the Reference getter depends
		/// on.
		/// </summary>
		private WorldRefCoordSys worldRefCoordSys;
		private LocalRefCoordSys robotBase;
		private UcsRefCoordSys ucsRefCoordSys;
		/// <summary>
		/// Set by UpdateControl. Most members dereference it, so UpdateControl must run before the
		/// getters, the handlers or OK are used.
		/// </summary>
		private LgTask _lgTask;

		/// <summary>
		/// Decides the menu data type in MenuDataDescription: SetupCycle gives 1, anything else
		/// gives 2.
		/// </summary>
		private eNodeType _NodeType;

		/// <summary>
		/// Clones taken from the description. Null means the import carries no such data, and the
		/// Include getters report false.
		/// </summary>
		private PpGenericDataDescription _PartDataDescription;
		private PpGenericDataDescription _MenuDataDescription;

		private PpAllRapidNames					_RapidNames;
		/// <summary>
		/// Stays null until m_ModuleName_Enter first runs, which is why pvGetModuleName checks it
		/// before use.
		/// </summary>
		private ProcessPac.CAPI.PpModuleInfoList	_ModuleInfoList;

		/// <summary>
		/// Tool and work object names used by the description, listed to the user when they are
		/// missing from the task.
		/// </summary>
		private ArrayList						_UsedToolNames;
		private ArrayList						_UsedWorkObjectNames;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label m_lbDescription;
		private System.Windows.Forms.Label m_lbExportedWithReference;
		private System.Windows.Forms.Label m_ExportedWithReference;
		private System.Windows.Forms.Label m_lbImportReference;
		private System.Windows.Forms.Button m_Cancel;
		private System.Windows.Forms.Button m_OK;
		private System.Windows.Forms.ComboBox m_Tool;
		private System.Windows.Forms.Label m_lbTool;
		private System.Windows.Forms.ComboBox m_WorkObject;
		private System.Windows.Forms.Label m_lbWorkObject;
		private System.Windows.Forms.TextBox m_Description;
		private System.Windows.Forms.ComboBox m_ImportReference;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private System.Windows.Forms.Label m_lbNewPathPartName;
		private System.Windows.Forms.TextBox m_NewPathPartName;
		private System.Windows.Forms.Panel m_ProcessPaths;
		private System.Windows.Forms.Label m_lbProcessPaths;
		private System.Windows.Forms.ComboBox m_ModuleName;
		private System.Windows.Forms.Label m_lbModuleName;
		private System.Windows.Forms.CheckBox m_CreateNewProgramData;
		private System.Windows.Forms.CheckBox m_RestoreConfigSetting;


		public ucImportPath(String Header)
		{
			InitializeComponent();

			// Localised texts must be applied after InitializeComponent, because they overwrite
			// the designer's default texts.
			BuildControls();
		}

		/// <summary>
		/// Replaces designer texts with resource strings, attaches tooltips, and styles the OK and
		/// Cancel buttons.
		/// </summary>
		private void BuildControls()
		{
			m_lbDescription.Text					= ProcessPac.Properties.Resources.Label_Description;
			m_lbExportedWithReference.Text			= ProcessPac.Properties.Resources.Label_ExportedWithReferenceFrame;
			m_lbImportReference.Text				= ProcessPac.Properties.Resources.Label_ImportReferenceFrame;

			m_CreateNewProgramData.Text				= ProcessPac.Properties.Resources.Label_CreateNewProgramData;
			m_RestoreConfigSetting.Text				= ProcessPac.Properties.Resources.Label_RestoreConfigurationStatus;

			m_lbTool.Text							= ProcessPac.Properties.Resources.Label_Tool;
			m_lbWorkObject.Text						= ProcessPac.Properties.Resources.Label_WorkObject;

			m_lbModuleName.Text						= ProcessPac.Properties.Resources.Label_ModuleName;
			m_ToolTip.SetToolTip(m_ModuleName,		ProcessPac.Properties.Resources.Tooltip_ModuleName);

			m_lbNewPathPartName.Text				= ProcessPac.Properties.Resources.Label_Name;

			m_lbProcessPaths.Text					= ProcessPac.Properties.Resources.Label_ProcessPathsNames;

			//ToolTips
			m_ToolTip.SetToolTip(m_ImportReference,			ProcessPac.Properties.Resources.ToolTip_ImportPath_ImportReference);
			m_ToolTip.SetToolTip(m_CreateNewProgramData,	ProcessPac.Properties.Resources.ToolTip_ImportPath_CreateNewProgramData);
			m_ToolTip.SetToolTip(m_RestoreConfigSetting,	ProcessPac.Properties.Resources.ToolTip_ImportPath_RestoreConfigSetting);
			m_ToolTip.SetToolTip(m_Tool,					ProcessPac.Properties.Resources.ToolTip_PathImportTool);
			m_ToolTip.SetToolTip(m_WorkObject,				ProcessPac.Properties.Resources.ToolTip_PathImportWorkObject);
			m_ToolTip.SetToolTip(m_NewPathPartName,			ProcessPac.Properties.Resources.ToolTip_NewPathPartName);

			//Style desing 
			UIHelper.DefineButton(this, m_Cancel, eInterfaceButtonType.Cancel);
			UIHelper.DefineButton(this, m_OK, eInterfaceButtonType.OK);
		}

		/// <summary>
		/// Fills the control from the description and the task. Only the true path is ever taken,
		/// and ErrorMessage is always left empty.
		/// </summary>
		public bool UpdateControl(LgTask lgTask,
								  PpXmlRapidDescription XmlRapidDescription,
								  eNodeType NodeType,
								  PpAllRapidNames RapidNames,
								  out string ErrorMessage)
		{
			// Raised so the TextChanged and SelectedIndexChanged handlers skip the programmatic
			// changes made below. It is lowered again at the end.
			_blockEventFlag				= true;

			_RapidNames					= RapidNames;

			_lgTask						= lgTask;
			_NodeType					= NodeType;

			ErrorMessage				= "";

			Station						station = (Station)Project.ActiveProject;

			_UsedToolNames				= XmlRapidDescription.UsedToolNames();
			_UsedWorkObjectNames		= XmlRapidDescription.UsedWorkObjectNames();

			m_Description.Text			= XmlRapidDescription.Description;

			m_ExportedWithReference.Text= XmlRapidDescription.ReferenceName;

			worldRefCoordSys			= new WorldRefCoordSys();
			robotBase					= new LocalRefCoordSys(lgTask.Task.Mechanism.Name);
			robotBase.Transform			= lgTask.Task.Mechanism.Transform;
			ucsRefCoordSys				= new UcsRefCoordSys();

			// Indices 0–2 of the import reference combo are the three fixed frames. Work objects
			// follow from index 3.
			m_ImportReference.Items.Add(worldRefCoordSys.Text);
			m_ImportReference.Items.Add(robotBase.Text);
			m_ImportReference.Items.Add(ucsRefCoordSys.Text);

			int						ImportReferenceIndex		= 0;
			m_WorkObject.Items.Clear();
			// The empty entry at index 0 means "no work object", which pvDataIsValidInTask treats
			// as missing.
			m_WorkObject.Items.Add("");
			m_WorkObject.SelectedIndex							= 0;
			string					UsedWorkObjectName			= XmlRapidDescription.UsedWorkObjectName();
			// Each work object goes into both combos, so the import combo's index is two ahead of
			// the work object combo's. With two work objects, the second is item 4 in
			// m_ImportReference and item 2 in m_WorkObject. When several names match, the last
			// match wins.
			foreach (RsWorkObject WorkObject in _lgTask.Task.FindDataDeclarationsByType(typeof(RsWorkObject)))
			{
				m_ImportReference.Items.Add(WorkObject.Name);
				m_WorkObject.Items.Add(WorkObject.Name);
				// ReferenceType 3 is matched case-sensitively against ReferenceName. Other types
				// match case-insensitively against the used work object name, and only when that
				// name is non-empty.
				if (XmlRapidDescription.ReferenceType == 3)
				{
					if (WorkObject.Name == XmlRapidDescription.ReferenceName)
					{
						ImportReferenceIndex		= m_ImportReference.Items.Count - 1;
						m_WorkObject.SelectedIndex  = m_WorkObject.Items.Count - 1;
					}
				}
				else  if ((UsedWorkObjectName != string.Empty) && (WorkObject.Name.ToLower() == UsedWorkObjectName.ToLower()))
				{
					ImportReferenceIndex		= m_ImportReference.Items.Count - 1;
					m_WorkObject.SelectedIndex  = m_WorkObject.Items.Count - 1;
				}
			}
			// For types other than 3, the type number itself becomes the index 0–2. This overrides
			// any work object index found above, while m_WorkObject keeps its match.
			if (XmlRapidDescription.ReferenceType != 3)
			{
				ImportReferenceIndex	= XmlRapidDescription.ReferenceType;
			}
			m_ImportReference.SelectedIndex	= ImportReferenceIndex;

			string UsedToolName			= XmlRapidDescription.UsedToolName();

			m_Tool.Items.Clear();
			m_Tool.Items.Add("");
			m_Tool.SelectedIndex		= 0;
			// A tool name is matched case-insensitively and the last match wins. With no match,
			// the empty entry stays selected.
			foreach (RsToolData Tool in _lgTask.Task.FindDataDeclarationsByType(typeof(RsToolData)))
			{
				m_Tool.Items.Add(Tool.Name);
				if (Tool.Name.ToLower() == UsedToolName.ToLower())
				{
					m_Tool.SelectedIndex	= m_Tool.Items.Count - 1;
				}
			}

			// A part description takes precedence. The path branch is used only when there is
			// none.
			if (XmlRapidDescription.PartDescription != null)
			{
				m_CreateNewProgramData.Checked		= true;
				m_lbNewPathPartName.Text			= ProcessPac.Properties.Resources.Label_PartName;

				m_lbProcessPaths.Visible			= true;
				m_ProcessPaths.Visible				= true;
				if (XmlRapidDescription.PartDescription.PartDataDescription != null)
				{
					_PartDataDescription				= XmlRapidDescription.PartDescription.PartDataDescription.Clone();
				}

				// One text box per procedure, stacked by adding each box's height to YPos. Tag
				// keeps the proposed text so later validation can skip names the user did not
				// edit.
				int YPos		= 0;
				for (int X=0; X < XmlRapidDescription.PartDescription.PartCycle.ProcNames.Count; X++)
				{
					TextBox ProcessPath	= new TextBox();
					ProcessPath.Location = new System.Drawing.Point(0, YPos);
					ProcessPath.Width = m_ProcessPaths.ClientSize.Width;
					ProcessPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					YPos += ProcessPath.Height;
					ProcessPath.Text = XmlRapidDescription.PartDescription.PartCycle.ProcNames[X];
					ProcessPath.Tag = ProcessPath.Text;
					m_ProcessPaths.Controls.Add(ProcessPath);
				}

				// "Module1" is kept only when the part name is invalid and the name is
				// regenerated. In that case it is replaced by the derived module name below.
				string ModuleName						= "Module1";
				if (lgTask.IsValidPathName("", XmlRapidDescription.PartDescription.PartName))
				{
					m_NewPathPartName.Text				= XmlRapidDescription.PartDescription.PartName;
					ModuleName							= XmlRapidDescription.PartDescription.ModuleName;
				}
				else
				{
					// Regenerates names from a valid part name. For a part named "P2", the paths
					// become "P2_Pth_1", "P2_Pth_2", and so on, and the module becomes "m" plus
					// the name trimmed to MaxRapidNameLength - 1 characters, so the prefix still
					// fits.
					m_NewPathPartName.Text	= _lgTask.GetValidPartName(XmlRapidDescription.PartDescription.PartName, _RapidNames, m_ProcessPaths.Controls.Count);
					for (int X=0; X < m_ProcessPaths.Controls.Count; X++)
					{
						int Index				= X + 1;
						TextBox ProcessPath		= (TextBox)m_ProcessPaths.Controls[X];
						ProcessPath.Text		= m_NewPathPartName.Text + "_Pth_" + Index.ToString();
						ProcessPath.Tag			= ProcessPath.Text;
					}

					ModuleName					= "m" + Helper.TrimStringLengthKeepEnd(m_NewPathPartName.Text, _lgTask.MaxRapidNameLength - 1, false);
				}

				// Tags record the starting names. pvDataIsValidInTask re-checks a name only when
				// its text differs from its Tag.
				m_NewPathPartName.Tag				= m_NewPathPartName.Text;
	
				m_ModuleName.Items.Add(ModuleName);
				m_ModuleName.SelectedIndex			= 0;
				// Attached only in the two branches, so the module list is loaded lazily on first
				// focus.
				m_ModuleName.Enter					+= new System.EventHandler(this.m_ModuleName_Enter);
			}
			else if (XmlRapidDescription.PathDescription != null)
			{
				// New program data is preselected only for ProcessPath descriptions.
				if (XmlRapidDescription.PathDescription.PathType == eNodeType.ProcessPath)
				{
					m_CreateNewProgramData.Checked	= true;
				}
				else
				{
					m_CreateNewProgramData.Checked	= false;
				}
				if (XmlRapidDescription.PathDescription.MenuDataDescription != null)
				{
					_MenuDataDescription		= XmlRapidDescription.PathDescription.MenuDataDescription.Clone();
				}

				m_lbNewPathPartName.Text			= ProcessPac.Properties.Resources.Label_PathName;

				m_lbProcessPaths.Visible			= false;
				m_ProcessPaths.Visible				= false;
				if (lgTask.IsValidPathName("", XmlRapidDescription.PathDescription.PathName))
				{
					m_NewPathPartName.Text			= XmlRapidDescription.PathDescription.PathName;
				}
				else
				{
					m_NewPathPartName.Text			= lgTask.GetValidPathName(XmlRapidDescription.PathDescription.PathName);
				}
				m_ModuleName.Items.Add(XmlRapidDescription.PathDescription.ModuleName);
				m_ModuleName.SelectedIndex			= 0;
				m_ModuleName.Enter					+= new System.EventHandler(this.m_ModuleName_Enter);
			}
			// Holds the module text shown at start, used in validation the same way as the name
			// Tags. It is empty if the description had neither part nor path.
			m_ModuleName.Tag				= m_ModuleName.Text;

			_blockEventFlag					= false;

			return true;
		}

		#region Properties
		/// <summary>
		/// Strips double quotes, unlike PathName, which returns the raw text.
		/// </summary>
		public string PartName
		{
			get 
			{
				return Helper.RemoveDoubleQuotes(m_NewPathPartName.Text);
			}
		}

		/// <summary>
		/// One entry per process path text box, in panel order, with double quotes removed. It is
		/// empty in path mode.
		/// </summary>
		public string[] PathList
		{
			get 
			{
				string[]	PathList = new string[m_ProcessPaths.Controls.Count];
				for (int i=0; i < m_ProcessPaths.Controls.Count; i++)
				{
					TextBox ProcessPath		= (TextBox)m_ProcessPaths.Controls[i];
					PathList[i]				= Helper.RemoveDoubleQuotes(ProcessPath.Text);
				}
				return PathList;
			}
		}

		public string PathName
		{
			get 
			{
				return m_NewPathPartName.Text;
			}
		}

		public string ModuleName
		{
			get 
			{
				return pvGetModuleName();
			}
		}

		public bool CreateNewProgramData
		{
			get 
			{
				return m_CreateNewProgramData.Checked;
			}
		}

		public bool RestoreConfigSetting
		{
			get 
			{
				return m_RestoreConfigSetting.Checked;
			}
		}

		public string ToolName
		{
			get 
			{
				return m_Tool.Text;
			}
		}

		public string WorkObjectName
		{
			get 
			{
				return m_WorkObject.Text;
			}
		}

		public bool IncludePartData
		{
			get 
			{
				if (_PartDataDescription != null)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Each read overwrites the clone's DataName with the task's default part data name for the
		/// current name box. It then rebuilds the path/procedure name in the expression.
		/// </summary>
		public PpGenericDataDescription PartDataDescription
		{
			get 
			{
				if (_PartDataDescription == null)
				{
					return null;
				}

				_PartDataDescription.DataName = _lgTask.DefaultPartDataName(m_NewPathPartName.Text);

				PartData PD					= new PartData(_PartDataDescription.Expression);
				string PartName, ProcedurName;
				PD.SplitPartNameAndUrl(out PartName, out ProcedurName);

				// PartName Is from XML file old name but menu could be change path name in GUI
				string PathPartName, PathProcedureName;
				// The name box may have been edited, so its part portion is preferred. When that
				// portion is empty, the part name from the stored expression is used instead.
				PartData.SplitPartNameAndUrl(m_NewPathPartName.Text, out PathPartName, out PathProcedureName);

				if (PathPartName == string.Empty)
				{
					PathPartName			= PartName;
				}

				// With a part name, the result is "part@procedure". With none, only the procedure
				// name is stored.
				if (PathPartName.Length > 0)
				{
					PD.PathProcName			= PathPartName + "@" + PathProcedureName;
				}
				else
				{
					PD.PathProcName			= PathProcedureName;
				}

				_PartDataDescription.Expression	= PD.ToString();

				return _PartDataDescription;
			}
		}

		public bool IncludeMenuData
		{
			get 
			{
				if (_MenuDataDescription != null)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Like PartDataDescription, this getter rewrites the clone on every read. DataName and
		/// MD.Type both use 1 for SetupCycle and 2 otherwise, and the path/procedure name becomes
		/// the name box text.
		/// </summary>
		public PpGenericDataDescription MenuDataDescription
		{
			get 
			{
				if (_MenuDataDescription == null)
				{
					return null;
				}

				if (_NodeType == eNodeType.SetupCycle)
				{
					_MenuDataDescription.DataName	= _lgTask.DefaultMenuDataName(m_NewPathPartName.Text, 1);
				}
				else
				{
					_MenuDataDescription.DataName	= _lgTask.DefaultMenuDataName(m_NewPathPartName.Text, 2);
				}

				MenuData MD					= new MenuData(_MenuDataDescription.Expression);
				MD.PathProcName				= m_NewPathPartName.Text;

				if (_NodeType == eNodeType.SetupCycle)
				{
					MD.Type						= 1;
				}
				else
				{
					MD.Type						= 2;
				}

				_MenuDataDescription.Expression	= MD.ToString();

				return _MenuDataDescription;
			}
		}

		/// <summary>
		/// Index 0, or -1 when nothing is selected, gives world. 1 gives robot base and 2 gives
		/// UCS. Higher indices look up the work object by exact name, and if none matches, the
		/// default Matrix4 is returned.
		/// </summary>
		public Matrix4 Reference
		{
			get
			{
				Matrix4			Reference	= new Matrix4();
				if (m_ImportReference.SelectedIndex <= 0)
				{
					Reference				= worldRefCoordSys.Transform.GlobalMatrix;
				}
				else if (m_ImportReference.SelectedIndex <= 1)
				{
					Reference				= robotBase.Transform.GlobalMatrix;
				}
				else if (m_ImportReference.SelectedIndex <= 2)
				{
					Reference				= ucsRefCoordSys.Transform.GlobalMatrix;;
				}
				else
				{
					foreach (RsWorkObject WorkObject in _lgTask.Task.FindDataDeclarationsByType(typeof(RsWorkObject)))
					{
						if (WorkObject.Name == m_ImportReference.SelectedItem.ToString())
						{
							Reference				= WorkObject.ObjectFrame.GlobalMatrix;
							break;
						}
					}
				}
				return Reference;
			}
		}
		#endregion

		/// <summary>
		/// Acts only in part mode, where the paths panel is visible. A valid, non-empty part name
		/// regenerates the module name and every path name with the same "_Pth_" numbering as
		/// UpdateControl. An invalid name leaves them unchanged.
		/// </summary>
		private void m_NewPathPartName_TextChanged(object sender, System.EventArgs e)
		{
			if (!_blockEventFlag && m_ProcessPaths.Visible)
			{
				string PartName			= Helper.RemoveDoubleQuotes(m_NewPathPartName.Text);
				if (PartName.Length > 0 && 
					_lgTask.IsValidPartName(PartName, _RapidNames, m_ProcessPaths.Controls.Count))
				{
					// Raised while the dependent fields are rewritten, so any handler guarded by
					// the flag skips these changes.
					_blockEventFlag				= true;

					m_ModuleName.Text			= "m" + Helper.TrimStringLengthKeepEnd(PartName, _lgTask.MaxRapidNameLength - 1, false);
					for (int X=0; X < m_ProcessPaths.Controls.Count; X++)
					{
						int Index				= X + 1;
						TextBox ProcessPath		= (TextBox)m_ProcessPaths.Controls[X];
						ProcessPath.Text		= PartName + "_Pth_" + Index.ToString();
						ProcessPath.Tag			= ProcessPath.Text;
					}

					_blockEventFlag				= false;
				}
			}
		}

		/// <summary>
		/// The base OK behaviour runs only when every entry passes pvDataIsValidInTask. Otherwise
		/// the control stays open.
		/// </summary>
		public override void m_OK_Click(object sender, System.EventArgs e)
		{
			if (pvDataIsValidInTask(_lgTask))
			{
				base.m_OK_Click(sender, e);
			}
		}

		/// <summary>
		/// Choosing a work object as the import reference (index above 2) selects the same name in
		/// the work object combo. Choosing one of the three fixed frames leaves it unchanged.
		/// </summary>
		private void m_ImportReference_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (!_blockEventFlag && m_ImportReference.SelectedIndex > 2)
			{
				for (int i=0; i < m_WorkObject.Items.Count; ++i)
				{
					if (m_ImportReference.SelectedItem.ToString() == (String)(m_WorkObject.Items[i])) 
					{
						m_WorkObject.SelectedIndex = i; 
						return;
					}
				}
			}
		}

		#region Protected Methods
		/// <summary>
		/// Runs its body only while the combo holds its single initial entry. Adding items makes
		/// later entries skip the reload.
		/// </summary>
		private void m_ModuleName_Enter(object sender, System.EventArgs e)
		{
			if (m_ModuleName.Items.Count == 1)
			{
				// Merges the controller's module list with the modules the task uses, and sorts
				// the result when it holds more than one entry.
				_ModuleInfoList					= MainClass.myVc.GetModuleList(_lgTask.Task);
				CAPI.PpModuleInfoList	PpModuleInfoList	= _lgTask.GetUsedModuleList();
				if (PpModuleInfoList.Count > 0)
				{
					_ModuleInfoList.AddList(PpModuleInfoList);
				}
				if (_ModuleInfoList.Count > 0)
				{
					if (_ModuleInfoList.Count > 1)
					{
						_ModuleInfoList.Sort();
					}
					for (int i=0; i < _ModuleInfoList.Count; i++)
					{
						// Adds only modules that are open and not system modules, skipping the one
						// whose name equals the combo's SelectedText.
						if (_ModuleInfoList[i].Name != m_ModuleName.SelectedText && 
							_ModuleInfoList[i].IsOpen && !_ModuleInfoList[i].IsSystem)
						{
							m_ModuleName.Items.Add(_ModuleInfoList[i]);
						}
					}
				}
			}
		}

		private void m_WorkObject_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// The import reference can be chosen only while new program data is being created.
		/// </summary>
		private void m_CreateNewProgramData_CheckedChanged(object sender, System.EventArgs e)
		{
			if (! m_CreateNewProgramData.Checked)
			{
				m_ImportReference.Enabled	= false;
			}
			else
			{
				m_ImportReference.Enabled	= true;
			}
		}

		/// <summary>
		/// Prefers the Name of a selected module info item. Otherwise it uses the typed text,
		/// trimmed and without double quotes, and swaps in the listed module's name when the loaded
		/// list contains it. It returns an empty string when nothing is selected or typed.
		/// </summary>
		private string pvGetModuleName()
		{
			string				ModuleName	= string.Empty;
			if (m_ModuleName.SelectedItem != null && m_ModuleName.SelectedItem is CAPI.ppModuleInfo)
			{
				ModuleName					= ((CAPI.ppModuleInfo)m_ModuleName.SelectedItem).Name;
			}

			if (ModuleName == string.Empty && m_ModuleName.Text.Trim().Length > 0)
			{
				ModuleName					= Helper.RemoveDoubleQuotes(m_ModuleName.Text.Trim());
				if (_ModuleInfoList != null)
				{
					if (_ModuleInfoList.Contains(ModuleName))
					{
						ModuleName				= _ModuleInfoList.GetByModuleName(m_ModuleName.Text.Trim()).Name;
					}
				}
			}

			return ModuleName;
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Checks the edited part name, then the module name, then each path name, in that order.
		/// The first failure returns false, and unchanged names skip the task's validity check.
		/// </summary>
		private bool pvDataIsValidInTask(LgTask LgTask)
		{
			if (PartName != (string)(m_NewPathPartName.Tag))
			{
				if (!LgTask.IsValidRapidName(m_lbNewPathPartName.Text, "", PartName, true))
				{
					return false;
				}
			}

			string		ModuleName	= pvGetModuleName();
			if (ModuleName != (string)m_ModuleName.Tag)
			{
				if (!LgTask.IsValidRapidName(m_lbModuleName.Text, "", ModuleName, true))
				{
					return false;
				}
			}

			// The part name is stored first, so a path named like the part, or two identical
			// paths, count as duplicates.
			Hashtable	HashData	= new Hashtable();
			HashData.Add(PartName, "");
			for (int i=0; i < m_ProcessPaths.Controls.Count; i++)
			{
				TextBox ProcessPath	= (TextBox)m_ProcessPaths.Controls[i];
				string	ProcName	= Helper.RemoveDoubleQuotes(ProcessPath.Text);
				if (HashData.Contains(ProcName))
				{
					String[] Message = { m_lbProcessPaths.Text + ": " + ProcName,
											ProcessPac.Properties.Resources.MSG_DuplicateName};
					OtherForms.UserMessage M1 = new OtherForms.UserMessage(LgTask.Task.Name + " "+ ControlHeaderText, Message);
					return false;
				}
				HashData.Add(ProcName, "");

				if ((string)(ProcessPath.Tag) != ProcName)
				{
					if (!LgTask.IsValidRapidName(m_lbProcessPaths.Text, "", ProcName, true))
					{
						return false;
					}
				}
			}

			// Only when no tool is chosen. The list starts with two header lines, so a count above
			// 2 means at least one used tool is absent from the task. Cancel on the warning aborts
			// the OK.
			if (m_Tool.Text == "")
			{
				ArrayList	MessageList		= new ArrayList();
				MessageList.Add(ProcessPac.Properties.Resources.MSG_MissingTools);
				MessageList.Add(ProcessPac.Properties.Resources.MSG_FollowingToolsAreMissing);
				for (int X=0; X < _UsedToolNames.Count; X++)
				{
					if (LgTask.FindToolData((string)_UsedToolNames[X]) == null)
					{
						MessageList.Add((string)_UsedToolNames[X]);
					}
				}
				if (MessageList.Count > 2)
				{
					MessageList.Add(" ");
					MessageList.Add(ProcessPac.Properties.Resources.MSG_AddMissingTools);
					MessageList.Add(ProcessPac.Properties.Resources.MSG_ActiveToolWillBeUsed);

					if (ShowDataMissingMessageBox(LgTask.Task.Name + " "+ ControlHeaderText, MessageList) == DialogResult.Cancel)
					{
						return false;
					}
				}
			}

			// Same check for work objects. If every used work object exists in the task, no
			// warning is shown.
			if (m_WorkObject.Text == "")
			{
				ArrayList	MessageList		= new ArrayList();
				MessageList.Add(ProcessPac.Properties.Resources.MSG_MissingWorkObjects);
				MessageList.Add(ProcessPac.Properties.Resources.MSG_FollowingWorkObjectsAreMissing);
				for (int X=0; X < _UsedWorkObjectNames.Count; X++)
				{
					if (LgTask.FindWorkObject((string)_UsedWorkObjectNames[X]) == null)
					{
						MessageList.Add((string)_UsedWorkObjectNames[X]);
					}
				}
				if (MessageList.Count > 2)
				{
					MessageList.Add(" ");
					MessageList.Add(ProcessPac.Properties.Resources.MSG_AddMissingWorkObjects);
					MessageList.Add(ProcessPac.Properties.Resources.MSG_ActiveWorkObjectsWillBeUsed);

					if (ShowDataMissingMessageBox(LgTask.Task.Name + " "+ ControlHeaderText, MessageList) == DialogResult.Cancel)
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Joins the lines with CRLF and shows an OK/Cancel warning titled with the application
		/// name and header.
		/// </summary>
		private DialogResult ShowDataMissingMessageBox(String Header, ArrayList MessageList)
		{
			string AppName				= UIHelper.TextApplicationName + " " + Header;
			string Message				= string.Empty;
			for (int i=0; i < MessageList.Count; ++ i)
			{
				Message					= Message + MessageList[i].ToString()+"\r\n";
			}

			return MessageBox.Show(Message, AppName, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

		}
		#endregion

		#region Windows
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_lbDescription = new System.Windows.Forms.Label();
			this.m_lbExportedWithReference = new System.Windows.Forms.Label();
			this.m_ExportedWithReference = new System.Windows.Forms.Label();
			this.m_lbImportReference = new System.Windows.Forms.Label();
			this.m_Cancel = new System.Windows.Forms.Button();
			this.m_OK = new System.Windows.Forms.Button();
			this.m_Tool = new System.Windows.Forms.ComboBox();
			this.m_lbTool = new System.Windows.Forms.Label();
			this.m_WorkObject = new System.Windows.Forms.ComboBox();
			this.m_lbWorkObject = new System.Windows.Forms.Label();
			this.m_Description = new System.Windows.Forms.TextBox();
			this.m_ImportReference = new System.Windows.Forms.ComboBox();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_lbNewPathPartName = new System.Windows.Forms.Label();
			this.m_NewPathPartName = new System.Windows.Forms.TextBox();
			this.m_ProcessPaths = new System.Windows.Forms.Panel();
			this.m_lbProcessPaths = new System.Windows.Forms.Label();
			this.m_ModuleName = new System.Windows.Forms.ComboBox();
			this.m_lbModuleName = new System.Windows.Forms.Label();
			this.m_CreateNewProgramData = new System.Windows.Forms.CheckBox();
			this.m_RestoreConfigSetting = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// m_lbDescription
			// 
			this.m_lbDescription.AutoSize = true;
			this.m_lbDescription.Location = new System.Drawing.Point(6, 5);
			this.m_lbDescription.Name = "m_lbDescription";
			this.m_lbDescription.Size = new System.Drawing.Size(60, 13);
			this.m_lbDescription.TabIndex = 0;
			this.m_lbDescription.Text = "Description";
			// 
			// m_lbExportedWithReference
			// 
			this.m_lbExportedWithReference.AutoSize = true;
			this.m_lbExportedWithReference.Location = new System.Drawing.Point(6, 71);
			this.m_lbExportedWithReference.Name = "m_lbExportedWithReference";
			this.m_lbExportedWithReference.Size = new System.Drawing.Size(124, 13);
			this.m_lbExportedWithReference.TabIndex = 2;
			this.m_lbExportedWithReference.Text = "Exported with Reference";
			// 
			// m_ExportedWithReference
			// 
			this.m_ExportedWithReference.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)  
            | System.Windows.Forms.AnchorStyles.Right));
			this.m_ExportedWithReference.BackColor = System.Drawing.SystemColors.Window;
			this.m_ExportedWithReference.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_ExportedWithReference.Location = new System.Drawing.Point(6, 89);
			this.m_ExportedWithReference.Name = "m_ExportedWithReference";
			this.m_ExportedWithReference.Size = new System.Drawing.Size(263, 20);
			this.m_ExportedWithReference.TabIndex = 3;
			this.m_ExportedWithReference.Text = "Export reference  text";
			this.m_ExportedWithReference.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lbImportReference
			// 
			this.m_lbImportReference.AutoSize = true;
			this.m_lbImportReference.Location = new System.Drawing.Point(6, 113);
			this.m_lbImportReference.Name = "m_lbImportReference";
			this.m_lbImportReference.Size = new System.Drawing.Size(89, 13);
			this.m_lbImportReference.TabIndex = 4;
			this.m_lbImportReference.Text = "Import Reference";
			// 
			// m_Cancel
			// 
			this.m_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Cancel.Location = new System.Drawing.Point(209, 511);
			this.m_Cancel.Name = "m_Cancel";
			this.m_Cancel.Size = new System.Drawing.Size(60, 25);
			this.m_Cancel.TabIndex = 5;
			this.m_Cancel.Text = "Cancel";
			this.m_Cancel.UseVisualStyleBackColor = true;
			// 
			// m_OK
			// 
			this.m_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_OK.Location = new System.Drawing.Point(143, 511);
			this.m_OK.Name = "m_OK";
			this.m_OK.Size = new System.Drawing.Size(60, 25);
			this.m_OK.TabIndex = 6;
			this.m_OK.Text = "Ok";
			this.m_OK.UseVisualStyleBackColor = true;
			// 
			// m_Tool
			// 
			this.m_Tool.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Tool.FormattingEnabled = true;
			this.m_Tool.Location = new System.Drawing.Point(3, 212);
			this.m_Tool.Name = "m_Tool";
			this.m_Tool.Size = new System.Drawing.Size(266, 21);
			this.m_Tool.TabIndex = 7;
			// 
			// m_lbTool
			// 
			this.m_lbTool.AutoSize = true;
			this.m_lbTool.Location = new System.Drawing.Point(6, 196);
			this.m_lbTool.Name = "m_lbTool";
			this.m_lbTool.Size = new System.Drawing.Size(28, 13);
			this.m_lbTool.TabIndex = 8;
			this.m_lbTool.Text = "Tool";
			// 
			// m_WorkObject
			// 
			this.m_WorkObject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_WorkObject.FormattingEnabled = true;
			this.m_WorkObject.Location = new System.Drawing.Point(3, 252);
			this.m_WorkObject.Name = "m_WorkObject";
			this.m_WorkObject.Size = new System.Drawing.Size(266, 21);
			this.m_WorkObject.TabIndex = 9;
			this.m_WorkObject.SelectedIndexChanged += new System.EventHandler(this.m_WorkObject_SelectedIndexChanged);
			// 
			// m_lbWorkObject
			// 
			this.m_lbWorkObject.AutoSize = true;
			this.m_lbWorkObject.Location = new System.Drawing.Point(6, 236);
			this.m_lbWorkObject.Name = "m_lbWorkObject";
			this.m_lbWorkObject.Size = new System.Drawing.Size(67, 13);
			this.m_lbWorkObject.TabIndex = 10;
			this.m_lbWorkObject.Text = "Work Object";
			// 
			// m_Description
			// 
			this.m_Description.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Description.BackColor = System.Drawing.SystemColors.Window;
			this.m_Description.Location = new System.Drawing.Point(6, 22);
			this.m_Description.Multiline = true;
			this.m_Description.Name = "m_Description";
			this.m_Description.ReadOnly = true;
			this.m_Description.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.m_Description.Size = new System.Drawing.Size(263, 44);
			this.m_Description.TabIndex = 11;
			// 
			// m_ImportReference
			// 
			this.m_ImportReference.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ImportReference.FormattingEnabled = true;
			this.m_ImportReference.Location = new System.Drawing.Point(6, 131);
			this.m_ImportReference.Name = "m_ImportReference";
			this.m_ImportReference.Size = new System.Drawing.Size(263, 21);
			this.m_ImportReference.TabIndex = 12;
			this.m_ImportReference.SelectedIndexChanged += new System.EventHandler(this.m_ImportReference_SelectedIndexChanged);
			// 
			// m_lbNewPathPartName
			// 
			this.m_lbNewPathPartName.AutoSize = true;
			this.m_lbNewPathPartName.Location = new System.Drawing.Point(6, 316);
			this.m_lbNewPathPartName.Name = "m_lbNewPathPartName";
			this.m_lbNewPathPartName.Size = new System.Drawing.Size(109, 13);
			this.m_lbNewPathPartName.TabIndex = 13;
			this.m_lbNewPathPartName.Text = "New Part/ Part Name";
			// 
			// m_NewPathPartName
			// 
			this.m_NewPathPartName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_NewPathPartName.Location = new System.Drawing.Point(3, 332);
			this.m_NewPathPartName.Name = "m_NewPathPartName";
			this.m_NewPathPartName.Size = new System.Drawing.Size(266, 20);
			this.m_NewPathPartName.TabIndex = 14;
			this.m_NewPathPartName.TextChanged += new System.EventHandler(this.m_NewPathPartName_TextChanged);
			// 
			// m_ProcessPaths
			// 
			this.m_ProcessPaths.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ProcessPaths.AutoScroll = true;
			this.m_ProcessPaths.Location = new System.Drawing.Point(3, 371);
			this.m_ProcessPaths.Name = "m_ProcessPaths";
			this.m_ProcessPaths.Size = new System.Drawing.Size(266, 134);
			this.m_ProcessPaths.TabIndex = 15;
			// 
			// m_lbProcessPaths
			// 
			this.m_lbProcessPaths.AutoSize = true;
			this.m_lbProcessPaths.Location = new System.Drawing.Point(6, 355);
			this.m_lbProcessPaths.Name = "m_lbProcessPaths";
			this.m_lbProcessPaths.Size = new System.Drawing.Size(75, 13);
			this.m_lbProcessPaths.TabIndex = 16;
			this.m_lbProcessPaths.Text = "Process Paths";
			// 
			// m_ModuleName
			// 
			this.m_ModuleName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_ModuleName.FormattingEnabled = true;
			this.m_ModuleName.Location = new System.Drawing.Point(6, 292);
			this.m_ModuleName.Name = "m_ModuleName";
			this.m_ModuleName.Size = new System.Drawing.Size(266, 21);
			this.m_ModuleName.TabIndex = 17;
			// 
			// m_lbModuleName
			// 
			this.m_lbModuleName.AutoSize = true;
			this.m_lbModuleName.Location = new System.Drawing.Point(6, 276);
			this.m_lbModuleName.Name = "m_lbModuleName";
			this.m_lbModuleName.Size = new System.Drawing.Size(73, 13);
			this.m_lbModuleName.TabIndex = 18;
			this.m_lbModuleName.Text = "Module Name";
			// 
			// m_CreateNewProgramData
			// 
			this.m_CreateNewProgramData.AutoSize = true;
			this.m_CreateNewProgramData.Location = new System.Drawing.Point(6, 156);
			this.m_CreateNewProgramData.Name = "m_CreateNewProgramData";
			this.m_CreateNewProgramData.Size = new System.Drawing.Size(148, 17);
			this.m_CreateNewProgramData.TabIndex = 19;
			this.m_CreateNewProgramData.Text = "Create new Program Data";
			this.m_CreateNewProgramData.UseVisualStyleBackColor = true;
			this.m_CreateNewProgramData.CheckedChanged += new System.EventHandler(this.m_CreateNewProgramData_CheckedChanged);
			// 
			// m_RestoreConfigSetting
			// 
			this.m_RestoreConfigSetting.AutoSize = true;
			this.m_RestoreConfigSetting.Location = new System.Drawing.Point(6, 177);
			this.m_RestoreConfigSetting.Name = "m_RestoreConfigSetting";
			this.m_RestoreConfigSetting.Size = new System.Drawing.Size(161, 17);
			this.m_RestoreConfigSetting.TabIndex = 20;
			this.m_RestoreConfigSetting.Text = "Restore Configuration Status";
			this.m_RestoreConfigSetting.UseVisualStyleBackColor = true;
			// 
			// ucImportPath
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_RestoreConfigSetting);
			this.Controls.Add(this.m_CreateNewProgramData);
			this.Controls.Add(this.m_lbModuleName);
			this.Controls.Add(this.m_ModuleName);
			this.Controls.Add(this.m_lbProcessPaths);
			this.Controls.Add(this.m_ProcessPaths);
			this.Controls.Add(this.m_NewPathPartName);
			this.Controls.Add(this.m_lbNewPathPartName);
			this.Controls.Add(this.m_ImportReference);
			this.Controls.Add(this.m_Description);
			this.Controls.Add(this.m_lbWorkObject);
			this.Controls.Add(this.m_WorkObject);
			this.Controls.Add(this.m_lbTool);
			this.Controls.Add(this.m_Tool);
			this.Controls.Add(this.m_OK);
			this.Controls.Add(this.m_Cancel);
			this.Controls.Add(this.m_lbImportReference);
			this.Controls.Add(this.m_ExportedWithReference);
			this.Controls.Add(this.m_lbExportedWithReference);
			this.Controls.Add(this.m_lbDescription);
			this.Name = "ucImportPath";
			this.Size = new System.Drawing.Size(272, 542);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion



	}
}
