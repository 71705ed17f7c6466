//********************************************************************************
//			ProcessPac PathViews
//********************************************************************************
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Environment;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Diagnostics;
using System.Windows.Forms;

using ProcessPac;
using ProcessPac.ObjectLogic;
using ProcessPac.Common;
using ProcessPac.ppSupport;
using ProcessPac.TreeViewForms;
using ProcessPac.TreeViewNodeData;
using ProcessPac.OtherForms;
using ProcessPac.CreateUserControls;
using ProcessPac.InstTemplates;
using ProcessPac.Properties;
using ProcessPac.GenericData;
using Process = ProcessPac.InstTemplates.Process;
//********************************************************************************


namespace ProcessPac.PathViews
{
	public partial class PpBrowser : UserControl
	{
		#region Import
		// ==========================================================
		// Import
		private void ImportActionInstructionDescription(RsIrc5Controller Controller, RsTask Task)
		{
			// Imports controller instruction descriptions, process definitions, process templates
			// and search templates from XML files into a RobotStudio task, and fills the browser's
			// template branches with tree nodes. The import methods follow the same pattern: open
			// a multi-select shell file dialog rooted at an INTERNAL\RS subfolder of the
			// controller's base directory, offer the matching HOME\RS folder as an extra place
			// when it exists, and import each chosen file between UndoStepStart and UndoStepEnd
			// with the progress bar running. Tree nodes carry a NodeBase or NodeProcess in their
			// Tag, holding the controller, task and path view list indices that later handlers use
			// to find the task again. Search template nodes are rebuilt from the task's process
			// definitions, and a pose result variable is created for them where needed.
			tabContrl.Enabled = false;

			// Show dialog
			ShellOpenFileDialog openFileDialog = new ShellOpenFileDialog();
			// The dialog title joins the localized menu text and the task name, so the user can
			// see which task receives the files.
			openFileDialog.Title = Resources.BROWSER_POPUPMENU_IMPORT_ACTION_INSTRUCTION + ": " + Task.Name;

			LgController lgController = new LgController(Controller);
			// This folder is used as the initial directory and is added to the places list without
			// an existence check, unlike the HOME folder below.
			string InitialDirectory = Path.Combine(lgController.GetBaseDirectory(), "INTERNAL\\RS\\ActionInstructionDescriptions");
			openFileDialog.InitialDirectory = InitialDirectory;
			openFileDialog.DefaultExt = "xml";

			openFileDialog.SetFilter("ActionInstructionDescriptions (*.xml)|*.xml");

			openFileDialog.MultiSelect = true;
			List<string> places = new List<string>(5);
			places.Add(InitialDirectory);

			// Add Home folder, controller
			string homeFolder = Path.Combine(lgController.GetBaseDirectory(), "HOME\\RS\\ActionInstructionDescriptions");
			// The HOME folder is offered only when it already exists on disk.
			if ( Directory.Exists(homeFolder) )
				places.Add(homeFolder);

			// Add the standard places
			openFileDialog.SetPlaces(places.ToArray());

			// On cancel, nothing is imported and no undo step is opened; only the tab control is
			// re-enabled.
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				string UndoText = Task.Name + " " + Resources.BROWSER_POPUPMENU_IMPORT_ACTION_INSTRUCTION;
				// The undo step opened here is closed with the same text after the loop, so all
				// files chosen in one dialog share this single step.
				this.UndoStepStart(UndoText);
				Helper.StartProgressBar();

				ControllerInstructions ctrInst = new ControllerInstructions(Task);
				string[] filenames = openFileDialog.FileNames.ToArray();
				for (int i = 0; i < filenames.Length; i++)
				{
					// Each file is imported on its own; a failed file shows an error box naming
					// it, and the loop carries on with the next file.
					if ( !ctrInst.ReImportActionInstruction(filenames[i], true) )
						MessageBox.Show(Resources.MSG_NotAbleToImport + ": " + Path.GetFileNameWithoutExtension(filenames[i]) + "\r\n" + Resources.MSG_SeeOutputWindowForMoreInformation, 
							UIHelper.TextApplicationName + " " + UndoText, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				this.UndoStepEnd(UndoText, false);
				Helper.StopProgressBar();
			}
			tabContrl.Enabled = true;
		}
		
		/// <summary>
		/// Same dialog, undo and per-file flow as the action instruction import, but reading from
		/// the MoveInstructionDescriptions folders and calling ReImportMoveInstructionDescription.
		/// </summary>
		private void ImportMoveInstructionDescription(RsIrc5Controller Controller, RsTask Task)
		{
			tabContrl.Enabled = false;

			// Show dialog
			ShellOpenFileDialog openFileDialog = new ShellOpenFileDialog();
			openFileDialog.Title = Resources.BROWSER_POPUPMENU_IMPORT_MOVE_INSTRUCTION + ": " + Task.Name;

			LgController lgController = new LgController(Controller);
			string InitialDirectory = Path.Combine(lgController.GetBaseDirectory(), "INTERNAL\\RS\\MoveInstructionDescriptions");
			openFileDialog.InitialDirectory = InitialDirectory;
			openFileDialog.DefaultExt = "xml";

			// Only .xml files are listed; the text before the pipe is just the filter label shown
			// to the user.
			openFileDialog.SetFilter("MoveInsrDesc (*.xml)|*.xml");

			openFileDialog.MultiSelect = true;
			List<string> places = new List<string>(5);
			places.Add(InitialDirectory);

			// Add Home folder, controller
			string homeFolder = Path.Combine(lgController.GetBaseDirectory(), "HOME\\RS\\MoveInstructionDescriptions");
			if ( Directory.Exists(homeFolder) )
				places.Add(homeFolder);

			// Add the standard places
			openFileDialog.SetPlaces(places.ToArray());

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				string UndoText = Task.Name + " " + Resources.BROWSER_POPUPMENU_IMPORT_MOVE_INSTRUCTION;
				this.UndoStepStart(UndoText);
				Helper.StartProgressBar();

				ControllerInstructions ctrInst = new ControllerInstructions(Task);
				string[] filenames = openFileDialog.FileNames.ToArray();
				for (int i = 0; i < filenames.Length; i++)
				{
					// A false result shows an error box for that file and moves on; successes are
					// not logged here.
					if ( !ctrInst.ReImportMoveInstructionDescription(filenames[i], true) )
						MessageBox.Show(Resources.MSG_NotAbleToImport + ": " + Path.GetFileNameWithoutExtension(filenames[i]) + "\r\n" + Resources.MSG_SeeOutputWindowForMoreInformation, 
							UIHelper.TextApplicationName + " " + UndoText, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				this.UndoStepEnd(UndoText, false);
				Helper.StopProgressBar();
			}
			tabContrl.Enabled = true;
		}

		/// <summary>
		/// Imports process definitions through LgTask; unlike the two imports above, the INTERNAL
		/// folder joins the places list only if it exists, and each success is written to the
		/// output log.
		/// </summary>
		private void ImportProcessDefinition(RsIrc5Controller Controller, RsTask Task)
		{
			tabContrl.Enabled = false;

			// Show dialog
			ShellOpenFileDialog openFileDialog = new ShellOpenFileDialog();
			openFileDialog.Title = Resources.BROWSER_POPUPMENU_IMPORT_PROCESS_DEFINITION + ": " + Task.Name;

			LgController lgController = new LgController(Controller);
			string ProcDefsDirectory = Path.Combine(lgController.GetBaseDirectory(), "INTERNAL\\RS\\ProcessDefinitions");
			openFileDialog.InitialDirectory = ProcDefsDirectory;
			openFileDialog.DefaultExt = "xml";

			openFileDialog.SetFilter("MoveInstructions (*.xml)|*.xml");

			openFileDialog.MultiSelect = true;

			List<string> places = new List<string>(5);
			if ( Directory.Exists(ProcDefsDirectory) )
				places.Add(ProcDefsDirectory);

			// Add Home folder, controller
			string homeFolder = Path.Combine(lgController.GetBaseDirectory(), "HOME\\RS\\ProcessDefinitions");
			if ( Directory.Exists(homeFolder) )
				places.Add(homeFolder);
			
			// Add the standard places
			openFileDialog.SetPlaces(places.ToArray());

			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				LgTask lgTask = new LgTask(Task);
				string[] filenames = openFileDialog.FileNames.ToArray();

				string UndoText = Task.Name + " " + Resources.BROWSER_POPUPMENU_IMPORT_PROCESS_DEFINITION;
				this.UndoStepStart(UndoText);
				Helper.StartProgressBar();

				foreach (string file in filenames )
				{
					// On success the file name without extension is logged with the task name; on
					// failure an error box asks the user to check the output window.
					if ( lgTask.ImportRsProcessDefinitions(file, true) )
						Helper.OutputLog(LogMessageSeverity.Information, Task.Name + " " + Resources.OUTPUT_ImportedProcessDefinition, Path.GetFileNameWithoutExtension(file));
					else 
						MessageBox.Show(Resources.MSG_NotAbleToImport + ": " + Path.GetFileNameWithoutExtension(file) + "\r\n" + Resources.MSG_SeeOutputWindowForMoreInformation, 
							UIHelper.TextApplicationName + " " + UndoText, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				// The progress bar is stopped before the undo step ends here, the reverse of the
				// order used in the two methods above.
				Helper.StopProgressBar();
				this.UndoStepEnd(UndoText, false);
			}
			tabContrl.Enabled = true;
		}
		#endregion

		#region pvAddNode
		/// <summary>
		/// Imports process template XML files into the task behind templateNode, settles name
		/// clashes with existing child nodes by asking the user, and adds a process node for each
		/// imported template.
		/// </summary>
		private void pvImportProcessPacProcess(TreeNode templateNode)
		{
			// Starts empty so the finally block can call UndoStepEnd even when the dialog is
			// cancelled or an exception occurs before UndoStepStart.
			string UndoText = string.Empty;
			
			try
			{
				// Continue is set again for each selected file: true unless a template of the same
				// name is found and the user does not choose to replace or rename it.
				bool Continue = false;
				NodeBase nodeBase = (NodeBase)templateNode.Tag;
				// The task is found through the Tag indices on the active station; if the active
				// project is not a Station, the cast throws and the catch below logs it.
				LgTask lgTask = new LgTask(((Station)ABB.Robotics.RobotStudio.Project.ActiveProject).Irc5Controllers[nodeBase.ControllerIndex].Tasks[nodeBase.TaskIndex]);

				// Show dialog
				ShellOpenFileDialog openFileDialog = new ShellOpenFileDialog();

				//  Set the default directory for the dialog
				LgController lgController = new LgController((RsIrc5Controller)lgTask.Task.Parent);
				// Both folders are offered as places only if they exist, checked below.
				string initialDirectory = Path.Combine(lgController.GetBaseDirectory(), "INTERNAL\\RS\\ProcessTemplates");
				string homeFolder = Path.Combine(lgController.GetBaseDirectory(), "HOME\\RS\\ProcessTemplates");
				
				openFileDialog.Title = Resources.BROWSER_POPUPMENU_IMPORT_PROC_TMPL_FORM;
				openFileDialog.InitialDirectory = initialDirectory;
				openFileDialog.DefaultExt = "xml";
				openFileDialog.SetFilter("ProcessTemplate (*.xml)|*.xml");
				openFileDialog.MultiSelect = true;

				List<string> places = new List<string>(5);
				
				// Add the Adapter template folder
				if ( Directory.Exists(initialDirectory) )
					places.Add(initialDirectory);

				// Add Home folder, controller
				if ( Directory.Exists(homeFolder) )
					places.Add(homeFolder);

				// Add the standard places
	
				openFileDialog.SetPlaces(places.ToArray());

				if (openFileDialog.ShowDialog() == DialogResult.OK)
				{
					// Create an array of file names
					string[] filenames = openFileDialog.FileNames.ToArray();
					
					// The undo text lists every selected file, e.g. files A.xml and B.xml give the
					// task name, the menu text, then ", A, B".
					UndoText = lgTask.Task.Name + " " + Resources.BROWSER_POPUPMENU_IMPORT_PROC_TMPL_FORM;
					for ( int i = 0; i < filenames.Length; i++)
						UndoText = UndoText + ", " + Path.GetFileNameWithoutExtension(filenames[i]);

					UndoStepStart(UndoText);
					Helper.StartProgressBar();
					tabContrl.Enabled = false;

					for (int i = 0; i < filenames.Length; i++)
					{
						// The template properties are read from the file; an empty Name rejects
						// the file with an error log instead of importing it.
						ArcProcessProperties ArcWeld = new ArcProcessProperties(filenames[i]);
						
						if(ArcWeld.Name != string.Empty)
						{
							// The template name is forced to the file name, and an empty
							// RobotStudio definition directory defaults to an RSTemplates folder
							// beside the file.
							string filename = Path.GetFileNameWithoutExtension(filenames[i]);
							
							// For backward compatible
							if (ArcWeld.Name != filename)
								ArcWeld.Name = filename;
							
							// For backward compatible
							if (ArcWeld.DirectoryNameRobotStudioProcessDefinition.Length == 0)
								ArcWeld.DirectoryNameRobotStudioProcessDefinition = Path.Combine(Path.GetDirectoryName(filenames[i]), "RSTemplates");					

							TreeNode applicationTempl = null;
							// Reset per file before scanning the existing template nodes for a
							// node with the same text.
							Continue = true;
							// Compares against the node text of each child; the first match
							// prompts the user and ends the scan.
							for ( int index = 0; index < templateNode.Nodes.Count; index ++ )
							{
								applicationTempl = templateNode.Nodes[index];
								if(applicationTempl.Text == ArcWeld.Name)
								{
									// Template name already exist
									DialogResult dialResult = MessageBox.Show( "Do you want to replace the Template: " + applicationTempl.Text + "?", "Template", MessageBoxButtons.YesNoCancel);
									// Yes removes only the old tree node; the import below then
									// adds a node for the newly read template.
									if ( dialResult == DialogResult.Yes)
									{
										templateNode.Nodes.Remove(applicationTempl);
										Continue = true;
										break;
									}
									else if ( dialResult == DialogResult.No)
									{
										string namenew = "";
										// Suggests the first free suffix: for "Weld" it tries
										// "Weld_2", then "Weld_3", until PpProcessValidNewName
										// accepts one.
										int copyNumber = 1;
										do
										{
											copyNumber ++;
											namenew = ArcWeld.Name + "_" + copyNumber.ToString();
										} while (!lgTask.PpProcessValidNewName(namenew));

										// The copy form is pre-filled with the suggested name and
										// the template description; the user may type a different
										// name.
										ucCopyProcess copyFrm = new ucCopyProcess(Resources.BROWSER_POPUPMENU_COPY_PROC_TMPL + ": " + ArcWeld.Name, namenew, ArcWeld.Description);
										FrmBase frmBase = new FrmBase(copyFrm,true,false,true);
										DialogResult copyResult = frmBase.ShowDialog(UIEnvironment.MainWindow);
										if ( copyResult == DialogResult.OK)
										{
											bool newNameOK = false;
											string NewName = copyFrm.NewName;
											// The user's name is checked again, because it may
											// differ from the suggestion; an invalid name shows a
											// message and this file is skipped.
											if(lgTask.PpProcessValidNewName(NewName))
											{
												ArcWeld.Name = NewName;
												newNameOK = true;
												Continue = true;
											}
											if( newNameOK)
												break;
											else
											{
												new UserMessage(NewName, UserMessage.eType.InvalidRapidName);
												Continue = false;
												break;
											}
										}
										else
										{
											// Closing the copy form without OK skips only this
											// file.
											Continue = false;
											break;
										}
									}
									else if ( dialResult == DialogResult.Cancel)
									{
										// Do nothing
										Continue = false;
										// Cancel skips only the current file; the outer loop still
										// goes on with the remaining selected files.
										break;
									}
								}
								else 
								{
									// A child with a different name leaves Continue true, so a
									// file with no clash is imported.
									Continue = true;
								}
							}

							if ( Continue )
							{
								// Add node of the imported process
								Process proces = lgTask.ImportPpApplicationTemplateFile(ArcWeld) as Process;
								// If the import returns null or a non-Process object, no node is
								// added and nothing is logged.
								if ( proces != null )
								{
									pvAddApplicationTemplateNode(templateNode, nodeBase.ControllerIndex, nodeBase.TaskIndex, nodeBase.PathViewListIndex, proces);
									Helper.OutputLog(LogMessageSeverity.Information, lgTask.Task.Name + " " + Resources.OUTPUT_ImportedProcess + ":", ArcWeld.Name);
								}
							}
						}
						else
						{
							// Files whose stored name is empty are reported and skipped.
							Helper.OutputLog(LogMessageSeverity.Error, Resources.BROWSER_POPUPMENU_IMPORT_PROC_TMPL_FORM, "Name in the file is empty.");
						}
					}
				}
			} 
			catch(Exception ex)
			{
				// An exception stops the remaining files; the finally block still restores the UI.
				Helper.OutputLog(LogMessageSeverity.Error, Resources.Ribbon_Tab_ArcWeld + "/pvImportProcessPacProcess", ex.Message);
			}
			finally
			{
				// Runs on success, cancel and exception, closing the undo step with the current
				// text, stopping the progress bar and re-enabling the tabs.
				UndoStepEnd(UndoText, false);
				Helper.StopProgressBar();
				tabContrl.Enabled = true;
			}
		}

   
		/// <summary>
		/// Marks the process's RobotStudio process definitions as private in the task before adding
		/// a node with a fixed label, whose Tag keeps the indices and the process.
		/// </summary>
		private void pvAddApplicationTemplateNode(TreeNode applicationTemplatesNode, int ContrIndex, int TaskIndex, int PathViewListIndex, Process Process)
		{
			// Sets the process definitions of the process to private in the task
			RsTask Task = ((Station)ABB.Robotics.RobotStudio.Project.ActiveProject).Irc5Controllers[ContrIndex].Tasks[TaskIndex];
			Process.SetRsProcessDefinitionsToPrivate(Task);
			
			NodeProcess Data = new NodeProcess(ContrIndex, TaskIndex, PathViewListIndex, Process);
			Data.AllowLabelEdit = false;
			TreeNode NodeInstrument = new TreeNode(Data.NodeText, Data.ImageIndex, Data.ImageIndex);
			NodeInstrument.Tag = Data;
			applicationTemplatesNode.Nodes.Add(NodeInstrument);
		}
		
		/// <summary>
		/// Appends six fixed geometry template nodes, all of type GeometryTemplate with the same
		/// indices and non-editable labels, differing only in their resource text; the order here
		/// is the order shown in the tree.
		/// </summary>
		private void AddGeometryTemplates(TreeNode weldTemplatesNode, int ContrIndex, int TaskIndex, int PathViewListIndex)
		{
			NodeBase nodeSingle = new NodeBase(eNodeType.GeometryTemplate, ContrIndex, TaskIndex, PathViewListIndex);
			nodeSingle.NodeText = Resources.WeldTemp_OneLinear;
			nodeSingle.AllowLabelEdit = false;
			TreeNode NodeSingle = new TreeNode(nodeSingle.NodeText, nodeSingle.ImageIndex, nodeSingle.ImageIndex);
			NodeSingle.Tag = nodeSingle;
			weldTemplatesNode.Nodes.Add(NodeSingle);

			nodeSingle = new NodeBase(eNodeType.GeometryTemplate, ContrIndex, TaskIndex, PathViewListIndex);
			nodeSingle.NodeText = Resources.WeldTemp_TwoLinears;
			nodeSingle.AllowLabelEdit = false;
			NodeSingle = new TreeNode(nodeSingle.NodeText, nodeSingle.ImageIndex, nodeSingle.ImageIndex);
			NodeSingle.Tag = nodeSingle;
			weldTemplatesNode.Nodes.Add(NodeSingle);

			nodeSingle = new NodeBase(eNodeType.GeometryTemplate, ContrIndex, TaskIndex, PathViewListIndex);
			nodeSingle.NodeText = Resources.WeldTemp_TwoLinearWithCorner;
			nodeSingle.AllowLabelEdit = false;
			NodeSingle = new TreeNode(nodeSingle.NodeText, nodeSingle.ImageIndex, nodeSingle.ImageIndex);
			NodeSingle.Tag = nodeSingle;
			weldTemplatesNode.Nodes.Add(NodeSingle);

			nodeSingle = new NodeBase(eNodeType.GeometryTemplate, ContrIndex, TaskIndex, PathViewListIndex);
			nodeSingle.NodeText = Resources.WeldTemp_OneCircular;
			nodeSingle.AllowLabelEdit = false;
			NodeSingle = new TreeNode(nodeSingle.NodeText, nodeSingle.ImageIndex, nodeSingle.ImageIndex);
			NodeSingle.Tag = nodeSingle;
			weldTemplatesNode.Nodes.Add(NodeSingle);

			nodeSingle = new NodeBase(eNodeType.GeometryTemplate, ContrIndex, TaskIndex, PathViewListIndex);
			nodeSingle.NodeText = Resources.WeldTemp_MultipleCircleSegments;
			nodeSingle.AllowLabelEdit = false;
			NodeSingle = new TreeNode(nodeSingle.NodeText, nodeSingle.ImageIndex, nodeSingle.ImageIndex);
			NodeSingle.Tag = nodeSingle;
			weldTemplatesNode.Nodes.Add(NodeSingle);

			nodeSingle = new NodeBase(eNodeType.GeometryTemplate, ContrIndex, TaskIndex, PathViewListIndex);
			nodeSingle.NodeText = Resources.WeldTemp_PathFromEdges;
			nodeSingle.AllowLabelEdit = false;
			NodeSingle = new TreeNode(nodeSingle.NodeText, nodeSingle.ImageIndex, nodeSingle.ImageIndex);
			NodeSingle.Tag = nodeSingle;
			weldTemplatesNode.Nodes.Add(NodeSingle);
		}

		/// <summary>
		/// Unlike the other imports, this works on the currently selected task and controller; the
		/// Tag indices of Templates are used only to rebuild its child nodes.
		/// </summary>
		private void pvImportSearchTemplates(TreeNode Templates)
		{
			NodeBase nodeBase = (NodeBase)Templates.Tag;

			LgTask lgTask = SelectedLgTask;
			LgController lgController = SelectedLgController;
			string SearchTemplateDirectory = Path.Combine(lgController.GetBaseDirectory(), "INTERNAL\\RS\\SearchTemplates");
			string homeFolder = Path.Combine(lgController.GetBaseDirectory(), "HOME\\RS\\SearchTemplates");

			// Show dialog
			ShellOpenFileDialog openFileDialog = new ShellOpenFileDialog();

			openFileDialog.Title = Resources.BROWSER_POPUPMENU_IMPORT_SEARCH_TMPL_FORM;

			string InitialDirectory = SearchTemplateDirectory;
			// The initial directory is set only when the active project has file information;
			// otherwise the dialog uses its own default.
			if (ABB.Robotics.RobotStudio.Project.ActiveProject != null && ABB.Robotics.RobotStudio.Project.ActiveProject.FileInfo != null)
				openFileDialog.InitialDirectory = InitialDirectory;

			openFileDialog.DefaultExt = "xml";

			openFileDialog.SetFilter("SearchDefinitions (*.xml)|*.xml");

			openFileDialog.MultiSelect = true;
			List<string> places = new List<string>(5);
			if ( Directory.Exists(InitialDirectory) )
				places.Add(InitialDirectory);

			if ( Directory.Exists(SearchTemplateDirectory) )
				places.Add(SearchTemplateDirectory);

			// Add Home folder, controller
			if ( Directory.Exists(homeFolder) )
				places.Add(homeFolder);
			
			// Add the standard places
			openFileDialog.SetPlaces(places.ToArray());
			// The tab control is disabled and re-enabled only inside this branch, so a cancelled
			// dialog leaves it untouched.
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				string[] filenames = openFileDialog.FileNames.ToArray();

				string UndoText = lgTask.Task.Name + " " + Resources.BROWSER_POPUPMENU_IMPORT_SEARCH_TMPL_FORM;
				UndoStepStart(UndoText);
				Helper.StartProgressBar();
				tabContrl.Enabled = false;

				for (int i = 0; i < filenames.Length; i++)
				{
					// Failed files are neither reported nor logged here; only successes reach the
					// output log.
					if ( lgTask.ImportRsProcessDefinitions(filenames[i], true) )
						Helper.OutputLog(LogMessageSeverity.Information, UndoText, Path.GetFileNameWithoutExtension(filenames[i]));
				}
				// Add SearchTemplates node and search templates nodes
				pvAddSearchTemplatesNodes(Templates, nodeBase.ControllerIndex, nodeBase.TaskIndex, nodeBase.PathViewListIndex);
				// After the rebuild, every sequence node is made visible, which expands the tree
				// down to it.
				for ( int i = 0; i < Templates.Nodes.Count; i ++ )
				{
					Templates.Nodes[i].EnsureVisible();
				}
					
				UndoStepEnd(UndoText, false);
				Helper.StopProgressBar();
				tabContrl.Enabled = true;
			}
		}

		/// <summary>
		/// Imports each default search template that the task lacks. Returns true when at least one
		/// default was already present or was imported: for three defaults with one present and two
		/// failing, imported is 1 and the result is true. An empty list returns false.
		/// </summary>
		private bool pvLoadDefaultSearchTemplates(LgTask LgTask)
		{
			int imported = 0;
			for( int i = 0; i< AppSettings.Global.DefaultSearchTemplates.Count; i++)
			{
				string DefaultSearchTemplate = AppSettings.Global.DefaultSearchTemplates[i];
				if (!LgTask.Task.ProcessDefinitions.Contains(DefaultSearchTemplate))
				{
					// The file path is the search template directory, a backslash, the template
					// name and ".xml".
					string CompleteDefaultFilePath = AppSettings.cSearchTemplateDirectory + "\\" + DefaultSearchTemplate + ".xml";
					if (LgTask.ImportRsProcessDefinitions(CompleteDefaultFilePath, true))
					{
						imported++;
						Helper.OutputLog(LogMessageSeverity.Information, LgTask.Task.Name + " " + Resources.OUTPUT_ImportedDefaultSearchTemplate + ":", DefaultSearchTemplate);

					}
				}
				else
				{ imported++; }
			}
			if (imported > 0)
				return true;
			return false;
		}

		/// <summary>
		/// Same logic as pvLoadDefaultSearchTemplates, but over the navigator default list; an
		/// empty list or all-failing imports give false.
		/// </summary>
		private bool pvLoadDefaultNavigatorSearchTemplates(LgTask LgTask)
		{
			int imported = 0;
			for( int i = 0; i< AppSettings.Global.DefaultNavigatorSearchTemplates.Count; i++)
			{
				string DefaultSearchTemplate = AppSettings.Global.DefaultNavigatorSearchTemplates[i];
				if (!LgTask.Task.ProcessDefinitions.Contains(DefaultSearchTemplate))
				{
					string CompleteDefaultFilePath = AppSettings.cSearchTemplateDirectory + "\\" + DefaultSearchTemplate + ".xml";
					if (LgTask.ImportRsProcessDefinitions(CompleteDefaultFilePath, true))
					{
						imported++;
						Helper.OutputLog(LogMessageSeverity.Information, LgTask.Task.Name + " " + Resources.OUTPUT_ImportedDefaultSearchTemplate + ":", DefaultSearchTemplate);

					}
				}
				else
				{ imported++; }
			}
			if (imported > 0)
				return true;
			return false;
		}

		/// <summary>
		/// Clears the children first, so each call rebuilds the search sequence nodes from the
		/// task's current process definitions.
		/// </summary>
		private void pvAddSearchTemplatesNodes(TreeNode searchTemplatesNode, int ContrIndex, int TaskIndex, int PathViewListIndex)
		{
			searchTemplatesNode.Nodes.Clear();

			LgTask lgTask =  new LgTask(ContrIndex, TaskIndex);
			// A task with no process definitions leaves the node empty.
			if (lgTask.Task.ProcessDefinitions.Count == 0 )
				return;

			for (int i = 0; i < lgTask.Task.ProcessDefinitions.Count; i++) 
			{
				try
				{
					LgPpProcessDefinition lgPpProcDefinition = new LgPpProcessDefinition(lgTask.Task.ProcessDefinitions[i]);

					int searchInstructionType = lgPpProcDefinition.SearchInstructionType;
					// -1 marks a definition that is not a search; it gets no node and is not set
					// to private.
					if( searchInstructionType == -1 )
						continue;
				
					// Set the process Definition to private
					lgPpProcDefinition.SetToPrivate();

					// create a sequence of search templates
					PpSearchSequence templateSequence = new PpSearchSequence(lgPpProcDefinition.ProcessDefinition.Name, searchInstructionType);
	                
					// Create a search template of each, Process template in the ProcessDefinition 
					for (int ii = 0; ii < lgPpProcDefinition.ProcessDefinition.ProcessTemplates.Count; ii++)
					{
						RsProcessTemplate procTempl = lgPpProcDefinition.ProcessDefinition.ProcessTemplates[ii];
						
						// Only the joint-motion instruction template is used; process templates
						// without one are left out of the sequence.
						RsInstructionTemplate instTempl = procTempl.GetTemplate(MotionType.Joint);
						if (instTempl != null)
						{
							LgInstructionTemplate lgInstTempl = new LgInstructionTemplate(instTempl);
					
							// Only the first template (ii == 0) decides whether the sequence has a
							// Result argument.
							if (lgInstTempl.HasArgument("Result"))
							{
								// check whether the search will generare a Result variable
								if (ii == 0)
									templateSequence.HasResultArgument = true;
						
								// Create a result variable, if it does not already exist
								RsInstructionArgument argResult = lgInstTempl.InstructionTemplate.InstructionArguments["Result"];
								// A Result value of "peSearchResult" is replaced by "peDisp"
								// before checking whether a pose with that name is declared.
								if (argResult != null)
								{
									// if not allready declared => create new one !
									if (argResult.Value == "peSearchResult")
										argResult.Value = "peDisp";
								
									// If no pose with that name is declared, one is created from a
									// copy of the first default generic data of type pose, renamed
									// to the argument value.
									if (!lgTask.DataDeclared(argResult.Value, "pose", true, true))
									{
										CreateGenericData createGd = new CreateGenericData(lgTask.Task);
										PpGenericDataDescription genDataInputs = AppSettings.DefaultRapidData.GenericRapidDatas.CopyFirstGenericDataByDataType("pose");
										genDataInputs.DataName = argResult.Value;
										// A failed creation is only logged; the search template is
										// still added to the sequence.
										if (!createGd.CreateNew(genDataInputs, true))
										{
											Helper.OutputLog(LogMessageSeverity.Error, lgTask.Task.Name + "  " + lgInstTempl.InstructionTemplate.Name, ": " + Resources.MSG_FailedToCreateResultVariable); }
									}
								}
							}
							else if (ii == 0)
							{
								// check whether the search will generare a Result variable
								templateSequence.HasResultArgument = false; 
							}
						
							PpSearchTemplate searchTemplat = new PpSearchTemplate(procTempl.Name, lgInstTempl, MotionType.Joint, searchInstructionType);
							templateSequence.Templates.Add(searchTemplat);
						}
					}
								
					// Sequences whose templates all lacked a joint template produce no tree node.
					if (templateSequence.Templates.Count > 0 )
					{
						NodeBase nodeBase = new NodeBase(eNodeType.SearchSequence, ContrIndex, TaskIndex, PathViewListIndex);
						nodeBase.NodeText = templateSequence.ToString();
						// The sequence node's children hold one SearchTemplate node per template,
						// in process template order.
						TreeNode tNode = new TreeNode(nodeBase.NodeText, nodeBase.ImageIndex, nodeBase.ImageIndex);
						tNode.Tag = nodeBase;

						for ( int ii=0; ii < templateSequence.Templates.Count; ii++)
						{
							PpSearchTemplate templ = templateSequence.Templates[ii];
							NodeBase nodeBase2 = new NodeBase(eNodeType.SearchTemplate, ContrIndex, TaskIndex, PathViewListIndex);
							nodeBase2.NodeText = templ.ToString();

							TreeNode tNode2 = new TreeNode(nodeBase2.NodeText, nodeBase2.ImageIndex, nodeBase2.ImageIndex);
							tNode2.Tag = nodeBase2;
							tNode.Nodes.Add(tNode2);
						}
						searchTemplatesNode.Nodes.Add(tNode);
					}
				}
				catch(Exception ex)
				{
					// An exception on one process definition is logged, and the loop continues
					// with the next one.
					Helper.OutputLog(ex);
				}
			}
		}

		/// <summary>
		/// Returns -1 when the process template has no joint template or the task has no move
		/// instruction description with that name; otherwise returns the SearchType of that
		/// description.
		/// </summary>
		private int SearchInstructionType(RsTask Task, RsProcessTemplate ProcTemplate)
		{
			LgTask lgTask = new LgTask(Task);

			RsInstructionTemplate instTempl = ProcTemplate.GetTemplate(MotionType.Joint);
			if (instTempl == null)
				return -1;

			RsMoveInstructionDescription moveInstDesc = lgTask.GetRsMoveInstructionDescription(instTempl.Name);
			if (moveInstDesc == null)
				return -1;
			
			LgPpMoveInstructionDescription lgMoveInstDesc = new LgPpMoveInstructionDescription(moveInstDesc);
			return lgMoveInstDesc.SearchType;
		}

		/// <summary>
		/// Clears the tool branch and adds one node per tooldata declaration in the task whose
		/// RobotHold is true, with the declaration name as the node text.
		/// </summary>
		private void AddToolTemplates(TreeNode toolTemplatesNode, int ContrIndex, int TaskIndex, int PathViewListIndex)
		{
			toolTemplatesNode.Nodes.Clear();

			RsIrc5Controller Controller = ((Station)ABB.Robotics.RobotStudio.Project.ActiveProject).Irc5Controllers[ContrIndex];
			foreach (RsToolData tooldata in Controller.Tasks[TaskIndex].FindDataDeclarationsByType(typeof(RsToolData)) )
			{
				if (tooldata.RobotHold)
				{
					NodeBase nodeBase = new NodeBase(eNodeType.ToolTemplate, ContrIndex, TaskIndex, PathViewListIndex);
					nodeBase.NodeText = tooldata.Name;
					TreeNode tNode = new TreeNode(nodeBase.NodeText, nodeBase.ImageIndex, nodeBase.ImageIndex);
					tNode.Tag = nodeBase;
					toolTemplatesNode.Nodes.Add(tNode);
				}
			}
		}
		#endregion

	}
}
