namespace ProcessPac.Properties {
    internal partial class Resources {
        
        internal static string OUTPUT_NotAValidRapidName {
            get {
                return ResourceManager.GetString("OUTPUT_NotAValidRapidName", resourceCulture);
            }
        }
        
        internal static string OUTPUT_NotReachable {
            get {
                return ResourceManager.GetString("OUTPUT_NotReachable", resourceCulture);
            }
        }
        
        internal static string OUTPUT_NOTSyncronized {
            get {
                return ResourceManager.GetString("OUTPUT_NOTSyncronized", resourceCulture);
            }
        }
        
        internal static string OUTPUT_NotValid {
            get {
                return ResourceManager.GetString("OUTPUT_NotValid", resourceCulture);
            }
        }
        
        internal static string OUTPUT_OnlyPathFromTheSameControllerCanBeOpenedAtTheSameTime {
            get {
                return ResourceManager.GetString("OUTPUT_OnlyPathFromTheSameControllerCanBeOpenedAtTheSameTime", resourceCulture);
            }
        }
        
        internal static string OUTPUT_PartProcedureCreationProblem {
            get {
                return ResourceManager.GetString("OUTPUT_PartProcedureCreationProblem", resourceCulture);
            }
        }
        
        internal static string OUTPUT_PathThatMovesObjectNotOpen {
            get {
                return ResourceManager.GetString("OUTPUT_PathThatMovesObjectNotOpen", resourceCulture);
            }
        }
        
        internal static string OUTPUT_PointUnReachable {
            get {
                return ResourceManager.GetString("OUTPUT_PointUnReachable", resourceCulture);
            }
        }
        
        internal static string OUTPUT_PPChangedModule {
            get {
                return ResourceManager.GetString("OUTPUT_PPChangedModule", resourceCulture);
            }
        }
        
        internal static string OUTPUT_PPChangedTask {
            get {
                return ResourceManager.GetString("OUTPUT_PPChangedTask", resourceCulture);
            }
        }
        
        internal static string OUTPUT_Range {
            get {
                return ResourceManager.GetString("OUTPUT_Range", resourceCulture);
            }
        }
        
        internal static string OUTPUT_Read {
            get {
                return ResourceManager.GetString("OUTPUT_Read", resourceCulture);
            }
        }
        
        internal static string OUTPUT_RefMatrixAndTargetMatrixNotRigid {
            get {
                return ResourceManager.GetString("OUTPUT_RefMatrixAndTargetMatrixNotRigid", resourceCulture);
            }
        }
        
        internal static string OUTPUT_RefMatrixNotRigidTargetMatrixRigid {
            get {
                return ResourceManager.GetString("OUTPUT_RefMatrixNotRigidTargetMatrixRigid", resourceCulture);
            }
        }
        
        internal static string OUTPUT_RemovedCirclePointNOTValid {
            get {
                return ResourceManager.GetString("OUTPUT_RemovedCirclePointNOTValid", resourceCulture);
            }
        }
        
        internal static string OUTPUT_RemovedJointTargetNOTValid {
            get {
                return ResourceManager.GetString("OUTPUT_RemovedJointTargetNOTValid", resourceCulture);
            }
        }
        
        internal static string OUTPUT_RemovedTemplateNOTValid {
            get {
                return ResourceManager.GetString("OUTPUT_RemovedTemplateNOTValid", resourceCulture);
            }
        }
        
        internal static string OUTPUT_RemovedToPointNOTValid {
            get {
                return ResourceManager.GetString("OUTPUT_RemovedToPointNOTValid", resourceCulture);
            }
        }
        
        internal static string OUTPUT_RemovedViaPointNOTValid {
            get {
                return ResourceManager.GetString("OUTPUT_RemovedViaPointNOTValid", resourceCulture);
            }
        }
        
        internal static string OUTPUT_RemoveModule {
            get {
                return ResourceManager.GetString("OUTPUT_RemoveModule", resourceCulture);
            }
        }
        
        internal static string OUTPUT_RemovePpTempSimulationModule {
            get {
                return ResourceManager.GetString("OUTPUT_RemovePpTempSimulationModule", resourceCulture);
            }
        }
        
        internal static string OUTPUT_RobotConfigurationMissingJointValues {
            get {
                return ResourceManager.GetString("OUTPUT_RobotConfigurationMissingJointValues", resourceCulture);
            }
        }
        
