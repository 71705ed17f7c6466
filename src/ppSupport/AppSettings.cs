using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

using ABB.Robotics.RobotStudio;

using ProcessPac.GenericData;
using ProcessPac.ObjectLogic;

namespace ProcessPac.ppSupport
{
    /// <summary>
    /// The add-in's settings. MainClass creates one instance and calls LoadAppSettings, which fills
    /// the static Global and DefaultRapidData from ProcessPacSettings.xml beside the assembly, or
    /// keeps the built-in defaults when that file is missing or cannot be read.
    /// </summary>
    public class AppSettings
    {
        #region Constants

        public const string cSettingsFileName = "ProcessPacSettings.xml";
        public const string cBackSlash = "\\";

        public static readonly string cApplicationDirectory = Path.GetDirectoryName(typeof(AppSettings).Assembly.Location);
        public static readonly string cTemplateDirectory = cApplicationDirectory + cBackSlash + "Templates";
        public static readonly string cProcTemplateDirectory = cTemplateDirectory + cBackSlash + "ProcessTemplates";
        public static readonly string cProcTemplateRsProcDefDirectory = cProcTemplateDirectory + cBackSlash + "RSTemplates";
        public static readonly string cSearchTemplateDirectory = cTemplateDirectory + cBackSlash + "SearchTemplates";
        public static readonly string cMoveInstructionDirectory = cTemplateDirectory + cBackSlash + "MoveInstructionDescriptions";
        public static readonly string cVirtualArcCasesDirectory = cTemplateDirectory + cBackSlash + "VirtualArcCases";

        #endregion

        #region Static settings

        public static PpGlobalSettings Global;
        public static DefaultGenericRapidDatas DefaultRapidData;
        public static PpRapidRecordDescriptors RapidRecordDescriptors;

        /// <summary>
        /// Set by the Stop button; long running operations poll it and end themselves.
        /// </summary>
        public static bool StopOperation;

        /// <summary>
        /// Back colour a browser node gets back after a drag or selection marking.
        /// </summary>
        public static Color TreeNodeDefaultBackColor = Color.Empty;

