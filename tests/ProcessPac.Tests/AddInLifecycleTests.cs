/*
 * Tests what happens around an add-in session: deactivation, closing the station, losing the
 * controller, closing the host window, tool-window visibility per ribbon tab, host commands greyed
 * while active, and help and About. Each test opens an AddInSession, which repeats OnActivate's
 * steps after the licence check. Tests that need OnActivate's event handlers first call
 * HookAsOnActivate, which wires MainClass's private handlers and timers by reflection. The tests
 * read and set MainClass's static fields, so they depend on AddInSession turning off parallel test
 * runs.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using ABB.Robotics.Controllers;
using ABB.Robotics.Controllers.RapidDomain;
using ABB.Robotics.RobotStudio.Environment;
using ProcessPac.CAPI;
using ProcessPac.Common;
using ProcessPac.OtherControls;
using ProcessPac.TreeViewNodeData;
using Xunit;

namespace ProcessPac.Tests
{
    /// <summary>Shutting the add-in down, its windows on the ribbon tabs, the host commands it locks, help and About.</summary>
    public class AddInLifecycleTests
    {
        [Fact]
        public void DeactivatingClosesTheWindowsTheTabTheTemporarySimulationAndTheQuickAccessButtons()
        {
            using (AddInSession s = new AddInSession())
            {
                // An open path gives deactivation something to close, which is checked after
                // OnDeactivate returns.
                TreeNode path = OpenFirstPath(s);
                // What a simulation run leaves behind: its module in the controller, its entry point in the task.
                Controller vc = MainClass.myVc.RsVirtControllers.List[0].VirtController;
                // The module text is written to a temporary file only so that it can be loaded;
                // the file is deleted once the module is in the task.
                string module = Path.GetTempFileName();
                File.WriteAllText(module, "MODULE mPpTempSim\r\n  PROC PpTempSim()\r\n  ENDPROC\r\nENDMODULE\r\n");
                // The using block holds controller mastership only while the module loads into the
                // task.
                using (Mastership.Request(vc))
                {
                    vc.Rapid.GetTask(s.Task.Name).LoadModuleFromFile(module, RapidLoadMode.Add);
                }
                File.Delete(module);
                // An entry point other than main is what makes deactivation ask whether to reset
                // it.
                s.Task.EntryPoint = "PpTempSim";
                // A ribbon button placed on the quick access bar lets the test check that
                // deactivation removes it.
                UIEnvironment.QuickAccessToolBar.Controls.Add(CommandBarButton.FromID("Ribbon_Create_Part"));

                bool askedToResetEntryPoint = false;
                // The next modal window is answered No, and the flag records that it opened. The
                // assertions below still expect the temporary module gone and the entry point back
                // on main.
                AddInSession.WhenDialogOpens(f => askedToResetEntryPoint = true, DialogResult.No);
                Assert.True(s.AddIn.OnDeactivate());

                Assert.True(askedToResetEntryPoint);

                // After deactivation both tool windows hold an EmptyControl and are gone from the
                // host's windows, and the tab is gone from the ribbon.
                Assert.False(((NodePath)path.Tag).PathIsOpen);
                Assert.IsType<EmptyControl>(MainClass.m_BrowserToolWindow.Control);
                Assert.IsType<EmptyControl>(MainClass.m_PathViewToolWindow.Control);
                Assert.DoesNotContain(MainClass.m_BrowserToolWindow, UIEnvironment.Windows);
                Assert.DoesNotContain(MainClass.m_PathViewToolWindow, UIEnvironment.Windows);
                Assert.DoesNotContain(MainClass.RibbonTab, UIEnvironment.RibbonTabs);
                Assert.DoesNotContain("mPpTempSim", vc.Rapid.GetTask(s.Task.Name).GetModules().Select(m => m.Name));
                Assert.Equal("main", s.Task.EntryPoint);
                Assert.DoesNotContain(UIEnvironment.QuickAccessToolBar.Controls, c => c.Id == "Ribbon_Create_Part");
            }
        }

        [Fact]
        public void ClosingTheStationClosesTheAddIn()
        {
            using (AddInSession s = new AddInSession())
            {
                // The session constructor does not hook the station's Closed event, so the close
                // only reaches the add-in through the hooked handler.
                HookAsOnActivate(s);

                s.Station.Close();

                Assert.IsType<EmptyControl>(MainClass.m_BrowserToolWindow.Control);
                Assert.DoesNotContain(MainClass.RibbonTab, UIEnvironment.RibbonTabs);
            }
        }

        [Fact]
        public void LosingTheVirtualControllerClosesTheAddInASecondLater()
        {
            using (AddInSession s = new AddInSession())
            {
                HookAsOnActivate(s);

                // Logoff raises the disconnect event, but the close runs from the closeAWPP timer,
                // so right after it the tab is still there.
                MainClass.myVc.RsVirtControllers.List[0].VirtController.Logoff();
                Assert.Contains(MainClass.RibbonTab, UIEnvironment.RibbonTabs);

                // WaitFor pumps messages for up to 3000 ms by default. If the time runs out it
                // returns false, and the assertion on the next line reports the failure.
                AddInSession.WaitFor(() => !UIEnvironment.RibbonTabs.Contains(MainClass.RibbonTab));
                Assert.DoesNotContain(MainClass.RibbonTab, UIEnvironment.RibbonTabs);
                Assert.IsType<EmptyControl>(MainClass.m_BrowserToolWindow.Control);
            }
        }

        [Fact]
        public void LosingTheVirtualControllerBeforeOnActivateMadeTheCloseTimerThrowsNothing()
        {
            using (AddInSession s = new AddInSession())
            {
                // A null closeAWPP field mirrors an OnActivate that never ran. The disconnect must
                // then throw nothing and close nothing, so the tab stays.
                typeof(MainClass).GetField("closeAWPP", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

                // CanActivate hooked the disconnect; OnActivate, refused, made no close timer.
                MainClass.myVc.RsVirtControllers.List[0].VirtController.Logoff();

                Assert.Contains(MainClass.RibbonTab, UIEnvironment.RibbonTabs);
            }
        }

        [Fact]
        public void ClosingTheHostWindowSavesTheWindowLayout()
        {
            // The layout file is deleted first, so the assertion can only read what this close
            // writes.
            string layout = Path.Combine(AppConfiguration.LocalAppDataDirectory, "ArcLayout.xml");
            File.Delete(layout);
            // Cancelling Exiting keeps the host window alive for the rest of the test; the layout
            // is expected to be saved even so.
            CancelEventHandler stayOpen = (sender, e) => e.Cancel = true;
            using (AddInSession s = new AddInSession())
            {
                UIEnvironment.Exiting += stayOpen;
                try
                {
                    UIEnvironment.MainWindow.Show();
                    UIEnvironment.MainWindow.Close();
                }
                finally
                {
                    // The handler is removed and the window hidden, so later tests start with the
                    // window hidden and a normal exit path.
                    UIEnvironment.Exiting -= stayOpen;
                    UIEnvironment.MainWindow.Hide();
                }

                // The saved layout must hold the browser window's Id followed by a tab character.
                Assert.Contains(MainClass.m_BrowserToolWindow.Id + "\t", File.ReadAllText(layout));
            }
        }

        [Fact]
        public void TheBrowserAndPathViewShowOnlyOnTheAddInTabAndThePathViewAlsoOnModify()
        {
            using (AddInSession s = new AddInSession())
            {
                HookAsOnActivate(s);
                UIEnvironment.MainWindow.Show();
                try
                {
                    OpenFirstPath(s);
                    Assert.True(MainClass.m_PathViewToolWindow.Visible);

                    // On Home both tool windows are hidden and the browser stops counting itself
                    // active. On Modify only the path view shows, and back on the add-in tab both
                    // show again.
                    UIEnvironment.ActiveRibbonTab = UIEnvironment.RibbonTabs["Home"];
                    Assert.False(MainClass.m_BrowserToolWindow.Visible);
                    Assert.False(MainClass.m_PathViewToolWindow.Visible);
                    Assert.False(s.Browser.FormIsActive);

                    UIEnvironment.ActiveRibbonTab = UIEnvironment.RibbonTabs["Modify"];
                    Assert.False(MainClass.m_BrowserToolWindow.Visible);
                    Assert.True(MainClass.m_PathViewToolWindow.Visible);

                    UIEnvironment.ActiveRibbonTab = MainClass.RibbonTab;
                    Assert.True(MainClass.m_BrowserToolWindow.Visible);
                    Assert.True(MainClass.m_PathViewToolWindow.Visible);
                    Assert.True(s.Browser.FormIsActive);
                }
                finally
                {
                    UIEnvironment.MainWindow.Hide();
                }
            }
        }

        [Fact]
        public void APathViewTheUserClosedStaysClosedWhenTheTabIsShownAgain()
        {
            using (AddInSession s = new AddInSession())
            {
                HookAsOnActivate(s);
                UIEnvironment.MainWindow.Show();
                try
                {
                    OpenFirstPath(s);
                    // Setting Visible to false runs the hooked VisibleChanged handler, which is
                    // how the add-in learns that the user closed the window.
                    MainClass.m_PathViewToolWindow.Visible = false;   // the user closes the window

                    UIEnvironment.ActiveRibbonTab = UIEnvironment.RibbonTabs["Home"];
                    UIEnvironment.ActiveRibbonTab = MainClass.RibbonTab;

                    Assert.True(MainClass.m_BrowserToolWindow.Visible);
                    Assert.False(MainClass.m_PathViewToolWindow.Visible);
                }
                finally
                {
                    UIEnvironment.MainWindow.Hide();
                }
            }
        }

        [Fact]
        public void TheHostSyncAndPathOptionsCommandsAreGreyedWithAReasonWhileTheAddInIsActive()
        {
            // The buttons are taken before the session, so the same objects are clicked while the
            // add-in is active and after Dispose has deactivated it.
            CommandBarButton sync = CommandBarButton.FromID("ControllerSyncToVC");
            CommandBarButton options = CommandBarButton.FromID("ConfigurePath");
            using (AddInSession s = new AddInSession())
            {
                Assert.False(sync.PerformClick());
                Assert.False(options.PerformClick());
                // Each greyed command's tooltip must end with its resource reason text.
                Assert.EndsWith(Text("MSG_RS_SyncToVCDisabled"), HoverText(sync));
                Assert.EndsWith(Text("MSG_RS_ConfigurePathDisabled"), HoverText(options));
            }
            // Once the session is disposed, both host commands work again.
            Assert.True(sync.PerformClick());
            Assert.True(options.PerformClick());
        }

        [Fact]
        public void HelpContentsHandsTheHelpFileBesideTheAddInToTheHtmlHelpViewer()
        {
            // The Help folder sits beside the add-in assembly, with an en subfolder holding an
            // empty .chm and a one-line .alias file, both named from the Help_FileName resource.
            string help = Path.Combine(Path.GetDirectoryName(typeof(MainClass).Assembly.Location), "Help");
            string en = Path.Combine(help, "en");
            try
            {
                Directory.CreateDirectory(en);
                File.WriteAllText(Path.Combine(en, Text("Help_FileName") + ".chm"), string.Empty);
                File.WriteAllText(Path.Combine(en, Text("Help_FileName") + ".alias"), "#define CreateComponentGroup create_component_group.htm\r\n");
                using (AddInSession s = new AddInSession())
                {
                    string message = null;
                    // The message box that opens is captured, and its text must name the HTML help
                    // control.
                    AddInSession.WhenDialogOpens(f => message = MessageBoxText(f));

                    Assert.True(s.Click("Ribbon_General_Help_Contents"));

                    // The viewer is the Windows HTML help control, which this machine does not have.
                    Assert.Contains("HHCtrl.ocx", message);
                }
            }
            finally
            {
                // The whole Help folder is deleted recursively, whether the test passed or not.
                Directory.Delete(help, true);
            }
        }

        [Fact]
        public void AboutShowsTheNoLicenceTextWhenTheLicenceIsRefused()
        {
            using (AddInSession s = new AddInSession())
            {
                Form about = null;
                string[] texts = null;
                // Only the About form's direct child controls are read; text inside nested panels
                // is not collected.
                AddInSession.WhenDialogOpens(f => { about = f; texts = f.Controls.Cast<Control>().Select(c => c.Text).ToArray(); });

                Assert.True(s.Click("Ribbon_General_Help_About"));

                // For example, the title is the HELP_About text, one space, then the software
                // name.
                Assert.Equal(Text("HELP_About") + " " + Text("Help_Software_Name"), about.Text);
                Assert.Contains(Text("HELP_LicenseValidUntil") + ": " + Text("Help_NoLicensefound"), texts);
            }
        }

        /// <summary>Hooks what OnActivate hooks besides what AddInSession mirrors: its two timers, the station's
        /// Closed event, the ribbon-tab and window events and the controller-disconnect event.</summary>
        private static void HookAsOnActivate(AddInSession s)
        {
            // The close timer's handler is bound to the session's add-in instance; every other
            // handler here is static. The init timer gets a 10000 ms interval but is not started.
            System.Windows.Forms.Timer close = new System.Windows.Forms.Timer();
            close.Tick += Handler<EventHandler>("closeAWPP_Tick", s.AddIn);
            typeof(MainClass).GetField("closeAWPP", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, close);
            System.Windows.Forms.Timer init = new System.Windows.Forms.Timer { Interval = 10000 };
            init.Tick += Handler<EventHandler>("tiInitMyVc_Tick", null);
            typeof(MainClass).GetField("tiInitMyVc", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, init);
            // pvInitProcessToolMenu is an instance method, so it runs on the session's add-in.
            typeof(MainClass).GetMethod("pvInitProcessToolMenu", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s.AddIn, null);
            UIEnvironment.ActiveRibbonTabChanged += Handler<EventHandler>("UIEnvironment_ActiveRibbonTabChanged", null);
            MainClass.myVc.ControllerDisconnected += Handler<VC.VCEventHandler>("myVc_ControllerDisconnected", null);
            MainClass.m_BrowserToolWindow.VisibleChanged += Handler<EventHandler>("m_BrowserToolWindow_VisibleChanged", null);
            MainClass.m_PathViewToolWindow.VisibleChanged += Handler<EventHandler>("m_PathViewToolWindow_VisibleChanged", null);
        }

        /// <summary>
        /// Looks the method up by name among MainClass's non-public static and instance methods.
        /// With a null target the method must be static; otherwise the delegate is bound to the
        /// target.
        /// </summary>
        private static T Handler<T>(string name, object target) where T : Delegate
        {
            MethodInfo m = typeof(MainClass).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
            return (T)(target == null ? Delegate.CreateDelegate(typeof(T), m) : Delegate.CreateDelegate(typeof(T), target, m));
        }

        /// <summary>Creates a part and opens its path with a double-click, as the user does.</summary>
        private static TreeNode OpenFirstPath(AddInSession s)
        {
            // Creating a part adds a process path three levels below the first root node. First
            // throws if none is found.
            s.Click("Ribbon_Create_Part");
            s.Tree.SelectedNode = s.Tree.Nodes[0].Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).SelectMany(n => n.Nodes.Cast<TreeNode>())
                .First(n => ((NodeBase)n.Tag).NodeType == eNodeType.ProcessPath);
            // Raising the protected OnDoubleClick runs the tree's DoubleClick handlers on the
            // selected node, as a user's double-click does.
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(s.Tree, new object[] { EventArgs.Empty });
            Assert.True(((NodePath)s.Tree.SelectedNode.Tag).PathIsOpen);
            return s.Tree.SelectedNode;
        }

        /// <summary>The tooltip the host shows when the pointer rests on the command in a tool bar.</summary>
        private static string HoverText(CommandBarButton command)
        {
            // A temporary tool bar holds the command and is disposed afterwards. Refresh builds
            // its items, and raising OnMouseEnter makes the host fill in the item's tooltip.
            using (ToolBarControl bar = new ToolBarControl())
            {
                bar.CommandBar.Controls.Add(command);
                bar.Refresh();
                ToolStripItem item = bar.Items[0];
                typeof(ToolStripItem).GetMethod("OnMouseEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(item, new object[] { EventArgs.Empty });
                return item.ToolTipText;
            }
        }

        /// <summary>The text of a message box (the framework on this machine keeps it in a field of its form).</summary>
        private static string MessageBoxText(Form box) =>
            (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);

        /// <summary>
        /// Each call builds a new ResourceManager over the add-in assembly's resources; a name that
        /// is not there gives null.
        /// </summary>
        private static string Text(string name) => new ResourceManager("ProcessPac.Properties.Resources", typeof(MainClass).Assembly).GetString(name);
    }
}
