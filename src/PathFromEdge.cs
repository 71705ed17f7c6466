/*
 * A RobotStudio tool window that builds a robot path from edges the user picks in the graphics
 * view. Face picks are handed to a PathGenerator held in _segments, and listBoxEdges mirrors its
 * segments between a "<Start>" and an "<End>" entry. Selecting either entry arms the next pick to
 * move that marker instead. The numeric and radio controls copy their values into _segments, and
 * _BlockControls stops values the code sets itself from being written back. Apply turns the
 * generated frames into targets and a move path in the active task, while the export button writes
 * them to an XML file after inserting reorientation frames at sharp corners.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;

using System.Drawing;

using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.Controllers;






namespace ProcessPac
{
	public partial class PathFromEdge : ABB.Robotics.RobotStudio.Stations.Forms.ToolControlBase
	{
		/// <summary>
		/// Each member is a distinct power of two, so values can be combined. The cons values 32,
		/// 64 and 128 written by GenerateDataFile equal ProcStart, ProcVia and ProcEnd.
		/// </summary>
		[Flags]
		public enum e_InstructionType { Air = 1, Search = 2, SingleProc = 4, Approach = 8, Depart=16, ProcStart = 32, ProcVia = 64, ProcEnd = 128, None = 256 };

		/// <summary>
		/// The graphic control whose picker UpdatePicker last configured; kept so that picker's
		/// preview setting can be restored when the active control changes.
		/// </summary>
		private GraphicControl _activeGC;
		/// <summary>
		/// Set when the first list entry is selected; the next pick then moves the start marker
		/// instead of adding a segment.
		/// </summary>
		private bool _selectStart = false;
		/// <summary>
		/// Set when the last list entry is selected; the next pick then moves the end marker.
		/// </summary>
		private bool _selectEnd = false;
		/// <summary>
		/// When true, the next face pick becomes the reference surface and the flag is cleared.
		/// </summary>
		private bool _SelectFace = false;
		/// <summary>
		/// While true, the position, rotation and checkbox handlers ignore their events, so values
		/// the code sets itself are not fed back into _segments.
		/// </summary>
		private bool _BlockControls = false;
		/// <summary>
		/// Owns the picked segments and generation settings; nearly every handler reads or writes
		/// it.
		/// </summary>
		PathGenerator _segments = new PathGenerator();
		/// <summary>
		/// Offset of an inserted reorientation frame from a corner, in the units of the frame
		/// translations.
		/// </summary>
		double _ReorientDist = 0.01;
		/// <summary>
		/// Corner angle in degrees; it is converted to radians before comparing, so 10 becomes
		/// about 0.1745.
		/// </summary>
		double _MaxAngleForReorient = 10;
		/// <summary>
		/// Rotation in radians about the path, passed to Preview and AddSegment; the checkbox sets
		/// 0 or PI, the numeric any value between -180 and 180 degrees.
		/// </summary>
		double _RotationAroundPath_X = 0;
		public PathFromEdge()
		{
			InitializeComponent();
			// Handlers are already wired, so each assignment here raises its ValueChanged and
			// writes the value back to _segments. Distances are shown in thousandths: a
			// MaxDistance of 0.05 shows as 50. NumericUpDown throws if a default lies outside a
			// control's range, for example MaxDistance outside 0.001 to 0.5.
			numericMaxDist.Value = (decimal)_segments.MaxDistance * 1000;
			numericMinDist.Value = (decimal)_segments.MinDistance * 1000;
			numericMinAngle.Value = (decimal)_segments.CordaFault * 1000;
			numericRadius.Value = (decimal)_segments.MaxRadius;
			// Checking circular or constant unchecks linear in the same panel, and circular's
			// change runs circular_CheckedChanged.
			circular.Checked = _segments.Circular;
			constant.Checked = _segments.ConstantLength;

			// We want to know if/when the active graphic control changes
			GraphicControl.ActiveGraphicControlChanged += new EventHandler(GraphicControl_ActiveGraphicControlChanged);

			// Update our currently active graphic control
			this.UpdatePicker(GraphicControl.ActiveGraphicControl);


			// Deactivate removes these subscriptions and Activate adds them again.
			GraphicPicker.GraphicPick += new GraphicPickEventHandler(GraphicPicker_GraphicPick);
			GraphicPicker.GraphicPickPreview += new GraphicPickEventHandler(GraphicPicker_GraphicPickPreview);

			// Needs a Station as the active project; otherwise the as-cast gives null and the next
			// line throws.
			Station station = ABB.Robotics.RobotStudio.Project.ActiveProject as Station;
			// The combo boxes only display these names; Apply and GenerateDataFile look up the
			// active task and work object again themselves.
			comboBox1.Items.Add(station.ActiveTask.Name);
			comboBox1.SelectedItem = station.ActiveTask.Name;
			comboBox2.Items.Add(station.ActiveTask.ActiveWorkObject.Name);
			comboBox2.SelectedItem = station.ActiveTask.ActiveWorkObject.Name;

			this.AutoScroll = true;
			// A minimum two pixels larger than the designed size makes scrollbars appear once the
			// window is shrunk below it.
			System.Drawing.Size autoScrollMinSize = new System.Drawing.Size(this.Size.Width + 2, this.Size.Height + 2);
			this.AutoScrollMinSize = autoScrollMinSize;
		}
		#region "Utilities"

		/// <summary>
		/// Create: a new path in the active task with a target in the active work object for each
		/// generated frame, read as GenerateDataFile reads them: a MoveL to a line point and a MoveC
		/// through a circle's via point to its end point.
		/// </summary>
		private void PathFromEdge_Apply(object sender, EventArgs e)
		{
			RsTask task = ((Station)ABB.Robotics.RobotStudio.Project.ActiveProject).ActiveTask;
			ProcessPac.ObjectLogic.LgTask lgTask = new ProcessPac.ObjectLogic.LgTask(task);
			// GenerateMatrices must run first; the frame and type lists are then read in parallel
			// by index.
			_segments.GenerateMatrices();
			List<Matrix4> matrices = _segments.GetMatrices();
			List<PathGenerator.PointType> types = _segments.GetMatrixTypeInPath();
			RsPathProcedure path = new RsPathProcedure(lgTask.GetValidPathName());
			task.PathProcedures.Add(path);
			string wobj = task.ActiveWorkObject.Name, tool = task.ActiveTool.Name;
			// A Linear frame gives a linear move to one new target. A CircleViaPoint adds nothing
			// by itself; the CirclePoint after it gives a circular move through the via target.
			// Frames are used as generated, without the reorientation done for the file export.
			for (int i = 0; i < matrices.Count; i++)
			{
				if (types[i] == PathGenerator.PointType.Linear)
					path.Instructions.Add(new RsMoveInstruction(task, "Move", "Default", MotionType.Linear, wobj, pvCreateTarget(lgTask, matrices[i]), tool));
				else if (types[i] == PathGenerator.PointType.CirclePoint && i > 0 && types[i - 1] == PathGenerator.PointType.CircleViaPoint)
					path.Instructions.Add(new RsMoveInstruction(task, "Move", "Default", wobj, pvCreateTarget(lgTask, matrices[i - 1]), pvCreateTarget(lgTask, matrices[i]), tool));
			}
		}

		/// <summary>
		/// Declares a new robtarget under a name from lgTask, wraps it in a target in the active
		/// work object and places it at the world frame given, returning the name for the move
		/// instruction.
		/// </summary>
		private static string pvCreateTarget(ProcessPac.ObjectLogic.LgTask lgTask, Matrix4 frame)
		{
			RsRobTarget robTarget = new RsRobTarget();
			robTarget.Name = lgTask.GetTargetName();
			lgTask.Task.DataDeclarations.Add(robTarget);
			RsTarget target = new RsTarget(lgTask.Task.ActiveWorkObject, robTarget);
			lgTask.Task.Targets.Add(target);
			target.Transform.GlobalMatrix = frame;
			return target.Name;
		}

		/// <summary>
		/// Drops all segments and list entries; unlike button1_Click, the start and end numerics
		/// keep their values.
		/// </summary>
		private void PathFromEdge_Clear(object sender, EventArgs e)
		{
			this.listBoxEdges.Items.Clear();
			_segments.Clear();
		}

		/// <summary>
		/// Configures the current picker again and subscribes to picks and control changes.
		/// </summary>
		private void PathFromEdge_Activate(object sender, EventArgs e)
		{
			// Update our currently active graphic control
			this.UpdatePicker(GraphicControl.ActiveGraphicControl);
			GraphicControl.ActiveGraphicControlChanged += new EventHandler(GraphicControl_ActiveGraphicControlChanged);
			GraphicPicker.GraphicPick += new GraphicPickEventHandler(GraphicPicker_GraphicPick);
			GraphicPicker.GraphicPickPreview += new GraphicPickEventHandler(GraphicPicker_GraphicPickPreview);
		}
		/// <summary>
		/// UpdatePicker(null) restores the old picker's preview option and leaves no control
		/// active; the picked segments are cleared as well.
		/// </summary>
		private void PathFromEdge_Deactivate(object sender, EventArgs e)
		{
			GraphicControl.ActiveGraphicControlChanged -= new EventHandler(GraphicControl_ActiveGraphicControlChanged);
			GraphicPicker.GraphicPick -= new GraphicPickEventHandler(GraphicPicker_GraphicPick);
			GraphicPicker.GraphicPickPreview -= new GraphicPickEventHandler(GraphicPicker_GraphicPickPreview);
			UpdatePicker(null);
			_segments.Clear();
		}
		#endregion

		private void GraphicControl_ActiveGraphicControlChanged(object sender, EventArgs e)
		{
			// Keep current graphic control up to date
			this.UpdatePicker(GraphicControl.ActiveGraphicControl);
		}

		/// <summary>
		/// Two phases: the outgoing picker gets SelectionPreview back from the RobotStudio option,
		/// then the incoming one is set to face selection, snapping to surfaces and edges, with
		/// preview on. Passing null runs only the first phase.
		/// </summary>
		private void UpdatePicker(GraphicControl gc)
		{
			// Remove any residual SelectionPreview
			var _picker = (this._activeGC != null) ? this._activeGC.Picker : null;
			if (_picker != null)
			{
				_picker.SelectionPreview = (bool)ABB.Robotics.RobotStudio.Options.GetValue("RobotStudio", "Graphics.SelectionPreview");
			}
			this._activeGC = gc;

			_picker = (this._activeGC != null) ? this._activeGC.Picker : null;
			if (_picker != null)
			{
				_picker.SelectionMode = ABB.Robotics.RobotStudio.Stations.Forms.SelectionModes.Face;
				_picker.SnapMode = ABB.Robotics.RobotStudio.Stations.Forms.SnapMode.SurfaceAndEdge;
				_picker.SelectionPreview = true;
			}

		}

		private void GraphicPicker_GraphicPickPreview(object sender, GraphicPickEventArgs e)
		{
			// While a marker is armed the preview shows the marker position; the bool tells
			// PreviewStartEnd whether it is the start.
			if (_selectStart || _selectEnd)
			{
				_segments.PreviewStartEnd(e.PickedPosition, _selectStart);
				return;
			}
			Face face = e.PickedObject as Face;
			if (face != null)
			{
				_segments.Preview(face, e.PickedPosition, _RotationAroundPath_X);
			}
			else
			{
				_segments.ClearPreview();
			}
		}


		private void GraphicPicker_GraphicPick(object sender, GraphicPickEventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// The start and end branches do not return. A pick that sets a marker is not used for a
			// face below.
			bool markerPicked = _selectStart || _selectEnd;
			// _BlockControls is set before the numeric is updated, so
			// numericStartPosition_ValueChanged does not call SetStartPosition with the position
			// just picked. The cast to decimal throws if the position lies outside the numeric's
			// default 0 to 100 range.
			if (_selectStart)
			{
				_BlockControls = true;
				double position;
				_segments.PickStartPosition(e.PickedPosition, out position);
				_selectStart = false;
				this.listBoxEdges.ClearSelected();
				UpdateEdgeList();
				this.numericStartPosition.Value = (decimal)position;
			}
			// Only one flag can be set, since listBoxEdges_SelectedIndexChanged clears both before
			// setting one.
			if (_selectEnd)
			{
				_BlockControls = true;
				double position;
				_segments.PickEndPosition(e.PickedPosition, out position);
				_selectEnd = false;
				this.listBoxEdges.ClearSelected();
				UpdateEdgeList();
				this.numericEndPosition.Value = (decimal)position;
			}
			Face face = e.PickedObject as Face;
			if (face != null && !markerPicked)
			{
				if (_SelectFace == true)
				{
					_SelectFace = false;

					// Expects the face to sit in a Shell in a Body in a Part; if a parent has
					// another type the as-cast gives null and the next Parent access throws.
					Shell shell = (Shell)((face.Parent) as Shell);
					Body body = (Body)((shell.Parent) as Body);
					Part part = (Part)((body.Parent) as Part);
					this._segments.SetReferenceSurface(face, part);
					this._segments.UseReferenceSurface = true;
					this._segments.UpdateGraphics();
				}
				else
				{
					Vector3 SurfacePoint = new Vector3();
					string ID = string.Empty;
					// Only a successful AddSegment extends the list and centres the views on the
					// returned surface point.
					if (_segments.AddSegment(face, e.PickedPosition, out ID, out SurfacePoint, _RotationAroundPath_X))
					{
						AddToEdgeList(ID);
						this.SetViewCenter(SurfacePoint);
					}
				}
			}

			// Reached after every pick, so the block is always lifted and the Remove and Create
			// buttons follow the list size.
			_BlockControls = false;
			UpdateButtonState();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		private void numericStartPosition_ValueChanged(object sender, EventArgs e)
		{
			// Ignored while blocked and when there are no segments to position.
			if (!_BlockControls)
			{
				if (_segments.Count > 0)
				{
					_segments.SetStartPosition((double)this.numericStartPosition.Value);
					this.listBoxEdges.ClearSelected();
					this.UpdateEdgeList();
				}
			}
		}

		private void numericEndPosition_ValueChanged(object sender, EventArgs e)
		{
			if (!_BlockControls)
			{
				if (_segments.Count > 0)
				{
					_segments.SetEndPosition((double)this.numericEndPosition.Value);
					this.listBoxEdges.ClearSelected();
					this.UpdateEdgeList();
				}
			}
		}
		/// <summary>
		/// Rebuilds the list so that it always holds Count + 2 entries, with segment i at index i +
		/// 1; listBoxEdges_SelectedIndexChanged, UpdateButtonState and buttonRemove_Click rely on
		/// this layout.
		/// </summary>
		private void UpdateEdgeList()
		{
			_segments.ClearPreview();
			this.listBoxEdges.Items.Clear();

			this.listBoxEdges.Items.Add("<Start>");

			for (int i = 0; i < _segments.Count; i++)
			{
				string id = _segments.GetId(i);
				this.listBoxEdges.Items.Add(id);
			}

			this.listBoxEdges.Items.Add("<End>");
		}


		/// <summary>
		/// Extends the list without rebuilding it: an empty list becomes [&lt;Start&gt;, A,
		/// &lt;End&gt;], and adding B drops the trailing &lt;End&gt; to give [&lt;Start&gt;, A, B,
		/// &lt;End&gt;].
		/// </summary>
		private void AddToEdgeList(string id)
		{
			if (this.listBoxEdges.Items.Count == 0)
			{
				this.listBoxEdges.Items.Add("<Start>");
			}
			else
			{
				this.listBoxEdges.Items.RemoveAt(this.listBoxEdges.Items.Count - 1);
			}
			this.listBoxEdges.Items.Add(id);
			this.listBoxEdges.Items.Add("<End>");
		}

		private void UpdateButtonState()
		{
			// More than the two marker entries means at least one segment exists.
			if (this.listBoxEdges.Items.Count > 2)
			{
				this.buttonRemove.Enabled = true;
				this.EnableCreateButton(true);
			}
			else
			{
				this.buttonRemove.Enabled = false;
				this.EnableCreateButton(false);
			}
		}
		private void SetViewCenter(Vector3 Position)
		{
			// Every graphic window that can take focus is centred on the point, not only the
			// active one.
			foreach (ABB.Robotics.RobotStudio.Environment.Window window in ABB.Robotics.RobotStudio.Environment.UIEnvironment.Windows)
			{
				if (window.Control is GraphicControl)
				{
					var gc = ((GraphicControl)window.Control);

					if (gc.CanFocus)
					{
						//Ensure that the selected graphical component is not hidden inside the object.
						gc.ViewCenter(Position, 0.15f);
					}
				}

			}
		}


		private void listBoxEdges_SelectedIndexChanged(object sender, EventArgs e)
		{
			_selectStart = false;
			_selectEnd = false;
			// Index 0 arms the start marker and the last index the end marker; each returns so no
			// view change follows.
			if (this.listBoxEdges.SelectedIndex == 0)
			{
				_selectStart = true;
				return;
			}
			if (this.listBoxEdges.SelectedIndex == this.listBoxEdges.Items.Count - 1)
			{
				_selectEnd = true;
				return;
			}
			// List index 2 maps to segment 1, and the views are centred on that segment's end
			// point.
			if (this.listBoxEdges.SelectedIndex > 0 && _segments.Count > 0)
			{
				int indx = this.listBoxEdges.SelectedIndex - 1;
				Vector3 PlaneCenter = _segments.GetSegement(indx).EndPointGlobalTransform;
				this.SetViewCenter(PlaneCenter);
			}
		}

		private void checkBoxInvertNormal_CheckedChanged(object sender, EventArgs e)
		{
			if (!_BlockControls)
			{
				if (checkBoxInvertNormal.Checked)
				{
					_RotationAroundPath_X = Math.PI;
				}
				else
				{
					_RotationAroundPath_X = 0;
				}
				// The numeric shows 180 or 0, and the block stops its handler from recomputing the
				// rotation.
				_BlockControls = true;
				numericBasePlateRotation.Value = (decimal)Math.Round(_RotationAroundPath_X*180/Math.PI);
				_BlockControls = false;

			}
		}

		private void numericBasePlateRotation_ValueChanged(object sender, EventArgs e)
		{
			if (!_BlockControls)
			{
				double rotation_deg = (double)numericBasePlateRotation.Value;
				_RotationAroundPath_X = (rotation_deg * Math.PI) / 180;
				
					_BlockControls = true;
					// The box is checked when the rotation is within 0.01 rad of plus or minus PI,
					// that is at 180 or -180 degrees; 90 degrees gives 1.5708 and unchecks it.
					if (Math.Abs(Math.Abs(_RotationAroundPath_X) - Math.PI) < 0.01)
					{
						checkBoxInvertNormal.Checked = true;
					}
					else
					{
						checkBoxInvertNormal.Checked = false;
					}
					_BlockControls = false;
				
			}
		}

		private void checkBoxReverse_CheckedChanged(object sender, EventArgs e)
		{
			// Runs on both checking and unchecking, so each toggle reverses the segment order once
			// more.
			_segments.Reverse();
			if (this.listBoxEdges.Items.Count > 2)
			{
				List<object> tmpList = new List<object>();
				for (int i = 0; i < this.listBoxEdges.Items.Count; i++)
				{
					tmpList.Add(this.listBoxEdges.Items[i]);
				}
				this.listBoxEdges.Items.Clear();
				tmpList.Reverse();
				// After reversing, [<Start>, A, B, <End>] reads [<End>, B, A, <Start>];
				// overwriting both ends gives [<Start>, B, A, <End>].
				tmpList[0] = "<Start>";
				tmpList[tmpList.Count - 1] = "<End>";
				this.listBoxEdges.Items.AddRange(tmpList.ToArray());
			}
			if (_segments.Count > 0)
			{
				Vector3 PlaneCenter = _segments.GetSegement(_segments.Count - 1).EndPointGlobalTransform;
				this.SetViewCenter(PlaneCenter);
				// These assignments are not blocked, so the numeric handlers pass the values back
				// through SetStartPosition and SetEndPosition.
				this.numericStartPosition.Value = (decimal)_segments.GetStartPosition();
				this.numericEndPosition.Value = (decimal)_segments.GetEndPosition();
			}
		}

		private void buttonRemove_Click(object sender, EventArgs e)
		{
			if (this.listBoxEdges.Items.Count > 2)
			{
				_segments.RemoveLast();
				// The entry removed is the one just before <End>: with four entries it is index 2.
				this.listBoxEdges.Items.RemoveAt(this.listBoxEdges.Items.Count - 2);
			}
		}

		private void numericMaxDist_ValueChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// The UI value is in thousandths of the generator unit: 25 becomes 0.025.
			CheckLimits();
			_segments.MaxDistance = (double)this.numericMaxDist.Value / 1000.0;
			_segments.UpdateGraphics();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		private void numericMinDist_ValueChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			CheckLimits();
			_segments.MinDistance = (double)this.numericMinDist.Value / 1000.0;
			_segments.UpdateGraphics();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		private void CheckLimits()
		{
			// Skipped while constant is checked. Otherwise a minimum above the maximum is lowered
			// to it: max 10 and min 12 makes min 10, and that change raises
			// numericMinDist_ValueChanged, which stores 0.010.
			if (!constant.Checked)
			{ 
			if (this.numericMinDist.Value > this.numericMaxDist.Value)
			{
				this.numericMinDist.Value = this.numericMaxDist.Value;
			}
			if (this.numericMaxDist.Value < this.numericMinDist.Value)
			{
				this.numericMaxDist.Value = this.numericMinDist.Value;
			}
			}
		}

		private void numericMinAngle_ValueChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// The UI range of 0.1 to 10 becomes 0.0001 to 0.01.
			_segments.CordaFault = (double)this.numericMinAngle.Value / 1000.0;
			_segments.UpdateGraphics();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		private void circular_CheckedChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// Only circular's change is routed here; it copies both radio states, so constant is
			// read from its own button.
			_segments.Circular = circular.Checked;
			_segments.ConstantLength = constant.Checked;
			_segments.UpdateGraphics();
			if (circular.Checked)
			{
				this.numericRadius.Enabled = true;
				this.numericMinDist.Enabled = true;
				this.numericMinAngle.Enabled = true;
			}
			CheckLimits();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		private void numericRadius_ValueChanged(object sender, EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// Unlike the distances, the radius is passed without dividing by 1000.
			_segments.MaxRadius = (double)this.numericRadius.Value;
			_segments.UpdateGraphics();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}

		private void button1_Click(object sender, EventArgs e)
		{
			this.listBoxEdges.Items.Clear();
			_segments.Clear();
			// The reset values 0 and 100 are written under the block so that no position is sent
			// to the emptied generator.
			this._BlockControls = true;
			numericStartPosition.Value = 0;
			numericEndPosition.Value = 100;
			this._BlockControls = false;
		}

		private void button2_Click(object sender, EventArgs e)
		{
			if (_segments.Count == 0)
			{
				return;
			}
			this.saveFileDialog1.DefaultExt = "xml";
			this.saveFileDialog1.Filter = "Data file (*.xml)|*.xml";
			this.saveFileDialog1.FilterIndex = 0;
			this.saveFileDialog1.CheckPathExists = false;
			this.saveFileDialog1.CheckFileExists = false;
			this.saveFileDialog1.OverwritePrompt = true;
			this.saveFileDialog1.Title = "Select shape result log";
			if (this.saveFileDialog1.ShowDialog() != DialogResult.OK)
			{
				return;
			}
			try
			{
				// Frames are regenerated before each export; any exception is shown in a message
				// box.
				this._segments.GenerateMatrices();
				this.GenerateDataFile(_segments.GetMatrices(), _segments.GetMatrixTypeInPath(), this.saveFileDialog1.FileName);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, this.saveFileDialog1.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Works in two passes: the first copies the frames, inserting extra frames near sharp
		/// corners between linear points and turning frames to face along the path; the second
		/// writes one linear or circular instruction per frame.
		/// </summary>
		void GenerateDataFile(List<Matrix4> matrixArray, List<PathGenerator.PointType> matrixTypeArray, string FileName)
		{
			if (matrixArray.Count == 0)
			{
				return;
			}
			RsWorkObject currentWobj = ((Station)ABB.Robotics.RobotStudio.Project.ActiveProject).ActiveTask.ActiveWorkObject;

			ProcessPac.PathImportExport.PpPathFile xmlDescription;

			xmlDescription = new PathImportExport.PpPathFile();
			// Returning here, before the try, means no file is written.
			if (currentWobj == null)
			{
				return;
			}

			RsTask currentTask = currentWobj.Parent as RsTask;

			Matrix4 worldWorkObject = currentWobj.ObjectFrame.GlobalMatrix;
			worldWorkObject.InvertRigid();
			RsToolData currentTool = currentTask.ActiveTool;
			// Removed again in the finally block.
			ProcessPac.Common.ProgressPane.SetupProgressBar("", false);
			int tel = 0;

			Cursor.Current = Cursors.WaitCursor;
			//////    CREATE A POINT FOR REORIENTATION
			var adjustedMatrixArray = new System.Collections.ArrayList();
			var adjustedMatrixElementType = new System.Collections.ArrayList();
			try
			{
				// The first frame is copied unchanged.
				adjustedMatrixArray.Add(matrixArray[0]);
				adjustedMatrixElementType.Add(matrixTypeArray[0]);
				if (matrixArray.Count > 1)
				{
					double lastAngle = 0;
					double currentAngle = 0;
					for (int i = 1; i < matrixArray.Count; i++)
					{
						// v1 runs into point i and v2 out of it; currentAngle is the corner at i,
						// lastAngle the corner at i - 1.
						Vector3 v1 = (matrixArray[i]).Translation.Subtract((matrixArray[i - 1]).Translation);
						if (i < matrixArray.Count - 1)
						{
							Vector3 v2 = (matrixArray[i + 1]).Translation.Subtract((matrixArray[i]).Translation);
							currentAngle = v1.Angle(v2);
							if (matrixTypeArray[i-1] == PathGenerator.PointType.Linear && matrixTypeArray[i] == PathGenerator.PointType.Linear && matrixTypeArray[i+1] == PathGenerator.PointType.Linear)
							{
								// Both ends sharp and the segment longer than 3 × 0.01: two frames
								// are added, 0.01 after point i - 1 and 0.01 before point i, each
								// facing along the segment.
								if (currentAngle > _MaxAngleForReorient * Math.PI / 180 && lastAngle > _MaxAngleForReorient * Math.PI / 180 && v1.Length() > _ReorientDist * 3)
								{
									Matrix4 tempMatrix = matrixArray[i - 1];
									v1.Normalize();
									tempMatrix.Translation = (matrixArray[i - 1]).Translation.Add(v1.Multiply(_ReorientDist));
									adjustedMatrixArray.Add(UpdatedMatrix(tempMatrix, v1, v1));
									adjustedMatrixElementType.Add(matrixTypeArray[i]);

									tempMatrix.Translation = (matrixArray[i]).Translation.Add(-v1.Multiply(_ReorientDist));
									adjustedMatrixArray.Add(UpdatedMatrix(tempMatrix, v1, v1));
									adjustedMatrixElementType.Add(matrixTypeArray[i]);

								}
								else if (lastAngle > _MaxAngleForReorient * Math.PI / 180 && v1.Length() > _ReorientDist * 2)
								{
									Matrix4 tempMatrix = matrixArray[i - 1];
									v1.Normalize();
									tempMatrix.Translation = (matrixArray[i - 1]).Translation.Add(v1.Multiply(_ReorientDist));
									adjustedMatrixArray.Add(UpdatedMatrix(tempMatrix, v1, v1));
									adjustedMatrixElementType.Add(matrixTypeArray[i]);
								}
								else if (currentAngle > _MaxAngleForReorient * Math.PI / 180 && v1.Length() > _ReorientDist * 2)
								{
									Matrix4 tempMatrix = matrixArray[i-1];
									v1.Normalize();
									tempMatrix.Translation = (matrixArray[i]).Translation.Add(-v1.Multiply(_ReorientDist));
									adjustedMatrixArray.Add(UpdatedMatrix(tempMatrix, v1, v1));
									adjustedMatrixElementType.Add(matrixTypeArray[i]);
								}

								// The corner frame's x axis becomes the bisector of both
								// directions: v1 (1,0,0) and v2 (0,1,0) give (0.707,0.707,0).
								adjustedMatrixArray.Add(UpdatedMatrix(matrixArray[i], v1, v2));
								adjustedMatrixElementType.Add(matrixTypeArray[i]);
							}
							else
							{
								// A point touching a circle keeps its own frame; only a sharp
								// linear corner before it adds a frame 0.01 after point i - 1.
								if (matrixTypeArray[i - 1] == PathGenerator.PointType.Linear && lastAngle > _MaxAngleForReorient * Math.PI / 180 && v1.Length() > _ReorientDist * 2)
								{
									Matrix4 tempMatrix = UpdatedMatrix(matrixArray[i], v1, v1);
									v1.Normalize();
									tempMatrix.Translation = (matrixArray[i - 1]).Translation.Add(v1.Multiply(_ReorientDist));
									adjustedMatrixArray.Add(UpdatedMatrix(tempMatrix, v1, v1));
									adjustedMatrixElementType.Add(matrixTypeArray[i]);
								}

								adjustedMatrixArray.Add(matrixArray[i]);
								adjustedMatrixElementType.Add(matrixTypeArray[i]);
							}
						}
						else
						{
							// The final point is kept as is when it ends a circle; otherwise it is
							// turned to face along the last segment.
							if (matrixTypeArray[i] == PathGenerator.PointType.CirclePoint)
							{
								adjustedMatrixArray.Add(matrixArray[i]);
								adjustedMatrixElementType.Add(matrixTypeArray[i]);
							}
							else
							{

								Matrix4 tempMatrix = UpdatedMatrix(matrixArray[i], v1, v1);
								if (matrixTypeArray[i - 1] == PathGenerator.PointType.Linear && lastAngle > _MaxAngleForReorient * Math.PI / 180 && v1.Length() > _ReorientDist * 2)
								{
									Matrix4 tempMatrix2 = tempMatrix;
									v1.Normalize();
									tempMatrix2.Translation = (matrixArray[i - 1]).Translation.Add(v1.Multiply(_ReorientDist));
									adjustedMatrixArray.Add(UpdatedMatrix(tempMatrix2, v1, v1));
									adjustedMatrixElementType.Add(matrixTypeArray[i]);
								}

								adjustedMatrixArray.Add(tempMatrix);
								adjustedMatrixElementType.Add(matrixTypeArray[i]);
							}
						}
						// For the final point currentAngle was not recomputed, so lastAngle keeps
						// the previous corner.
						lastAngle = currentAngle;
					}
				}
				Matrix4 previousMatrix = Matrix4.Identity;
				Matrix4 viaPointMatrix = Matrix4.Identity;
				PathGenerator.PointType previousElementType = PathGenerator.PointType.Undefined;
				for (int i = 0; i < adjustedMatrixArray.Count; i++)
				{
					// The first frame gets 32, the last 128 and the others 64; a single frame gets
					// 32.
					var cons = 64;
					if (i == 0)
					{
						cons = 32;
					}
					else if( i == adjustedMatrixArray.Count-1)
					{
						cons = 128;
					}
					var currentMatrix = (Matrix4)adjustedMatrixArray[i];
					var currentElementType = (PathGenerator.PointType)adjustedMatrixElementType[i];
					if (currentElementType == PathGenerator.PointType.Linear)
					{
						xmlDescription.XmlRapidDescription.AddLinInstruction(currentTool.Name, currentWobj.Name, currentMatrix, cons);
					}
					else if (currentElementType == PathGenerator.PointType.CircleViaPoint)
					{
						viaPointMatrix = currentMatrix;
					}
					else if (currentElementType == PathGenerator.PointType.CirclePoint && previousElementType == PathGenerator.PointType.CircleViaPoint)
					{
						xmlDescription.XmlRapidDescription.AddCircInstruction(currentTool.Name, currentWobj.Name, viaPointMatrix, currentMatrix, cons);
						tel = tel + 2;
					}

					previousElementType = currentElementType;
				}
				return;
			}
			catch (Exception exception)
			{
				Helper.OutputLogDebug("GenerateTargetsAndPath", exception);
				throw;
			}
			finally
			{
				// Save runs in finally, so a file is written after an exception too, holding the
				// instructions added before it.
				xmlDescription.Save(FileName);
				Cursor.Current = Cursors.Default;
				ProcessPac.Common.ProgressPane.RemoveProgressBar();
			}
		}



		/// <summary>
		/// Builds an orthonormal frame at m's position: x along the normalized sum of v1 and v2, y
		/// as m's z crossed with x, z as x crossed with y. The new z equals the old z with its x
		/// component removed, then normalized.
		/// </summary>
		Matrix4 UpdatedMatrix(Matrix4 m, Vector3 v1, Vector3 v2)
		{
			v1.Normalize();
			v2.Normalize();
			Vector3 xAxis = v1.Add(v2);
			xAxis.Normalize();
			Vector3 tempVect = new Vector3(m.z);
			Vector3 yAxis = tempVect.Cross(xAxis);
			yAxis.Normalize();
			tempVect = xAxis.Cross(yAxis);
			tempVect.Normalize();
			Matrix4 newM = new Matrix4(xAxis, yAxis, tempVect, m.Translation);
			return newM;
		}


		private void radioButton1_CheckedChanged(object sender, EventArgs e)
		{

		}

		private void panel6_Paint(object sender, PaintEventArgs e)
		{

		}

		private void tableLayoutPanel1_Paint(object sender, PaintEventArgs e)
		{

		}
	}
}
