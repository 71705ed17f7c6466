/*
 * Imports a part or a single path from an XML path file into the controller task behind the
 * selected tree node, and deletes a part node together with its procedures. Both import handlers
 * follow the same sequence. They resolve the controller and task from the indices stored on the
 * node, let the user pick a file, and check the file's type, version and mechanism type. They then
 * show the import dialog, check templates and confirm any service paths that will be created.
 * After that, one undo step opens, in which data, called procedures, the new part or path and its
 * instructions are created. The field _lastUsedImportDirectory is shared by both imports so the
 * file dialog reopens where the last import came from.
 */
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.Common;
using ProcessPac.GenericData;
using ProcessPac.ObjectLogic;
using ProcessPac.OtherForms;
using ProcessPac.PathImportExport;
using ProcessPac.PathViews;
using ProcessPac.Properties;
using ProcessPac.TreeViewNodeData;
using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace ProcessPac.PathViews;

public partial class PpBrowser : UserControl
{
	/// <summary>
	/// Builds a new part from a part file. Generic data and called setup or service procedures are
	/// created before the part itself, so that instructions copied into the part's paths can refer
	/// to them. The dialog values in includeControl (names, tool, work object, reference, flags)
	/// steer every creation step.
	/// </summary>
	private void mnuImport_Part_Click(object sender, EventArgs e)
	{
		string undoStepName = "";
		try
		{
			// The context menu's items are cleared first, so this also happens when the handler
			// returns early.
			m_Menu.MenuItems.Clear();
			TreeNode treeNode = m_ActiveProcTree.SelectedNode;
			// The cast sits inside the try, so a missing selection or a tag that is not a NodeBase
			// ends in the catch block's "not a valid file" message.
			NodeBase nodeBase = (NodeBase)treeNode.Tag;
			// The controller and task are looked up by the indices stored on the node, not by
			// walking the tree.
			LgController lgController = new LgController(((ABB.Robotics.RobotStudio.Stations.Station)Project.ActiveProject).Irc5Controllers[nodeBase.ControllerIndex]);
			LgTask lgTask = new LgTask(lgController.RsController.Tasks[nodeBase.TaskIndex]);
			ShellOpenFileDialog shellOpenFileDialog = new ShellOpenFileDialog();
			// The file dialog is offered the last used import directory and the controller's HOME
			// folder, and it lists only .xml files.
			string homeDirectory = Path.Combine(lgController.GetBaseDirectory(), "HOME");
			pvAddDirectoriesForSelectFilePath(shellOpenFileDialog, Resources.PTH_MENU_IMPORT_PART, _lastUsedImportDirectory, homeDirectory, "Path file (*.xml)|*.xml");
			if (shellOpenFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			// This is remembered for the next part or path import, because both handlers read and
			// write the same field.
			_lastUsedImportDirectory = Path.GetDirectoryName(shellOpenFileDialog.FileName);
			PpPathFile ppPathFile = new PpPathFile();
			ppPathFile.Import(shellOpenFileDialog.FileName);
			string nameOfPartCycle = string.Empty;
			// Only file type value 4 with a file version of 1 or more is accepted here; any other
			// combination shows the not-valid message and returns.
			if (ppPathFile.FileType == 4 && ppPathFile.XmlRapidDescription.FileVersion >= 1)
			{
				if (ppPathFile.XmlRapidDescription.MechanismType != (int)lgTask.Task.Mechanism.MechanismType)
				{
					string[] userStrings = new string[2]
					{
						Resources.MSG_NotAbleToImport,
						Resources.MSG_SelectedFileNotAValidFile
					};
					_ = new UserMessage(lgTask.Task.Name + " " + Resources.PTH_MENU_IMPORT_PART, userStrings);
					return;
				}
				// On a part cycle node, that cycle's name is kept and the new part is created
				// under its parent. For any other node, nameOfPartCycle stays empty and the
				// selected node itself is the parent.
				if (nodeBase.NodeType == eNodeType.PartCycle)
				{
					nameOfPartCycle = treeNode.Text;
					treeNode = treeNode.Parent;
				}
			}
			else
			{
				string[] userStrings = new string[2]
				{
					Resources.MSG_NotAbleToImport,
					Resources.MSG_SelectedFileNotAValidFile
				};
				_ = new UserMessage(lgTask.Task.Name + " " + Resources.PTH_MENU_IMPORT_PART, userStrings);
				return;
			}
			ucImportPath includeControl = new ucImportPath(Resources.PTH_MENU_IMPORT_PART);
			string errorString = "";
			PpXmlRapidDescription xmlRapidDescription = ppPathFile.XmlRapidDescription;
			includeControl.UpdateControl(lgTask, xmlRapidDescription, eNodeType.PartCycle, ppPathFile.RapidNames, out errorString);
			// Cancelling here returns before the undo step opens, so nothing in the station has
			// changed yet.
			if (new FrmBase(includeControl, false, false, false).ShowDialog(UIEnvironment.MainWindow) != DialogResult.OK)
			{
				return;
			}
			// The first three entries form the message header. AllTemplatesPresent receives the
			// list, and on failure a closing hint is appended before the whole list is shown.
			ArrayList arrayList = new ArrayList();
			arrayList.Add(Resources.MSG_NotAbleToImport);
			arrayList.Add(Resources.MSG_FollowingTemplatesAreMissing);
			arrayList.Add(" ");
			if (!xmlRapidDescription.AllTemplatesPresent(lgTask.Task, arrayList))
			{
				arrayList.Add(" ");
				arrayList.Add(Resources.MSG_AddMissingTemplatesAndTryToImportAgain);
				_ = new UserMessage(lgTask.Task.Name + " " + Resources.PTH_MENU_IMPORT_PATH, arrayList);
				return;
			}
			ArrayList stringList = new ArrayList();
			stringList.Add(Resources.MSG_PathWillBeCreatedAutomatically);
			stringList.Add(Resources.MSG_AndAddToServiceNode);
			stringList.Add(" ");
			// When service paths will be created, the user must confirm. Cancel returns before the
			// undo step starts.
			if (xmlRapidDescription.ServicePathsToCreate(lgTask.Task, stringList))
			{
				stringList.Add(" ");
				stringList.Add(Resources.MSG_PressCancelToAbortImport);
				string message = string.Empty;
				// Each entry becomes one line ending in CRLF.
				for (int i = 0; i < stringList.Count; i++)
				{
					message = message + stringList[i].ToString() + "\r\n";
				}
				if (MessageBox.Show(message, UIHelper.TextApplicationName + " " + lgTask.Task.Name, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.Cancel)
				{
					return;
				}
			}
			// This counter is passed by ref to every AddInstructionsFromPathFile call in this
			// import, so it accumulates over called procedures and part paths alike.
			int iNumberOfInstructionsAdded = 0;
			undoStepName = lgTask.Task.Name + " " + Resources.PTH_MENU_IMPORT_PART + ": " + includeControl.PartName;
			// Every change from here on is grouped under one undo step named by undoStepName.
			// Once that name is set, the catch block closes the step as well, so a failure part
			// way still ends the step that was opened.
			UndoStepStart(undoStepName);
			// The file's part data name is mapped in RapidNames to the name chosen in the dialog.
			// This happens before any data or instructions are created from RapidNames.
			if (includeControl.IncludePartData && xmlRapidDescription.PartDescription.PartDataDescription != null)
			{
				ppPathFile.RapidNames.UpdateRapidList(xmlRapidDescription.PartDescription.PartDataDescription.DataName, includeControl.PartDataDescription.DataName);
			}
			if (xmlRapidDescription.GenericDataDescriptions != null)
			{
				CreateGenericData createGenericData = new CreateGenericData(lgTask.Task);
				// Advanced part data is created only inside this branch, so it is skipped when the
				// file has no generic data list at all.
				if (includeControl.IncludePartData && xmlRapidDescription.PartDescription.AdvPartDataDescription != null)
				{
					createGenericData.CreateNew(xmlRapidDescription.PartDescription.AdvPartDataDescription, ShowUserMessage: false, ppPathFile.RapidNames, false);
				}
				for (int j = 0; j < xmlRapidDescription.GenericDataDescriptions.List.Count; j++)
				{
					// Entries of type menudata or partdata, compared after lowercasing, always get
					// false here, whatever the dialog's CreateNewProgramData setting is.
					bool createNewProgramData = includeControl.CreateNewProgramData;
					if (xmlRapidDescription.GenericDataDescriptions.List[j].DataType.ToLower() == "menudata")
					{
						createNewProgramData = false;
					}
					if (xmlRapidDescription.GenericDataDescriptions.List[j].DataType.ToLower() == "partdata")
					{
						createNewProgramData = false;
					}
					createGenericData.CreateNew(xmlRapidDescription.GenericDataDescriptions.List[j], ShowUserMessage: false, ppPathFile.RapidNames, createNewProgramData);
				}
			}
			// Called procedures from list B are handled before list A. An entry is created only
			// when it is a complete path and IsValidPathName accepts its name for this task. It
			// goes under the Setup group when its PathType is SetupCycle and under the Service
			// group otherwise; if that group node is not found, the entry is skipped.
			if (xmlRapidDescription.CalledProcedureDescriptionsB != null)
			{
				foreach (PpProcedureDescription calledProcedure in xmlRapidDescription.CalledProcedureDescriptionsB)
				{
					if (calledProcedure.IsCompletePath && lgTask.IsValidPathName("", calledProcedure.ProcName))
					{
						TreeNode cyclesNode = FindFirstTreeNodeWithType(nodeBase.ControllerIndex, nodeBase.TaskIndex, eNodeType.ServiceCycles);
						if (calledProcedure.PathType == eNodeType.SetupCycle)
						{
							cyclesNode = FindFirstTreeNodeWithType(nodeBase.ControllerIndex, nodeBase.TaskIndex, eNodeType.SetupCycles);
						}
						if (cyclesNode != null)
						{
							// Both vectors are default values, so the reference is built from zero
							// vectors. Called paths also get empty tool and work object names,
							// unlike the part's own paths, which use the dialog's values.
							Matrix4 reference = new Matrix4(default(ABB.Robotics.Math.Vector3), default(ABB.Robotics.Math.Vector3));
							pvCreateSetupOrServicePathFromMenuData(cyclesNode, calledProcedure.ProcName, calledProcedure.ModuleName, calledProcedure.MenuDataDescription, calledProcedure.HasMenuDataDescription, calledProcedure.PathType);
							RsPathProcedure calledPath = lgTask.FindPathProcedure(calledProcedure.ProcName);
							// Instructions are added only when the file's first procedure
							// description has instructions and the new procedure can be found in
							// the task.
							if (xmlRapidDescription.ProcedureDescriptions[0].InstructionList.Count > 0 && calledPath != null)
							{
								LgPath lgCalledPath = new LgPath(calledPath);
								lgCalledPath.AddInstructionsFromPathFile(calledProcedure, "", "", reference, ppPathFile.RapidNames, null, ref iNumberOfInstructionsAdded, includeControl.CreateNewProgramData, includeControl.RestoreConfigSetting);
							}
						}
					}
				}
			}
			// List A goes through exactly the same steps as list B above.
			if (xmlRapidDescription.CalledProcedureDescriptionsA != null)
			{
				foreach (PpProcedureDescription calledProcedure in xmlRapidDescription.CalledProcedureDescriptionsA)
				{
					if (calledProcedure.IsCompletePath && lgTask.IsValidPathName("", calledProcedure.ProcName))
					{
						TreeNode cyclesNode = FindFirstTreeNodeWithType(nodeBase.ControllerIndex, nodeBase.TaskIndex, eNodeType.ServiceCycles);
						if (calledProcedure.PathType == eNodeType.SetupCycle)
						{
							cyclesNode = FindFirstTreeNodeWithType(nodeBase.ControllerIndex, nodeBase.TaskIndex, eNodeType.SetupCycles);
						}
						if (cyclesNode != null)
						{
							Matrix4 reference = new Matrix4(default(ABB.Robotics.Math.Vector3), default(ABB.Robotics.Math.Vector3));
							pvCreateSetupOrServicePathFromMenuData(cyclesNode, calledProcedure.ProcName, calledProcedure.ModuleName, calledProcedure.MenuDataDescription, calledProcedure.HasMenuDataDescription, calledProcedure.PathType);
							RsPathProcedure calledPath = lgTask.FindPathProcedure(calledProcedure.ProcName);
							if (xmlRapidDescription.ProcedureDescriptions[0].InstructionList.Count > 0 && calledPath != null)
							{
								LgPath lgCalledPath = new LgPath(calledPath);
								lgCalledPath.AddInstructionsFromPathFile(calledProcedure, "", "", reference, ppPathFile.RapidNames, null, ref iNumberOfInstructionsAdded, includeControl.CreateNewProgramData, includeControl.RestoreConfigSetting);
							}
						}
					}
				}
			}
			// pvCreatePart builds the part under treeNode from the dialog's path list and the
			// file's before and after path names. A null result skips filling instructions and
			// changing the selection, but the undo step still ends.
			TreeNode partNode = pvCreatePart(treeNode, nameOfPartCycle, includeControl.PartName, xmlRapidDescription.PartDescription.PathBeforeName, includeControl.PathList, xmlRapidDescription.PartDescription.PathAfterName, includeControl.ModuleName, includeControl.PartDataDescription, includeControl.IncludePartData);
			if (partNode != null)
			{
				// Child k is filled from ProcedureDescriptions[k] by position. Only children whose
				// procedure exists and has no instructions yet are filled, so paths that already
				// had instructions keep them. A filled child without a matching entry throws and
				// ends in the catch block.
				for (int k = 0; k < partNode.Nodes.Count; k++)
				{
					RsPathProcedure childPath = lgTask.FindPathProcedure(partNode.Nodes[k].Text);
					if (xmlRapidDescription.ProcedureDescriptions[0].InstructionList.Count > 0 && childPath != null && childPath.Instructions.Count == 0)
					{
						LgPath lgChildPath = new LgPath(childPath);
						lgChildPath.AddInstructionsFromPathFile(xmlRapidDescription.ProcedureDescriptions[k], includeControl.ToolName, includeControl.WorkObjectName, includeControl.Reference, ppPathFile.RapidNames, null, ref iNumberOfInstructionsAdded, includeControl.CreateNewProgramData, includeControl.RestoreConfigSetting);
					}
				}
				m_ActiveProcTree.SelectedNode = partNode;
			}
			UndoStepEnd(undoStepName, false);
		}
		catch (Exception ex)
		{
			if (undoStepName != "")
			{
				UndoStepEnd(undoStepName, false);
			}
			// Any exception, including one raised during creation, is reported with the same
			// not-valid-file lines plus the exception's message.
			string[] userStrings = new string[3]
			{
				Resources.MSG_NotAbleToImport,
				Resources.MSG_SelectedFileNotAValidFile,
				ex.Message
			};
			_ = new UserMessage(Resources.PTH_MENU_IMPORT_PART, userStrings);
		}
	}

	/// <summary>
	/// Imports one path into the process, setup or service area chosen by the selected node. The
	/// file's description is given a proposed module and path name before the dialog is shown. Data
	/// and called procedures are created next, and then the path itself, which is filled from the
	/// file's first procedure description.
	/// </summary>
	private void mnuImport_Path_Click(object sender, EventArgs e)
	{
		string undoStepName = "";
		try
		{
			m_Menu.MenuItems.Clear();
			TreeNode treeNode = m_ActiveProcTree.SelectedNode;
			NodeBase nodeBase = (NodeBase)treeNode.Tag;
			LgController lgController = new LgController(((ABB.Robotics.RobotStudio.Stations.Station)Project.ActiveProject).Irc5Controllers[nodeBase.ControllerIndex]);
			LgTask lgTask = new LgTask(lgController.RsController.Tasks[nodeBase.TaskIndex]);
			ShellOpenFileDialog shellOpenFileDialog = new ShellOpenFileDialog();
			string homeDirectory = Path.Combine(lgController.GetBaseDirectory(), "HOME");
			pvAddDirectoriesForSelectFilePath(shellOpenFileDialog, Resources.PTH_MENU_IMPORT_PATH, _lastUsedImportDirectory, homeDirectory, "Path file (*.xml)|*.xml");
			if (shellOpenFileDialog.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			_lastUsedImportDirectory = Path.GetDirectoryName(shellOpenFileDialog.FileName);
			PpPathFile ppPathFile = new PpPathFile();
			ppPathFile.Import(shellOpenFileDialog.FileName);
			eNodeType pathType = eNodeType.ServiceCycle;
			bool partCycleIsEmpty = false;
			// Only file type value 3 with a file version of 1 or more is accepted for a path
			// import.
			if (ppPathFile.FileType != 3 || ppPathFile.XmlRapidDescription.FileVersion < 1)
			{
				string[] userStrings = new string[2]
				{
					Resources.MSG_NotAbleToImport,
					Resources.MSG_SelectedFileNotAValidFile
				};
				_ = new UserMessage(lgTask.Task.Name + " " + Resources.PTH_MENU_IMPORT_PATH, userStrings);
				return;
			}
			if (ppPathFile.XmlRapidDescription.MechanismType != (int)lgTask.Task.Mechanism.MechanismType)
			{
				string[] userStrings = new string[2]
				{
					Resources.MSG_NotAbleToImport,
					Resources.MSG_SelectedFileNotAValidFile
				};
				_ = new UserMessage(lgTask.Task.Name + " " + Resources.PTH_MENU_IMPORT_PART, userStrings);
				return;
			}
			// Sets the kind of path to create from the selected node. Part cycle and process path
			// nodes, and any other node type, give a process path; the setup and service nodes, or
			// their children, give their own kind. On an empty part cycle, partCycleIsEmpty is set and
			// passed on to pvCreatePathProcedure.
			if (nodeBase.NodeType == eNodeType.PartCycle)
			{
				pathType = eNodeType.ProcessPath;
				if (treeNode.Nodes.Count == 0)
				{
					partCycleIsEmpty = true;
				}
			}
			else if (nodeBase.NodeType == eNodeType.ProcessPath)
			{
				pathType = eNodeType.ProcessPath;
			}
			else if (nodeBase.NodeType == eNodeType.SetupCycles || nodeBase.NodeType == eNodeType.SetupCycle)
			{
				pathType = eNodeType.SetupCycle;
			}
			else if (nodeBase.NodeType == eNodeType.ServiceCycles || nodeBase.NodeType == eNodeType.ServiceCycle)
			{
				pathType = eNodeType.ServiceCycle;
			}
			else
			{
				pathType = eNodeType.ProcessPath;
			}
			PpXmlRapidDescription xmlRapidDescription = ppPathFile.XmlRapidDescription;
			string errorString = "";
			ucImportPath ucImportPath = new ucImportPath(Resources.PTH_MENU_IMPORT_PATH);
			// The proposed module is the one that GetModuleNameOfPath returns for the selected
			// node's text.
			string moduleNameOfPath = lgTask.GetModuleNameOfPath(treeNode.Text);
			string pathName;
			// Choosing the proposed name: a part cycle gets GetValidPathName() with no argument,
			// and so do the "Setup Procedures" and "Service Procedures" nodes, matched by literal
			// text. Otherwise the last child is passed its own text, so a last node "Path_10"
			// gives GetValidPathName("Path_10"). A node that is not last passes NodeText plus an
			// underscore, giving "Path_10_".
			if (nodeBase.NodeType == eNodeType.PartCycle)
			{
				_ = treeNode.Parent;
				pathName = lgTask.GetValidPathName();
			}
			else
			{
				// The grandparent is read and discarded, but the read still runs. A node with
				// fewer than two ancestors therefore raises NullReferenceException, which lands in
				// the catch block.
				_ = treeNode.Parent.Parent;
				bool onGroupNode = treeNode.Text.Equals("Setup Procedures") || treeNode.Text.Equals("Service Procedures");
				if (treeNode.Index == treeNode.Parent.Nodes.Count - 1 && !onGroupNode)
				{
					pathName = lgTask.GetValidPathName(treeNode.Text);
				}
				else if (onGroupNode)
				{
					pathName = lgTask.GetValidPathName();
				}
				else
				{
					pathName = lgTask.GetValidPathName(nodeBase.NodeText + "_");
				}
			}
			// These values are written into the description before UpdateControl, so the dialog
			// starts with them as its defaults.
			xmlRapidDescription.PathDescription.ModuleName = moduleNameOfPath;
			xmlRapidDescription.PathDescription.PathName = pathName;
			ucImportPath.UpdateControl(lgTask, xmlRapidDescription, pathType, ppPathFile.RapidNames, out errorString);
			if (new FrmBase(ucImportPath, false, false, false).ShowDialog(UIEnvironment.MainWindow) != DialogResult.OK)
			{
				return;
			}
			ArrayList arrayList = new ArrayList();
			arrayList.Add(Resources.MSG_NotAbleToImport);
			arrayList.Add(Resources.MSG_FollowingTemplatesAreMissing);
			if (!xmlRapidDescription.AllTemplatesPresent(lgTask.Task, arrayList))
			{
				arrayList.Add(" ");
				arrayList.Add(Resources.MSG_AddMissingTemplatesAndTryToImportAgain);
				_ = new UserMessage(lgTask.Task.Name + " " + Resources.PTH_MENU_IMPORT_PATH, arrayList);
				return;
			}
			ArrayList stringList = new ArrayList();
			stringList.Add(Resources.MSG_PathWillBeCreatedAutomatically);
			stringList.Add(Resources.MSG_AndAddToServiceNode);
			stringList.Add(" ");
			if (xmlRapidDescription.ServicePathsToCreate(lgTask.Task, stringList))
			{
				stringList.Add(" ");
				stringList.Add(Resources.MSG_PressCancelToAbortImport);
				string message = string.Empty;
				for (int i = 0; i < stringList.Count; i++)
				{
					message = message + stringList[i].ToString() + "\r\n";
				}
				if (MessageBox.Show(message, UIHelper.TextApplicationName + " " + lgTask.Task.Name, MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.Cancel)
				{
					return;
				}
			}
			int iNumberOfInstructionsAdded = 0;
			undoStepName = lgTask.Task.Name + " " + Resources.PTH_MENU_IMPORT_PATH + ": " + ucImportPath.PathName;
			UndoStepStart(undoStepName);
			// Menu data is created only for setup or service paths, when the dialog includes it
			// and the file carries one. The declaration goes into the dialog's module, and then
			// the file's name is mapped to the new one.
			if (pathType != eNodeType.ProcessPath && ucImportPath.IncludeMenuData && xmlRapidDescription.PathDescription.MenuDataDescription != null)
			{
				_ = new LgGenericDataDeclaration(lgTask.Task, ucImportPath.MenuDataDescription, ucImportPath.ModuleName, false);
				ppPathFile.RapidNames.UpdateRapidList(xmlRapidDescription.PathDescription.MenuDataDescription.DataName, ucImportPath.MenuDataDescription.DataName);
			}
			// Unlike the part import, this branch creates no advanced part data and skips an empty
			// list.
			if (xmlRapidDescription.GenericDataDescriptions != null && xmlRapidDescription.GenericDataDescriptions.List.Count > 0)
			{
				CreateGenericData createGenericData = new CreateGenericData(lgTask.Task);
				for (int j = 0; j < xmlRapidDescription.GenericDataDescriptions.List.Count; j++)
				{
					bool createNewProgramData = ucImportPath.CreateNewProgramData;
					if (xmlRapidDescription.GenericDataDescriptions.List[j].DataType.ToLower() == "menudata")
					{
						createNewProgramData = false;
					}
					if (xmlRapidDescription.GenericDataDescriptions.List[j].DataType.ToLower() == "partdata")
					{
						createNewProgramData = false;
					}
					createGenericData.CreateNew(xmlRapidDescription.GenericDataDescriptions.List[j], ShowUserMessage: false, ppPathFile.RapidNames, createNewProgramData);
				}
			}
			// Called procedures follow the same rules as in the part import, with the Service
			// group as the default destination.
			if (xmlRapidDescription.CalledProcedureDescriptionsB != null && xmlRapidDescription.CalledProcedureDescriptionsB.Count > 0)
			{
				foreach (PpProcedureDescription calledProcedure in xmlRapidDescription.CalledProcedureDescriptionsB)
				{
					if (!calledProcedure.IsCompletePath || !lgTask.IsValidPathName("", calledProcedure.ProcName))
					{
						continue;
					}
					TreeNode cyclesNode;
					if (calledProcedure.PathType == eNodeType.SetupCycle)
					{
						cyclesNode = FindFirstTreeNodeWithType(nodeBase.ControllerIndex, nodeBase.TaskIndex, eNodeType.SetupCycles);
					}
					else
					{
						cyclesNode = FindFirstTreeNodeWithType(nodeBase.ControllerIndex, nodeBase.TaskIndex, eNodeType.ServiceCycles);
					}
					if (cyclesNode != null)
					{
						Matrix4 reference = new Matrix4(default(ABB.Robotics.Math.Vector3), default(ABB.Robotics.Math.Vector3));
						pvCreateSetupOrServicePathFromMenuData(cyclesNode, calledProcedure.ProcName, calledProcedure.ModuleName, calledProcedure.MenuDataDescription, calledProcedure.HasMenuDataDescription, calledProcedure.PathType);
						RsPathProcedure calledPath = lgTask.FindPathProcedure(calledProcedure.ProcName);
						if (xmlRapidDescription.ProcedureDescriptions[0].InstructionList.Count > 0 && calledPath != null)
						{
							LgPath lgCalledPath = new LgPath(calledPath);
							lgCalledPath.AddInstructionsFromPathFile(calledProcedure, "", "", reference, ppPathFile.RapidNames, null, ref iNumberOfInstructionsAdded, ucImportPath.CreateNewProgramData, ucImportPath.RestoreConfigSetting);
						}
					}
				}
			}
			if (xmlRapidDescription.CalledProcedureDescriptionsA != null && xmlRapidDescription.CalledProcedureDescriptionsA.Count > 0)
			{
				foreach (PpProcedureDescription calledProcedure in xmlRapidDescription.CalledProcedureDescriptionsA)
				{
					if (!calledProcedure.IsCompletePath || !lgTask.IsValidPathName("", calledProcedure.ProcName))
					{
						continue;
					}
					TreeNode cyclesNode;
					if (calledProcedure.PathType == eNodeType.SetupCycle)
					{
						cyclesNode = FindFirstTreeNodeWithType(nodeBase.ControllerIndex, nodeBase.TaskIndex, eNodeType.SetupCycles);
					}
					else
					{
						cyclesNode = FindFirstTreeNodeWithType(nodeBase.ControllerIndex, nodeBase.TaskIndex, eNodeType.ServiceCycles);
					}
					if (cyclesNode != null)
					{
						Matrix4 reference = new Matrix4(default(ABB.Robotics.Math.Vector3), default(ABB.Robotics.Math.Vector3));
						pvCreateSetupOrServicePathFromMenuData(cyclesNode, calledProcedure.ProcName, calledProcedure.ModuleName, calledProcedure.MenuDataDescription, calledProcedure.HasMenuDataDescription, calledProcedure.PathType);
						RsPathProcedure calledPath = lgTask.FindPathProcedure(calledProcedure.ProcName);
						if (xmlRapidDescription.ProcedureDescriptions[0].InstructionList.Count > 0 && calledPath != null)
						{
							LgPath lgCalledPath = new LgPath(calledPath);
							lgCalledPath.AddInstructionsFromPathFile(calledProcedure, "", "", reference, ppPathFile.RapidNames, null, ref iNumberOfInstructionsAdded, ucImportPath.CreateNewProgramData, ucImportPath.RestoreConfigSetting);
						}
					}
				}
			}
			TreeNode newPathNode = null;
			// If the name chosen in the dialog is no longer free, for example because a called
			// procedure just took it, the user is told and a fresh name is picked.
			pathName = ucImportPath.PathName;
			if (!lgTask.IsValidPathName("", pathName))
			{
				string[] userStrings = new string[3]
				{
					string.Format(Resources.MSG_Invalid_PathName_I, ucImportPath.PathName),
					Resources.MSG_Invalid_PathName_III,
					Resources.MSG_Invalid_PathName_IV
				};
				_ = new UserMessage(lgTask.Task.Name + " " + Resources.ResourceManager.GetString(ucImportPath.PathName), userStrings, isWarning: false);
				pathName = lgTask.GetValidPathName();
			}
			// A process path goes through pvCreatePathProcedure, which receives partCycleIsEmpty.
			// The part cycles are then saved from the new node's grandparent, so that node must
			// have two ancestors.
			if (pathType == eNodeType.ProcessPath)
			{
				newPathNode = pvCreatePathProcedure(lgTask.Task, pathName, treeNode, nodeBase.NodeType, nodeBase.ControllerIndex, nodeBase.TaskIndex, nodeBase.PathViewListIndex, partCycleIsEmpty, ucImportPath.ModuleName);
				lgTask.SavePartCycles(newPathNode.Parent.Parent);
			}
			else
			{
				// Setup and service paths are created under the selected node, with the dialog's
				// menu data when it is included.
				newPathNode = pvCreateSetupOrServicePathFromMenuData(treeNode, pathName, ucImportPath.ModuleName, ucImportPath.MenuDataDescription, ucImportPath.IncludeMenuData, pathType);
			}
			// The path is looked up by the final pathName, which may differ from the dialog's name
			// after the check above. It is filled from the first procedure description using the
			// dialog's tool, work object and reference.
			RsPathProcedure newPath = lgTask.FindPathProcedure(pathName);
			if (xmlRapidDescription.ProcedureDescriptions[0].InstructionList.Count > 0 && newPath != null)
			{
				LgPath lgNewPath = new LgPath(newPath);
				lgNewPath.AddInstructionsFromPathFile(xmlRapidDescription.ProcedureDescriptions[0], ucImportPath.ToolName, ucImportPath.WorkObjectName, ucImportPath.Reference, ppPathFile.RapidNames, null, ref iNumberOfInstructionsAdded, ucImportPath.CreateNewProgramData, ucImportPath.RestoreConfigSetting);
			}
			// EnsureVisible expands the parent nodes and scrolls the tree so the new node shows
			// before it is selected.
			newPathNode.EnsureVisible();
			m_ActiveProcTree.SelectedNode = newPathNode;
			UndoStepEnd(undoStepName, false);
		}
		catch (Exception ex)
		{
			if (undoStepName != "")
			{
				UndoStepEnd(undoStepName, false);
			}
			string[] userStrings = new string[3]
			{
				Resources.MSG_NotAbleToImport,
				Resources.MSG_SelectedFileNotAValidFile,
				ex.Message
			};
			_ = new UserMessage(Resources.PTH_MENU_IMPORT_PATH, userStrings);
		}
	}

	/// <summary>
	/// Joins MessageList into one text with CRLF after each entry. It shows an OK/Cancel box with
	/// an exclamation icon, captioned with the application name and Header, and returns the button
	/// pressed.
	/// </summary>
	private DialogResult ShowPathToCreateMessageBox(string Header, ArrayList MessageList)
	{
		string caption = UIHelper.TextApplicationName + " " + Header;
		string message = string.Empty;
		for (int i = 0; i < MessageList.Count; i++)
		{
			message = message + MessageList[i].ToString() + "\r\n";
		}
		return MessageBox.Show(message, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
	}

	/// <summary>
	/// Deletes the selected part after a Yes confirmation, inside one undo step. It removes the
	/// proc call instructions named after the part and after each child, then each child's path
	/// procedure, the part's partdata declaration and the part procedure itself. Finally it removes
	/// the tree node and saves the part cycles. Unlike the import handlers, this one has no
	/// try/catch.
	/// </summary>
	private void mnuRemovePartNode_Click(object sender, EventArgs e)
	{
		if (m_ActiveProcTree == null)
		{
			return;
		}
		m_Menu.MenuItems.Clear();
		TreeNode treeNode = m_ActiveProcTree.SelectedNode;
		NodeBase nodeBase = (NodeBase)treeNode.Tag;
		if (new UserMessage(nodeBase.NodeText, UserMessage.eType.DeletePart).ShowDeleteMessageYesNo(MessageBoxDefaultButton.Button1) == DialogResult.Yes)
		{
			LgTask lgTask = new LgTask(nodeBase.RsData);
			// The PartCycles node is looked up before the tree is changed and is used at the end
			// to save the new state.
			TreeNode partCyclesNode = FindFirstTreeNodeWithType(nodeBase.ControllerIndex, nodeBase.TaskIndex, eNodeType.PartCycles);
			string undoStepName = lgTask.Task.Name + " Delete Part: " + nodeBase.NodeText;
			UndoStepStart(undoStepName);
			// RemoveProcCallInstructionPrivateKey is called with the part's name here and with
			// each child's name in the loop below.
			lgTask.RemoveProcCallInstructionPrivateKey(nodeBase.NodeText);
			if (treeNode.Nodes.Count > 0)
			{
				for (int i = 0; i < treeNode.Nodes.Count; i++)
				{
					lgTask.RemoveProcCallInstructionPrivateKey(treeNode.Nodes[i].Text);
					RsPathProcedure childPath = lgTask.FindPathProcedure(treeNode.Nodes[i].Text);
					if (childPath != null)
					{
						lgTask.Task.PathProcedures.Remove(childPath);
					}
				}
			}
			// AutoCreate is false, so a missing part procedure is not created just to be deleted.
			// When it is null, only the child procedures and the tree node are removed.
			RsPathProcedure partProcedure = lgTask.FindPartProcedure(treeNode.Text, AutoCreate: false);
			if (partProcedure != null)
			{
				LgPartProcedure lgPartProcedure = new LgPartProcedure(partProcedure);
				// The partdata declaration is found by type "partdata" and the name stored on the
				// part procedure, and it is removed only when it is found.
				if (lgPartProcedure.PartDataName != string.Empty)
				{
					RsGenericDataDeclaration rsGenericDataDeclaration = lgTask.FindGenericDataByTypeAndName("partdata", lgPartProcedure.PartDataName);
					if (rsGenericDataDeclaration != null)
					{
						lgTask.Task.DataDeclarations.Remove(rsGenericDataDeclaration);
					}
				}
				lgTask.Task.PathProcedures.Remove(lgPartProcedure.Path);
			}
			// The parent is selected before the node is removed, so the selection never rests on a
			// detached node.
			m_ActiveProcTree.SelectedNode = treeNode.Parent;
			m_ActiveProcTree.SelectedNode.Nodes.Remove(treeNode);
			m_ActiveProcTree.Refresh();
			// The save runs after the tree change, so the saved part cycles no longer include the
			// deleted part.
			lgTask.SavePartCycles(partCyclesNode);
			UndoStepEnd(undoStepName, false);
		}
	}
}
