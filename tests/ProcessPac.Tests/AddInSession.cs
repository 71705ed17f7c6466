// The one helper that begins behind the licence check: it builds a small station and does what
// MainClass.OnActivate does once pvLicenseValid has passed, through the add-in's own classes and in
// the same order. OnActivate itself is never passed: the licence stand-in refuses it.
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac;
using ProcessPac.CAPI;
using ProcessPac.PathViews;
using ProcessPac.ppSupport;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProcessPac.Tests
{
    internal sealed class AddInSession : IDisposable
    {
        public readonly Station Station;
        public readonly RsIrc5Controller Controller;
        public readonly RsTask Task;
        public readonly RsToolData Tool;
        public readonly RsWorkObject WorkObject;
        public readonly Part Plate;
        public readonly MainClass AddIn;
        public readonly PpBrowser Browser;

        /// <summary>The session the last test began; a test that failed before its end leaves it open.</summary>
        private static AddInSession s_current;

        public AddInSession()
        {
            s_current?.Dispose();
            s_current = this;
            Station = new Station { Name = "Cell" };
            Controller = new RsIrc5Controller("IRC5_" + Guid.NewGuid().ToString("N").Substring(0, 6)) { SystemState = SystemState.Started };
            Station.Irc5Controllers.Add(Controller);
            Task = new RsTask("T_ROB1") { Mechanism = new Mechanism("IRB_1", MechanismType.Robot) };
            Controller.Tasks.Add(Task);
            Station.GraphicComponents.Add(Task.Mechanism);
            Tool = new RsToolData { Name = "tWeldGun", ModuleName = "CalibData" };
            Tool.Frame.Translation = new Vector3(0, 0, 0.4);
            Task.DataDeclarations.Add(Tool);
            Task.ActiveTool = Tool;
            WorkObject = new RsWorkObject { Name = "wobjPlate", ModuleName = "CalibData" };
            WorkObject.UserFrame.Translation = new Vector3(0.6, 0, 0.2);
            Task.DataDeclarations.Add(WorkObject);
            Task.ActiveWorkObject = WorkObject;
            Plate = new Part { Name = "Plate" };
            Plate.Bodies.Add(Body.CreateBox(new Vector3(0.6, -0.2, 0.2), new Vector3(0.4, 0.4, 0.01)));
            Station.GraphicComponents.Add(Plate);
            Project.ActiveProject = Station;

            // A new host process: the add-in's controller list is made by CanActivate.
            MainClass.myVc = null;
            AddIn = new MainClass();
            AddIn.OnLoad();
            string reason;
            Assert.True(AddIn.CanActivate(out reason), reason);

            // OnActivate after the licence check.
            Assert.True(Call<bool>("pvAddProcessPacRibbon") && Call<bool>("pvAddProcessPacTabWindows"));
            MainClass.AppSettings = new AppSettings();
            Call<object>("AddUIEnvironmentUpdateEvent");
            MainClass.AppSettings.LoadAppSettings();
            if (MainClass.myVc.RsVirtControllers.List.Count == 0)
            {
                MainClass.myVc.InitScanner();
            }
            Assert.True(MainClass.myVc.UpdateControllerInfo());
            MainClass.myVc.LoadDefaultModulesInVc();
            Browser = new PpBrowser();
            UIManager.Browser = Browser;
            Browser.Name = MainClass.cTopMenuArcWeldAppName;
            MainClass.m_BrowserToolWindow.Control = Browser;
            MainClass.m_BrowserToolWindow.VisibleLocked = false;
            MainClass.m_BrowserToolWindow.Visible = true;
            Browser.FormIsActive = true;
            UIEnvironment.ActiveRibbonTab = MainClass.RibbonTab;
        }

        /// <summary>The browser tree of the first controller's tab.</summary>
        public TreeView Tree
        {
            get { return Browser.m_ActiveProcTree; }
        }

        /// <summary>Clicks a ribbon button as the user does in the host's window.</summary>
        public bool Click(string id)
        {
            CommandBarButton button = MainClass.RibbonTab.Groups.Cast<RibbonGroup>()
                .SelectMany(g => g.Controls.Cast<CommandBarControl>())
                .SelectMany(c => c is CommandBarGalleryPopup gp ? gp.GalleryControls.Cast<CommandBarControl>() : c is CommandBarPopup p ? p.Controls.Cast<CommandBarControl>() : new[] { c })
                .OfType<CommandBarButton>().First(b => b.Id == id);
            return button.PerformClick();
        }

        /// <summary>
        /// Answers the next modal window that opens (a FrmBase page, a message box, a file dialog)
        /// as a user does: <paramref name="answer"/> gets the window and may fill it in and close it;
        /// when it leaves the window open, the window is closed with <paramref name="result"/>.
        /// </summary>
        public static void WhenDialogOpens(Action<Form> answer, DialogResult result = DialogResult.OK)
        {
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            Timer timer = new Timer { Interval = 100 };
            s_pendingAnswers.Add(timer);
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !before.Contains(f));
                if (dialog == null)
                {
                    return;
                }
                timer.Stop();
                timer.Dispose();
                s_pendingAnswers.Remove(timer);
                answer?.Invoke(dialog);
                if (!dialog.IsDisposed && dialog.Visible)
                {
                    dialog.DialogResult = result;
                }
            };
            timer.Start();
        }

        /// <summary>Answers that no window asked for; a session's end drops them, so none answers a later test's window.</summary>
        private static readonly System.Collections.Generic.List<Timer> s_pendingAnswers = new System.Collections.Generic.List<Timer>();

        private static T Call<T>(string name)
        {
            MethodInfo m = typeof(MainClass).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static);
            return (T)m.Invoke(null, null);
        }

        public void Dispose()
        {
            if (s_current != this)
            {
                return;
            }
            s_current = null;
            AddIn?.OnDeactivate();
            Project.ActiveProject = null;
            // Each test starts as the others do: a test that shows the host's window hides it again.
            UIEnvironment.MainWindow.Hide();
            foreach (Timer timer in s_pendingAnswers)
            {
                timer.Dispose();
            }
            s_pendingAnswers.Clear();
        }

        #region G3
        /// <summary>
        /// Right-clicks a browser node: selects it and pops up the browser's context menu, which the
        /// add-in fills for the node's type (m_Menu_Popup). The menu's modal loop can't run in a
        /// test, so the menu's own Popup is raised in its place. Returns the menu's items.
        /// </summary>
        public Menu.MenuItemCollection RightClick(TreeNode node)
        {
            Tree.SelectedNode = node;
            ContextMenu menu = (ContextMenu)typeof(PpBrowser).GetField("m_Menu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Browser);
            typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { EventArgs.Empty });
            return menu.MenuItems;
        }

        /// <summary>Right-clicks the node and clicks the context-menu item with this text.</summary>
        public void ClickMenu(TreeNode node, string text)
        {
            MenuItem item = RightClick(node).Cast<MenuItem>().FirstOrDefault(i => i.Text == text);
            Assert.True(item != null, "No menu item " + text + " on " + node.Text);
            item.PerformClick();
        }

        /// <summary>The first node of the browser tree (depth first) with this text.</summary>
        public TreeNode Node(string text)
        {
            return Flatten(Tree.Nodes).FirstOrDefault(n => n.Text == text);
        }

        private static System.Collections.Generic.IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes)
        {
            foreach (TreeNode n in nodes)
            {
                yield return n;
                foreach (TreeNode c in Flatten(n.Nodes))
                    yield return c;
            }
        }

        /// <summary>
        /// Answers the next open or save file dialog as a user does: types the file name(s) and
        /// presses the dialog's Open/Save button.
        /// </summary>
        public static void WhenFileDialogOpens(params string[] files)
        {
            WhenFileDialogOpens(null, files);
        }

        /// <summary>As above; <paramref name="shown"/> first gets the file name the dialog suggests.</summary>
        public static void WhenFileDialogOpens(Action<string> shown, params string[] files)
        {
            WhenDialogOpens(form =>
            {
                ComboBox name = form.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                shown?.Invoke(name.Text);
                name.Text = files.Length == 1 ? files[0] : string.Join(" ", files.Select(f => "\"" + f + "\""));
                ((Button)form.AcceptButton).PerformClick();
            });
        }
        #endregion
    }
}