        internal static string OUTPUT_Routine {
            get {
                return ResourceManager.GetString("OUTPUT_Routine", resourceCulture);
            }
        }
        
        internal static string OUTPUT_SAVE_PROGRAM {
            get {
                return ResourceManager.GetString("OUTPUT_SAVE_PROGRAM", resourceCulture);
            }
        }
        
        internal static string OUTPUT_SavedProgram {
            get {
                return ResourceManager.GetString("OUTPUT_SavedProgram", resourceCulture);
            }
        }
        
        internal static string OUTPUT_SavePathFile {
            get {
                return ResourceManager.GetString("OUTPUT_SavePathFile", resourceCulture);
            }
        }
        
        internal static string OUTPUT_SaveProcessTemplate {
            get {
                return ResourceManager.GetString("OUTPUT_SaveProcessTemplate", resourceCulture);
            }
        }
        
        internal static string OUTPUT_SeeOutputWindowForMoreInformation {
            get {
                return ResourceManager.GetString("OUTPUT_SeeOutputWindowForMoreInformation", resourceCulture);
            }
        }
        
        internal static string OUTPUT_SemanticErrorDetectedInVCTask {
            get {
                return ResourceManager.GetString("OUTPUT_SemanticErrorDetectedInVCTask", resourceCulture);
            }
        }
        
        internal static string OUTPUT_SET_ENABLE_TO {
            get {
                return ResourceManager.GetString("OUTPUT_SET_ENABLE_TO", resourceCulture);
            }
        }
        
        internal static string OUTPUT_SET_PROGRAM_NAME {
            get {
                return ResourceManager.GetString("OUTPUT_SET_PROGRAM_NAME", resourceCulture);
            }
        }
        
        internal static string OUTPUT_SetAwBlockingSettingFailed {
            get {
                return ResourceManager.GetString("OUTPUT_SetAwBlockingSettingFailed", resourceCulture);
            }
        }
        
        internal static string OUTPUT_SetControllerStateTo {
            get {
                return ResourceManager.GetString("OUTPUT_SetControllerStateTo", resourceCulture);
            }
        }
        
        internal static string OUTPUT_SetNumValueFailed {
            get {
                return ResourceManager.GetString("OUTPUT_SetNumValueFailed", resourceCulture);
            }
        }
        
        internal static string OUTPUT_SimulationReStarted {
            get {
                return ResourceManager.GetString("OUTPUT_SimulationReStarted", resourceCulture);
            }
        }
        
        internal static string OUTPUT_StopProgramExecution {
            get {
                return ResourceManager.GetString("OUTPUT_StopProgramExecution", resourceCulture);
            }
        }
        
        internal static string OUTPUT_SUCCEED {
            get {
                return ResourceManager.GetString("OUTPUT_SUCCEED", resourceCulture);
            }
        }
        
        internal static string OUTPUT_SyncronizeOtherDataToStationComplete {
            get {
                return ResourceManager.GetString("OUTPUT_SyncronizeOtherDataToStationComplete", resourceCulture);
            }
        }
        
        internal static string OUTPUT_SyntaxErrorDetectedInVCTask {
            get {
                return ResourceManager.GetString("OUTPUT_SyntaxErrorDetectedInVCTask", resourceCulture);
            }
        }
        
        internal static string OUTPUT_TARGET_MATH_ERROR {
            get {
                return ResourceManager.GetString("OUTPUT_TARGET_MATH_ERROR", resourceCulture);
            }
        }
        
        internal static string OUTPUT_TARGETS_TOO_CLOSE {
            get {
                return ResourceManager.GetString("OUTPUT_TARGETS_TOO_CLOSE", resourceCulture);
            }
        }
        
        internal static string OUTPUT_TheItemAfterInterpolation {
            get {
                return ResourceManager.GetString("OUTPUT_TheItemAfterInterpolation", resourceCulture);
            }
        }
        
        internal static string OUTPUT_ThisIsNotAProcessTemplateFile {
            get {
                return ResourceManager.GetString("OUTPUT_ThisIsNotAProcessTemplateFile", resourceCulture);
            }
        }
        
        internal static string OUTPUT_UnknownProblem {
            get {
                return ResourceManager.GetString("OUTPUT_UnknownProblem", resourceCulture);
            }
        }
        
        internal static string OUTPUT_Updated {
            get {
                return ResourceManager.GetString("OUTPUT_Updated", resourceCulture);
            }
        }
        
