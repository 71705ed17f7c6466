/*
 * Manages the add-in's UI on the host's window environment. Each user control is hosted in a
 * document window whose Id starts with the application name, which lets ClearUCFromDocumentWindow
 * find and close them all. OK and Cancel close the hosting window. Data-changed events add or
 * remove a trailing "*" in the caption, and Tag records whether that marker is present. Closing
 * asks about unsaved changes, then detaches the control. Layout is saved to and loaded from a
 * per-user XML file.
 */
using System;
using System.Linq;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations.Forms;
using System.Windows.Forms;
using ABB.Robotics.RobotStudio.Environment;
using System.IO;
using ProcessPac.Common;
using System.Reflection;
using ProcessPac.PathViews;
using System.ComponentModel;

namespace ProcessPac
{
    public static class UIManager
    {
        #region swPaths Browser
        /// <summary>
        /// Returns null until Browser has been assigned, so callers must null-check the result.
        /// </summary>
        public static ucPathView PathView
        {
            get
            {
                if (Browser == null)
                    return null;
                else
                    return Browser.PathView;
            }
        }
        public static PpBrowser Browser;
        #endregion

        /// <summary>
        /// Runs the init steps in a fixed order. An exception in one step skips the remaining steps
        /// and is logged rather than rethrown.
        /// </summary>
        public static void InitUI()
        {
            try
            {
                InitRibbonTabs();
                InitBrowsers();
                InitRightTW();
                InitOthers();
            }
            catch (Exception ex)
            {
                Helper.OutputLog(ex);
            }
        }

        public static void ClearUI()
        {
            ClearRibbonTabs();
            ClearBrowsers();
            ClearRightTW();
            ClearOthers();
            // Forces a collection after the clear steps have dropped their references.
            GC.Collect();
        }

        private static void InitRibbonTabs()
        {
        }

        private static void InitBrowsers()
        {
        }

        private static void InitRightTW()
        {
        }

        private static void InitOthers()
        {
        }

        private static void ClearRibbonTabs()
        {
        }

        private static void ClearBrowsers()
        {
        }

        private static void ClearRightTW()
        {
        }

        private static void ClearOthers()
        {
        }

        /// <summary>
        /// Walks from the last index down to 0, so indexes not yet visited stay valid if closing a
        /// window removes it from Windows. Only windows whose Id text contains the application name
        /// are closed.
        /// </summary>
        public static void ClearUCFromDocumentWindow()
        {
            for (int i = UIEnvironment.Windows.Count - 1; i >= 0; --i)
            {
                Window win = UIEnvironment.Windows[i];
                if (win.Id != null &&
                    win.Id.ToString().Contains(Helper.ApplicationFullName))
                {
                    win.Close();
                }
            }
        }
        /// <summary>
        /// Returns null for a null control. Otherwise the Id is the application name plus a fresh
        /// GUID, which makes each window unique and recognizable to ClearUCFromDocumentWindow.
        /// ParentObject links the control back to its window so the event handlers below can reach
        /// it.
        /// </summary>
        public static DocumentWindow ShowUCIntoDocumentWindow(UCBase uc, string caption)
        {
            if (uc == null)
                return null;
            uc.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            DocumentWindow win = new DocumentWindow(Helper.ApplicationFullName + Guid.NewGuid().ToString()
                , uc, caption);
            win.Closing += new CancelEventHandler(docWindow_Closing);
            win.SetTabVisibility(MainClass.RibbonTab, true);
            win.DefaultTabVisibility = false;
            uc.ParentObject = win;
            uc.ApplyEnabled += new UCBase.CommonUCEventEnabled(uc_DataChanged);
            uc.OKPressed += new EventHandler(uc_OKPressed);
            uc.CancelPressed += new EventHandler(uc_CancelPressed);
            UIEnvironment.Windows.Add(win);
            return win;
        }

