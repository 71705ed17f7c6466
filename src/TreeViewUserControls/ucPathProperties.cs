/*
 * Edits the properties of one path procedure in a robot task, together with the optional
 * "menudata" declaration that goes with it. The fields covered are path name, module, category,
 * description, tasks, stations, valid position, flags, PLC code and image. One InitRsObjects
 * overload prepares a new setup or service path, and the other loads an existing path found by its
 * tree node text. One of them must run first, because every other member reads _lgTask and
 * MenuDataDescription. Change handlers check names and report OK/Apply state to the base class.
 * The shared _blockEventFlag keeps handlers quiet while the code itself writes to controls.
 * ApplyChanges and DataIsValid copy the control values back into ModuleName and
 * MenuDataDescription, building the menudata expression string from the controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.CAPI;
using ProcessPac.Common;
using ProcessPac.GenericData;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.Properties;
using ProcessPac.ppSupport;
using ProcessPac.TreeViewNodeData;

namespace ProcessPac.TreeViewUserControls
{
	public class ucPathProperties : UCBase
	{
		/// <summary>
		/// Static, so every instance shares it; it is used as the initial folder of the image file
		/// dialog.
		/// </summary>
		public static string DefaultImportDirectory = "";

		/// <summary>
		/// Latch that makes SendApplyEnabled(true) go out only once; nothing shown here resets it.
		/// </summary>
		private bool _ApplyEnabled;

		/// <summary>
		/// True only after the create-mode InitRsObjects; while it stays set, the description
		/// follows the path name as it is typed.
		/// </summary>
		private bool _AutoFillDescription;

		private LgController _LgController;

		private LgTask _lgTask;

		/// <summary>
		/// Set by ApplyChanges when the derived data name changes; it makes pvDataIsValidInTask
		/// re-check that name. It is never cleared here.
		/// </summary>
		private bool _menuDataNameChanged;

		/// <summary>
		/// Filled lazily the first time the module combo gets focus, then used by pvGetModuleName
		/// to map typed text to a known module.
		/// </summary>
		private PpModuleInfoList _ModuleInfoList;

		/// <summary>
		/// Set by ApplyChanges when the module name changes; it makes pvDataIsValidInTask check the
		/// module name.
		/// </summary>
		private bool _moduleNameChanged;

		private IContainer components;

		private ComboBox m_ModuleName;

		private Label m_lbModuleName;

		private Label m_lbPathName;

		private TextBox m_PathName;

		private GroupBox m_grMenuData;

		private CheckBox m_IncludeMenuData;

		private TextBox m_Description;

		private Label m_lbDescription;

		private GroupBox m_grTasks;

		private Label m_lbValidOnStations;

		private MaskedTextBox m_ValidOnStations;

		private Label m_lbPlcCode;

		private MaskedTextBox m_PlcCode;

		private Label m_lbValidPosition;

		private CheckBox m_AllowAfterError;

		private ComboBox m_ValidPosition;

		private CheckBox m_BlockOtherTasks;

		private Label m_lbImageFile;

		private PictureBox m_pbImage;

		private Label m_ImageFile;

		private Button m_ChangeImage;

		private Label m_lbCategory;

		private ComboBox m_Category;

		private Label m_lbImageSize;

		private Label m_ImageSize;

		private ToolTip m_ToolTip;

		private Label m_DataName;

		private ErrorProvider ErrorProviderControl;

		/// <summary>
		/// 1 for a setup cycle and 2 for anything else, chosen from the node type in InitRsObjects.
		/// It feeds DefaultMenuDataName and MenuData.Type.
		/// </summary>
		public int MenuDataType { get; private set; } = 1;

		public string PathName => Helper.RemoveDoubleQuotes(m_PathName.Text);

		/// <summary>
		/// Null until ApplyChanges first runs; after that it holds the result of pvGetModuleName.
		/// </summary>
		public string ModuleName { get; private set; }

		public bool IncludeMenuData => m_IncludeMenuData.Checked;

		public PpGenericDataDescription MenuDataDescription { get; private set; }

		/// <summary>
		/// Counts checked task boxes but skips the current task, whose box is always checked and
		/// disabled. The cast holds because pvFillTasksGrid puts only CheckBoxes in m_grTasks.
		/// </summary>
		public int SelectedOtherTasksCount
		{
			get
			{
				int num = 0;
				for (int i = 0; i < m_grTasks.Controls.Count; i++)
				{
					CheckBox checkBox = (CheckBox)m_grTasks.Controls[i];
					if (checkBox.Checked && checkBox.Text != _lgTask.Task.Name)
					{
						num++;
					}
				}
				return num;
			}
		}

		/// <summary>
		/// Returns controller task indices read from each box's Tag, in control order. The array is
		/// sized by SelectedOtherTasksCount so that both use the same filter.
		/// </summary>
		public int[] SelectedOtherTasksIndexList
		{
			get
			{
				int num = 0;
				int[] array = new int[SelectedOtherTasksCount];
				RsIrc5Controller rsIrc5Controller = (RsIrc5Controller)_lgTask.Task.Parent;
				for (int i = 0; i < m_grTasks.Controls.Count; i++)
				{
					CheckBox checkBox = (CheckBox)m_grTasks.Controls[i];
					if (checkBox.Checked && checkBox.Text != _lgTask.Task.Name)
					{
						array[num] = (int)checkBox.Tag;
						num++;
					}
				}
				return array;
			}
		}

		/// <summary>
		/// The flag is set before InitializeComponent wires the TextChanged handlers, so they do
		/// nothing until an InitRsObjects clears it at its end.
		/// </summary>
		public ucPathProperties()
		{
			_blockEventFlag = true;
			InitializeComponent();
			BuildControls();
			_LgController = null;
			_lgTask = null;
		}

		private void m_lbDataName_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// An empty name disables OK without raising the flag. A valid name refreshes the menudata
		/// name label and enables Apply and OK. The flag is raised around this work so that nested
		/// change events are ignored. ErrorProviderControl.Clear removes every error shown,
		/// including one on the path name.
		/// </summary>
		private void m_ModuleName_TextChanged(object sender, EventArgs e)
		{
			if (_blockEventFlag)
			{
				return;
			}
			string text = Helper.RemoveDoubleQuotes(m_ModuleName.Text);
			if (text.Length == 0)
			{
				pvSendEnableOk(enable: false);
				ErrorProviderControl.SetError(m_ModuleName, Resources.OUTPUT_NotAValidRapidName);
				return;
			}
			_blockEventFlag = true;
			ErrorProviderControl.Clear();
			if (_lgTask.Task.IsValidRapidNameInTaskScope(text))
			{
				if (PathName.Length > 0)
				{
					m_DataName.Text = _lgTask.DefaultMenuDataName(PathName, MenuDataType);
				}
				pvSendEnableApply();
				pvSendEnableOk(enable: true);
			}
			else
			{
				ErrorProviderControl.SetError(m_ModuleName, Resources.OUTPUT_NotAValidRapidName);
				pvSendEnableOk(enable: false);
			}
			_blockEventFlag = false;
		}

		/// <summary>
		/// Replaces the designer's fixed captions with resource strings and adds tooltips.
		/// </summary>
		private void BuildControls()
		{
			m_lbPathName.Text = Resources.Label_PathName;
			m_ToolTip.SetToolTip(m_PathName, Resources.PathProperty_ToolTip_PathName);
			m_lbModuleName.Text = Resources.Label_ModuleName;
			m_ToolTip.SetToolTip(m_ModuleName, Resources.PathProperty_ToolTip_ModuleName);
			m_IncludeMenuData.Text = Resources.PathProperty_IncludeMenuData;
			m_ToolTip.SetToolTip(m_IncludeMenuData, Resources.PathProperty_ToolTip_IncludeMenuData);
			m_lbCategory.Text = Resources.PathProperty_Category;
			m_lbDescription.Text = Resources.Label_Description;
			m_ToolTip.SetToolTip(m_Description, Resources.PathProperty_ToolTip_Description);
			m_grTasks.Text = Resources.Label_RunInTasks;
			m_lbValidOnStations.Text = Resources.Label_ValidOnStations;
			m_ToolTip.SetToolTip(m_ValidOnStations, Resources.Tooltip_ValidOnStations);
			m_lbValidPosition.Text = Resources.PathProperty_ValidAtPosition;
			m_ToolTip.SetToolTip(m_ValidPosition, Resources.PathProperty_ToolTip_ValidAtPosition);
			m_AllowAfterError.Text = Resources.PathProperty_AllowAfterError;
			m_ToolTip.SetToolTip(m_AllowAfterError, Resources.PathProperty_ToolTip_AllowAfterError);
			m_BlockOtherTasks.Text = Resources.PathProperty_BlockOtherTasks;
			m_ToolTip.SetToolTip(m_BlockOtherTasks, Resources.PathProperty_ToolTip_BlockOtherTasks);
			m_lbPlcCode.Text = Resources.Label_PlcCode;
			m_ToolTip.SetToolTip(m_PlcCode, Resources.Tooltip_PlcCode);
			m_lbImageFile.Text = Resources.Label_ImageFile;
			m_lbImageSize.Text = Resources.Label_ImageSize;
			m_ToolTip.SetToolTip(m_ChangeImage, Resources.Tooltip_SelectImageFile);
		}

		private void pvSendEnableApply()
		{
			if (!_ApplyEnabled)
			{
				_ApplyEnabled = true;
				SendApplyEnabled(enable: true);
			}
		}

		/// <summary>
		/// Create mode. _lgTask has to be set before pvFillTasksGrid, which reads its parent
		/// controller. The module combo starts with just the task's setup or service module, and
		/// more are added on first focus. The menudata template is a copy of the first default
		/// "menudata" entry, renamed from the path name. Handlers are attached only after the
		/// controls are filled, so filling them raises nothing. Always returns true.
		/// </summary>
		public bool InitRsObjects(LgTask LgTask, string InitPathName, eNodeType NodeType)
		{
			_lgTask = LgTask;
			RsIrc5Controller robotControllerParent = (RsIrc5Controller)_lgTask.Task.Parent;
			_LgController = new LgController(robotControllerParent);
			_LgController.UpdateVcImageFileDirectoryList();
			PpRsControllerInfo pPRSControllerInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo((RsIrc5Controller)_lgTask.Task.Parent);
			pvFillTasksGrid();
			m_PathName.Text = InitPathName;
			// Keeps the starting name so that pvDataIsValidInTask checks the path name only after
			// it has been changed.
			m_PathName.Tag = m_PathName.Text;
			string vcSetupModuleName;
			if (NodeType == eNodeType.SetupCycle)
			{
				vcSetupModuleName = _lgTask.VcSetupModuleName;
				MenuDataType = 1;
				m_pbImage.Image = Resources.GapSetupIcon32;
			}
			else
			{
				vcSetupModuleName = _lgTask.VcServiceModuleName;
				MenuDataType = 2;
				m_pbImage.Image = Resources.GapServiceIcon32;
			}
			m_pbImage.SizeMode = PictureBoxSizeMode.Zoom;
			m_ModuleName.Items.Add(vcSetupModuleName);
			m_ModuleName.SelectedIndex = 0;
			m_ModuleName.Tag = string.Empty;
			m_ModuleName.Enter += m_ModuleName_Enter;
			// Without a production manager the menudata section is switched off completely.
			if (pPRSControllerInfo.HasProductionManager)
			{
				m_IncludeMenuData.Checked = true;
			}
			else
			{
				m_IncludeMenuData.Checked = false;
				m_IncludeMenuData.Enabled = false;
				m_grMenuData.Enabled = false;
			}
			MenuDataDescription = AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType("menudata");
			// For example, path "Clean" with type 1 gets whatever name DefaultMenuDataName gives
			// for those two inputs. ApplyChanges recomputes it the same way later.
			MenuDataDescription.DataName = _lgTask.DefaultMenuDataName(m_PathName.Text, MenuDataType);
			m_DataName.Text = MenuDataDescription.DataName;
			pvUpdateMenuDataControls(MenuDataDescription.Expression, string.Empty, Modify: false);
			m_Description.Text = m_PathName.Text;
			_AutoFillDescription = true;
			m_Description.TextChanged += Description_Changed;
			m_PathName.TextChanged += m_PathName_TextChanged;
			m_PlcCode.TextChanged += m_PlcCode_TextChanged;
			m_PathName.Select();
			_blockEventFlag = false;
			return true;
		}

		/// <summary>
		/// Edit mode. It returns false if no path procedure has the node's text, and in that case
		/// it returns before any handler is attached or the event block is lifted.
		/// </summary>
		public bool InitRsObjects(LgTask LgTask, TreeNode PathNode)
		{
			NodeBase nodeBase = (NodeBase)PathNode.Tag;
			_lgTask = LgTask;
			RsIrc5Controller robotControllerParent = (RsIrc5Controller)_lgTask.Task.Parent;
			_LgController = new LgController(robotControllerParent);
			_LgController.UpdateVcImageFileDirectoryList();
			PpRsControllerInfo pPRSControllerInfo = MainClass.myVc.RsVirtControllers.FindRsControllerInfo((RsIrc5Controller)_lgTask.Task.Parent);
			pvFillTasksGrid();
			RsPathProcedure rsPathProcedure = _lgTask.FindPathProcedure(PathNode.Text);
			if (rsPathProcedure == null)
			{
				return false;
			}
			LgPath lgPath = new LgPath(rsPathProcedure);
			m_PathName.Text = lgPath.Path.Name;
			// The original name, compared in pvDataIsValidInTask so that an unchanged name is not
			// checked again.
			m_PathName.Tag = m_PathName.Text;
			m_ModuleName.Items.Add(lgPath.Path.ModuleName);
			m_ModuleName.SelectedIndex = 0;
			m_ModuleName.Tag = lgPath.Path.ModuleName;
			m_ModuleName.Enter += m_ModuleName_Enter;
			string name;
			if (nodeBase.NodeType == eNodeType.SetupCycle)
			{
				name = lgPath.SetupDataName;
				MenuDataType = 1;
				m_pbImage.Image = Resources.GapSetupIcon32;
			}
			else
			{
				name = lgPath.ServiceDataName;
				MenuDataType = 2;
				m_pbImage.Image = Resources.GapServiceIcon32;
			}
			m_pbImage.SizeMode = PictureBoxSizeMode.Zoom;
			// An empty data name means the path has no menudata yet, so a default name is made and
			// the section starts unchecked.
			if (name == string.Empty)
			{
				name = _lgTask.DefaultMenuDataName(m_PathName.Text, MenuDataType);
				m_IncludeMenuData.Checked = false;
				m_grMenuData.Enabled = false;
			}
			else if (pPRSControllerInfo.HasProductionManager)
			{
				m_IncludeMenuData.Checked = true;
				m_grMenuData.Enabled = true;
			}
			// This check runs after the one above, so a controller without a production manager
			// always disables the section, whatever the path holds.
			if (!pPRSControllerInfo.HasProductionManager)
			{
				m_IncludeMenuData.Checked = false;
				m_IncludeMenuData.Enabled = false;
				m_grMenuData.Enabled = false;
			}
			MenuDataDescription = null;
			// The existing declaration is used when one is found. Otherwise a default copy carries
			// the name and the box is unchecked.
			RsGenericDataDeclaration rsGenericDataDeclaration = _lgTask.FindGenericDataByTypeAndName("menudata", name);
			if (rsGenericDataDeclaration != null)
			{
				MenuDataDescription = new PpGenericDataDescription(rsGenericDataDeclaration);
			}
			if (MenuDataDescription == null)
			{
				MenuDataDescription = AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType("menudata");
				MenuDataDescription.DataName = name;
				m_IncludeMenuData.Checked = false;
			}
			m_DataName.Text = MenuDataDescription.DataName;
			m_PathName.Select();
			// Modify is true so the task boxes take their state from the stored task list.
			pvUpdateMenuDataControls(MenuDataDescription.Expression, name, Modify: true);
			m_PathName.TextChanged += m_PathName_TextChanged;
			_AutoFillDescription = false;
			// In edit mode any field change enables Apply. The current task's box is skipped
			// because it is disabled.
			m_ModuleName.TextChanged += SendEnableApply;
			m_Category.TextChanged += SendEnableApply;
			m_Description.TextChanged += SendEnableApply;
			m_ValidOnStations.TextChanged += SendEnableApply;
			m_ValidPosition.SelectedIndexChanged += SendEnableApply;
			m_AllowAfterError.CheckedChanged += SendEnableApply;
			m_BlockOtherTasks.CheckedChanged += SendEnableApply;
			m_PlcCode.TextChanged += m_PlcCode_TextChanged;
			for (int i = 0; i < m_grTasks.Controls.Count; i++)
			{
				CheckBox checkBox = (CheckBox)m_grTasks.Controls[i];
				if (checkBox.Text != _lgTask.Task.Name)
				{
					checkBox.CheckedChanged += SendEnableApply;
				}
			}
			_blockEventFlag = false;
			return true;
		}

		/// <summary>
		/// Checks the data in the current task first. If asked, it then checks every other checked
		/// task, built from the controller task at the box's Tag index. It stops at the first
		/// failure. Each check runs ApplyChanges again.
		/// </summary>
		public bool DataIsValid(bool CheckMutlippleTasks)
		{
			if (!pvDataIsValidInTask(_lgTask))
			{
				return false;
			}
			if (CheckMutlippleTasks)
			{
				RsIrc5Controller rsIrc5Controller = (RsIrc5Controller)_lgTask.Task.Parent;
				for (int i = 0; i < m_grTasks.Controls.Count; i++)
				{
					CheckBox checkBox = (CheckBox)m_grTasks.Controls[i];
					if (checkBox.Checked && checkBox.Text != _lgTask.Task.Name)
					{
						LgTask lgTask = new LgTask(rsIrc5Controller.Tasks[(int)checkBox.Tag]);
						if (!pvDataIsValidInTask(lgTask))
						{
							return false;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// ApplyChanges runs first so that ModuleName and the data name are up to date before they
		/// are checked. Each name is checked only when it has changed. On success the expression
		/// and sync flags are written again, the same way ApplyChanges writes them.
		/// </summary>
		private bool pvDataIsValidInTask(LgTask LgTask)
		{
			ApplyChanges();
			if (PathName != (string)m_PathName.Tag && !LgTask.IsValidPathName(m_lbPathName.Text, PathName))
			{
				return false;
			}
			if (_moduleNameChanged && !LgTask.IsValidRapidName(m_lbModuleName.Text, string.Empty, ModuleName))
			{
				return false;
			}
			if (_menuDataNameChanged && !LgTask.IsValidRapidName("menudata", "menudata", MenuDataDescription.DataName))
			{
				return false;
			}
			MenuDataDescription.Expression = pvGetMenuDataExpression();
			MenuDataDescription.SyncToProcDataModule = false;
			MenuDataDescription.SyncToProgramModule = true;
			return true;
		}

		/// <summary>
		/// The data name always comes from the current path name and MenuDataType, so renaming the
		/// path renames the menudata and sets _menuDataNameChanged. MenuDataDescription must
		/// already be set by InitRsObjects.
		/// </summary>
		public override void ApplyChanges()
		{
			base.ApplyChanges();
			string text = pvGetModuleName();
			if (ModuleName != text)
			{
				ModuleName = text;
				_moduleNameChanged = true;
			}
			string text2 = _lgTask.DefaultMenuDataName(PathName, MenuDataType);
			if (text2 != MenuDataDescription.DataName)
			{
				MenuDataDescription.DataName = text2;
				_menuDataNameChanged = true;
			}
			MenuDataDescription.Expression = pvGetMenuDataExpression();
			MenuDataDescription.SyncToProcDataModule = false;
			MenuDataDescription.SyncToProgramModule = true;
		}

		/// <summary>
		/// Parses an expression and spreads its fields over the controls. The image is searched for
		/// only when a file name is present; otherwise the size label is cleared.
		/// </summary>
		private void pvUpdateMenuDataControls(string Expression, string PresentDataMenuDataName, bool Modify)
		{
			MenuData menuData = new MenuData(Expression);
			menuData.SplitCategoryAndDescription(out var Category, out var Description);
			pvUpdateCategoryList(Category, PresentDataMenuDataName);
			m_Description.Text = Description;
			m_ImageFile.Text = menuData.ImageFileName;
			// Keeps the loaded file name next to the label text.
			m_ImageFile.Tag = m_ImageFile.Text;
			if (m_ImageFile.Text != string.Empty)
			{
				pvLoadImageFileToImageControl(m_ImageFile.Text);
			}
			else
			{
				m_ImageSize.Text = "";
			}
			m_ValidOnStations.Text = menuData.ValidStationAsText;
			pvFillValidPositionList(menuData.ValidPosition);
			m_AllowAfterError.Checked = menuData.AllowAfterError;
			m_BlockOtherTasks.Checked = menuData.BlockOtherTasks;
			m_PlcCode.Text = menuData.PlcCode.ToString();
			if (Modify)
			{
				for (int i = 0; i < m_grTasks.Controls.Count; i++)
				{
					CheckBox checkBox = (CheckBox)m_grTasks.Controls[i];
					if (checkBox.Text != _lgTask.Task.Name)
					{
						checkBox.Checked = menuData.TaskListContains(checkBox.Text);
					}
				}
			}
		}

		/// <summary>
		/// Entry 0 is always empty, meaning no category. A present category becomes entry 1 and is
		/// selected. After that come the distinct categories of other menudata in the station,
		/// excluding the declaration named PresentDataMenuDataName.
		/// </summary>
		private void pvUpdateCategoryList(string PresentCategory, string PresentDataMenuDataName)
		{
			ArrayList dataNamesByTypeAsSortedList = _lgTask.GetDataNamesByTypeAsSortedList("menudata", SearchController: false, SearchStation: true, PresentDataMenuDataName);
			m_Category.Items.Clear();
			if (PresentCategory == string.Empty)
			{
				m_Category.Items.Add(string.Empty);
				m_Category.SelectedIndex = 0;
			}
			else
			{
				m_Category.Items.Add(string.Empty);
				m_Category.Items.Add(PresentCategory);
				m_Category.SelectedIndex = 1;
			}
			if (dataNamesByTypeAsSortedList.Count <= 0)
			{
				return;
			}
			for (int i = 0; i < dataNamesByTypeAsSortedList.Count; i++)
			{
				string initialExpression = _lgTask.FindGenericDataByTypeAndName("menudata", (string)dataNamesByTypeAsSortedList[i]).InitialExpression;
				MenuData menuData = new MenuData(initialExpression);
				// Only expressions that split into category and description add a category, and
				// each category is added once.
				if (menuData.SplitCategoryAndDescription(out var Category, out var _) && !m_Category.Items.Contains(Category))
				{
					m_Category.Items.Add(Category);
				}
			}
		}

		/// <summary>
		/// Builds four fixed entries. It selects the one whose Value matches: for example 255
		/// selects index 3, and a value not in the list falls back to index 0.
		/// </summary>
		private void pvFillValidPositionList(byte ValidPosition)
		{
			int selectedIndex = 0;
			m_ValidPosition.Items.Clear();
			m_ValidPosition.Items.Add(new PpGapValidPosition("GAP_SHOW_NEVER", 0));
			m_ValidPosition.Items.Add(new PpGapValidPosition("GAP_SHOW_SAFE", 1));
			m_ValidPosition.Items.Add(new PpGapValidPosition("GAP_SHOW_SERVICE", 2));
			m_ValidPosition.Items.Add(new PpGapValidPosition("GAP_SHOW_ALWAYS", byte.MaxValue));
			for (int i = 0; i < m_ValidPosition.Items.Count; i++)
			{
				if (((PpGapValidPosition)m_ValidPosition.Items[i]).Value == ValidPosition)
				{
					selectedIndex = i;
				}
			}
			m_ValidPosition.SelectedIndex = selectedIndex;
		}

		/// <summary>
		/// Builds the expression from the controls. The description is "Category#Description" when
		/// a category is set, for example "Tools" and "Clean" give "Tools#Clean". The task list
		/// joins every checked box with ':', the current task included, for example "A:B".
		/// </summary>
		private string pvGetMenuDataExpression()
		{
			MenuData menuData = new MenuData();
			if (m_Category.Text.Length > 0)
			{
				menuData.Description = Helper.RemoveDoubleQuotes(m_Category.Text) + "#" + Helper.RemoveDoubleQuotes(m_Description.Text);
			}
			else
			{
				menuData.Description = Helper.RemoveDoubleQuotes(m_Description.Text);
			}
			menuData.ImageFileName = m_ImageFile.Text;
			menuData.PathProcName = PathName;
			menuData.UpdateValidStation(m_ValidOnStations.Text);
			menuData.TaskList = string.Empty;
			for (int i = 0; i < m_grTasks.Controls.Count; i++)
			{
				CheckBox checkBox = (CheckBox)m_grTasks.Controls[i];
				if (checkBox.Checked && menuData.TaskList == string.Empty)
				{
					menuData.TaskList += checkBox.Text;
				}
				else if (checkBox.Checked)
				{
					menuData.TaskList = menuData.TaskList + ":" + checkBox.Text;
				}
			}
			PpGapValidPosition ppGapValidPosition = (PpGapValidPosition)m_ValidPosition.SelectedItem;
			menuData.ValidPosition = ppGapValidPosition.Value;
			menuData.AllowAfterError = m_AllowAfterError.Checked;
			menuData.Type = MenuDataType;
			menuData.MinUserLevel = 0;
			menuData.BlockOtherTasks = m_BlockOtherTasks.Checked;
			// Spaces are removed before conversion. An empty result leaves PlcCode at the value a
			// new MenuData has.
			string plcText = m_PlcCode.Text.Replace(" ", "");
			if (plcText.Length > 0)
			{
				menuData.PlcCode = Convert.ToInt32(plcText);
			}
			return menuData.ToString();
		}

		/// <summary>
		/// A selected ppModuleInfo wins. Otherwise the trimmed text without quotes is used, mapped
		/// to its list entry when _ModuleInfoList knows it. The result is empty when the combo is
		/// blank.
		/// </summary>
		private string pvGetModuleName()
		{
			string text = string.Empty;
			if (m_ModuleName.SelectedItem != null && m_ModuleName.SelectedItem is ppModuleInfo)
			{
				text = ((ppModuleInfo)m_ModuleName.SelectedItem).Name;
			}
			if (text == string.Empty && m_ModuleName.Text.Trim().Length > 0)
			{
				text = Helper.RemoveDoubleQuotes(m_ModuleName.Text.Trim());
				if (_ModuleInfoList != null && _ModuleInfoList.Contains(text))
				{
					text = _ModuleInfoList.GetByModuleName(m_ModuleName.Text.Trim()).Name;
				}
			}
			return text;
		}

		/// <summary>
		/// Adds one box for each robot or arm task, with the controller task index in Tag.
		/// Positions come from the raw index i, including skipped tasks. Even indices go at y 18
		/// and odd ones at y 39, and x grows by 20 after each odd index. So index 0 sits at (6,18),
		/// index 1 at (6,39) and index 2 at (26,18).
		/// </summary>
		private void pvFillTasksGrid()
		{
			int num = 18;
			int num2 = 39;
			int num3 = 6;
			m_grTasks.Controls.Clear();
			RsIrc5Controller rsIrc5Controller = (RsIrc5Controller)_lgTask.Task.Parent;
			for (int i = 0; i < rsIrc5Controller.Tasks.Count; i++)
			{
				RsTask rsTask = rsIrc5Controller.Tasks[i];
				if (rsTask.Mechanism == null || (rsTask.Mechanism.MechanismType != MechanismType.Robot && rsTask.Mechanism.MechanismType != MechanismType.Arm))
				{
					continue;
				}
				CheckBox checkBox = new CheckBox();
				checkBox.Enabled = true;
				checkBox.Tag = i;
				checkBox.Text = rsTask.Name;
				if (i % 2 == 0)
				{
					checkBox.Location = new Point(num3, num);
				}
				else
				{
					checkBox.Location = new Point(num3, num2);
					num3 += 20;
				}
				// The current task is always selected and cannot be unchecked.
				if (_lgTask.Task.Name == rsTask.Name)
				{
					checkBox.Enabled = false;
					checkBox.Checked = true;
				}
				m_grTasks.Controls.Add(checkBox);
			}
		}

		/// <summary>
		/// Blank text becomes "0". Writing it back raises this handler once more with "0". This
		/// handler does not check _blockEventFlag.
		/// </summary>
		private void m_PlcCode_TextChanged(object sender, EventArgs e)
		{
			string text = Helper.RemoveDoubleQuotes(m_PlcCode.Text);
			if (m_PlcCode.Text.Trim() == "")
			{
				text = Convert.ToString(0);
				m_PlcCode.Text = text;
			}
			ErrorProviderControl.Clear();
			if (text.Contains(" "))
			{
				pvSendEnableOk(enable: false);
				ErrorProviderControl.SetError(m_lbPlcCode, Resources.OUTPUT_NotAValidPLCCode);
				Helper.OutputLog(LogMessageSeverity.Error, _lgTask.Task.Name + ": " + m_PlcCode.Text, Resources.OUTPUT_NotAValidPLCCode);
			}
			else
			{
				_lgTask.Task.IsValidRapidNameInTaskScope(text);
				pvSendEnableOk(enable: true);
				pvSendEnableApply();
			}
		}

		/// <summary>
		/// Unlike the module handler, this one clears errors only when the name is valid. While
		/// auto-fill is on it copies the path name into the description. That copy raises
		/// Description_Changed, but the raised flag stops it from turning auto-fill off.
		/// </summary>
		private void m_PathName_TextChanged(object sender, EventArgs e)
		{
			if (_blockEventFlag)
			{
				return;
			}
			string text = Helper.RemoveDoubleQuotes(m_PathName.Text);
			if (text.Length == 0)
			{
				pvSendEnableOk(enable: false);
				ErrorProviderControl.SetError(m_lbPathName, Resources.OUTPUT_NotAValidRapidName);
				return;
			}
			_blockEventFlag = true;
			if (_lgTask.Task.IsValidRapidNameInTaskScope(text))
			{
				if (_AutoFillDescription)
				{
					m_Description.Text = m_PathName.Text;
				}
				if (PathName.Length > 0)
				{
					m_DataName.Text = _lgTask.DefaultMenuDataName(PathName, MenuDataType);
				}
				ErrorProviderControl.Clear();
				pvSendEnableApply();
				pvSendEnableOk(enable: true);
			}
			else
			{
				pvSendEnableOk(enable: false);
				ErrorProviderControl.SetError(m_lbPathName, Resources.OUTPUT_NotAValidRapidName);
			}
			_blockEventFlag = false;
		}

		private void pvSendEnableOk(bool enable)
		{
			SendOKEnabled(enable);
		}

		private void SendEnableApply(object sender, EventArgs e)
		{
			if (!_blockEventFlag)
			{
				pvSendEnableApply();
			}
		}

		/// <summary>
		/// A user edit of the description ends the auto-fill from the path name.
		/// </summary>
		private void Description_Changed(object sender, EventArgs e)
		{
			if (!_blockEventFlag)
			{
				_AutoFillDescription = false;
				pvSendEnableApply();
			}
		}

		/// <summary>
		/// Runs only while the combo still holds its single seed item, so the module list is built
		/// once. It merges modules known to the virtual controller with the modules in use, then
		/// adds open, non-system modules as ppModuleInfo items, which pvGetModuleName recognises.
		/// </summary>
		private void m_ModuleName_Enter(object sender, EventArgs e)
		{
			if (m_ModuleName.Items.Count != 1)
			{
				return;
			}
			_ModuleInfoList = MainClass.myVc.GetModuleList(_lgTask.Task);
			PpModuleInfoList usedModuleList = _lgTask.GetUsedModuleList();
			if (usedModuleList.Count > 0)
			{
				_ModuleInfoList.AddList(usedModuleList);
			}
			if (_ModuleInfoList.Count <= 0)
			{
				return;
			}
			if (_ModuleInfoList.Count > 1)
			{
				_ModuleInfoList.Sort();
			}
			for (int i = 0; i < _ModuleInfoList.Count; i++)
			{
				if (_ModuleInfoList[i].Name != m_ModuleName.SelectedText && _ModuleInfoList[i].IsOpen && !_ModuleInfoList[i].IsSystem)
				{
					m_ModuleName.Items.Add(_ModuleInfoList[i]);
				}
			}
		}

		/// <summary>
		/// The group's enabled state follows the checkbox; IncludeMenuData exposes the same state.
		/// </summary>
		private void m_AddMenuData_CheckedChanged(object sender, EventArgs e)
		{
			if (!_blockEventFlag)
			{
				m_grMenuData.Enabled = m_IncludeMenuData.Checked;
				pvSendEnableApply();
			}
		}

		/// <summary>
		/// The control is disabled while the modal dialog is open. The shortcut places are the
		/// image directories marked ShowInList plus the user project directory. A file picked from
		/// outside those directories is copied to the HOME folder under the controller base
		/// directory. The picture is then reloaded by file name.
		/// </summary>
		private void m_ChangeImage_Click(object sender, EventArgs e)
		{
			Enabled = false;
			ShellOpenFileDialog shellOpenFileDialog = new ShellOpenFileDialog();
			shellOpenFileDialog.Title = "Select Image File";
			shellOpenFileDialog.SetFilter("Image Files(*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF");
			shellOpenFileDialog.InitialDirectory = DefaultImportDirectory;
			List<string> list = new List<string>(5);
			if (_LgController.VcImageFileDirectoryList.Count > 0)
			{
				for (int i = 0; i < _LgController.VcImageFileDirectoryList.Count; i++)
				{
					PpVcImageFileDirectory ppVcImageFileDirectory = _LgController.VcImageFileDirectoryList[i];
					if (ppVcImageFileDirectory.ShowInList)
					{
						list.Add(ppVcImageFileDirectory.Path);
					}
				}
			}
			list.Add(AppConfiguration.UserProjectDirectory);
			shellOpenFileDialog.SetPlaces(list.ToArray());
			if (shellOpenFileDialog.ShowDialog() == DialogResult.OK)
			{
				string fileName = shellOpenFileDialog.FileName;
				m_ImageFile.Text = Path.GetFileName(fileName);
				string directoryName = Path.GetDirectoryName(fileName);
				if (!_LgController.PathInVcImageFileDirectoryList(directoryName))
				{
					string to = _LgController.GetBaseDirectory() + "\\HOME" + "\\" + Path.GetFileName(fileName);
					pvCopyFileIfNotPresent(fileName, to);
				}
				pvLoadImageFileToImageControl(m_ImageFile.Text);
				pvSendEnableApply();
			}
			Enabled = true;
		}

		/// <summary>
		/// Searches the image directories in order and shows the first file that exists. The size
		/// label shows Size.ToString, such as "{Width=32, Height=32}". If no file is found, only
		/// the size label is cleared.
		/// </summary>
		private void pvLoadImageFileToImageControl(string ImageFileName)
		{
			bool flag = false;
			for (int i = 0; i < _LgController.VcImageFileDirectoryList.Count; i++)
			{
				string path = Path.Combine(_LgController.VcImageFileDirectoryList[i].Path, ImageFileName);
				if (File.Exists(path))
				{
					m_pbImage.Image = Image.FromFile(path);
					m_ImageSize.Text = m_pbImage.Image.Size.ToString();
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				m_ImageSize.Text = "";
			}
		}

		/// <summary>
		/// An existing destination is left as it is. Any exception from the check or the copy is
		/// logged as a warning and not passed on.
		/// </summary>
		private void pvCopyFileIfNotPresent(string From, string To)
		{
			try
			{
				if (!File.Exists(To))
				{
					File.Copy(From, To);
				}
			}
			catch
			{
				Helper.OutputLog(LogMessageSeverity.Warning, Resources.OUTPUT_FailedToCopyFile, From);
			}
		}

		/// <summary>
		/// Disposes the components container, which owns the tooltip and the error provider.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. It also wires the module, path, image button and include-menu-data
		/// handlers, which stay inactive while _blockEventFlag is set. The masks allow eight
		/// single-digit station fields and a six-digit PLC code.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_ModuleName = new System.Windows.Forms.ComboBox();
			this.m_lbModuleName = new System.Windows.Forms.Label();
			this.m_lbPathName = new System.Windows.Forms.Label();
			this.m_PathName = new System.Windows.Forms.TextBox();
			this.m_grMenuData = new System.Windows.Forms.GroupBox();
			this.m_DataName = new System.Windows.Forms.Label();
			this.m_ImageSize = new System.Windows.Forms.Label();
			this.m_lbImageSize = new System.Windows.Forms.Label();
			this.m_Category = new System.Windows.Forms.ComboBox();
			this.m_lbCategory = new System.Windows.Forms.Label();
			this.m_ChangeImage = new System.Windows.Forms.Button();
			this.m_ImageFile = new System.Windows.Forms.Label();
			this.m_pbImage = new System.Windows.Forms.PictureBox();
			this.m_lbImageFile = new System.Windows.Forms.Label();
			this.m_BlockOtherTasks = new System.Windows.Forms.CheckBox();
			this.m_ValidPosition = new System.Windows.Forms.ComboBox();
			this.m_lbValidPosition = new System.Windows.Forms.Label();
			this.m_AllowAfterError = new System.Windows.Forms.CheckBox();
			this.m_PlcCode = new System.Windows.Forms.MaskedTextBox();
			this.m_lbPlcCode = new System.Windows.Forms.Label();
			this.m_ValidOnStations = new System.Windows.Forms.MaskedTextBox();
			this.m_lbValidOnStations = new System.Windows.Forms.Label();
			this.m_grTasks = new System.Windows.Forms.GroupBox();
			this.m_lbDescription = new System.Windows.Forms.Label();
			this.m_Description = new System.Windows.Forms.TextBox();
			this.m_IncludeMenuData = new System.Windows.Forms.CheckBox();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.ErrorProviderControl = new System.Windows.Forms.ErrorProvider(this.components);
			this.m_grMenuData.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbImage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ErrorProviderControl)).BeginInit();
			base.SuspendLayout();
			this.m_ModuleName.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.m_ModuleName.FormattingEnabled = true;
			this.m_ModuleName.Location = new System.Drawing.Point(4, 62);
			this.m_ModuleName.Name = "m_ModuleName";
			this.m_ModuleName.Size = new System.Drawing.Size(248, 21);
			this.m_ModuleName.TabIndex = 0;
			this.m_ModuleName.TextChanged += new System.EventHandler(m_ModuleName_TextChanged);
			this.m_lbModuleName.AutoSize = true;
			this.m_lbModuleName.Location = new System.Drawing.Point(3, 44);
			this.m_lbModuleName.Name = "m_lbModuleName";
			this.m_lbModuleName.Size = new System.Drawing.Size(73, 13);
			this.m_lbModuleName.TabIndex = 1;
			this.m_lbModuleName.Text = "Module Name";
			this.m_lbModuleName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_lbPathName.AutoSize = true;
			this.m_lbPathName.Location = new System.Drawing.Point(3, 1);
			this.m_lbPathName.Name = "m_lbPathName";
			this.m_lbPathName.Size = new System.Drawing.Size(60, 13);
			this.m_lbPathName.TabIndex = 2;
			this.m_lbPathName.Text = "Path Name";
			this.m_PathName.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.m_PathName.Location = new System.Drawing.Point(4, 19);
			this.m_PathName.Name = "m_PathName";
			this.m_PathName.Size = new System.Drawing.Size(248, 20);
			this.m_PathName.TabIndex = 3;
			this.m_PathName.TextChanged += new System.EventHandler(m_PathName_TextChanged);
			this.m_grMenuData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
			this.m_grMenuData.Controls.Add(this.m_DataName);
			this.m_grMenuData.Controls.Add(this.m_ImageSize);
			this.m_grMenuData.Controls.Add(this.m_lbImageSize);
			this.m_grMenuData.Controls.Add(this.m_Category);
			this.m_grMenuData.Controls.Add(this.m_lbCategory);
			this.m_grMenuData.Controls.Add(this.m_ChangeImage);
			this.m_grMenuData.Controls.Add(this.m_ImageFile);
			this.m_grMenuData.Controls.Add(this.m_pbImage);
			this.m_grMenuData.Controls.Add(this.m_lbImageFile);
			this.m_grMenuData.Controls.Add(this.m_BlockOtherTasks);
			this.m_grMenuData.Controls.Add(this.m_ValidPosition);
			this.m_grMenuData.Controls.Add(this.m_lbValidPosition);
			this.m_grMenuData.Controls.Add(this.m_AllowAfterError);
			this.m_grMenuData.Controls.Add(this.m_PlcCode);
			this.m_grMenuData.Controls.Add(this.m_lbPlcCode);
			this.m_grMenuData.Controls.Add(this.m_ValidOnStations);
			this.m_grMenuData.Controls.Add(this.m_lbValidOnStations);
			this.m_grMenuData.Controls.Add(this.m_grTasks);
			this.m_grMenuData.Controls.Add(this.m_lbDescription);
			this.m_grMenuData.Controls.Add(this.m_Description);
			this.m_grMenuData.Location = new System.Drawing.Point(3, 104);
			this.m_grMenuData.Name = "m_grMenuData";
			this.m_grMenuData.Size = new System.Drawing.Size(286, 357);
			this.m_grMenuData.TabIndex = 4;
			this.m_grMenuData.TabStop = false;
			this.m_DataName.AutoSize = true;
			this.m_DataName.Location = new System.Drawing.Point(6, 14);
			this.m_DataName.Name = "m_DataName";
			this.m_DataName.Size = new System.Drawing.Size(61, 13);
			this.m_DataName.TabIndex = 34;
			this.m_DataName.Text = "Data Name";
			this.m_ImageSize.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.m_ImageSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.m_ImageSize.Location = new System.Drawing.Point(103, 311);
			this.m_ImageSize.Name = "m_ImageSize";
			this.m_ImageSize.Size = new System.Drawing.Size(146, 21);
			this.m_ImageSize.TabIndex = 32;
			this.m_ImageSize.Text = "Image Size";
			this.m_lbImageSize.AutoSize = true;
			this.m_lbImageSize.Location = new System.Drawing.Point(101, 291);
			this.m_lbImageSize.Name = "m_lbImageSize";
			this.m_lbImageSize.Size = new System.Drawing.Size(59, 13);
			this.m_lbImageSize.TabIndex = 31;
			this.m_lbImageSize.Text = "Image Size";
			this.m_Category.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.m_Category.FormattingEnabled = true;
			this.m_Category.Location = new System.Drawing.Point(75, 32);
			this.m_Category.Name = "m_Category";
			this.m_Category.Size = new System.Drawing.Size(174, 21);
			this.m_Category.TabIndex = 30;
			this.m_lbCategory.AutoSize = true;
			this.m_lbCategory.Location = new System.Drawing.Point(6, 35);
			this.m_lbCategory.Name = "m_lbCategory";
			this.m_lbCategory.Size = new System.Drawing.Size(49, 13);
			this.m_lbCategory.TabIndex = 29;
			this.m_lbCategory.Text = "Category";
			this.m_ChangeImage.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.m_ChangeImage.Location = new System.Drawing.Point(218, 266);
			this.m_ChangeImage.Name = "m_ChangeImage";
			this.m_ChangeImage.Size = new System.Drawing.Size(30, 20);
			this.m_ChangeImage.TabIndex = 28;
			this.m_ChangeImage.Text = "...";
			this.m_ChangeImage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.m_ChangeImage.UseVisualStyleBackColor = true;
			this.m_ChangeImage.Click += new System.EventHandler(m_ChangeImage_Click);
			this.m_ImageFile.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.m_ImageFile.BackColor = System.Drawing.SystemColors.Window;
			this.m_ImageFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_ImageFile.Location = new System.Drawing.Point(103, 266);
			this.m_ImageFile.Name = "m_ImageFile";
			this.m_ImageFile.Size = new System.Drawing.Size(109, 20);
			this.m_ImageFile.TabIndex = 27;
			this.m_ImageFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_pbImage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.m_pbImage.Location = new System.Drawing.Point(8, 266);
			this.m_pbImage.Name = "m_pbImage";
			this.m_pbImage.Size = new System.Drawing.Size(85, 85);
			this.m_pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.m_pbImage.TabIndex = 26;
			this.m_pbImage.TabStop = false;
			this.m_lbImageFile.AutoSize = true;
			this.m_lbImageFile.Location = new System.Drawing.Point(7, 250);
			this.m_lbImageFile.Name = "m_lbImageFile";
			this.m_lbImageFile.Size = new System.Drawing.Size(52, 13);
			this.m_lbImageFile.TabIndex = 25;
			this.m_lbImageFile.Text = "Image file";
			this.m_BlockOtherTasks.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.m_BlockOtherTasks.AutoSize = true;
			this.m_BlockOtherTasks.Location = new System.Drawing.Point(130, 204);
			this.m_BlockOtherTasks.Name = "m_BlockOtherTasks";
			this.m_BlockOtherTasks.Size = new System.Drawing.Size(114, 17);
			this.m_BlockOtherTasks.TabIndex = 24;
			this.m_BlockOtherTasks.Text = "Block Other Tasks";
			this.m_BlockOtherTasks.UseVisualStyleBackColor = true;
			this.m_ValidPosition.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.m_ValidPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_ValidPosition.FormattingEnabled = true;
			this.m_ValidPosition.Location = new System.Drawing.Point(104, 227);
			this.m_ValidPosition.Name = "m_ValidPosition";
			this.m_ValidPosition.Size = new System.Drawing.Size(145, 21);
			this.m_ValidPosition.TabIndex = 23;
			this.m_lbValidPosition.AutoSize = true;
			this.m_lbValidPosition.Location = new System.Drawing.Point(5, 230);
			this.m_lbValidPosition.Name = "m_lbValidPosition";
			this.m_lbValidPosition.Size = new System.Drawing.Size(82, 13);
			this.m_lbValidPosition.TabIndex = 22;
			this.m_lbValidPosition.Text = "Valid at Position";
			this.m_AllowAfterError.AutoSize = true;
			this.m_AllowAfterError.Location = new System.Drawing.Point(8, 204);
			this.m_AllowAfterError.Name = "m_AllowAfterError";
			this.m_AllowAfterError.Size = new System.Drawing.Size(101, 17);
			this.m_AllowAfterError.TabIndex = 21;
			this.m_AllowAfterError.Text = "Allow After Error";
			this.m_AllowAfterError.UseVisualStyleBackColor = true;
			this.m_PlcCode.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.m_PlcCode.Location = new System.Drawing.Point(130, 169);
			this.m_PlcCode.Mask = "000000";
			this.m_PlcCode.Name = "m_PlcCode";
			this.m_PlcCode.Size = new System.Drawing.Size(119, 20);
			this.m_PlcCode.TabIndex = 20;
			this.m_lbPlcCode.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.m_lbPlcCode.AutoSize = true;
			this.m_lbPlcCode.Location = new System.Drawing.Point(127, 151);
			this.m_lbPlcCode.Name = "m_lbPlcCode";
			this.m_lbPlcCode.Size = new System.Drawing.Size(55, 13);
			this.m_lbPlcCode.TabIndex = 19;
			this.m_lbPlcCode.Text = "PLC Code";
			this.m_ValidOnStations.Location = new System.Drawing.Point(8, 169);
			this.m_ValidOnStations.Mask = "0,0,0,0,0,0,0,0";
			this.m_ValidOnStations.Name = "m_ValidOnStations";
			this.m_ValidOnStations.Size = new System.Drawing.Size(101, 20);
			this.m_ValidOnStations.TabIndex = 18;
			this.m_lbValidOnStations.AutoSize = true;
			this.m_lbValidOnStations.Location = new System.Drawing.Point(10, 151);
			this.m_lbValidOnStations.Name = "m_lbValidOnStations";
			this.m_lbValidOnStations.Size = new System.Drawing.Size(86, 13);
			this.m_lbValidOnStations.TabIndex = 9;
			this.m_lbValidOnStations.Text = "Valid on Stations";
			this.m_grTasks.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.m_grTasks.Location = new System.Drawing.Point(8, 86);
			this.m_grTasks.Name = "m_grTasks";
			this.m_grTasks.Size = new System.Drawing.Size(241, 62);
			this.m_grTasks.TabIndex = 8;
			this.m_grTasks.TabStop = false;
			this.m_grTasks.Text = "Runs in tasks";
			this.m_lbDescription.AutoSize = true;
			this.m_lbDescription.Location = new System.Drawing.Point(5, 62);
			this.m_lbDescription.Name = "m_lbDescription";
			this.m_lbDescription.Size = new System.Drawing.Size(60, 13);
			this.m_lbDescription.TabIndex = 7;
			this.m_lbDescription.Text = "Description";
			this.m_Description.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.m_Description.Location = new System.Drawing.Point(75, 60);
			this.m_Description.Name = "m_Description";
			this.m_Description.Size = new System.Drawing.Size(174, 20);
			this.m_Description.TabIndex = 6;
			this.m_IncludeMenuData.AutoSize = true;
			this.m_IncludeMenuData.Location = new System.Drawing.Point(5, 89);
			this.m_IncludeMenuData.Name = "m_IncludeMenuData";
			this.m_IncludeMenuData.Size = new System.Drawing.Size(117, 17);
			this.m_IncludeMenuData.TabIndex = 5;
			this.m_IncludeMenuData.Text = "Include Menu Data";
			this.m_IncludeMenuData.UseVisualStyleBackColor = true;
			this.m_IncludeMenuData.CheckedChanged += new System.EventHandler(m_AddMenuData_CheckedChanged);
			this.ErrorProviderControl.ContainerControl = this;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.m_IncludeMenuData);
			base.Controls.Add(this.m_PathName);
			base.Controls.Add(this.m_lbPathName);
			base.Controls.Add(this.m_lbModuleName);
			base.Controls.Add(this.m_ModuleName);
			base.Controls.Add(this.m_grMenuData);
			base.Name = "ucPathProperties";
			base.Size = new System.Drawing.Size(291, 464);
			this.m_grMenuData.ResumeLayout(false);
			this.m_grMenuData.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbImage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ErrorProviderControl)).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