        /// <summary>
        /// Major.Minor of the settings' application version, for example 2.1 for version 2.1.0.0.
        /// </summary>
        public static double VersionAsDouble
        {
            get
            {
                ApplicationInformation Version = Global.Information.Version;
                return double.Parse(Version.Major.ToString(CultureInfo.InvariantCulture) + "." + Version.Minor.ToString(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
            }
        }

        #endregion

        static AppSettings()
        {
            pvApply(new PpSettingsFile());
        }

        public AppSettings() { }

        /// <summary>
        /// Reads the settings file. Missing parts of the file keep their defaults; a missing or
        /// unreadable file keeps all defaults and is logged.
        /// </summary>
        public void LoadAppSettings()
        {
            string FileName = Path.Combine(cApplicationDirectory, cSettingsFileName);
            PpSettingsFile Settings = null;
            if (File.Exists(FileName))
            {
                try
                {
                    using (StreamReader Reader = new StreamReader(FileName))
                    {
                        Settings = (PpSettingsFile)new XmlSerializer(typeof(PpSettingsFile)).Deserialize(Reader);
                    }
                }
                catch (Exception ex)
                {
                    Helper.OutputLog("LoadAppSettings " + FileName + ": ", ex);
                }
            }
            else
            {
                Helper.OutputLog(LogMessageSeverity.Warning, "LoadAppSettings", FileName + " not found, default settings are used");
            }

            pvApply(Settings ?? new PpSettingsFile());
        }//End of LoadAppSettings

        private static void pvApply(PpSettingsFile Settings)
        {
            Global = Settings.Global ?? new PpGlobalSettings();
            DefaultRapidData = Settings.DefaultRapidData;
            if (DefaultRapidData == null || DefaultRapidData.GenericRapidDatas == null || DefaultRapidData.GenericRapidDatas.List == null)
                DefaultRapidData = PpSettingsFile.CreateDefaultRapidData();

            RapidRecordDescriptors = new PpRapidRecordDescriptors();
            foreach (PpRapidRecordDescriptor Descriptor in Settings.RapidRecordDescriptors ?? PpSettingsFile.CreateDefaultRecordDescriptors())
                RapidRecordDescriptors.AddRapidRecordDescriptor(Descriptor);
        }
    }

    /// <summary>
    /// Root element of ProcessPacSettings.xml.
    /// </summary>
    [XmlRoot("ProcessPacSettings")]
    public class PpSettingsFile
    {
        public PpGlobalSettings Global = new PpGlobalSettings();
        public DefaultGenericRapidDatas DefaultRapidData = CreateDefaultRapidData();
        public PpRapidRecordDescriptor[] RapidRecordDescriptors = CreateDefaultRecordDescriptors();

        /// <summary>
        /// Built-in default data, used when no settings file is found. For a type without a
        /// description CopyFirstGenericDataByDataType gives an "UnknownData" item.
        /// </summary>
        public static DefaultGenericRapidDatas CreateDefaultRapidData()
        {
            // Storage type 1 is PERS.
            PpGenericDataDescriptionList List = new PpGenericDataDescriptionList();
            List.Add(new PpGenericDataDescription(false, true, 1, "partdata", "pd_Part", new PartData().ToString(), 0));
            List.Add(new PpGenericDataDescription(false, true, 1, "menudata", "md_Path", new MenuData().ToString(), 0));
            List.Add(new PpGenericDataDescription(false, true, 1, "pose", "pose1", "[[0,0,0],[1,0,0,0]]", 0));
            return new DefaultGenericRapidDatas(new PpGenericDataDescriptions(List));
        }

        /// <summary>
        /// Component names of the partdata and menudata records, in the order PartData and
        /// MenuData write them.
        /// </summary>
        public static PpRapidRecordDescriptor[] CreateDefaultRecordDescriptors()
        {
            PpRapidComponentDescriptor Stations = new PpRapidComponentDescriptor("valid_station", DataType.BOOL, "Stations the data is valid on");
            Stations.ArrayLength = PpProgramManagerData.cStationCount;
            PpRapidComponentDescriptor Image = new PpRapidComponentDescriptor("image_file", DataType.STRING, "Image shown with the data");
            Image.StringDataDescriptor.IsImageFileName = true;
            PpRapidComponentDescriptor AdvPart = new PpRapidComponentDescriptor("adv_part", DataType.STRING, "partadv data used with the part");
            AdvPart.StringDataDescriptor.ListDataTypeName = "partadv";
            PpRapidComponentDescriptor PlcCode = new PpRapidComponentDescriptor("plc_code", DataType.NUM, "PLC code");
            PlcCode.NumDataDescriptor.IntegerOnly = true;
            PpRapidComponentDescriptor ValidPosition = new PpRapidComponentDescriptor("valid_position", DataType.NUM, "Robot position the path may start from");
            ValidPosition.NumDataDescriptor.Enumerations.UseEnumerationsOnly = true;
            ValidPosition.NumDataDescriptor.Enumerations.Items.Add(new PpRapidDataSelectionItem("0", "GAP_SHOW_NEVER"));
            ValidPosition.NumDataDescriptor.Enumerations.Items.Add(new PpRapidDataSelectionItem("1", "GAP_SHOW_SAFE"));
            ValidPosition.NumDataDescriptor.Enumerations.Items.Add(new PpRapidDataSelectionItem("2", "GAP_SHOW_SERVICE"));
            ValidPosition.NumDataDescriptor.Enumerations.Items.Add(new PpRapidDataSelectionItem("255", "GAP_SHOW_ALWAYS"));
            PpRapidComponentDescriptor MenuType = new PpRapidComponentDescriptor("type", DataType.NUM, "1 setup, 2 service");
            MenuType.NumDataDescriptor.Enumerations.UseEnumerationsOnly = true;
            MenuType.NumDataDescriptor.Enumerations.Items.Add(new PpRapidDataSelectionItem("1", "Setup"));
            MenuType.NumDataDescriptor.Enumerations.Items.Add(new PpRapidDataSelectionItem("2", "Service"));
            PpRapidComponentDescriptor UserLevel = new PpRapidComponentDescriptor("min_user_level", DataType.NUM, "Lowest user level allowed to run the path");
            UserLevel.NumDataDescriptor.IntegerOnly = true;

            return new PpRapidRecordDescriptor[]
            {
                new PpRapidRecordDescriptor("partdata",
                    new PpRapidComponentDescriptor("path_proc", DataType.STRING, "Part procedure, or url@procedure"),
                    new PpRapidComponentDescriptor("description", DataType.STRING, "Description"),
                    new PpRapidComponentDescriptor("tasks", DataType.STRING, "Tasks, separated by ':'"),
                    Stations, PlcCode, Image, AdvPart),
                new PpRapidRecordDescriptor("menudata",
                    new PpRapidComponentDescriptor("path_proc", DataType.STRING, "Setup or service procedure"),
                    new PpRapidComponentDescriptor("description", DataType.STRING, "Category#Description"),
                    new PpRapidComponentDescriptor("tasks", DataType.STRING, "Tasks, separated by ':'"),
                    Stations, ValidPosition,
                    new PpRapidComponentDescriptor("allow_after_error", DataType.BOOL, "May run after an error"),
                    new PpRapidComponentDescriptor("block_other_tasks", DataType.BOOL, "Blocks the other tasks while running"),
                    MenuType, UserLevel, PlcCode, Image)
            };
        }
    }

    /// <summary>
    /// The settings every part of the add-in reads through AppSettings.Global.
    /// </summary>
    public class PpGlobalSettings
    {
        public ProcessPacInformation Information = new ProcessPacInformation(new ApplicationInformation("ProcessPac", 1, 0, 0, 0), false, 1);
        public PpVcSettings VcSettings = new PpVcSettings();
        public PpMoveToSettings MoveToSettings = new PpMoveToSettings();
        public PpVisibilitySettings VisibilitySettings = new PpVisibilitySettings(true);
        public PpCreateDefaults CreateDefaults = new PpCreateDefaults();
        public PpTemporaryObjectSizes TemporaryObjectSizes = new PpTemporaryObjectSizes();
        public AliasDataTypes AliasDataTypes = new AliasDataTypes();

        /// <summary>
        /// Name of the process template imported into every task; its definitions are
        /// "&lt;name&gt;_0" to "&lt;name&gt;_5".
        /// </summary>
        public string DefaultProcessTemplate = "DefaultProcess";

        /// <summary>
        /// Pause in milliseconds between the steps of a jump through a path.
        /// </summary>
        public int JumpToWaitTime = 50;

        public TemplateNames DefaultSearchTemplates = new TemplateNames();
        public TemplateNames DefaultNavigatorSearchTemplates = new TemplateNames();
        public TemplateNames DefaultMultiMoveInstructions = new TemplateNames();
        public TemplateNames DefaultActUnitInstructions = new TemplateNames();

        /// <summary>
        /// Names of string arguments that hold the name of a called procedure.
        /// </summary>
        public TemplateNames DefaultProcedureArgumentNames = new TemplateNames();

        public PpGlobalSettings() { }
    }

    /// <summary>
    /// Sizes in metres of the temporary markers drawn in the graphics view.
    /// </summary>
    public class PpTemporaryObjectSizes
    {
        public double SphereRadius = 0.005;
        public double RefFrame = 0.05;
        public double ModifyToolHeight = 0.1;
        public double SelectToolHeight = 0.15;

        public PpTemporaryObjectSizes() { }
    }
}
