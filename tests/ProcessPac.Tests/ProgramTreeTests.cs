/*
 * Tests run the add-in's program browser tree in a live AddInSession through the same entry points
 * a user triggers: ribbon clicks, tree selection, context-menu items found by their resource
 * strings, label edits and synthetic drag events. Each test builds a part with the ribbon, acts on
 * the tree, and then checks three views that must stay in step: the tree nodes, the task's path
 * procedures, and the part cycle list saved on the task through LgTask. Private helpers find nodes
 * by text or node type, read child labels, and raise the protected WinForms handlers by
 * reflection. Each session is disposed at the end of its test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ObjectLogic;
using ProcessPac.PathViews;
using ProcessPac.TreeViewNodeData;
using Xunit;

namespace ProcessPac.Tests
{
    /// <summary>The program tree of the browser: build and refresh, select, rename, drag and drop, show/hide, delete.</summary>
    public class ProgramTreeTests
    {
        /// <summary>
        /// Ribbon_Create_Part leaves the task with the procedures Part_1 and Part_1_Pth_1; the
        /// refresh must rebuild Part_1 from the saved part list and file any other procedure under
        /// the service group.
        /// </summary>
        [Fact]
        public void RefreshRebuildsTheTreeFromTheSavedPartsAndListsOtherProceduresAsService()
        {
            using (AddInSession s = new AddInSession())
            {
                s.Click("Ribbon_Create_Part");
                // Tack goes straight into the task's procedures without touching the saved part
                // list, so only the refresh can place it in the tree.
                s.Task.PathProcedures.Add(new RsPathProcedure("Tack"));

                // The refresh is taken from the context menu of the root node, which stands for
                // the task.
                Menu(s, s.Tree.Nodes[0], "BROWSER_POPUPMENU_REFRESH").PerformClick();

                Assert.Equal(new[] { "Part_1" }, Children(Group(s, eNodeType.PartCycles)));
                Assert.Equal(new[] { "Part_1_Pth_1" }, Children(Node(s, "Part_1")));
                Assert.Equal(new[] { "Tack" }, Children(Group(s, eNodeType.ServiceCycles)));
                // The service node carries a NodePath tag whose path logic also reports
                // ServiceCycle.
                Assert.Equal(eNodeType.ServiceCycle, ((NodePath)Node(s, "Tack").Tag).LgPath.PathType);
            }
        }

        [Fact]
        public void RenamingAProcedureInTheStationRenamesItsNodeAfterTheRefreshDelay()
        {
            using (AddInSession s = new AddInSession())
            {
                s.Click("Ribbon_Create_Part");
                AddInSession.Pump(300);   // the change supervision starts 200 ms after the undo step

                // The rename goes through the station's procedure, not through the tree, so only
                // the change supervision can carry it to the node.
                Proc(s, "Part_1_Pth_1").Name = "Seam_A";

                // The result of WaitFor is ignored here; the assertion below reports the labels if
                // the wait ran out.
                AddInSession.WaitFor(() => Children(Node(s, "Part_1")).SequenceEqual(new[] { "Seam_A" }));
                Assert.Equal(new[] { "Seam_A" }, Children(Node(s, "Part_1")));
                // The saved part list picks up the new name as well.
                Assert.Equal(new[] { "Seam_A" }, SavedPaths(s));
            }
        }

        [Fact]
        public void SelectingANodeSelectsItsObjectsInTheStation()
        {
            using (AddInSession s = new AddInSession())
            {
                CreatePartWithTwoPaths(s);

                // Selecting a part node selects its path procedures in tree order.
                s.Tree.SelectedNode = Node(s, "Part_1");
                Assert.Equal(new ProjectObject[] { Proc(s, "Part_1_Pth_1"), Proc(s, "Part_1_Pth_2") }, Selection.SelectedObjects.ToArray());

                // The root node stands for the task: the station selection becomes its mechanism
                // and the task becomes the active one.
                s.Tree.SelectedNode = s.Tree.Nodes[0];
                Assert.Same(s.Task.Mechanism, Selection.SelectedObjects.Single());
                Assert.Same(s.Task, s.Station.ActiveTask);

                // The tool's node is found by the tool's own name.
                s.Tree.SelectedNode = Node(s, s.Tool.Name);
                Assert.Same(s.Tool, Selection.SelectedObjects.Single());
            }
        }

        [Fact]
        public void RenamingAPathRenamesItsProcedureAndSavesThePartList()
        {
            using (AddInSession s = new AddInSession())
            {
                s.Click("Ribbon_Create_Part");

                // Rename opens the label editor on the node; TypeLabel then commits the text as
                // the user would.
                Menu(s, Node(s, "Part_1_Pth_1"), "BROWSER_POPUPMENU_RENAME").PerformClick();
                TypeLabel(s, "Seam_A");

                Assert.Equal(new[] { "Seam_A" }, Children(Node(s, "Part_1")));
                // The part's own procedure Part_1 keeps its place ahead of the renamed path.
                Assert.Equal(new[] { "Part_1", "Seam_A" }, s.Task.PathProcedures.Select(p => p.Name));
                Assert.Equal(new[] { "Seam_A" }, SavedPaths(s));
            }
        }

        [Fact]
        public void RenamingAPathToATakenNameKeepsTheOldName()
        {
            using (AddInSession s = new AddInSession())
            {
                CreatePartWithTwoPaths(s);

                Menu(s, Node(s, "Part_1_Pth_2"), "BROWSER_POPUPMENU_RENAME").PerformClick();
                // Part_1_Pth_1 is already taken by the sibling, so the edit is refused and both
                // tree and procedures stay as they were.
                TypeLabel(s, "Part_1_Pth_1");

                Assert.Equal(new[] { "Part_1_Pth_1", "Part_1_Pth_2" }, Children(Node(s, "Part_1")));
                Assert.Equal(new[] { "Part_1", "Part_1_Pth_1", "Part_1_Pth_2" }, s.Task.PathProcedures.Select(p => p.Name));
            }
        }

        [Fact]
        public void DroppingAPathOnAnotherPathPlacesItAfterThatPath()
        {
            using (AddInSession s = new AddInSession())
            {
                CreatePartWithTwoPaths(s);

                // Move means the tree accepted the drag over the target and Drag went on to raise
                // the drop.
                Assert.Equal(DragDropEffects.Move, Drag(s, Node(s, "Part_1_Pth_1"), Node(s, "Part_1_Pth_2")));

                // Part_1_Pth_1 lands after its target, swapping the two paths in the tree and in
                // the saved list.
                Assert.Equal(new[] { "Part_1_Pth_2", "Part_1_Pth_1" }, Children(Node(s, "Part_1")));
                Assert.Equal(new[] { "Part_1_Pth_2", "Part_1_Pth_1" }, SavedPaths(s));
            }
        }

        [Fact]
        public void DroppingAPathOnTheServiceGroupMakesItAServicePathAndOnAPartAPathOfThatPart()
        {
            using (AddInSession s = new AddInSession())
            {
                CreatePartWithTwoPaths(s);
                // Keeps the module of the part's paths to show the path leaves it for the service
                // group and comes back to it.
                string partModule = Proc(s, "Part_1_Pth_1").ModuleName;

                Assert.Equal(DragDropEffects.Move, Drag(s, Node(s, "Part_1_Pth_1"), Group(s, eNodeType.ServiceCycles)));

                Assert.Equal(new[] { "Part_1_Pth_2" }, SavedPaths(s));
                NodePath moved = (NodePath)Node(s, "Part_1_Pth_1").Tag;
                Assert.Equal(eNodeType.ServiceCycle, moved.NodeType);
                Assert.Equal(eNodeType.ServiceCycle, moved.LgPath.PathType);
                Assert.Equal(new[] { "Part_1_Pth_1" }, Children(Group(s, eNodeType.ServiceCycles)));
                Assert.NotEqual(partModule, Proc(s, "Part_1_Pth_1").ModuleName);
                new LgTask(s.Task).GoHomePathName = "Part_1_Pth_1";   // only a service path can take the robot home

                // Dropped on the part node itself, the path goes to the front of the part, ahead
                // of Part_1_Pth_2.
                Assert.Equal(DragDropEffects.Move, Drag(s, Node(s, "Part_1_Pth_1"), Node(s, "Part_1")));

                Assert.Equal(new[] { "Part_1_Pth_1", "Part_1_Pth_2" }, SavedPaths(s));
                Assert.Equal(eNodeType.ProcessPath, ((NodePath)Node(s, "Part_1_Pth_1").Tag).LgPath.PathType);
                Assert.Equal(partModule, Proc(s, "Part_1_Pth_1").ModuleName);
                Assert.Empty(Children(Group(s, eNodeType.ServiceCycles)));
                // Turning back into a process path clears the home path name set above.
                Assert.Empty(new LgTask(s.Task).GoHomePathName);
            }
        }

        [Fact]
        public void APathCannotBeDroppedOnTheTaskOrTheTemplates()
        {
            using (AddInSession s = new AddInSession())
            {
                s.Click("Ribbon_Create_Part");

                // Both targets answer None, so Drag never raises the drop and the part keeps its
                // path.
                Assert.Equal(DragDropEffects.None, Drag(s, Node(s, "Part_1_Pth_1"), s.Tree.Nodes[0]));
                Assert.Equal(DragDropEffects.None, Drag(s, Node(s, "Part_1_Pth_1"), Group(s, eNodeType.PartCycles)));
                Assert.Equal(new[] { "Part_1_Pth_1" }, Children(Node(s, "Part_1")));
            }
        }

        [Fact]
        public void PathVisibleShowsOrHidesThePathAndTakesItOutOfTheSelection()
        {
            using (AddInSession s = new AddInSession())
            {
                s.Click("Ribbon_Create_Part");
                RsPathProcedure path = Proc(s, "Part_1_Pth_1");

                // Menu builds the item for the node's current state, so its Checked flag is read
                // before any click.
                MenuItem visible = Menu(s, Node(s, "Part_1_Pth_1"), "BROWSER_POPUPMENU_PATH_VISIBLE");
                Assert.False(visible.Checked);
                Assert.False(path.Visible);
                // The new path starts hidden and selected.
                Assert.Contains(path, Selection.SelectedObjects);

                visible.PerformClick();
                Assert.True(path.Visible);
                Assert.DoesNotContain(path, Selection.SelectedObjects);
                // The menu is built again for the node, so the check now reflects the new
                // visibility.
                Assert.True(Menu(s, Node(s, "Part_1_Pth_1"), "BROWSER_POPUPMENU_PATH_VISIBLE").Checked);

                Menu(s, Node(s, "Part_1_Pth_1"), "BROWSER_POPUPMENU_PATH_VISIBLE").PerformClick();
                Assert.False(path.Visible);
            }
        }

        [Fact]
        public void DeletingAPathRemovesItsProcedureAndTheCallsToIt()
        {
            using (AddInSession s = new AddInSession())
            {
                CreatePartWithTwoPaths(s);
                // Part_1_Pth_2 now calls Part_1_Pth_1, so deleting the callee must also clear that
                // call.
                Proc(s, "Part_1_Pth_2").Instructions.Add(new LgTask(s.Task).GetProcedureCallInstruction("Part_1_Pth_1"));

                // The confirmation is answered Yes before the click that opens the dialog.
                AddInSession.WhenDialogOpens(null, DialogResult.Yes);
                Menu(s, Node(s, "Part_1_Pth_1"), "BROWSER_POPUPMENU_DELETE").PerformClick();

                Assert.Equal(new[] { "Part_1", "Part_1_Pth_2" }, s.Task.PathProcedures.Select(p => p.Name));
                // The call was the only instruction of Part_1_Pth_2, so removing it leaves the
                // procedure empty.
                Assert.Empty(Proc(s, "Part_1_Pth_2").Instructions);
                Assert.Equal(new[] { "Part_1_Pth_2" }, Children(Node(s, "Part_1")));
                Assert.Equal(new[] { "Part_1_Pth_2" }, SavedPaths(s));
            }
        }

        [Fact]
        public void DeletingAPartRemovesItsProceduresOnlyWhenConfirmed()
        {
            using (AddInSession s = new AddInSession())
            {
                CreatePartWithTwoPaths(s);

                // Answering No keeps all three procedures: Part_1 and its two paths.
                AddInSession.WhenDialogOpens(null, DialogResult.No);
                Menu(s, Node(s, "Part_1"), "BROWSER_POPUPMENU_DELETE").PerformClick();
                Assert.Equal(3, s.Task.PathProcedures.Count);

                AddInSession.WhenDialogOpens(null, DialogResult.Yes);
                Menu(s, Node(s, "Part_1"), "BROWSER_POPUPMENU_DELETE").PerformClick();
                // Yes removes the part's own procedure along with its paths and drops the part
                // from the saved list.
                Assert.Empty(s.Task.PathProcedures);
                Assert.Empty(Children(Group(s, eNodeType.PartCycles)));
                Assert.Empty(new LgTask(s.Task).SavedPartCycles.Cycles);
            }
        }

        /// <summary>
        /// The first path is selected before the second ribbon command, so the new Part_1_Pth_2
        /// joins Part_1 after it; Click reports whether the command ran.
        /// </summary>
        private static void CreatePartWithTwoPaths(AddInSession s)
        {
            s.Click("Ribbon_Create_Part");
            s.Tree.SelectedNode = Node(s, "Part_1_Pth_1");
            Assert.True(s.Click("Ribbon_Create_ProcessPath"));
        }

        /// <summary>
        /// Walks the tree depth first, yielding each node before its children, so Node and Group
        /// return the topmost match.
        /// </summary>
        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode c in All(n.Nodes))
                    yield return c;
            }
        }

        /// <summary>
        /// First throws when no node has the text, which fails the test at that point.
        /// </summary>
        private static TreeNode Node(AddInSession s, string text) => All(s.Tree.Nodes).First(n => n.Text == text);

        /// <summary>
        /// Finds a group node by the NodeType of its NodeBase tag.
        /// </summary>
        private static TreeNode Group(AddInSession s, eNodeType type) => All(s.Tree.Nodes).First(n => ((NodeBase)n.Tag).NodeType == type);

        /// <summary>
        /// Child labels in display order, as compared against the expected arrays.
        /// </summary>
        private static string[] Children(TreeNode node) => node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();

        private static RsPathProcedure Proc(AddInSession s, string name) => s.Task.PathProcedures.First(p => p.Name == name);

        /// <summary>
        /// Single expects exactly one saved part cycle; these tests create only Part_1.
        /// </summary>
        private static string[] SavedPaths(AddInSession s) => new LgTask(s.Task).SavedPartCycles.Cycles.Single().ProcNames.ToArray();

        /// <summary>Right-clicks the node as the user does: it is selected and the browser builds its context menu.</summary>
        private static MenuItem Menu(AddInSession s, TreeNode node, string textId)
        {
            // Selecting first matters: the popup builds its items for the selected node.
            s.Tree.SelectedNode = node;
            // The browser's context menu is held in the private field m_Menu, read by reflection.
            ContextMenu menu = (ContextMenu)typeof(PpBrowser).GetField("m_Menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(s.Browser);
            // Invoking the protected OnPopup raises Popup as a right-click would, so the items are
            // filled in.
            typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { EventArgs.Empty });
            // Items are matched by their resource text, looked up in the add-in's own resources,
            // so the test follows whatever culture those strings use.
            string text = new ResourceManager("ProcessPac.Properties.Resources", typeof(MainClass).Assembly).GetString(textId);
            // First throws when the menu has no such item for this node.
            return menu.MenuItems.Cast<MenuItem>().First(m => m.Text == text);
        }

        /// <summary>Types a new label into the node editor and presses Enter.</summary>
        private static void TypeLabel(AddInSession s, string label)
        {
            // While a label edit is open the tree hosts a single TextBox child, which gets the new
            // text.
            s.Tree.Controls.OfType<TextBox>().Single().Text = label;
            // EndEdit(false) commits the edit rather than cancelling it, so the tree's
            // after-label-edit handling runs.
            s.Tree.SelectedNode.EndEdit(false);
        }

        /// <summary>Drags the source node over the target and drops it there when the tree allows it.</summary>
        private static DragDropEffects Drag(AddInSession s, TreeNode source, TreeNode target)
        {
            // Aims 2 px inside the target's left edge at half its height, converted to screen
            // coordinates as drag events carry them.
            Point p = s.Tree.PointToScreen(new Point(target.Bounds.X + 2, target.Bounds.Y + target.Bounds.Height / 2));
            // The data carries the source TreeNode; Move is the only allowed effect and the effect
            // starts at None for the handler to set.
            DragEventArgs e = new DragEventArgs(new DataObject(source), 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.None);
            RaiseOn(s.Tree, "OnDragOver", e);
            // Only an accepted drag over is followed by the drop, as in a real drag.
            if (e.Effect == DragDropEffects.Move)
                RaiseOn(s.Tree, "OnDragDrop", e);
            return e.Effect;
        }

        /// <summary>
        /// OnDragOver and OnDragDrop are protected on Control, so reflection reaches them without a
        /// derived class.
        /// </summary>
        private static void RaiseOn(Control control, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
    }
}