        internal static string OUTPUT_ViaPointNOTValid {
            get {
                return ResourceManager.GetString("OUTPUT_ViaPointNOTValid", resourceCulture);
            }
        }
        
        internal static string OUTPUT_Write {
            get {
                return ResourceManager.GetString("OUTPUT_Write", resourceCulture);
            }
        }
        
        internal static string OUTPUT_WRONG_EXECUTION_STATUS {
            get {
                return ResourceManager.GetString("OUTPUT_WRONG_EXECUTION_STATUS", resourceCulture);
            }
        }
        
        internal static string OverwriteMessage {
            get {
                return ResourceManager.GetString("OverwriteMessage", resourceCulture);
            }
        }
        
        internal static string PATH_TARGET_VIEW {
            get {
                return ResourceManager.GetString("PATH_TARGET_VIEW", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon PathDivider {
            get {
                object obj = ResourceManager.GetObject("PathDivider", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon PathDivider1 {
            get {
                object obj = ResourceManager.GetObject("PathDivider1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string PathProperty_AllowAfterError {
            get {
                return ResourceManager.GetString("PathProperty_AllowAfterError", resourceCulture);
            }
        }
        
        internal static string PathProperty_BlockOtherTasks {
            get {
                return ResourceManager.GetString("PathProperty_BlockOtherTasks", resourceCulture);
            }
        }
        
        internal static string PathProperty_Category {
            get {
                return ResourceManager.GetString("PathProperty_Category", resourceCulture);
            }
        }
        
        internal static string PathProperty_IncludeMenuData {
            get {
                return ResourceManager.GetString("PathProperty_IncludeMenuData", resourceCulture);
            }
        }
        
        internal static string PathProperty_ToolTip_AllowAfterError {
            get {
                return ResourceManager.GetString("PathProperty_ToolTip_AllowAfterError", resourceCulture);
            }
        }
        
        internal static string PathProperty_ToolTip_BlockOtherTasks {
            get {
                return ResourceManager.GetString("PathProperty_ToolTip_BlockOtherTasks", resourceCulture);
            }
        }
        
        internal static string PathProperty_ToolTip_Description {
            get {
                return ResourceManager.GetString("PathProperty_ToolTip_Description", resourceCulture);
            }
        }
        
        internal static string PathProperty_ToolTip_IncludeMenuData {
            get {
                return ResourceManager.GetString("PathProperty_ToolTip_IncludeMenuData", resourceCulture);
            }
        }
        
        internal static string PathProperty_ToolTip_ModuleName {
            get {
                return ResourceManager.GetString("PathProperty_ToolTip_ModuleName", resourceCulture);
            }
        }
        
        internal static string PathProperty_ToolTip_PathName {
            get {
                return ResourceManager.GetString("PathProperty_ToolTip_PathName", resourceCulture);
            }
        }
        
        internal static string PathProperty_ToolTip_ValidAtPosition {
            get {
                return ResourceManager.GetString("PathProperty_ToolTip_ValidAtPosition", resourceCulture);
            }
        }
        
        internal static string PathProperty_ValidAtPosition {
            get {
                return ResourceManager.GetString("PathProperty_ValidAtPosition", resourceCulture);
            }
        }
        
        internal static string PathView_Adjust_CircPoint {
            get {
                return ResourceManager.GetString("PathView_Adjust_CircPoint", resourceCulture);
            }
        }
        
        internal static string PathView_Button_Edit_Config_Arm {
            get {
                return ResourceManager.GetString("PathView_Button_Edit_Config_Arm", resourceCulture);
            }
        }
        
        internal static string PathView_Button_Edit_Config_Arm_Help {
            get {
                return ResourceManager.GetString("PathView_Button_Edit_Config_Arm_Help", resourceCulture);
            }
        }
        
        internal static string PathView_Button_Edit_Config_Tool {
            get {
                return ResourceManager.GetString("PathView_Button_Edit_Config_Tool", resourceCulture);
            }
        }
        
        internal static string PathView_Button_Edit_Config_Tool_Help {
            get {
                return ResourceManager.GetString("PathView_Button_Edit_Config_Tool_Help", resourceCulture);
            }
        }
        
        internal static string PathView_Button_Edit_Config_Wrist {
            get {
                return ResourceManager.GetString("PathView_Button_Edit_Config_Wrist", resourceCulture);
            }
        }
        
        internal static string PathView_Button_Edit_Config_Wrist_Help {
            get {
                return ResourceManager.GetString("PathView_Button_Edit_Config_Wrist_Help", resourceCulture);
            }
        }
        
        internal static string PathView_Button_Execute_JumpTo {
            get {
                return ResourceManager.GetString("PathView_Button_Execute_JumpTo", resourceCulture);
            }
        }
        
        internal static string PathView_Button_Execute_JumpTo_Help {
            get {
                return ResourceManager.GetString("PathView_Button_Execute_JumpTo_Help", resourceCulture);
            }
        }
        
        internal static string PathView_Button_Execute_MoveTo {
            get {
                return ResourceManager.GetString("PathView_Button_Execute_MoveTo", resourceCulture);
            }
        }
        
        internal static string PathView_Button_Execute_MoveTo_Help {
            get {
                return ResourceManager.GetString("PathView_Button_Execute_MoveTo_Help", resourceCulture);
            }
        }
        
        internal static string PathView_Button_Execute_Simulate {
            get {
                return ResourceManager.GetString("PathView_Button_Execute_Simulate", resourceCulture);
            }
        }
        
        internal static string PathView_Button_Execute_Simulate_Help {
            get {
                return ResourceManager.GetString("PathView_Button_Execute_Simulate_Help", resourceCulture);
            }
        }
        
        internal static string PathView_Button_Execute_Stop {
            get {
                return ResourceManager.GetString("PathView_Button_Execute_Stop", resourceCulture);
            }
        }
        
        internal static string PathView_Button_Execute_Stop_Help {
            get {
                return ResourceManager.GetString("PathView_Button_Execute_Stop_Help", resourceCulture);
            }
        }
        
        internal static string PathView_Check_MultiMove {
            get {
                return ResourceManager.GetString("PathView_Check_MultiMove", resourceCulture);
            }
        }
        
        internal static string PathView_Close_Path {
            get {
                return ResourceManager.GetString("PathView_Close_Path", resourceCulture);
            }
        }
        
        internal static string PathView_Close_Path_All {
            get {
                return ResourceManager.GetString("PathView_Close_Path_All", resourceCulture);
            }
        }
        
        internal static string PathView_Convert_Air_To_Approach {
            get {
                return ResourceManager.GetString("PathView_Convert_Air_To_Approach", resourceCulture);
            }
        }
        
        internal static string PathView_Convert_Air_To_Depart {
            get {
                return ResourceManager.GetString("PathView_Convert_Air_To_Depart", resourceCulture);
            }
        }
        
        internal static string PathView_Convert_Air_To_Weld {
            get {
                return ResourceManager.GetString("PathView_Convert_Air_To_Weld", resourceCulture);
            }
        }
        
        internal static string PathView_Convert_AppDep_To_Air {
            get {
                return ResourceManager.GetString("PathView_Convert_AppDep_To_Air", resourceCulture);
            }
        }
        
        internal static string PathView_Convert_Circular_To_Linear {
            get {
                return ResourceManager.GetString("PathView_Convert_Circular_To_Linear", resourceCulture);
            }
        }
        
        internal static string PathView_Convert_Joint_To_Linear {
            get {
                return ResourceManager.GetString("PathView_Convert_Joint_To_Linear", resourceCulture);
            }
        }
        
        internal static string PathView_Convert_Linear_To_Circular {
            get {
                return ResourceManager.GetString("PathView_Convert_Linear_To_Circular", resourceCulture);
            }
        }
        
        internal static string PathView_Convert_Linear_To_Joint {
            get {
                return ResourceManager.GetString("PathView_Convert_Linear_To_Joint", resourceCulture);
            }
        }
        
        internal static string PathView_Convert_MoveJ_MoveL_Help {
            get {
                return ResourceManager.GetString("PathView_Convert_MoveJ_MoveL_Help", resourceCulture);
            }
        }
        
        internal static string PathView_Convert_To_MoveL_MoveJ {
            get {
                return ResourceManager.GetString("PathView_Convert_To_MoveL_MoveJ", resourceCulture);
            }
        }
        
        internal static string PathView_Convert_To_Via {
            get {
                return ResourceManager.GetString("PathView_Convert_To_Via", resourceCulture);
            }
        }
        
        internal static string PathView_Convert_Weld_To_Air {
            get {
                return ResourceManager.GetString("PathView_Convert_Weld_To_Air", resourceCulture);
            }
        }
        
        internal static string PathView_Create {
            get {
                return ResourceManager.GetString("PathView_Create", resourceCulture);
            }
        }
        
        internal static string PathView_Create_AbsJoint_Instruction {
            get {
                return ResourceManager.GetString("PathView_Create_AbsJoint_Instruction", resourceCulture);
            }
        }
        
        internal static string PathView_Create_Action_Instruction {
            get {
                return ResourceManager.GetString("PathView_Create_Action_Instruction", resourceCulture);
            }
        }
        
        internal static string PathView_Create_Air_Instruction {
            get {
                return ResourceManager.GetString("PathView_Create_Air_Instruction", resourceCulture);
            }
        }
        
        internal static string PathView_Create_Approach_Instruction {
            get {
                return ResourceManager.GetString("PathView_Create_Approach_Instruction", resourceCulture);
            }
        }
        
        internal static string PathView_Create_Depart_Instruction {
            get {
                return ResourceManager.GetString("PathView_Create_Depart_Instruction", resourceCulture);
            }
        }
        
        internal static string PathView_Create_MultiMove {
            get {
                return ResourceManager.GetString("PathView_Create_MultiMove", resourceCulture);
            }
        }
        
        internal static string PathView_Create_Procedure_Call {
            get {
                return ResourceManager.GetString("PathView_Create_Procedure_Call", resourceCulture);
            }
        }
        
        internal static string PathView_Create_Search_Instruction {
            get {
                return ResourceManager.GetString("PathView_Create_Search_Instruction", resourceCulture);
            }
        }
        
        internal static string PathView_Create_ToolTip {
            get {
                return ResourceManager.GetString("PathView_Create_ToolTip", resourceCulture);
            }
        }
        
        internal static string PathView_Create_Weld {
            get {
                return ResourceManager.GetString("PathView_Create_Weld", resourceCulture);
            }
        }
        
        internal static string PathView_Create_Weld_Instruction {
            get {
                return ResourceManager.GetString("PathView_Create_Weld_Instruction", resourceCulture);
            }
        }
        
        internal static string PathView_Delete_Item {
            get {
                return ResourceManager.GetString("PathView_Delete_Item", resourceCulture);
            }
        }
        
        internal static string PathView_Edit {
            get {
                return ResourceManager.GetString("PathView_Edit", resourceCulture);
            }
        }
        
        internal static string PathView_Edit_Approach_Distance {
            get {
                return ResourceManager.GetString("PathView_Edit_Approach_Distance", resourceCulture);
            }
        }
        
        internal static string PathView_Edit_Config {
            get {
                return ResourceManager.GetString("PathView_Edit_Config", resourceCulture);
            }
        }
        
        internal static string PathView_Edit_Config_Check {
            get {
                return ResourceManager.GetString("PathView_Edit_Config_Check", resourceCulture);
            }
        }
        
        internal static string PathView_Edit_Config_Set {
            get {
                return ResourceManager.GetString("PathView_Edit_Config_Set", resourceCulture);
            }
        }
        
        internal static string PathView_Edit_Config_ToolTip {
            get {
                return ResourceManager.GetString("PathView_Edit_Config_ToolTip", resourceCulture);
            }
        }
        
        internal static string PathView_Edit_Depart_Distance {
            get {
                return ResourceManager.GetString("PathView_Edit_Depart_Distance", resourceCulture);
            }
        }
        
        internal static string PathView_Edit_ExternalAxes {
            get {
                return ResourceManager.GetString("PathView_Edit_ExternalAxes", resourceCulture);
            }
        }
        
        internal static string PathView_Edit_Instruction {
            get {
                return ResourceManager.GetString("PathView_Edit_Instruction", resourceCulture);
            }
        }
        
        internal static string PathView_Edit_JointTarget {
            get {
                return ResourceManager.GetString("PathView_Edit_JointTarget", resourceCulture);
            }
        }
        
        internal static string PathView_Edit_Offset {
            get {
                return ResourceManager.GetString("PathView_Edit_Offset", resourceCulture);
            }
        }
        
        internal static string PathView_Edit_RCS_Pos {
            get {
                return ResourceManager.GetString("PathView_Edit_RCS_Pos", resourceCulture);
            }
        }
        
        internal static string PathView_Edit_RCS_Rot {
            get {
                return ResourceManager.GetString("PathView_Edit_RCS_Rot", resourceCulture);
            }
        }
        
        internal static string PathView_Edit_StickOut {
            get {
                return ResourceManager.GetString("PathView_Edit_StickOut", resourceCulture);
            }
        }
        
        internal static string PathView_Edit_Target {
            get {
                return ResourceManager.GetString("PathView_Edit_Target", resourceCulture);
            }
        }
        
        internal static string PathView_Edit_Tooltip {
            get {
                return ResourceManager.GetString("PathView_Edit_Tooltip", resourceCulture);
            }
        }
        
        internal static string PathView_Export_PathSection {
            get {
                return ResourceManager.GetString("PathView_Export_PathSection", resourceCulture);
            }
        }
        
        internal static string PathView_Import_PathSection {
            get {
                return ResourceManager.GetString("PathView_Import_PathSection", resourceCulture);
            }
        }
        
        internal static string PathView_Interpolate_ExternalAxes {
            get {
                return ResourceManager.GetString("PathView_Interpolate_ExternalAxes", resourceCulture);
            }
        }
        
        internal static string PathView_Menu_JumpTo {
            get {
                return ResourceManager.GetString("PathView_Menu_JumpTo", resourceCulture);
            }
        }
        
        internal static string PathView_Menu_MoveTo {
            get {
                return ResourceManager.GetString("PathView_Menu_MoveTo", resourceCulture);
            }
        }
        
        internal static string PathView_Optimize_SelectedTargets {
            get {
                return ResourceManager.GetString("PathView_Optimize_SelectedTargets", resourceCulture);
            }
        }
        
        internal static string PathView_Resequence_MultiMove {
            get {
                return ResourceManager.GetString("PathView_Resequence_MultiMove", resourceCulture);
            }
        }
        
        internal static string PathView_Select_Instructions {
            get {
                return ResourceManager.GetString("PathView_Select_Instructions", resourceCulture);
            }
        }
        
        internal static string PathView_Set_RCS_As_UCS {
            get {
                return ResourceManager.GetString("PathView_Set_RCS_As_UCS", resourceCulture);
            }
        }
        
        internal static string PathView_Show_ItemInfo {
            get {
                return ResourceManager.GetString("PathView_Show_ItemInfo", resourceCulture);
            }
        }
        
        internal static string PathView_Show_MultiMove {
            get {
                return ResourceManager.GetString("PathView_Show_MultiMove", resourceCulture);
            }
        }
        
        internal static string PathView_Simulation_Setting {
            get {
                return ResourceManager.GetString("PathView_Simulation_Setting", resourceCulture);
            }
        }
        
        internal static string PathView_Simulation_Setting_ToolTip {
            get {
                return ResourceManager.GetString("PathView_Simulation_Setting_ToolTip", resourceCulture);
            }
        }
        
        internal static string PathView_Simulation_Setting_Use_AutoJumpTo {
            get {
                return ResourceManager.GetString("PathView_Simulation_Setting_Use_AutoJumpTo", resourceCulture);
            }
        }
        
        internal static string PathView_Simulation_Setting_Use_Log {
            get {
                return ResourceManager.GetString("PathView_Simulation_Setting_Use_Log", resourceCulture);
            }
        }
        
        internal static string PathView_Simulation_Setting_Use_Viewer {
            get {
                return ResourceManager.GetString("PathView_Simulation_Setting_Use_Viewer", resourceCulture);
            }
        }
        
        internal static string PathView_Toolbar_SetViewCenter {
            get {
                return ResourceManager.GetString("PathView_Toolbar_SetViewCenter", resourceCulture);
            }
        }
        
        internal static string PathView_Toolbar_SetViewCenter_Help {
            get {
                return ResourceManager.GetString("PathView_Toolbar_SetViewCenter_Help", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap PlayControl_All {
            get {
                object obj = ResourceManager.GetObject("PlayControl_All", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PlayControl_Backward {
            get {
                object obj = ResourceManager.GetObject("PlayControl_Backward", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PlayControl_Forward {
            get {
                object obj = ResourceManager.GetObject("PlayControl_Forward", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PlayControl_Pause {
            get {
                object obj = ResourceManager.GetObject("PlayControl_Pause", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string PowerSource_Manufacturer {
            get {
                return ResourceManager.GetString("PowerSource_Manufacturer", resourceCulture);
            }
        }
        
        internal static string PowerSource_Name {
            get {
                return ResourceManager.GetString("PowerSource_Name", resourceCulture);
            }
        }
        
        internal static string PP_LOAD_SUCCEED {
            get {
                return ResourceManager.GetString("PP_LOAD_SUCCEED", resourceCulture);
            }
        }
        
        internal static string ProcessTemplateCopy_Description {
            get {
                return ResourceManager.GetString("ProcessTemplateCopy_Description", resourceCulture);
            }
        }
        
        internal static string ProcessTemplateCopy_ProcessName {
            get {
                return ResourceManager.GetString("ProcessTemplateCopy_ProcessName", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon ProcStart_G {
            get {
                object obj = ResourceManager.GetObject("ProcStart_G", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon ProcStart_G1 {
            get {
                object obj = ResourceManager.GetObject("ProcStart_G1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon ProcStart_R {
            get {
                object obj = ResourceManager.GetObject("ProcStart_R", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon ProcStart_R1 {
            get {
                object obj = ResourceManager.GetObject("ProcStart_R1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon ProcStart_W {
            get {
                object obj = ResourceManager.GetObject("ProcStart_W", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon ProcStart_W1 {
            get {
                object obj = ResourceManager.GetObject("ProcStart_W1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon ProcStart_Y {
            get {
                object obj = ResourceManager.GetObject("ProcStart_Y", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon ProcStart_Y1 {
            get {
                object obj = ResourceManager.GetObject("ProcStart_Y1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon ProgPointer {
            get {
                object obj = ResourceManager.GetObject("ProgPointer", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon ProgPointer1 {
            get {
                object obj = ResourceManager.GetObject("ProgPointer1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string PROGRAM_MODULE {
            get {
                return ResourceManager.GetString("PROGRAM_MODULE", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_EXECUTE_PATH {
            get {
                return ResourceManager.GetString("PTH_MENU_EXECUTE_PATH", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_EXPORT_PART {
            get {
                return ResourceManager.GetString("PTH_MENU_EXPORT_PART", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_EXPORT_PART_PATH {
            get {
                return ResourceManager.GetString("PTH_MENU_EXPORT_PART_PATH", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_EXPORT_PATH {
            get {
                return ResourceManager.GetString("PTH_MENU_EXPORT_PATH", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_IMPORT_PART {
            get {
                return ResourceManager.GetString("PTH_MENU_IMPORT_PART", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_IMPORT_PART_PATH {
            get {
                return ResourceManager.GetString("PTH_MENU_IMPORT_PART_PATH", resourceCulture);
            }
        }
        
        internal static string PTH_MENU_IMPORT_PATH {
            get {
                return ResourceManager.GetString("PTH_MENU_IMPORT_PATH", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CONFIG_AUTO_CALC {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CONFIG_AUTO_CALC", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_COPY {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_COPY", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_CUT {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_CUT", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EXECUTE_MOVE_TO_REV {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EXECUTE_MOVE_TO_REV", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_EXECUTE_PATH {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_EXECUTE_PATH", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_PASTE {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_PASTE", resourceCulture);
            }
        }
        
        internal static string PTH_TOOLBAR_SHOW_ACTIVE_DATA {
            get {
                return ResourceManager.GetString("PTH_TOOLBAR_SHOW_ACTIVE_DATA", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon RAPID {
            get {
                object obj = ResourceManager.GetObject("RAPID", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon RAPID1 {
            get {
                object obj = ResourceManager.GetObject("RAPID1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string RapidDataDesc_advPartData_Load_ix {
            get {
                return ResourceManager.GetString("RapidDataDesc_advPartData_Load_ix", resourceCulture);
            }
        }
        
        internal static string RapidDataDesc_advPartData_Load_iy {
            get {
                return ResourceManager.GetString("RapidDataDesc_advPartData_Load_iy", resourceCulture);
            }
        }
        
        internal static string RapidDataDesc_advPartData_Load_iz {
            get {
                return ResourceManager.GetString("RapidDataDesc_advPartData_Load_iz", resourceCulture);
            }
        }
        
        internal static string RapidDataDesc_advPartData_Load_mass {
            get {
                return ResourceManager.GetString("RapidDataDesc_advPartData_Load_mass", resourceCulture);
            }
        }
        
        internal static string RapidDataDesc_be_fixedaxes_Axis10 {
            get {
                return ResourceManager.GetString("RapidDataDesc_be_fixedaxes_Axis10", resourceCulture);
            }
        }
    }
}
