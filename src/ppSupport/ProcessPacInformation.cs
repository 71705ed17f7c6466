/*
 * Serializable records of application identity and settings version. ProcessPacInformation bundles
 * an ApplicationInformation, a print-out flag and a settings version number.
 * ApplicationInformation holds a name and four numeric version parts. The parameterless
 * constructors leave references null and numbers zero.
 */
using System;

namespace ProcessPac.ppSupport
{
    [Serializable]
    public class ProcessPacInformation
    {

        public ApplicationInformation Version;
        public bool ShowPrintOuts;
        public int ApplicationSettingVersion;

        public ProcessPacInformation() { }

        public ProcessPacInformation(ApplicationInformation Version, bool ShowPrintOuts, int ApplicationSettingVersion)
        {
            this.Version = Version;
            this.ShowPrintOuts = ShowPrintOuts;
            this.ApplicationSettingVersion = ApplicationSettingVersion;
        }
    }




    [Serializable]
    public class ApplicationInformation
    {
        public string Name;
        public int Major;
        public int Minor;
        public int Build;
        public int Revision;

        public ApplicationInformation() { }

        public ApplicationInformation(string Name, int Major, int Minor, int Build, int Revision)
        {
            this.Name = Name;
            this.Major = Major;
            this.Minor = Minor;
            this.Build = Build;
            this.Revision = Revision;
        }
        
    }


}
