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
            m_watchdog.Tick += pvWatch;
            m_watchdog.Start();
        }

        /// <summary>
        /// A window that no answer closes would hold the whole run: one left open for a minute is
        /// cancelled, and the test fails on what it then finds.
        /// </summary>
        private readonly Timer m_watchdog = new Timer { Interval = 5000 };
        private readonly System.Collections.Generic.Dictionary<Form, DateTime> m_openSince = new System.Collections.Generic.Dictionary<Form, DateTime>();

        private void pvWatch(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
            {
                DateTime since;
                if (!m_openSince.TryGetValue(form, out since))
                {
                    m_openSince[form] = DateTime.Now;
                }
                else if (DateTime.Now - since > TimeSpan.FromMinutes(1))
                {
                    Console.WriteLine("No answer came for the window \"" + form.Text + "\": it is cancelled.");
                    form.DialogResult = DialogResult.Cancel;
                }
            }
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
            m_watchdog.Dispose();
            // A path view still on a simulation's temporary entry point asks whether to set it back to main.
            WhenDialogOpens(null, DialogResult.Yes);
            AddIn?.OnDeactivate();
            Project.ActiveProject = null;
            // Each test starts as the others do: a test that shows the host's window hides it again.
            UIEnvironment.MainWindow.Hide();
            foreach (Timer timer in s_pendingAnswers)
            {
                timer.Dispose();
            }
            s_pendingAnswers.Clear();
            pvDisposeLeftControls();
        }

        /// <summary>
        /// The host frees what the add-in's windows held when the add-in closes: each control that
        /// is the add-in's own and still has a window (pages the add-in replaced
        /// or closed; the add-in keeps its forms) is disposed, so that windows do not pile up from
        /// test to test.
        /// </summary>
        private static void pvDisposeLeftControls()
        {
            FieldInfo field = typeof(Control).Assembly.GetType("System.Windows.Forms.Hwnd")?.GetField("windows", BindingFlags.NonPublic | BindingFlags.Static);
            System.Collections.IDictionary windows = field?.GetValue(null) as System.Collections.IDictionary;
            if (windows == null)
            {
                return;
            }
            Control[] left;
            lock (windows)
            {
                left = windows.Keys.Cast<IntPtr>().Select(Control.FromHandle).Where(c => c != null).Select(pvTop)
                    .Where(c => c.GetType().IsPublic && !(c is Form) && c.GetType().Namespace.StartsWith("ProcessPac")).Distinct().ToArray();
            }
            foreach (Control control in left)
            {
                try
                {
                    control.Dispose();
                }
                catch (Exception)
                {
                    // A control whose own Dispose fails keeps its window; the others are freed.
                }
            }
        }

        private static Control pvTop(Control control)
        {
            while (control.Parent != null)
            {
                control = control.Parent;
            }
            return control;
        }

        #region Browser menus and file dialogs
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

        #region Mouse and keys on the X display
        // The user's mouse and keys, sent to the X display the tests run on (Xvfb): a click reaches a
        // control's own handlers, and a context menu is walked with the arrow keys as a user does.
        [System.Runtime.InteropServices.DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
        [System.Runtime.InteropServices.DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);
        [System.Runtime.InteropServices.DllImport("libX11.so.6")] static extern uint XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [System.Runtime.InteropServices.DllImport("libX11.so.6")] static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);
        [System.Runtime.InteropServices.DllImport("libXtst.so.6")] static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
        [System.Runtime.InteropServices.DllImport("libXtst.so.6")] static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool press, ulong delay);
        [System.Runtime.InteropServices.DllImport("libXtst.so.6")] static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool press, ulong delay);
        static IntPtr s_display;
        static DateTime s_lastClick;

        /// <summary>Shows the host's main window with the add-in's browser in front, so the user can click into them.</summary>
        public void ShowMainWindow()
        {
            UIEnvironment.MainWindow.Show();
            Window.ActiveWindow = MainClass.m_BrowserToolWindow;
            Pump(300);
        }

        /// <summary>The first node of the browser tree with this text, scrolled into view.</summary>
        public TreeNode Node(string text)
        {
            TreeNode node = pvFind(Tree.Nodes, text);
            Assert.True(node != null, "no browser node " + text);
            node.EnsureVisible();
            Pump(100);
            return node;
        }

        static TreeNode pvFind(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode n in nodes)
            {
                TreeNode found = n.Text == text ? n : pvFind(n.Nodes, text);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Opens a path (or part) in the path view with a double-click on its browser node.</summary>
        public ucPathView OpenPath(string nodeText)
        {
            return OpenPath(Node(nodeText));
        }

        public ucPathView OpenPath(TreeNode node)
        {
            node.EnsureVisible();
            Pump(100);
            Click(Tree, new System.Drawing.Point(node.Bounds.X + 4, node.Bounds.Y + node.Bounds.Height / 2), 1, 2);
            return (ucPathView)MainClass.m_PathViewToolWindow.Control;
        }

        /// <summary>Right-clicks a browser node and chooses the menu item that the keys lead to.</summary>
        public void ChooseFromNodeMenu(string nodeText, params Keys[] keys)
        {
            TreeNode node = Node(nodeText);
            ChooseFromContextMenu(Tree, new System.Drawing.Point(node.Bounds.X + 4, node.Bounds.Y + node.Bounds.Height / 2), keys);
        }

        /// <summary>
        /// Gives the controller a second robot task (T_ROB2 with robot IRB_2, tool tWeldGun2 and its
        /// own wobjPlate), as a MultiMove system has, then has the add-in connect to the controllers
        /// again as its start does and refreshes the browser from the robot node's menu.
        /// </summary>
        public RsTask AddSecondRobotTask()
        {
            RsTask task = new RsTask("T_ROB2") { Mechanism = new Mechanism("IRB_2", MechanismType.Robot) };
            Controller.Tasks.Add(task);
            Station.GraphicComponents.Add(task.Mechanism);
            RsToolData tool = new RsToolData { Name = "tWeldGun2", ModuleName = "CalibData" };
            tool.Frame.Translation = new Vector3(0, 0, 0.4);
            task.DataDeclarations.Add(tool);
            task.ActiveTool = tool;
            RsWorkObject workObject = new RsWorkObject { Name = "wobjPlate", ModuleName = "CalibData" };
            workObject.UserFrame.Translation = new Vector3(0.6, 0, 0.2);
            task.DataDeclarations.Add(workObject);
            task.ActiveWorkObject = workObject;
            MainClass.myVc = new VC();
            MainClass.myVc.InitScanner();
            Assert.True(MainClass.myVc.UpdateControllerInfo());
            MainClass.myVc.LoadDefaultModulesInVc();
            ChooseFromNodeMenu(Tree.Nodes[0].Text, Keys.Down, Keys.Down, Keys.Return); // Refresh
            return task;
        }

        /// <summary>
        /// Replaces the task's default process template (DefaultProcess: air, approach, start, via,
        /// end and depart definitions) with an arc-weld one, welds with ArcL/ArcC instructions: the
        /// files are written to the controller's INTERNAL RS folders and imported from the Process
        /// templates menu, as a user replaces a template.
        /// </summary>
        public void AddDefaultProcessTemplate()
        {
            string dir = System.IO.Path.Combine(new ProcessPac.ObjectLogic.LgController(Controller).GetBaseDirectory(), "INTERNAL", "RS", "ProcessTemplates");
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(dir, "RSTemplates"));
            System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "RSTemplates", "DefaultProcess.xml"), pvProcessDefinitions("DefaultProcess"));
            string file = System.IO.Path.Combine(dir, "DefaultProcess.xml");
            System.IO.File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ArcProcessProperties>\r\n" +
                "  <Name>DefaultProcess</Name>\r\n  <Description>Arc weld</Description>\r\n  <ProcessDefinitionDocumentName>DefaultProcess</ProcessDefinitionDocumentName>\r\n</ArcProcessProperties>\r\n");
            // The shipped DefaultProcess is there already: the add-in asks before replacing it.
            WhenFileDialogOpens(name => WhenDialogOpens(null, DialogResult.Yes), file);
            ClickMenu(Node("Process templates"), "Import Process Template...");
        }

        static string pvProcessDefinitions(string process)
        {
            const string args = "<Argument name='Speed' value='v1000'/><Argument name='Zone' value='z50'/><Argument name='Tool' value='tool0'/><Argument name='WObj' value='wobj0'/>";
            Func<string, bool, string> arc = (name, circular) => "<MoveInstructionDescription name='" + name + "' motionType='" + (circular ? "Circular" : "Linear") + "'><InstructionParameterGroups>" +
                (circular ? "<Group><Parameter name='CirPoint' dataType='robtarget' pointType='CirPoint'/></Group>" : "") +
                "<Group><Parameter name='ToPoint' dataType='robtarget' pointType='ToPoint'/></Group><Group><Parameter name='Speed' dataType='speeddata'/></Group>" +
                "<Group optional='true'><Parameter name='SeamName' dataType='string'/></Group><Group><Parameter name='Zone' dataType='zonedata'/></Group>" +
                "<Group><Parameter name='Tool' dataType='tooldata' accessMode='Persistent'/></Group>" +
                "<Group optional='true'><Parameter name='WObj' dataType='wobjdata' accessMode='Persistent'/></Group></InstructionParameterGroups></MoveInstructionDescription>";
            Func<int, string, string, string, string, string> definition = (n, template, linear, other, otherType) =>
                "<ProcessDefinition name='" + process + "_" + n + "'><ProcessTemplate name='" + template + "' activeMotionType='Linear'>" +
                "<InstructionTemplate motionType='Linear' name='" + linear + "'>" + args + "</InstructionTemplate>" +
                "<InstructionTemplate motionType='" + otherType + "' name='" + other + "'>" + args + "</InstructionTemplate></ProcessTemplate></ProcessDefinition>";
            return "<ProcessDefinitions>" + arc("ArcLStart", false) + arc("ArcL", false) + arc("ArcLEnd", false) + arc("ArcCStart", true) + arc("ArcC", true) + arc("ArcCEnd", true) +
                definition(0, "_Air", "MoveL", "MoveJ", "Joint") + definition(1, "_Approach", "MoveL", "MoveJ", "Joint") +
                definition(2, "_ProcStart", "ArcLStart", "ArcCStart", "Circular") + definition(3, "_ProcVia", "ArcL", "ArcC", "Circular") +
                definition(4, "_ProcEnd", "ArcLEnd", "ArcCEnd", "Circular") + definition(5, "_Depart", "MoveL", "MoveJ", "Joint") + "</ProcessDefinitions>";
        }

        /// <summary>
        /// Adds an air move (MoveJ) to each point (world, m) in turn at the end of the active path of
        /// the path view: the last item is clicked, then Create air instruction, position, OK.
        /// </summary>
        public static void AddAirMoves(params Vector3[] points)
        {
            foreach (Vector3 at in points)
            {
                Click(UIManager.PathView.ActiveView.pnItemList.Controls.OfType<ProcessPac.ppUserControls.PathItem>().Last(), new System.Drawing.Point(8, 8));
                Assert.True(PathViewCommand("PathView_Create_Air_Instruction"));
                ProcessPac.CreateForms.ucCreateAirInst page = Page<ProcessPac.CreateForms.ucCreateAirInst>();
                ComboBox process = Find<ComboBox>(page, "m_ActiveProcess");
                process.SelectedIndex = process.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "MoveJ");
                ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray position = Find<ABB.Robotics.RobotStudio.Stations.Forms.NumericTextBoxArray>(page, "m_PosInput");
                position[0].Value = at.x;
                position[1].Value = at.y;
                position[2].Value = at.z;
                Find<Button>(page, "m_OK").PerformClick();
                Pump(300);
            }
        }

        /// <summary>Clicks a button of the path view's toolbar (or of one of its popups).</summary>
        public static bool PathViewCommand(string id)
        {
            ToolBarControl bar = pvAll(MainClass.m_PathViewToolWindow.Control).OfType<ToolBarControl>().First();
            bool done = pvCommands(bar.CommandBar.Controls.Cast<CommandBarControl>()).OfType<CommandBarButton>().First(b => b.Id == id).PerformClick();
            Pump(300);
            return done;
        }

        static System.Collections.Generic.IEnumerable<CommandBarControl> pvCommands(System.Collections.Generic.IEnumerable<CommandBarControl> controls)
        {
            foreach (CommandBarControl c in controls)
            {
                yield return c;
                if (c is CommandBarPopup popup)
                    foreach (CommandBarControl inner in pvCommands(popup.Controls.Cast<CommandBarControl>())) yield return inner;
            }
        }

        /// <summary>The page of this type shown in one of the host's tool windows.</summary>
        public static T Page<T>() where T : Control
        {
            return UIEnvironment.Windows.OfType<ToolWindow>().Where(w => w.Visible && w.Control != null).SelectMany(w => pvAll(w.Control)).OfType<T>().First();
        }

        /// <summary>A control of a page or form by its name.</summary>
        public static T Find<T>(Control owner, string name) where T : Control
        {
            return pvAll(owner).OfType<T>().First(c => c.Name == name);
        }

        static System.Collections.Generic.IEnumerable<Control> pvAll(Control owner)
        {
            foreach (Control c in owner.Controls)
            {
                yield return c;
                foreach (Control inner in pvAll(c)) yield return inner;
            }
        }

        /// <summary>
        /// Answers the next modal window with <paramref name="answer"/>, which closes it with one of
        /// its buttons as a user does. (Closing it a second time from outside, while it is closing,
        /// can leave the window loop's quit behind for the next modal window, which then takes it for
        /// the host exiting and closes every window.)
        /// </summary>
        public static void WhenWindowOpens(Action<Form> answer)
        {
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !before.Contains(f));
                if (dialog == null)
                    return;
                timer.Stop();
                timer.Dispose();
                try
                {
                    answer(dialog);
                }
                catch (Exception ex)
                {
                    // Not the window the test expected: it is closed, so that the test goes on to fail.
                    Console.WriteLine("Unexpected window '" + dialog.Text + "': " + string.Join(" | ", pvAll(dialog).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t))) + " (" + ex.Message + ")");
                    dialog.DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
        }

        /// <summary>Answers the next file dialog with this file name, then hands on to <paramref name="next"/> (if any).</summary>
        public static void WhenFileDialogOpens(string fileName, Action next = null)
        {
            WhenWindowOpens(form =>
            {
                next?.Invoke();
                ComboBox name = pvAll(form).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = fileName;
                pvAll(form).OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            });
        }

        /// <summary>Runs the window messages for a while (the tests run on the UI thread).</summary>
        public static void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            } while (DateTime.Now < end);
        }

        /// <summary>Pumps the window messages until <paramref name="done"/> holds or the time is up, and tells which came first.</summary>
        public static bool WaitFor(Func<bool> done, int milliseconds = 3000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Pump(20);
            }
            return true;
        }

        /// <summary>Clicks (button 1 left, 3 right) at a point of a shown control, with a key held down if given.</summary>
        public static void Click(Control control, System.Drawing.Point at, uint button = 1, int clicks = 1, Keys modifier = Keys.None)
        {
            // Two clicks within the double-click time would make a double-click of separate clicks.
            int wait = SystemInformation.DoubleClickTime + 50 - (int)(DateTime.Now - s_lastClick).TotalMilliseconds;
            if (wait > 0)
                Pump(wait);
            System.Drawing.Point p = control.PointToScreen(at);
            IntPtr d = pvDisplay();
            XTestFakeMotionEvent(d, -1, p.X, p.Y, 0);
            if (modifier != Keys.None)
            {
                // The window takes the key, so that it knows the key is down at the click.
                XSetInputFocus(d, control.FindForm().Handle, 2, IntPtr.Zero);
                XTestFakeKeyEvent(d, pvKeyCode(modifier), true, 20);
            }
            for (int i = 0; i < clicks; i++)
            {
                XTestFakeButtonEvent(d, button, true, 0);
                XTestFakeButtonEvent(d, button, false, 0);
            }
            if (modifier != Keys.None) XTestFakeKeyEvent(d, pvKeyCode(modifier), false, 20);
            XFlush(d);
            s_lastClick = DateTime.Now;
            Pump(300);
        }

        /// <summary>Right-clicks a control and, once its context menu is up, walks it with the keys given.</summary>
        public static void ChooseFromContextMenu(Control control, System.Drawing.Point at, params Keys[] keys)
        {
            bool sent = false;
            int ticksInMenu = 0;
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                // The menu runs its own message loop: the keys are sent from inside it, once the menu
                // has been up for a moment. A menu still up long after (the keys went astray) is
                // closed, so that the test fails instead of waiting for ever.
                string stack = new System.Diagnostics.StackTrace().ToString();
                if (!stack.Contains("TrackPopupMenu") || stack.Contains("MenuItem.OnClick"))
                    return;
                ticksInMenu++;
                if (ticksInMenu == 3)
                {
                    // The menu takes its keys through the window it belongs to. The pointer rests on
                    // the menu's corner and may have lit its first item already: Up (to the last item,
                    // round from the first) and Down bring the first item up either way.
                    sent = true;
                    XSetInputFocus(pvDisplay(), control.FindForm().Handle, 2, IntPtr.Zero);
                    PressKeys(keys.Length > 0 && keys[0] == Keys.Down ? new[] { Keys.Up }.Concat(keys).ToArray() : keys);
                }
                else if (ticksInMenu == 40)
                {
                    // A click outside closes the menu.
                    sent = false;
                    IntPtr d = pvDisplay();
                    XTestFakeMotionEvent(d, -1, 1, 1, 0);
                    XTestFakeButtonEvent(d, 1, true, 0);
                    XTestFakeButtonEvent(d, 1, false, 0);
                    XFlush(d);
                }
            };
            timer.Start();
            // The menu gets its keys from the control that has the keyboard, which must be one of
            // the menu's window (not one left in a page that has closed): the user's control takes it.
            for (Control c = control; c != null; c = c.Parent)
            {
                if (c.CanFocus && c.Focus())
                    break;
            }
            Click(control, at, 3);
            for (int i = 0; i < 20 && ticksInMenu < 3; i++)
                Pump(100);
            timer.Stop();
            timer.Dispose();
            Assert.True(sent, "no context menu opened on " + control.Name + " or it did not take the keys");
        }

        /// <summary>Presses and releases each key in turn.</summary>
        public static void PressKeys(params Keys[] keys)
        {
            IntPtr d = pvDisplay();
            // Each event a little after the one before: a release and a press of the same key at one
            // instant would be taken for the key repeating.
            foreach (Keys k in keys)
            {
                XTestFakeKeyEvent(d, pvKeyCode(k), true, 20);
                XTestFakeKeyEvent(d, pvKeyCode(k), false, 20);
            }
            XFlush(d);
        }

        static uint pvKeyCode(Keys key)
        {
            int keysym;
            switch (key)
            {
                case Keys.Down: keysym = 0xff54; break;
                case Keys.Up: keysym = 0xff52; break;
                case Keys.Right: keysym = 0xff53; break;
                case Keys.Left: keysym = 0xff51; break;
                case Keys.Return: keysym = 0xff0d; break;
                case Keys.Escape: keysym = 0xff1b; break;
                case Keys.ShiftKey: keysym = 0xffe1; break;
                case Keys.ControlKey: keysym = 0xffe3; break;
                default: throw new ArgumentException(key.ToString());
            }
            return XKeysymToKeycode(pvDisplay(), (IntPtr)keysym);
        }

        static IntPtr pvDisplay()
        {
            if (s_display == IntPtr.Zero)
                s_display = XOpenDisplay(IntPtr.Zero);
            return s_display;
        }
        #endregion
    }
}
