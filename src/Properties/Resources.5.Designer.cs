namespace ProcessPac.Properties {
    internal partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Speed_Fast {
            get {
                return ResourceManager.GetString("Speed_Fast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Speed_Fastest {
            get {
                return ResourceManager.GetString("Speed_Fastest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Speed_Normal {
            get {
                return ResourceManager.GetString("Speed_Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Speed_Slow {
            get {
                return ResourceManager.GetString("Speed_Slow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Speed_Slowest {
            get {
                return ResourceManager.GetString("Speed_Slowest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon stop {
            get {
                object obj = ResourceManager.GetObject("stop", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon stop1 {
            get {
                object obj = ResourceManager.GetObject("stop1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon SyncMoveOff {
            get {
                object obj = ResourceManager.GetObject("SyncMoveOff", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon SyncMoveOff1 {
            get {
                object obj = ResourceManager.GetObject("SyncMoveOff1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon SyncMoveOn {
            get {
                object obj = ResourceManager.GetObject("SyncMoveOn", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon SyncMoveOn1 {
            get {
                object obj = ResourceManager.GetObject("SyncMoveOn1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string SYSTEM_MODULE {
            get {
                return ResourceManager.GetString("SYSTEM_MODULE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TAB_WINDOW_NAME {
            get {
                return ResourceManager.GetString("TAB_WINDOW_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TabPageName_ucProcessProperties {
            get {
                return ResourceManager.GetString("TabPageName_ucProcessProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TabPageName2_ucProcessProperties {
            get {
                return ResourceManager.GetString("TabPageName2_ucProcessProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TaskProperty_Application {
            get {
                return ResourceManager.GetString("TaskProperty_Application", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TaskProperty_ArcWeldingProcessBlocking {
            get {
                return ResourceManager.GetString("TaskProperty_ArcWeldingProcessBlocking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TaskProperty_BlockTracking {
            get {
                return ResourceManager.GetString("TaskProperty_BlockTracking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TaskProperty_BlockWeaving {
            get {
                return ResourceManager.GetString("TaskProperty_BlockWeaving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TaskProperty_BlockWelding {
            get {
                return ResourceManager.GetString("TaskProperty_BlockWelding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TaskProperty_CalibrationDataModule {
            get {
                return ResourceManager.GetString("TaskProperty_CalibrationDataModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TaskProperty_DefaultMoveToHomeProcedure {
            get {
                return ResourceManager.GetString("TaskProperty_DefaultMoveToHomeProcedure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TaskProperty_DefaultPathColor {
            get {
                return ResourceManager.GetString("TaskProperty_DefaultPathColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TaskProperty_ExecuteWithoutProcess {
            get {
                return ResourceManager.GetString("TaskProperty_ExecuteWithoutProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TaskProperty_ProcessDataModule {
            get {
                return ResourceManager.GetString("TaskProperty_ProcessDataModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Template_ArcProcess {
            get {
                return ResourceManager.GetString("Template_ArcProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Template_ObjectConfiguration {
            get {
                return ResourceManager.GetString("Template_ObjectConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Template_PowerSource {
            get {
                return ResourceManager.GetString("Template_PowerSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Template_SimulationData {
            get {
                return ResourceManager.GetString("Template_SimulationData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Template_templates {
            get {
                return ResourceManager.GetString("Template_templates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Template_WeldData {
            get {
                return ResourceManager.GetString("Template_WeldData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TEMPLATES_ProcessData {
            get {
                return ResourceManager.GetString("TEMPLATES_ProcessData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Text_FromIndex {
            get {
                return ResourceManager.GetString("Text_FromIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Text_InstructionType_Air {
            get {
                return ResourceManager.GetString("Text_InstructionType_Air", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Text_InstructionType_Approach {
            get {
                return ResourceManager.GetString("Text_InstructionType_Approach", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Text_InstructionType_Depart {
            get {
                return ResourceManager.GetString("Text_InstructionType_Depart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Text_InstructionType_ProcEnd {
            get {
                return ResourceManager.GetString("Text_InstructionType_ProcEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Text_InstructionType_ProcStart {
            get {
                return ResourceManager.GetString("Text_InstructionType_ProcStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Text_InstructionType_ProcVia {
            get {
                return ResourceManager.GetString("Text_InstructionType_ProcVia", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Text_ToIndex {
            get {
                return ResourceManager.GetString("Text_ToIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Text_UseTargetSettings {
            get {
                return ResourceManager.GetString("Text_UseTargetSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextAddApproach {
            get {
                return ResourceManager.GetString("TextAddApproach", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextAddDepart {
            get {
                return ResourceManager.GetString("TextAddDepart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextAfter {
            get {
                return ResourceManager.GetString("TextAfter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextAlign {
            get {
                return ResourceManager.GetString("TextAlign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextAngle {
            get {
                return ResourceManager.GetString("TextAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextAppDepIgnored {
            get {
                return ResourceManager.GetString("TextAppDepIgnored", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextApplyOn {
            get {
                return ResourceManager.GetString("TextApplyOn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextApplyOnProcInst {
            get {
                return ResourceManager.GetString("TextApplyOnProcInst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextBasePlate {
            get {
                return ResourceManager.GetString("TextBasePlate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextBasePlateNormal {
            get {
                return ResourceManager.GetString("TextBasePlateNormal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextCircPoint {
            get {
                return ResourceManager.GetString("TextCircPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextCorner {
            get {
                return ResourceManager.GetString("TextCorner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextDataInput {
            get {
                return ResourceManager.GetString("TextDataInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextDistance {
            get {
                return ResourceManager.GetString("TextDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextEnable {
            get {
                return ResourceManager.GetString("TextEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextEndCircle {
            get {
                return ResourceManager.GetString("TextEndCircle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextImportReferencePos {
            get {
                return ResourceManager.GetString("TextImportReferencePos", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextInstruction {
            get {
                return ResourceManager.GetString("TextInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextInvert {
            get {
                return ResourceManager.GetString("TextInvert", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextLinkToTargetRef {
            get {
                return ResourceManager.GetString("TextLinkToTargetRef", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextNormalVector {
            get {
                return ResourceManager.GetString("TextNormalVector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextPositionXYZ {
            get {
                return ResourceManager.GetString("TextPositionXYZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextPreviousPosition {
            get {
                return ResourceManager.GetString("TextPreviousPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextProcess {
            get {
                return ResourceManager.GetString("TextProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextRotateAround {
            get {
                return ResourceManager.GetString("TextRotateAround", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Textrotation {
            get {
                return ResourceManager.GetString("Textrotation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextRotationXYS {
            get {
                return ResourceManager.GetString("TextRotationXYS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextSeamName {
            get {
                return ResourceManager.GetString("TextSeamName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextSearchVector {
            get {
                return ResourceManager.GetString("TextSearchVector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextSet {
            get {
                return ResourceManager.GetString("TextSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextStartCircle {
            get {
                return ResourceManager.GetString("TextStartCircle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextTargetSettings {
            get {
                return ResourceManager.GetString("TextTargetSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextTemplate {
            get {
                return ResourceManager.GetString("TextTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextToPoint {
            get {
                return ResourceManager.GetString("TextToPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Textvector {
            get {
                return ResourceManager.GetString("Textvector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextWeldEnd {
            get {
                return ResourceManager.GetString("TextWeldEnd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string TextWeldStart {
            get {
                return ResourceManager.GetString("TextWeldStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Elbow_Down_Behind_16 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Elbow_Down_Behind_16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Elbow_Down_Behind_161 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Elbow_Down_Behind_161", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Elbow_Down_In_Front_16 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Elbow_Down_In_Front_16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Elbow_Down_In_Front_161 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Elbow_Down_In_Front_161", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Elbow_Up_Behind_16 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Elbow_Up_Behind_16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Elbow_Up_Behind_161 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Elbow_Up_Behind_161", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Elbow_Up_In_Front_16 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Elbow_Up_In_Front_16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Elbow_Up_In_Front_161 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Elbow_Up_In_Front_161", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Tool_Negative_16 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Tool_Negative_16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Tool_Negative_161 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Tool_Negative_161", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Tool_Neutral_16 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Tool_Neutral_16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Tool_Neutral_161 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Tool_Neutral_161", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Tool_Positive_16 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Tool_Positive_16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Tool_Positive_161 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Tool_Positive_161", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Wris_Negative_16 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Wris_Negative_16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Wris_Negative_161 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Wris_Negative_161", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Wrist_Positive_16 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Wrist_Positive_16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon ToolBar_Wrist_Positive_161 {
            get {
                object obj = ResourceManager.GetObject("ToolBar_Wrist_Positive_161", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolProperty_BottomOfGasCup {
            get {
                return ResourceManager.GetString("ToolProperty_BottomOfGasCup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolProperty_EndOfContactTip {
            get {
                return ResourceManager.GetString("ToolProperty_EndOfContactTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolProperty_GasCupClearanceForWireSearch {
            get {
                return ResourceManager.GetString("ToolProperty_GasCupClearanceForWireSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolProperty_GasCupHitPoint {
            get {
                return ResourceManager.GetString("ToolProperty_GasCupHitPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolProperty_WireClearanceForGasCupSearch {
            get {
                return ResourceManager.GetString("ToolProperty_WireClearanceForGasCupSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolProperty_WireDiameter {
            get {
                return ResourceManager.GetString("ToolProperty_WireDiameter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_AddApproach {
            get {
                return ResourceManager.GetString("Tooltip_AddApproach", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_AddDepart {
            get {
                return ResourceManager.GetString("Tooltip_AddDepart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_AdvPart {
            get {
                return ResourceManager.GetString("Tooltip_AdvPart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_AirAsInline {
            get {
                return ResourceManager.GetString("Tooltip_AirAsInline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_AppDepAsInline {
            get {
                return ResourceManager.GetString("Tooltip_AppDepAsInline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_Arm1 {
            get {
                return ResourceManager.GetString("Tooltip_Arm1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_Arm2 {
            get {
                return ResourceManager.GetString("Tooltip_Arm2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_Arm3 {
            get {
                return ResourceManager.GetString("Tooltip_Arm3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_Arm4 {
            get {
                return ResourceManager.GetString("Tooltip_Arm4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_AUTO_OK {
            get {
                return ResourceManager.GetString("Tooltip_AUTO_OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_AutoDelayTime {
            get {
                return ResourceManager.GetString("Tooltip_AutoDelayTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_AutoReplyUserMsg {
            get {
                return ResourceManager.GetString("Tooltip_AutoReplyUserMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_BaseRSProcessDefinitions {
            get {
                return ResourceManager.GetString("Tooltip_BaseRSProcessDefinitions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_BypassUserMsg {
            get {
                return ResourceManager.GetString("Tooltip_BypassUserMsg", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_ChangedFromPrevious {
            get {
                return ResourceManager.GetString("Tooltip_ChangedFromPrevious", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_ControllerData {
            get {
                return ResourceManager.GetString("Tooltip_ControllerData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_CREATE_CIRC_SEGMENT {
            get {
                return ResourceManager.GetString("Tooltip_CREATE_CIRC_SEGMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_Data {
            get {
                return ResourceManager.GetString("Tooltip_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_Description {
            get {
                return ResourceManager.GetString("Tooltip_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_EdgeList {
            get {
                return ResourceManager.GetString("ToolTip_EdgeList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_EnableRCMode {
            get {
                return ResourceManager.GetString("Tooltip_EnableRCMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_ExportPath_Description {
            get {
                return ResourceManager.GetString("ToolTip_ExportPath_Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_ExportPath_IncludedPaths {
            get {
                return ResourceManager.GetString("ToolTip_ExportPath_IncludedPaths", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_ExportPath_RefCoordSys {
            get {
                return ResourceManager.GetString("ToolTip_ExportPath_RefCoordSys", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_ExportPath_SaveAsTemplate {
            get {
                return ResourceManager.GetString("ToolTip_ExportPath_SaveAsTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_FacetLengthTolerance {
            get {
                return ResourceManager.GetString("ToolTip_FacetLengthTolerance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_FacetMaxAngle {
            get {
                return ResourceManager.GetString("ToolTip_FacetMaxAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_FacetMaxLength {
            get {
                return ResourceManager.GetString("ToolTip_FacetMaxLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_ImportPath_CreateNewProgramData {
            get {
                return ResourceManager.GetString("ToolTip_ImportPath_CreateNewProgramData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_ImportPath_ImportReference {
            get {
                return ResourceManager.GetString("ToolTip_ImportPath_ImportReference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_ImportPath_RestoreConfigSetting {
            get {
                return ResourceManager.GetString("ToolTip_ImportPath_RestoreConfigSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_IncludePartData {
            get {
                return ResourceManager.GetString("Tooltip_IncludePartData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_InlineSetting {
            get {
                return ResourceManager.GetString("Tooltip_InlineSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_IsImageFile {
            get {
                return ResourceManager.GetString("Tooltip_IsImageFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_ItemText {
            get {
                return ResourceManager.GetString("Tooltip_ItemText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_KeepSyncAsInlineSetting {
            get {
                return ResourceManager.GetString("Tooltip_KeepSyncAsInlineSetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_Modify {
            get {
                return ResourceManager.GetString("Tooltip_Modify", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_ModifyData {
            get {
                return ResourceManager.GetString("Tooltip_ModifyData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_ModuleName {
            get {
                return ResourceManager.GetString("Tooltip_ModuleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_MoveToSpeedControl {
            get {
                return ResourceManager.GetString("Tooltip_MoveToSpeedControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_NAILED_UP {
            get {
                return ResourceManager.GetString("Tooltip_NAILED_UP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_NewPathPartName {
            get {
                return ResourceManager.GetString("ToolTip_NewPathPartName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_NoDataSelected {
            get {
                return ResourceManager.GetString("Tooltip_NoDataSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_NotDeclaredInTheStation {
            get {
                return ResourceManager.GetString("Tooltip_NotDeclaredInTheStation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_Offset {
            get {
                return ResourceManager.GetString("Tooltip_Offset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OnlyAffectsDataDefinedAsProgramData {
            get {
                return ResourceManager.GetString("Tooltip_OnlyAffectsDataDefinedAsProgramData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Angle_Step {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Angle_Step", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Angle_Step_Number {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Angle_Step_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Axis5_Min_Angle {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Axis5_Min_Angle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Check_Axis5_MinAngle {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Check_Axis5_MinAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Check_Axis5_Sign_To_JointMoves {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Check_Axis5_Sign_To_JointMoves", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Copy_Ori_From_Selected {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Copy_Ori_From_Selected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Copy_X_From_Selected {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Copy_X_From_Selected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Interpolate_ExternalAxes {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Interpolate_ExternalAxes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Interpolate_RobotWrist {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Interpolate_RobotWrist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Interpolate_Targets {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Interpolate_Targets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Interpolate_Targets_Object {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Interpolate_Targets_Object", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Interpolate_Targets_RCS_AllAxes {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Interpolate_Targets_RCS_AllAxes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Interpolate_Targets_RCS_ZFixed {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Interpolate_Targets_RCS_ZFixed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Interpolate_Targets_World {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Interpolate_Targets_World", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Minimize_Axes_Move {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Minimize_Axes_Move", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_OptimizeTargets_Pivot_ToolX {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_OptimizeTargets_Pivot_ToolX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Pivot_ToolX_Align {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Pivot_ToolX_Align", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Pivot_ToolX_AngleMax {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Pivot_ToolX_AngleMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Pivot_ToolX_AngleMin {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Pivot_ToolX_AngleMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Set_Axis2_To_Zero {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Set_Axis2_To_Zero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Spin_X_To_RobotBase {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Spin_X_To_RobotBase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_OptimizeTargets_Weight_Axes {
            get {
                return ResourceManager.GetString("Tooltip_OptimizeTargets_Weight_Axes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_PartName {
            get {
                return ResourceManager.GetString("Tooltip_PartName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_PartUrl {
            get {
                return ResourceManager.GetString("Tooltip_PartUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_PathAfter {
            get {
                return ResourceManager.GetString("Tooltip_PathAfter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_PathAngle {
            get {
                return ResourceManager.GetString("Tooltip_PathAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_PathBaseNormal {
            get {
                return ResourceManager.GetString("ToolTip_PathBaseNormal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_PathBefore {
            get {
                return ResourceManager.GetString("Tooltip_PathBefore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_PathImportTool {
            get {
                return ResourceManager.GetString("ToolTip_PathImportTool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_PathImportWorkObject {
            get {
                return ResourceManager.GetString("ToolTip_PathImportWorkObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string ToolTip_PathReverse {
            get {
                return ResourceManager.GetString("ToolTip_PathReverse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_PlcCode {
            get {
                return ResourceManager.GetString("Tooltip_PlcCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_PreviousConfig {
            get {
                return ResourceManager.GetString("Tooltip_PreviousConfig", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_ProcessAsInline {
            get {
                return ResourceManager.GetString("Tooltip_ProcessAsInline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_ProcessName {
            get {
                return ResourceManager.GetString("Tooltip_ProcessName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_ProcessParametersNOTEnabled {
            get {
                return ResourceManager.GetString("Tooltip_ProcessParametersNOTEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_Range {
            get {
                return ResourceManager.GetString("Tooltip_Range", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_SearchAsInline {
            get {
                return ResourceManager.GetString("Tooltip_SearchAsInline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_SearchForTheBasePlateAutomatically {
            get {
                return ResourceManager.GetString("Tooltip_SearchForTheBasePlateAutomatically", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        internal static string Tooltip_SelectImageFile {
            get {
                return ResourceManager.GetString("Tooltip_SelectImageFile", resourceCulture);
            }
        }
    }
}