        private static void uc_OKPressed(object sender, EventArgs e)
        {
            UCBase uc = sender as UCBase;
            if (uc == null)
                return;

            DocumentWindow win = uc.ParentObject as DocumentWindow;
            if (win != null)
                win.Close();
        }

        private static void uc_CancelPressed(object sender, EventArgs e)
        {
            UCBase uc = sender as UCBase;
            if (uc == null)
                return;

            DocumentWindow win = uc.ParentObject as DocumentWindow;
            if (win != null)
                win.Close();
        }

        /// <summary>
        /// Assumes sender is a UCBase whose ParentObject is a DocumentWindow. Tag guards against
        /// double marking. For example, "Weld" becomes "Weld*" on true, a second true leaves it
        /// unchanged, and false trims it back to "Weld".
        /// </summary>
        private static void uc_DataChanged(object sender, bool e)
        {
            DocumentWindow win = (sender as UCBase).ParentObject as DocumentWindow;
            if (e)
            {
                if (win.Tag == null || !(bool)win.Tag)
                {
                    win.Caption += "*";
                    win.Tag = true;
                }
            }
            else
            {
                if (win.Tag != null && (bool)win.Tag)
                {
                    // Removes exactly one character, the "*" added above, and only when Tag says
                    // it is there.
                    win.Caption = win.Caption.Substring(0, win.Caption.Length - 1);
                    win.Tag = false;
                }
            }
        }

        #region Combined UI Layout

        /// <summary>
        /// Does nothing when the layout file does not exist yet, so the host keeps its current
        /// layout.
        /// </summary>
        internal static void LoadWindowConfiguration()
        {
            string sXmlFile = Path.Combine(AppConfiguration.LocalAppDataDirectory, "ArcLayout.xml");
            if (File.Exists(sXmlFile))
            {
                using (TextReader reader = File.OpenText(sXmlFile))
                {
                    UIEnvironment.LoadWindowConfiguration(reader);
                }
            }
        }

        internal static void SaveWindowConfiguration()
        {
            // CreateText overwrites any earlier layout file at the same path.
            using (TextWriter writer = File.CreateText(Path.Combine(AppConfiguration.LocalAppDataDirectory, "ArcLayout.xml")))
            {
                UIEnvironment.SaveWindowConfiguration(writer);
            }
        }
        #endregion

        /// <summary>
        /// Handles only windows hosting a UCBase. With unsaved data, Yes applies the changes before
        /// the window closes.
        /// </summary>
        private static void docWindow_Closing(object sender, CancelEventArgs e)
        {
            DocumentWindow win = sender as DocumentWindow;
            if (win == null)
                return;
            UCBase uc = win.Control as UCBase;
            if (uc == null)
                return;

            bool bNeedSetNull = true;
            if (uc.UcDataChanged)
            {
                string sMsg = string.Format(Properties.Resources.UI_ConfirmSavingChangesFor, win.Caption);
                // When the caption carries the "*" marker, the last character of the formatted
                // message is dropped before it is shown.
                if (win.Tag != null && (bool)win.Tag)
                    sMsg = sMsg.Substring(0, sMsg.Length - 1);
                DialogResult result = Helper.ShowPPMessageBox(sMsg,
                    MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    uc.ApplyChanges();
                    bNeedSetNull = true;
                }
                else if (result == DialogResult.No)
                    bNeedSetNull = true;
            }
            if (bNeedSetNull)
            {
                uc.DeactivateControl();
                win.Tag = null;
                // Swapping in an empty Control after deactivation detaches the user control from
                // the closing window.
                win.Control = new Control();
                return;
            }

            e.Cancel = true;
        }

        public static Version AssemblyVersion
        {
            get
            {
                return Assembly.GetExecutingAssembly().GetName().Version;
            }
        }

        public static string AssemblyDescription
        {
            get
            {
                // Only the first AssemblyDescriptionAttribute is read. An assembly without one
                // yields an empty string.
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                    return string.Empty;
                else
                    return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }
    }
}
