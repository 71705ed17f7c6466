using System;
using System.IO;

namespace ProcessPac.Common
{
    /// <summary>
    /// The add-in's folders in the user's profile.
    /// </summary>
    public static class AppConfiguration
    {
        private const string cApplicationFolder = "ProcessPac";

        /// <summary>
        /// Where the user keeps projects and exported files: ProcessPac in the documents folder.
        /// </summary>
        public static string UserProjectDirectory
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), cApplicationFolder); }
        }

        /// <summary>
        /// ProcessPac in the local application data folder; made when missing, as files are
        /// written there.
        /// </summary>
        public static string LocalAppDataDirectory
        {
            get
            {
                string Directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), cApplicationFolder);
                System.IO.Directory.CreateDirectory(Directory);
                return Directory;
            }
        }
    }
}
