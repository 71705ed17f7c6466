/*
 * Holds program-handling options and default module names. Their values come from field
 * initializers. The two module-is-system flags and UseProcessSpeedForExecutePath start false.
 */
namespace ProcessPac.ppSupport
{
    public class PpVcSettings
    {

        public bool UseProcessSpeedForExecutePath;
        public bool UseProcessSpeedForSimulation = true;
        public bool AutoSaveProgram = true;
        public bool AutoLoadProgram = true;
        public string DefaultMainModuleName = "mMain";
        public string DefaultSetupModuleName = "mSetup";
        public string DefaultServiceModuleName = "mService";
        public string DefaultCalibDataModuleName = "CalibData";
        public string DefaultProcDataModuleName = "ProcessData";
        public bool CalibDataModuleIsSystem;
        public bool ProcessDataModuleIsSystem;


    }

}
