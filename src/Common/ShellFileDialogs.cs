using System.IO;
using System.Windows.Forms;

namespace ProcessPac.Common
{
    /// <summary>
    /// Open dialog with the add-in's extra folders in its side bar; hands on to the Windows
    /// Forms OpenFileDialog.
    /// </summary>
    public class ShellOpenFileDialog
    {
        private readonly OpenFileDialog _Dialog = new OpenFileDialog();

        public ShellOpenFileDialog()
        {
            _Dialog.CheckFileExists = true;
            _Dialog.RestoreDirectory = true;
        }

        public string Title { get { return _Dialog.Title; } set { _Dialog.Title = value; } }
        public string InitialDirectory { get { return _Dialog.InitialDirectory; } set { _Dialog.InitialDirectory = value; } }
        public string DefaultExt { get { return _Dialog.DefaultExt; } set { _Dialog.DefaultExt = value; } }
        public bool MultiSelect { get { return _Dialog.Multiselect; } set { _Dialog.Multiselect = value; } }
        public string FileName { get { return _Dialog.FileName; } set { _Dialog.FileName = value; } }
        public string[] FileNames { get { return _Dialog.FileNames; } }

        /// <summary>
        /// Filter in the usual "Text (*.ext)|*.ext" form.
        /// </summary>
        public void SetFilter(string Filter)
        {
            _Dialog.Filter = Filter;
        }

        /// <summary>
        /// Adds the folders that exist to the side bar; empty entries are skipped.
        /// </summary>
        public void SetPlaces(string[] Places)
        {
            ShellFileDialogPlaces.Add(_Dialog, Places);
        }

        public DialogResult ShowDialog()
        {
            return _Dialog.ShowDialog();
        }
    }

    /// <summary>
    /// Save dialog with the add-in's extra folders in its side bar; hands on to the Windows
    /// Forms SaveFileDialog. Callers ask themselves before replacing a file.
    /// </summary>
    public class ShellSaveFileDialog
    {
        private readonly SaveFileDialog _Dialog = new SaveFileDialog();

        public ShellSaveFileDialog()
        {
            _Dialog.OverwritePrompt = false;
            _Dialog.RestoreDirectory = true;
        }

        public string Title { get { return _Dialog.Title; } set { _Dialog.Title = value; } }
        public string InitialDirectory { get { return _Dialog.InitialDirectory; } set { _Dialog.InitialDirectory = value; } }
        public string DefaultExt { get { return _Dialog.DefaultExt; } set { _Dialog.DefaultExt = value; } }
        public string FileName { get { return _Dialog.FileName; } set { _Dialog.FileName = value; } }

        public void SetFilter(string Filter)
        {
            _Dialog.Filter = Filter;
        }

        public void SetPlaces(string[] Places)
        {
            ShellFileDialogPlaces.Add(_Dialog, Places);
        }

        public DialogResult ShowDialog()
        {
            return _Dialog.ShowDialog();
        }
    }

    internal static class ShellFileDialogPlaces
    {
        public static void Add(FileDialog Dialog, string[] Places)
        {
            if (Places == null)
                return;
            foreach (string Place in Places)
            {
                if (!string.IsNullOrEmpty(Place) && Directory.Exists(Place))
                    Dialog.CustomPlaces.Add(Place);
            }
        }
    }
}
