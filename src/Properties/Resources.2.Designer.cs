namespace ProcessPac.Properties {
    internal partial class Resources {
        
        internal static string Label_StickOut {
            get {
                return ResourceManager.GetString("Label_StickOut", resourceCulture);
            }
        }

        internal static string Label_StickOutOffset {
            get {
                return ResourceManager.GetString("Label_StickOutOffset", resourceCulture);
            }
        }
        
        internal static string Label_SyncToModule {
            get {
                return ResourceManager.GetString("Label_SyncToModule", resourceCulture);
            }
        }
        
        internal static string Label_Text_ADD_PDISPOFF_BEFORE {
            get {
                return ResourceManager.GetString("Label_Text_ADD_PDISPOFF_BEFORE", resourceCulture);
            }
        }
        
        internal static string Label_Text_ADD_PDISPSET_AFTER {
            get {
                return ResourceManager.GetString("Label_Text_ADD_PDISPSET_AFTER", resourceCulture);
            }
        }
        
        internal static string Label_Text_ANGLE_CLEARDIST_SPIN {
            get {
                return ResourceManager.GetString("Label_Text_ANGLE_CLEARDIST_SPIN", resourceCulture);
            }
        }
        
        internal static string Label_Text_ANGLE_XYS {
            get {
                return ResourceManager.GetString("Label_Text_ANGLE_XYS", resourceCulture);
            }
        }
        
        internal static string Label_Text_AUTO_OK {
            get {
                return ResourceManager.GetString("Label_Text_AUTO_OK", resourceCulture);
            }
        }
        
        internal static string Label_Text_DATA_INPUT {
            get {
                return ResourceManager.GetString("Label_Text_DATA_INPUT", resourceCulture);
            }
        }
        
        internal static string Label_Text_FROM {
            get {
                return ResourceManager.GetString("Label_Text_FROM", resourceCulture);
            }
        }
        
        internal static string Label_Text_LINK_TO_REFERENCE {
            get {
                return ResourceManager.GetString("Label_Text_LINK_TO_REFERENCE", resourceCulture);
            }
        }
        
        internal static string Label_Text_LINK_TO_TARGET {
            get {
                return ResourceManager.GetString("Label_Text_LINK_TO_TARGET", resourceCulture);
            }
        }
        
        internal static string Label_Text_OFFSET {
            get {
                return ResourceManager.GetString("Label_Text_OFFSET", resourceCulture);
            }
        }
        
        internal static string Label_Text_OFFSET_XYZ {
            get {
                return ResourceManager.GetString("Label_Text_OFFSET_XYZ", resourceCulture);
            }
        }
        
        internal static string Label_Text_POSITION {
            get {
                return ResourceManager.GetString("Label_Text_POSITION", resourceCulture);
            }
        }
        
        internal static string Label_Text_REFERENCE {
            get {
                return ResourceManager.GetString("Label_Text_REFERENCE", resourceCulture);
            }
        }
        
        internal static string Label_Text_ROTATION {
            get {
                return ResourceManager.GetString("Label_Text_ROTATION", resourceCulture);
            }
        }
        
        internal static string Label_Text_SEARCH_LENGTH {
            get {
                return ResourceManager.GetString("Label_Text_SEARCH_LENGTH", resourceCulture);
            }
        }
        
        internal static string Label_Text_SEARCH_NAME {
            get {
                return ResourceManager.GetString("Label_Text_SEARCH_NAME", resourceCulture);
            }
        }
        
        internal static string Label_Text_SEARCH_SPEED {
            get {
                return ResourceManager.GetString("Label_Text_SEARCH_SPEED", resourceCulture);
            }
        }
        
        internal static string Label_Text_SEARCH_TEMPLATE {
            get {
                return ResourceManager.GetString("Label_Text_SEARCH_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string Label_Text_TARGET {
            get {
                return ResourceManager.GetString("Label_Text_TARGET", resourceCulture);
            }
        }
        
        internal static string Label_Text_TARGET_REFERENCE {
            get {
                return ResourceManager.GetString("Label_Text_TARGET_REFERENCE", resourceCulture);
            }
        }
        
        internal static string Label_Text_TO {
            get {
                return ResourceManager.GetString("Label_Text_TO", resourceCulture);
            }
        }
        
        internal static string Label_Tool {
            get {
                return ResourceManager.GetString("Label_Tool", resourceCulture);
            }
        }
        
        internal static string Label_ToolAngle {
            get {
                return ResourceManager.GetString("Label_ToolAngle", resourceCulture);
            }
        }
        
        internal static string Label_ToolOffset {
            get {
                return ResourceManager.GetString("Label_ToolOffset", resourceCulture);
            }
        }
        
        internal static string Label_UpdateSyncRefOnly {
            get {
                return ResourceManager.GetString("Label_UpdateSyncRefOnly", resourceCulture);
            }
        }
        
        internal static string Label_UseProcessParameters {
            get {
                return ResourceManager.GetString("Label_UseProcessParameters", resourceCulture);
            }
        }
        
        internal static string Label_ValidOnStations {
            get {
                return ResourceManager.GetString("Label_ValidOnStations", resourceCulture);
            }
        }
        
        internal static string Label_VariableType {
            get {
                return ResourceManager.GetString("Label_VariableType", resourceCulture);
            }
        }
        
        internal static string Label_Vector {
            get {
                return ResourceManager.GetString("Label_Vector", resourceCulture);
            }
        }
        
        internal static string Label_VirtualArcTemplateName {
            get {
                return ResourceManager.GetString("Label_VirtualArcTemplateName", resourceCulture);
            }
        }
        
        internal static string Label_WeldSpeed {
            get {
                return ResourceManager.GetString("Label_WeldSpeed", resourceCulture);
            }
        }
        
        internal static string Label_WeldTemplate {
            get {
                return ResourceManager.GetString("Label_WeldTemplate", resourceCulture);
            }
        }
        
        internal static string Label_WeldVoltage {
            get {
                return ResourceManager.GetString("Label_WeldVoltage", resourceCulture);
            }
        }
        
        internal static string Label_WireFeedSpeed {
            get {
                return ResourceManager.GetString("Label_WireFeedSpeed", resourceCulture);
            }
        }
        
        internal static string Label_WorkObject {
            get {
                return ResourceManager.GetString("Label_WorkObject", resourceCulture);
            }
        }

        internal static string LINK_TO_REFERENCE_TOOLTIP {
            get {
                return ResourceManager.GetString("LINK_TO_REFERENCE_TOOLTIP", resourceCulture);
            }
        }
        
        internal static string LINK_TO_TARGET_TOOLTIP {
            get {
                return ResourceManager.GetString("LINK_TO_TARGET_TOOLTIP", resourceCulture);
            }
        }
        
        internal static string Menu_Synchronize_To_VC {
            get {
                return ResourceManager.GetString("Menu_Synchronize_To_VC", resourceCulture);
            }
        }
        
        internal static string MESSAGEBOX_Title {
            get {
                return ResourceManager.GetString("MESSAGEBOX_Title", resourceCulture);
            }
        }

        internal static System.Drawing.Icon MoveAbsJ_G {
            get {
                object obj = ResourceManager.GetObject("MoveAbsJ_G", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveAbsJ_G1 {
            get {
                object obj = ResourceManager.GetObject("MoveAbsJ_G1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveAbsJ_R {
            get {
                object obj = ResourceManager.GetObject("MoveAbsJ_R", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveAbsJ_R1 {
            get {
                object obj = ResourceManager.GetObject("MoveAbsJ_R1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveAbsJ_W {
            get {
                object obj = ResourceManager.GetObject("MoveAbsJ_W", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveAbsJ_W1 {
            get {
                object obj = ResourceManager.GetObject("MoveAbsJ_W1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveAbsJ_Y {
            get {
                object obj = ResourceManager.GetObject("MoveAbsJ_Y", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveAbsJ_Y1 {
            get {
                object obj = ResourceManager.GetObject("MoveAbsJ_Y1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MoveAlongPathProcedure {
            get {
                object obj = ResourceManager.GetObject("MoveAlongPathProcedure", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC_G {
            get {
                object obj = ResourceManager.GetObject("MoveC_G", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC_G1 {
            get {
                object obj = ResourceManager.GetObject("MoveC_G1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC_R {
            get {
                object obj = ResourceManager.GetObject("MoveC_R", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC_R1 {
            get {
                object obj = ResourceManager.GetObject("MoveC_R1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC_W {
            get {
                object obj = ResourceManager.GetObject("MoveC_W", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC_W1 {
            get {
                object obj = ResourceManager.GetObject("MoveC_W1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC_Y {
            get {
                object obj = ResourceManager.GetObject("MoveC_Y", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC_Y1 {
            get {
                object obj = ResourceManager.GetObject("MoveC_Y1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC2_G {
            get {
                object obj = ResourceManager.GetObject("MoveC2_G", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC2_G1 {
            get {
                object obj = ResourceManager.GetObject("MoveC2_G1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC2_R {
            get {
                object obj = ResourceManager.GetObject("MoveC2_R", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC2_R1 {
            get {
                object obj = ResourceManager.GetObject("MoveC2_R1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC2_W {
            get {
                object obj = ResourceManager.GetObject("MoveC2_W", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC2_W1 {
            get {
                object obj = ResourceManager.GetObject("MoveC2_W1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC2_Y {
            get {
                object obj = ResourceManager.GetObject("MoveC2_Y", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveC2_Y1 {
            get {
                object obj = ResourceManager.GetObject("MoveC2_Y1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveJ_G {
            get {
                object obj = ResourceManager.GetObject("MoveJ_G", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveJ_G1 {
            get {
                object obj = ResourceManager.GetObject("MoveJ_G1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveJ_R {
            get {
                object obj = ResourceManager.GetObject("MoveJ_R", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveJ_R1 {
            get {
                object obj = ResourceManager.GetObject("MoveJ_R1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveJ_W {
            get {
                object obj = ResourceManager.GetObject("MoveJ_W", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveJ_W1 {
            get {
                object obj = ResourceManager.GetObject("MoveJ_W1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveJ_Y {
            get {
                object obj = ResourceManager.GetObject("MoveJ_Y", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveJ_Y1 {
            get {
                object obj = ResourceManager.GetObject("MoveJ_Y1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveL_G {
            get {
                object obj = ResourceManager.GetObject("MoveL_G", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveL_G1 {
            get {
                object obj = ResourceManager.GetObject("MoveL_G1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveL_R {
            get {
                object obj = ResourceManager.GetObject("MoveL_R", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveL_R1 {
            get {
                object obj = ResourceManager.GetObject("MoveL_R1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveL_W {
            get {
                object obj = ResourceManager.GetObject("MoveL_W", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveL_W1 {
            get {
                object obj = ResourceManager.GetObject("MoveL_W1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveL_Y {
            get {
                object obj = ResourceManager.GetObject("MoveL_Y", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon MoveL_Y1 {
            get {
                object obj = ResourceManager.GetObject("MoveL_Y1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap MoveToMoveInstruction {
            get {
                object obj = ResourceManager.GetObject("MoveToMoveInstruction", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string MSG_ActiveToolWillBeUsed {
            get {
                return ResourceManager.GetString("MSG_ActiveToolWillBeUsed", resourceCulture);
            }
        }
        
        internal static string MSG_ActiveWorkObjectsWillBeUsed {
            get {
                return ResourceManager.GetString("MSG_ActiveWorkObjectsWillBeUsed", resourceCulture);
            }
        }

        internal static string MSG_AddMissingTemplatesAndTryToImportAgain {
            get {
                return ResourceManager.GetString("MSG_AddMissingTemplatesAndTryToImportAgain", resourceCulture);
            }
        }
        
        internal static string MSG_AddMissingTools {
            get {
                return ResourceManager.GetString("MSG_AddMissingTools", resourceCulture);
            }
        }

        internal static string MSG_AddMissingWorkObjects {
            get {
                return ResourceManager.GetString("MSG_AddMissingWorkObjects", resourceCulture);
            }
        }
        
        internal static string MSG_AlreadyExists {
            get {
                return ResourceManager.GetString("MSG_AlreadyExists", resourceCulture);
            }
        }
        
        internal static string MSG_AndAddToServiceNode {
            get {
                return ResourceManager.GetString("MSG_AndAddToServiceNode", resourceCulture);
            }
        }
        
        internal static string MSG_AndInstruction {
            get {
                return ResourceManager.GetString("MSG_AndInstruction", resourceCulture);
            }
        }
        
        internal static string MSG_AutoLoadTemplate_I {
            get {
                return ResourceManager.GetString("MSG_AutoLoadTemplate_I", resourceCulture);
            }
        }
        
        internal static string MSG_AutoLoadTemplate_II {
            get {
                return ResourceManager.GetString("MSG_AutoLoadTemplate_II", resourceCulture);
            }
        }
        
        internal static string MSG_AutoLoadTemplate_III {
            get {
                return ResourceManager.GetString("MSG_AutoLoadTemplate_III", resourceCulture);
            }
        }
        
        internal static string MSG_AWPPIsLoadingUnloading {
            get {
                return ResourceManager.GetString("MSG_AWPPIsLoadingUnloading", resourceCulture);
            }
        }
        
        internal static string MSG_CAN_NOT_BE_CIRCULAR {
            get {
                return ResourceManager.GetString("MSG_CAN_NOT_BE_CIRCULAR", resourceCulture);
            }
        }
        
        internal static string MSG_CancelClick {
            get {
                return ResourceManager.GetString("MSG_CancelClick", resourceCulture);
            }
        }
        
        internal static string MSG_ChangeRSDefinition_I {
            get {
                return ResourceManager.GetString("MSG_ChangeRSDefinition_I", resourceCulture);
            }
        }
        
        internal static string MSG_ChangeRSDefinition_II {
            get {
                return ResourceManager.GetString("MSG_ChangeRSDefinition_II", resourceCulture);
            }
        }
        
        internal static string MSG_ChangeRSDefinition_III {
            get {
                return ResourceManager.GetString("MSG_ChangeRSDefinition_III", resourceCulture);
            }
        }

        internal static string MSG_CHECK_REACH_FAILED {
            get {
                return ResourceManager.GetString("MSG_CHECK_REACH_FAILED", resourceCulture);
            }
        }
        
        internal static string MSG_CirularAngleLessThan180Deg {
            get {
                return ResourceManager.GetString("MSG_CirularAngleLessThan180Deg", resourceCulture);
            }
        }

        internal static string MSG_ClearAllEdges {
            get {
                return ResourceManager.GetString("MSG_ClearAllEdges", resourceCulture);
            }
        }
        
        internal static string MSG_ControllerNotInAutoMode {
            get {
                return ResourceManager.GetString("MSG_ControllerNotInAutoMode", resourceCulture);
            }
        }

        internal static string MSG_ControllerNotReady {
            get {
                return ResourceManager.GetString("MSG_ControllerNotReady", resourceCulture);
            }
        }

        internal static string MSG_CouldNotBeFoundInStation {
            get {
                return ResourceManager.GetString("MSG_CouldNotBeFoundInStation", resourceCulture);
            }
        }
        
        internal static string MSG_CurrentWindow {
            get {
                return ResourceManager.GetString("MSG_CurrentWindow", resourceCulture);
            }
        }
        
        internal static string MSG_Data {
            get {
                return ResourceManager.GetString("MSG_Data", resourceCulture);
            }
        }
        
        internal static string MSG_DataAlreadyPresent {
            get {
                return ResourceManager.GetString("MSG_DataAlreadyPresent", resourceCulture);
            }
        }
        
        internal static string MSG_DelayTimeMustBeANumber {
            get {
                return ResourceManager.GetString("MSG_DelayTimeMustBeANumber", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE {
            get {
                return ResourceManager.GetString("MSG_DELETE", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_ACTION_ITEM {
            get {
                return ResourceManager.GetString("MSG_DELETE_ACTION_ITEM", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_GEN_DATA {
            get {
                return ResourceManager.GetString("MSG_DELETE_GEN_DATA", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_ITEM_RANGE {
            get {
                return ResourceManager.GetString("MSG_DELETE_ITEM_RANGE", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_ITEM_RANGE_WITH_DATA {
            get {
                return ResourceManager.GetString("MSG_DELETE_ITEM_RANGE_WITH_DATA", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_JOINT_TARGET_ITEM {
            get {
                return ResourceManager.GetString("MSG_DELETE_JOINT_TARGET_ITEM", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_PART {
            get {
                return ResourceManager.GetString("MSG_DELETE_PART", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_PATH {
            get {
                return ResourceManager.GetString("MSG_DELETE_PATH", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_PPPROCESS1 {
            get {
                return ResourceManager.GetString("MSG_DELETE_PPPROCESS1", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_PPPROCESS2 {
            get {
                return ResourceManager.GetString("MSG_DELETE_PPPROCESS2", resourceCulture);
            }
        }
        
        internal static string MSG_DELETE_TARGET_ITEM {
            get {
                return ResourceManager.GetString("MSG_DELETE_TARGET_ITEM", resourceCulture);
            }
        }
        
        internal static string MSG_DoYouWantToReplaceIt {
            get {
                return ResourceManager.GetString("MSG_DoYouWantToReplaceIt", resourceCulture);
            }
        }
        
        internal static string MSG_DoYouWantToSaveData {
            get {
                return ResourceManager.GetString("MSG_DoYouWantToSaveData", resourceCulture);
            }
        }
        
        internal static string MSG_DuplicateName {
            get {
                return ResourceManager.GetString("MSG_DuplicateName", resourceCulture);
            }
        }
        
        internal static string MSG_ENTRY_POINT_CHANGED {
            get {
                return ResourceManager.GetString("MSG_ENTRY_POINT_CHANGED", resourceCulture);
            }
        }
        
        internal static string MSG_FailedToCreate {
            get {
                return ResourceManager.GetString("MSG_FailedToCreate", resourceCulture);
            }
        }
        
        internal static string MSG_FailedToCreateResultVariable {
            get {
                return ResourceManager.GetString("MSG_FailedToCreateResultVariable", resourceCulture);
            }
        }
        
        internal static string MSG_FailedToExport {
            get {
                return ResourceManager.GetString("MSG_FailedToExport", resourceCulture);
            }
        }
        
        internal static string MSG_FailedToMoveObjectRobot {
            get {
                return ResourceManager.GetString("MSG_FailedToMoveObjectRobot", resourceCulture);
            }
        }
        
        internal static string MSG_FailedToRemoveModule {
            get {
                return ResourceManager.GetString("MSG_FailedToRemoveModule", resourceCulture);
            }
        }
        
        internal static string MSG_FileNotValid {
            get {
                return ResourceManager.GetString("MSG_FileNotValid", resourceCulture);
            }
        }
        
        internal static string MSG_FirstCannotBeDepart {
            get {
                return ResourceManager.GetString("MSG_FirstCannotBeDepart", resourceCulture);
            }
        }
        
        internal static string MSG_FollowingTemplatesAreMissing {
            get {
                return ResourceManager.GetString("MSG_FollowingTemplatesAreMissing", resourceCulture);
            }
        }
        
        internal static string MSG_FollowingToolsAreMissing {
            get {
                return ResourceManager.GetString("MSG_FollowingToolsAreMissing", resourceCulture);
            }
        }
        
        internal static string MSG_FollowingWorkObjectsAreMissing {
            get {
                return ResourceManager.GetString("MSG_FollowingWorkObjectsAreMissing", resourceCulture);
            }
        }
        
        internal static string MSG_HasArgumentNameMissMatch {
            get {
                return ResourceManager.GetString("MSG_HasArgumentNameMissMatch", resourceCulture);
            }
        }
        
        internal static string MSG_HelpParentPropertyNotSet {
            get {
                return ResourceManager.GetString("MSG_HelpParentPropertyNotSet", resourceCulture);
            }
        }
        
        internal static string MSG_ImportNewInstructionDescriptionToCorrectTheProblem {
            get {
                return ResourceManager.GetString("MSG_ImportNewInstructionDescriptionToCorrectTheProblem", resourceCulture);
            }
        }
        
        internal static string MSG_ImportProblem {
            get {
                return ResourceManager.GetString("MSG_ImportProblem", resourceCulture);
            }
        }
        
        internal static string MSG_Instruction {
            get {
                return ResourceManager.GetString("MSG_Instruction", resourceCulture);
            }
        }
        
        internal static string MSG_InstructionNotPresentInStation {
            get {
                return ResourceManager.GetString("MSG_InstructionNotPresentInStation", resourceCulture);
            }
        }
        
        internal static string MSG_INTERPOLATE_ERROR {
            get {
                return ResourceManager.GetString("MSG_INTERPOLATE_ERROR", resourceCulture);
            }
        }
        
        internal static string MSG_Invalid {
            get {
                return ResourceManager.GetString("MSG_Invalid", resourceCulture);
            }
        }
        
        internal static string MSG_INVALID_ENTRY {
            get {
                return ResourceManager.GetString("MSG_INVALID_ENTRY", resourceCulture);
            }
        }
        
        internal static string MSG_Invalid_PathName_I {
            get {
                return ResourceManager.GetString("MSG_Invalid_PathName_I", resourceCulture);
            }
        }
        
        internal static string MSG_Invalid_PathName_III {
            get {
                return ResourceManager.GetString("MSG_Invalid_PathName_III", resourceCulture);
            }
        }
        
        internal static string MSG_Invalid_PathName_IV {
            get {
                return ResourceManager.GetString("MSG_Invalid_PathName_IV", resourceCulture);
            }
        }
        
        internal static string MSG_INVALID_RAPID_NAME {
            get {
                return ResourceManager.GetString("MSG_INVALID_RAPID_NAME", resourceCulture);
            }
        }
        
        internal static string MSG_INVALID_TASKLIST_COUNT {
            get {
                return ResourceManager.GetString("MSG_INVALID_TASKLIST_COUNT", resourceCulture);
            }
        }
        
        internal static string MSG_InvalidAngleBetweenWelds {
            get {
                return ResourceManager.GetString("MSG_InvalidAngleBetweenWelds", resourceCulture);
            }
        }
        
        internal static string MSG_InvalidCircleSegment {
            get {
                return ResourceManager.GetString("MSG_InvalidCircleSegment", resourceCulture);
            }
        }
        
        internal static string MSG_InvalidInput {
            get {
                return ResourceManager.GetString("MSG_InvalidInput", resourceCulture);
            }
        }
        
        internal static string MSG_InvalidPathItem {
            get {
                return ResourceManager.GetString("MSG_InvalidPathItem", resourceCulture);
            }
        }
        
        internal static string MSG_InvalidRangeSelected {
            get {
                return ResourceManager.GetString("MSG_InvalidRangeSelected", resourceCulture);
            }
        }
        
        internal static string MSG_InvalidSelection {
            get {
                return ResourceManager.GetString("MSG_InvalidSelection", resourceCulture);
            }
        }
        
        internal static string MSG_ItemThatMovesTheObjectCouldNotBeFound {
            get {
                return ResourceManager.GetString("MSG_ItemThatMovesTheObjectCouldNotBeFound", resourceCulture);
            }
        }
        
        internal static string MSG_JUMP_TO_FAILED {
            get {
                return ResourceManager.GetString("MSG_JUMP_TO_FAILED", resourceCulture);
            }
        }
        
        internal static string MSG_LastCannotBeApproach {
            get {
                return ResourceManager.GetString("MSG_LastCannotBeApproach", resourceCulture);
            }
        }
        
        internal static string MSG_LastCannotBeCircOrVia {
            get {
                return ResourceManager.GetString("MSG_LastCannotBeCircOrVia", resourceCulture);
            }
        }
        
        internal static string MSG_LicenseNotFound {
            get {
                return ResourceManager.GetString("MSG_LicenseNotFound", resourceCulture);
            }
        }
        
        internal static string MSG_LOAD_EMPTY_PROGRAM {
            get {
                return ResourceManager.GetString("MSG_LOAD_EMPTY_PROGRAM", resourceCulture);
            }
        }
        
        internal static string MSG_LOAD_PROGRAM {
            get {
                return ResourceManager.GetString("MSG_LOAD_PROGRAM", resourceCulture);
            }
        }
        
        internal static string MSG_MayBeReadOnlyOrOpenByOtherApplication {
            get {
                return ResourceManager.GetString("MSG_MayBeReadOnlyOrOpenByOtherApplication", resourceCulture);
            }
        }
        
        internal static string MSG_MISSING_EXT_AXES_VALUES {
            get {
                return ResourceManager.GetString("MSG_MISSING_EXT_AXES_VALUES", resourceCulture);
            }
        }
        
        internal static string MSG_MissingActionInstructionDescription {
            get {
                return ResourceManager.GetString("MSG_MissingActionInstructionDescription", resourceCulture);
            }
        }
        
        internal static string MSG_MissingFile {
            get {
                return ResourceManager.GetString("MSG_MissingFile", resourceCulture);
            }
        }
        
        internal static string MSG_MissingMoveInstructionDescription {
            get {
                return ResourceManager.GetString("MSG_MissingMoveInstructionDescription", resourceCulture);
            }
        }
        
        internal static string MSG_MissingSyncIdent {
            get {
                return ResourceManager.GetString("MSG_MissingSyncIdent", resourceCulture);
            }
        }
        
        internal static string MSG_MissingTools {
            get {
                return ResourceManager.GetString("MSG_MissingTools", resourceCulture);
            }
        }
        
        internal static string MSG_MissingWorkObjects {
            get {
                return ResourceManager.GetString("MSG_MissingWorkObjects", resourceCulture);
            }
        }
        
        internal static string MSG_ModifiedDataExist {
            get {
                return ResourceManager.GetString("MSG_ModifiedDataExist", resourceCulture);
            }
        }
        
        internal static string MSG_MOVE_TO_FAILED {
            get {
                return ResourceManager.GetString("MSG_MOVE_TO_FAILED", resourceCulture);
            }
        }
        
        internal static string MSG_MUST_BE_MOTION_ITEM {
            get {
                return ResourceManager.GetString("MSG_MUST_BE_MOTION_ITEM", resourceCulture);
            }
        }
        
        internal static string MSG_MustBeAnInstructionWithATarget {
            get {
                return ResourceManager.GetString("MSG_MustBeAnInstructionWithATarget", resourceCulture);
            }
        }
        
        internal static string MSG_MustBeANumber {
            get {
                return ResourceManager.GetString("MSG_MustBeANumber", resourceCulture);
            }
        }
        
        internal static string MSG_NameAlreadyHas_I {
            get {
                return ResourceManager.GetString("MSG_NameAlreadyHas_I", resourceCulture);
            }
        }
        
        internal static string MSG_NameHasMoreThan_I {
            get {
                return ResourceManager.GetString("MSG_NameHasMoreThan_I", resourceCulture);
            }
        }
        
        internal static string MSG_NameUsed {
            get {
                return ResourceManager.GetString("MSG_NameUsed", resourceCulture);
            }
        }
        
        internal static string MSG_NoName {
            get {
                return ResourceManager.GetString("MSG_NoName", resourceCulture);
            }
        }
        
        internal static string MSG_NOT_AN_AIR_MOVE {
            get {
                return ResourceManager.GetString("MSG_NOT_AN_AIR_MOVE", resourceCulture);
            }
        }
        
        internal static string MSG_NotAbleToAttachTheControllerToVirtualPanel {
            get {
                return ResourceManager.GetString("MSG_NotAbleToAttachTheControllerToVirtualPanel", resourceCulture);
            }
        }
        
        internal static string MSG_NotAbleToImport {
            get {
                return ResourceManager.GetString("MSG_NotAbleToImport", resourceCulture);
            }
        }
        
        internal static string MSG_NotAbleToJumpToSelectedTarget {
            get {
                return ResourceManager.GetString("MSG_NotAbleToJumpToSelectedTarget", resourceCulture);
            }
        }
        
        internal static string MSG_NotAbleToSetTheControllerToAutoMode {
            get {
                return ResourceManager.GetString("MSG_NotAbleToSetTheControllerToAutoMode", resourceCulture);
            }
        }
        
        internal static string MSG_NotDeclaredInTheVC {
            get {
                return ResourceManager.GetString("MSG_NotDeclaredInTheVC", resourceCulture);
            }
        }
    }
}
