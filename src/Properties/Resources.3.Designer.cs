namespace ProcessPac.Properties {
    
    
    internal partial class Resources {
        
        internal static string MSG_NotHaveSameNumberOfArguments {
            get {
                return ResourceManager.GetString("MSG_NotHaveSameNumberOfArguments", resourceCulture);
            }
        }

        internal static string MSG_NotPresentInTheStation {
            get {
                return ResourceManager.GetString("MSG_NotPresentInTheStation", resourceCulture);
            }
        }

        internal static string MSG_NotValidActionInstruction {
            get {
                return ResourceManager.GetString("MSG_NotValidActionInstruction", resourceCulture);
            }
        }

        internal static string MSG_OneOrMoreItemsAreInvalid {
            get {
                return ResourceManager.GetString("MSG_OneOrMoreItemsAreInvalid", resourceCulture);
            }
        }

        internal static string MSG_OnlyInterpolateAirMove {
            get {
                return ResourceManager.GetString("MSG_OnlyInterpolateAirMove", resourceCulture);
            }
        }

        /// <summary>
        ///   Only Selected Move Instruction can be made Approach Move.
        /// </summary>
        internal static string MSG_OnlySelectedItemCannotBeApproach {
            get {
                return ResourceManager.GetString("MSG_OnlySelectedItemCannotBeApproach", resourceCulture);
            }
        }

        internal static string MSG_OutsideJointLimits {
            get {
                return ResourceManager.GetString("MSG_OutsideJointLimits", resourceCulture);
            }
        }

        /// <summary>
        ///   Path After (PathAfter.mod)
        /// </summary>
        internal static string MSG_PartProgram_PathAfter {
            get {
                return ResourceManager.GetString("MSG_PartProgram_PathAfter", resourceCulture);
            }
        }

        /// <summary>
        ///   Path Before (PathBefore.mod)
        /// </summary>
        internal static string MSG_PartProgram_PathBefore {
            get {
                return ResourceManager.GetString("MSG_PartProgram_PathBefore", resourceCulture);
            }
        }

        /// <summary>
        ///   Path will be created automatically in the program if it doesn&apos;t exists
        /// </summary>
        internal static string MSG_PathWillBeCreatedAutomatically {
            get {
                return ResourceManager.GetString("MSG_PathWillBeCreatedAutomatically", resourceCulture);
            }
        }

        internal static string MSG_PresentButDifferentType {
            get {
                return ResourceManager.GetString("MSG_PresentButDifferentType", resourceCulture);
            }
        }

        internal static string MSG_PressCancelToAbortImport {
            get {
                return ResourceManager.GetString("MSG_PressCancelToAbortImport", resourceCulture);
            }
        }

        /// <summary>
        ///   Procedure
        /// </summary>
        internal static string MSG_Procedure {
            get {
                return ResourceManager.GetString("MSG_Procedure", resourceCulture);
            }
        }

        /// <summary>
        ///   Procedure Call Name
        /// </summary>
        internal static string MSG_ProcedureCall {
            get {
                return ResourceManager.GetString("MSG_ProcedureCall", resourceCulture);
            }
        }

        internal static string MSG_ProcEndNotFound {
            get {
                return ResourceManager.GetString("MSG_ProcEndNotFound", resourceCulture);
            }
        }

        internal static string MSG_ProcessTemplatesProperties {
            get {
                return ResourceManager.GetString("MSG_ProcessTemplatesProperties", resourceCulture);
            }
        }

        internal static string MSG_ProcStartNotFound {
            get {
                return ResourceManager.GetString("MSG_ProcStartNotFound", resourceCulture);
            }
        }

        internal static string MSG_RestartRobotStudio {
            get {
                return ResourceManager.GetString("MSG_RestartRobotStudio", resourceCulture);
            }
        }

        /// <summary>
        ///   Retry Operation
        /// </summary>
        internal static string MSG_RetryOperation {
            get {
                return ResourceManager.GetString("MSG_RetryOperation", resourceCulture);
            }
        }

        internal static string MSG_RS_ConfigurePathDisabled {
            get {
                return ResourceManager.GetString("MSG_RS_ConfigurePathDisabled", resourceCulture);
            }
        }

        internal static string MSG_RS_SyncToVCDisabled {
            get {
                return ResourceManager.GetString("MSG_RS_SyncToVCDisabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Save selected targets and Move instructions as template.
        /// </summary>
        internal static string MSG_SavePathAsTemplate {
            get {
                return ResourceManager.GetString("MSG_SavePathAsTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   See the output window for more information about operations that couldn&apos;t be completed
        /// </summary>
        internal static string MSG_SeeOutputWindowForMoreInformation {
            get {
                return ResourceManager.GetString("MSG_SeeOutputWindowForMoreInformation", resourceCulture);
            }
        }

        /// <summary>
        ///   Select another file and retry the operation
        /// </summary>
        internal static string MSG_SelectAnotherFile {
            get {
                return ResourceManager.GetString("MSG_SelectAnotherFile", resourceCulture);
            }
        }

        internal static string MSG_SELECTED_RANGE {
            get {
                return ResourceManager.GetString("MSG_SELECTED_RANGE", resourceCulture);
            }
        }

        internal static string MSG_SelectedActionInstruction {
            get {
                return ResourceManager.GetString("MSG_SelectedActionInstruction", resourceCulture);
            }
        }

        internal static string MSG_SelectedFileNotAValidFile {
            get {
                return ResourceManager.GetString("MSG_SelectedFileNotAValidFile", resourceCulture);
            }
        }

        internal static string MSG_SelectedMoveInstruction {
            get {
                return ResourceManager.GetString("MSG_SelectedMoveInstruction", resourceCulture);
            }
        }

        internal static string MSG_SelectedPartDoesNotExistInStation {
            get {
                return ResourceManager.GetString("MSG_SelectedPartDoesNotExistInStation", resourceCulture);
            }
        }

        internal static string MSG_SelectedPathDoesNotExistInStation {
            get {
                return ResourceManager.GetString("MSG_SelectedPathDoesNotExistInStation", resourceCulture);
            }
        }

        /// <summary>
        ///   Selection must include any complete section (Preamble, Move Instructions, I/O Instructions, Action Instructions).
        /// </summary>
        internal static string MSG_SelectionMustIncludeCompleteSections {
            get {
                return ResourceManager.GetString("MSG_SelectionMustIncludeCompleteSections", resourceCulture);
            }
        }

        internal static string MSG_SomeFunctionsMayNotWorkCorrectly {
            get {
                return ResourceManager.GetString("MSG_SomeFunctionsMayNotWorkCorrectly", resourceCulture);
            }
        }

        internal static string MSG_SpinAngle_Error {
            get {
                return ResourceManager.GetString("MSG_SpinAngle_Error", resourceCulture);
            }
        }

        internal static string MSG_StationRequired {
            get {
                return ResourceManager.GetString("MSG_StationRequired", resourceCulture);
            }
        }

        internal static string MSG_StringTooLong {
            get {
                return ResourceManager.GetString("MSG_StringTooLong", resourceCulture);
            }
        }

        /// <summary>
        ///   All open tasks
        /// </summary>
        internal static string MSG_TEXT_ALL_OPEN_TASKS {
            get {
                return ResourceManager.GetString("MSG_TEXT_ALL_OPEN_TASKS", resourceCulture);
            }
        }

        internal static string MSG_Treeview_RefreshError {
            get {
                return ResourceManager.GetString("MSG_Treeview_RefreshError", resourceCulture);
            }
        }

        internal static string MSG_UnableToConnectToVirtualController {
            get {
                return ResourceManager.GetString("MSG_UnableToConnectToVirtualController", resourceCulture);
            }
        }

        internal static string MSG_UnableToCreatePDispOffInstruction {
            get {
                return ResourceManager.GetString("MSG_UnableToCreatePDispOffInstruction", resourceCulture);
            }
        }

        internal static string MSG_UnableToCreatePDispSetInstruction {
            get {
                return ResourceManager.GetString("MSG_UnableToCreatePDispSetInstruction", resourceCulture);
            }
        }

        internal static string MSG_UnAbleToDelete {
            get {
                return ResourceManager.GetString("MSG_UnAbleToDelete", resourceCulture);
            }
        }

        internal static string MSG_UnableToDeleteLastNode {
            get {
                return ResourceManager.GetString("MSG_UnableToDeleteLastNode", resourceCulture);
            }
        }

        internal static string MSG_UnableToReadAllControllerInfo {
            get {
                return ResourceManager.GetString("MSG_UnableToReadAllControllerInfo", resourceCulture);
            }
        }

        /// <summary>
        ///   Unknown Reason
        /// </summary>
        internal static string MSG_UnknownReason {
            get {
                return ResourceManager.GetString("MSG_UnknownReason", resourceCulture);
            }
        }

        internal static string MSG_UnsavedData {
            get {
                return ResourceManager.GetString("MSG_UnsavedData", resourceCulture);
            }
        }

        /// <summary>
        ///   Update Move Instruction Description and/or Template.
        /// </summary>
        internal static string MSG_UpdateMoveInstructionDescriptionAndOrTemplate {
            get {
                return ResourceManager.GetString("MSG_UpdateMoveInstructionDescriptionAndOrTemplate", resourceCulture);
            }
        }

        internal static string MSG_ValueLessThanMinLimit {
            get {
                return ResourceManager.GetString("MSG_ValueLessThanMinLimit", resourceCulture);
            }
        }

        internal static string MSG_ValueMoreThanMaxLimit {
            get {
                return ResourceManager.GetString("MSG_ValueMoreThanMaxLimit", resourceCulture);
            }
        }

        internal static string MSG_VECTOR_CAN_NOT_BE_0 {
            get {
                return ResourceManager.GetString("MSG_VECTOR_CAN_NOT_BE_0", resourceCulture);
            }
        }

        /// <summary>
        ///   will not get added to the rapid file. It will be created but won&apos;t be part of the file
        /// </summary>
        internal static string MSG_WillNotBeAddedToTheFile {
            get {
                return ResourceManager.GetString("MSG_WillNotBeAddedToTheFile", resourceCulture);
            }
        }

        internal static string MSG_WindowAlreadyOpen {
            get {
                return ResourceManager.GetString("MSG_WindowAlreadyOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap Nailed {
            get {
                object obj = ResourceManager.GetObject("Nailed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string NAME {
            get {
                return ResourceManager.GetString("NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name_Edge.
        /// </summary>
        internal static string Name_Edge {
            get {
                return ResourceManager.GetString("Name_Edge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to N/A.
        /// </summary>
        internal static string NOT_APPLICABLE {
            get {
                return ResourceManager.GetString("NOT_APPLICABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon.
        /// </summary>
        internal static System.Drawing.Icon Nothing {
            get {
                object obj = ResourceManager.GetObject("Nothing", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Icon similar to (Icon).
        /// </summary>
        internal static System.Drawing.Icon Nothing1 {
            get {
                object obj = ResourceManager.GetObject("Nothing1", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap NotNailed {
            get {
                object obj = ResourceManager.GetObject("NotNailed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Joint.
        /// </summary>
        internal static string ObjectConfiguration_Joint {
            get {
                return ResourceManager.GetString("ObjectConfiguration_Joint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plate 1 thickness.
        /// </summary>
        internal static string ObjectConfiguration_Plate_1_thickness {
            get {
                return ResourceManager.GetString("ObjectConfiguration_Plate_1_thickness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plate 2 thickness.
        /// </summary>
        internal static string ObjectConfiguration_Plate_2_thickness {
            get {
                return ResourceManager.GetString("ObjectConfiguration_Plate_2_thickness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position.
        /// </summary>
        internal static string ObjectConfiguration_Position {
            get {
                return ResourceManager.GetString("ObjectConfiguration_Position", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position as Stickout.
        /// </summary>
        internal static string OffsetType_PositionAsStickout {
            get {
                return ResourceManager.GetString("OffsetType_PositionAsStickout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position in Target Reference.
        /// </summary>
        internal static string OffsetType_PositionInTargetReference {
            get {
                return ResourceManager.GetString("OffsetType_PositionInTargetReference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to   ° .
        /// </summary>
        internal static string OptimizeTargets_Angle_Step {
            get {
                return ResourceManager.GetString("OptimizeTargets_Angle_Step", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overall Search Angle.
        /// </summary>
        internal static string OptimizeTargets_Angle_Step_Number {
            get {
                return ResourceManager.GetString("OptimizeTargets_Angle_Step_Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axis 5 min angle.
        /// </summary>
        internal static string OptimizeTargets_Axis5_Min_Angle {
            get {
                return ResourceManager.GetString("OptimizeTargets_Axis5_Min_Angle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axis 5 angle min/sign.
        /// </summary>
        internal static string OptimizeTargets_Check_Axis5_MinAngle {
            get {
                return ResourceManager.GetString("OptimizeTargets_Check_Axis5_MinAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Axis5 sign angle.
        /// </summary>
        internal static string OptimizeTargets_Check_Axis5_Sign_To_JointMoves {
            get {
                return ResourceManager.GetString("OptimizeTargets_Check_Axis5_Sign_To_JointMoves", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Z axis.
        /// </summary>
        internal static string OptimizeTargets_Copy_Ori_From_Selected {
            get {
                return ResourceManager.GetString("OptimizeTargets_Copy_Ori_From_Selected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start point from selected.
        /// </summary>
        internal static string OptimizeTargets_Copy_X_From_Selected {
            get {
                return ResourceManager.GetString("OptimizeTargets_Copy_X_From_Selected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interpolate External Axis values.
        /// </summary>
        internal static string OptimizeTargets_Interpolate_ExternalAxes {
            get {
                return ResourceManager.GetString("OptimizeTargets_Interpolate_ExternalAxes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interpolate Robot Wrist.
        /// </summary>
        internal static string OptimizeTargets_Interpolate_RobotWrist {
            get {
                return ResourceManager.GetString("OptimizeTargets_Interpolate_RobotWrist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interpolate Targets and Rotations.
        /// </summary>
        internal static string OptimizeTargets_Interpolate_Targets {
            get {
                return ResourceManager.GetString("OptimizeTargets_Interpolate_Targets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interpolate Path Targets w.r.t. Object.
        /// </summary>
        internal static string OptimizeTargets_Interpolate_Targets_Object {
            get {
                return ResourceManager.GetString("OptimizeTargets_Interpolate_Targets_Object", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interpolate Path Targets w.r.t. Reference.
        /// </summary>
        internal static string OptimizeTargets_Interpolate_Targets_RCS_AllAxes {
            get {
                return ResourceManager.GetString("OptimizeTargets_Interpolate_Targets_RCS_AllAxes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interpolate Path Targets w.r.t. Ref. Z-axis.
        /// </summary>
        internal static string OptimizeTargets_Interpolate_Targets_RCS_ZFixed {
            get {
                return ResourceManager.GetString("OptimizeTargets_Interpolate_Targets_RCS_ZFixed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Interpolate Path Targets w.r.t. World.
        /// </summary>
        internal static string OptimizeTargets_Interpolate_Targets_World {
            get {
                return ResourceManager.GetString("OptimizeTargets_Interpolate_Targets_World", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Try to minimize axes movement.
        /// </summary>
        internal static string OptimizeTargets_Minimize_Axes_Move {
            get {
                return ResourceManager.GetString("OptimizeTargets_Minimize_Axes_Move", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path Optimization properties.
        /// </summary>
        internal static string OptimizeTargets_Options {
            get {
                return ResourceManager.GetString("OptimizeTargets_Options", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pivot Move Instructions Around The Second Pos Tool X Axis.
        /// </summary>
        internal static string OptimizeTargets_Pivot_ToolX {
            get {
                return ResourceManager.GetString("OptimizeTargets_Pivot_ToolX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Align Ori with Pivoting Plane.
        /// </summary>
        internal static string OptimizeTargets_Pivot_ToolX_Align {
            get {
                return ResourceManager.GetString("OptimizeTargets_Pivot_ToolX_Align", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle.
        /// </summary>
        internal static string OptimizeTargets_Pivot_ToolX_AngleLabel {
            get {
                return ResourceManager.GetString("OptimizeTargets_Pivot_ToolX_AngleLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max (+).
        /// </summary>
        internal static string OptimizeTargets_Pivot_ToolX_AngleMax {
            get {
                return ResourceManager.GetString("OptimizeTargets_Pivot_ToolX_AngleMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Min (-).
        /// </summary>
        internal static string OptimizeTargets_Pivot_ToolX_AngleMin {
            get {
                return ResourceManager.GetString("OptimizeTargets_Pivot_ToolX_AngleMin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set RCS A2=0.
        /// </summary>
        internal static string OptimizeTargets_Set_Axis2_To_Zero {
            get {
                return ResourceManager.GetString("OptimizeTargets_Set_Axis2_To_Zero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Spin ObjWRTRef X axis to RobotBase.
        /// </summary>
        internal static string OptimizeTargets_Spin_X_To_RobotBase {
            get {
                return ResourceManager.GetString("OptimizeTargets_Spin_X_To_RobotBase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weighting of Axes.
        /// </summary>
        internal static string OptimizeTargets_Weight_Axes {
            get {
                return ResourceManager.GetString("OptimizeTargets_Weight_Axes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Intermediate Search Angle.
        /// </summary>
        internal static string OptimizeTargets_Weight_Axes_Label {
            get {
                return ResourceManager.GetString("OptimizeTargets_Weight_Axes_Label", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected signal was not found in the VC..
        /// </summary>
        internal static string OUPUT_NotFoundInVC {
            get {
                return ResourceManager.GetString("OUPUT_NotFoundInVC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Action Instruction.
        /// </summary>
        internal static string OUTPUT_ActionInstruction {
            get {
                return ResourceManager.GetString("OUTPUT_ActionInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analysing....
        /// </summary>
        internal static string OUTPUT_Analysing {
            get {
                return ResourceManager.GetString("OUTPUT_Analysing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Approach point: {0} is not always achievable during the MoveL transit..
        /// </summary>
        internal static string OUTPUT_ApproachPointUnReachable {
            get {
                return ResourceManager.GetString("OUTPUT_ApproachPointUnReachable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arc Welding Systems License Check.
        /// </summary>
        internal static string OUTPUT_ArcWeldLicenseCheck {
            get {
                return ResourceManager.GetString("OUTPUT_ArcWeldLicenseCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check Reach.
        /// </summary>
        internal static string OUTPUT_AWPPCheckReach {
            get {
                return ResourceManager.GetString("OUTPUT_AWPPCheckReach", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jump To.
        /// </summary>
        internal static string OUTPUT_AWPPJumpTo {
            get {
                return ResourceManager.GetString("OUTPUT_AWPPJumpTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify Setup or Service Procedure Properties.
        /// </summary>
        internal static string OUTPUT_AWPPModifySetupOrServiceProperties {
            get {
                return ResourceManager.GetString("OUTPUT_AWPPModifySetupOrServiceProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify Task Procedure Properties.
        /// </summary>
        internal static string OUTPUT_AWPPModifyTaskProperties {
            get {
                return ResourceManager.GetString("OUTPUT_AWPPModifyTaskProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move To.
        /// </summary>
        internal static string OUTPUT_AWPPMoveTo {
            get {
                return ResourceManager.GetString("OUTPUT_AWPPMoveTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Simulate All Open Paths.
        /// </summary>
        internal static string OUTPUT_AWPPSimulateAllOpenPaths {
            get {
                return ResourceManager.GetString("OUTPUT_AWPPSimulateAllOpenPaths", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The fifth axis is very close to its singularity position during the selected move(s).
        ///You can use the Arctangent transformation with the axis, the &quot;Set Axis 2 to zero&quot; option, the 
        ///&quot;Minimize axes movements&quot; option or change the TCP of the tool..
        /// </summary>
        internal static string OUTPUT_Axis5CloseToSingulariityDuringMove {
            get {
                return ResourceManager.GetString("OUTPUT_Axis5CloseToSingulariityDuringMove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Case Loaded..
        /// </summary>
        internal static string OUTPUT_CaseLoaded {
            get {
                return ResourceManager.GetString("OUTPUT_CaseLoaded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Checking RAPID Programming....
        /// </summary>
        internal static string OUTPUT_CheckRapidProgram {
            get {
                return ResourceManager.GetString("OUTPUT_CheckRapidProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check the Circular target&apos;s property: {0} is not Via-point..
        /// </summary>
        internal static string OUTPUT_CircPointNOTValid {
            get {
                return ResourceManager.GetString("OUTPUT_CircPointNOTValid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controller.
        /// </summary>
        internal static string OUTPUT_Controller {
            get {
                return ResourceManager.GetString("OUTPUT_Controller", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controller has no output signal {0} on controller {1}..
        /// </summary>
        internal static string OUTPUT_ControllerNoIn {
            get {
                return ResourceManager.GetString("OUTPUT_ControllerNoIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Controller is not in Auto Mode..
        /// </summary>
        internal static string OUTPUT_ControllerNotInAutoMode {
            get {
                return ResourceManager.GetString("OUTPUT_ControllerNotInAutoMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not get mastership on Controller..
        /// </summary>
        internal static string OUTPUT_CouldNotGetMastership {
            get {
                return ResourceManager.GetString("OUTPUT_CouldNotGetMastership", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not go to Auto Mode..
        /// </summary>
        internal static string OUTPUT_CouldNotGoToAuto {
            get {
                return ResourceManager.GetString("OUTPUT_CouldNotGoToAuto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating {0}.
        /// </summary>
        internal static string OUTPUT_CreateAirInstruction {
            get {
                return ResourceManager.GetString("OUTPUT_CreateAirInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating Copy.
        /// </summary>
        internal static string OUTPUT_CreateCopy {
            get {
                return ResourceManager.GetString("OUTPUT_CreateCopy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created.
        /// </summary>
        internal static string OUTPUT_Created {
            get {
                return ResourceManager.GetString("OUTPUT_Created", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created data {0}.
        /// </summary>
        internal static string OUTPUT_CreatedData {
            get {
                return ResourceManager.GetString("OUTPUT_CreatedData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Created in module
        ///.
        /// </summary>
        internal static string OUTPUT_CreatedInModule {
            get {
                return ResourceManager.GetString("OUTPUT_CreatedInModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating directory.
        /// </summary>
        internal static string OUTPUT_CreateDirectory {
            get {
                return ResourceManager.GetString("OUTPUT_CreateDirectory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating Generic Data {0}.
        /// </summary>
        internal static string OUTPUT_CreateGenericData {
            get {
                return ResourceManager.GetString("OUTPUT_CreateGenericData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Module.
        /// </summary>
        internal static string OUTPUT_CreateModule {
            get {
                return ResourceManager.GetString("OUTPUT_CreateModule", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating of.
        /// </summary>
        internal static string OUTPUT_CreationOf {
            get {
                return ResourceManager.GetString("OUTPUT_CreationOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating of procedure call.
        /// </summary>
        internal static string OUTPUT_CreationOfProcCall {
            get {
                return ResourceManager.GetString("OUTPUT_CreationOfProcCall", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleting file.
        /// </summary>
        internal static string OUTPUT_DeleteFile {
            get {
                return ResourceManager.GetString("OUTPUT_DeleteFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Did NOT find license: {0}..
        /// </summary>
        internal static string OUTPUT_DidNOTFindLicense {
            get {
                return ResourceManager.GetString("OUTPUT_DidNOTFindLicense", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entered data are too close to each other and cannot be propagated to signals.
        ///Frequency:{0} and Amplitude:{1}.
        /// </summary>
        internal static string OUTPUT_EnteredDataTooCloseToEachOther {
            get {
                return ResourceManager.GetString("OUTPUT_EnteredDataTooCloseToEachOther", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Found face normal parallel to path. This restricts the robot program creation as only one movement is permitted for normal parallel faces..
        /// </summary>
        internal static string OUTPUT_FaceNormalParallelToPath {
            get {
                return ResourceManager.GetString("OUTPUT_FaceNormalParallelToPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FAILED.
        /// </summary>
        internal static string OUTPUT_FAILED {
            get {
                return ResourceManager.GetString("OUTPUT_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to copy file.
        /// </summary>
        internal static string OUTPUT_FailedToCopyFile {
            get {
                return ResourceManager.GetString("OUTPUT_FailedToCopyFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to enable the specified RAPID task or tasks!.
        /// </summary>
        internal static string OUTPUT_FailedToEnableTask {
            get {
                return ResourceManager.GetString("OUTPUT_FailedToEnableTask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to find controller {0}..
        /// </summary>
        internal static string OUTPUT_FailedToFindController {
            get {
                return ResourceManager.GetString("OUTPUT_FailedToFindController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to load Default Program; creating empty program.
        /// </summary>
        internal static string OUTPUT_FailedToLoadDefaultProgram {
            get {
                return ResourceManager.GetString("OUTPUT_FailedToLoadDefaultProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to load the specified program[s]!.
        /// </summary>
        internal static string OUTPUT_FailedToLoadPrograms {
            get {
                return ResourceManager.GetString("OUTPUT_FailedToLoadPrograms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to move the object on the robot..
        /// </summary>
        internal static string OUTPUT_FailedToMoveObjectRobot {
            get {
                return ResourceManager.GetString("OUTPUT_FailedToMoveObjectRobot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to move the tool on the robot..
        /// </summary>
        internal static string OUTPUT_FailedToMoveToolRobot {
            get {
                return ResourceManager.GetString("OUTPUT_FailedToMoveToolRobot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to save the program[s]!.
        /// </summary>
        internal static string OUTPUT_FailedToSavePrograms {
            get {
                return ResourceManager.GetString("OUTPUT_FailedToSavePrograms", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to set {0}.
        /// </summary>
        internal static string OUTPUT_FailedToSet {
            get {
                return ResourceManager.GetString("OUTPUT_FailedToSet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to set program name.
        /// </summary>
        internal static string OUTPUT_FailedToSetProgramName {
            get {
                return ResourceManager.GetString("OUTPUT_FailedToSetProgramName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to updated {0}.
        /// </summary>
        internal static string OUTPUT_FailedToUpdated {
            get {
                return ResourceManager.GetString("OUTPUT_FailedToUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File does not contain part.
        /// </summary>
        internal static string OUTPUT_FileNotContainPart {
            get {
                return ResourceManager.GetString("OUTPUT_FileNotContainPart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File does not contain single path.
        /// </summary>
        internal static string OUTPUT_FileNotContainSinglePath {
            get {
                return ResourceManager.GetString("OUTPUT_FileNotContainSinglePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Force controller to Auto Mode failed..
        /// </summary>
        internal static string OUTPUT_ForceControllerToAutoModeFailed {
            get {
                return ResourceManager.GetString("OUTPUT_ForceControllerToAutoModeFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Found.
        /// </summary>
        internal static string OUTPUT_Found {
            get {
                return ResourceManager.GetString("OUTPUT_Found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Frequency or Amplitude or both Has No Value..
        /// </summary>
        internal static string OUTPUT_HasNoValue {
            get {
                return ResourceManager.GetString("OUTPUT_HasNoValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported Action Instruction {0}.
        /// </summary>
        internal static string OUTPUT_ImportedActionInstruction {
            get {
                return ResourceManager.GetString("OUTPUT_ImportedActionInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported Default Search Template {0}.
        /// </summary>
        internal static string OUTPUT_ImportedDefaultSearchTemplate {
            get {
                return ResourceManager.GetString("OUTPUT_ImportedDefaultSearchTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported Move Instruction {0}.
        /// </summary>
        internal static string OUTPUT_ImportedMoveInstruction {
            get {
                return ResourceManager.GetString("OUTPUT_ImportedMoveInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported Process {0}.
        /// </summary>
        internal static string OUTPUT_ImportedProcess {
            get {
                return ResourceManager.GetString("OUTPUT_ImportedProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported Process Definition {0}.
        /// </summary>
        internal static string OUTPUT_ImportedProcessDefinition {
            get {
                return ResourceManager.GetString("OUTPUT_ImportedProcessDefinition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Imported Process Template {0}.
        /// </summary>
        internal static string OUTPUT_ImportedProcessTemplate {
            get {
                return ResourceManager.GetString("OUTPUT_ImportedProcessTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Importing Default Process Template.
        /// </summary>
        internal static string OUTPUT_ImportingDefaultProcessTemplate {
            get {
                return ResourceManager.GetString("OUTPUT_ImportingDefaultProcessTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Importing RS Process Definitions.
        /// </summary>
        internal static string OUTPUT_ImportRsProcessDefinitions {
            get {
                return ResourceManager.GetString("OUTPUT_ImportRsProcessDefinitions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initializing AWPP In Progress.
        /// </summary>
        internal static string OUTPUT_InitAWPP {
            get {
                return ResourceManager.GetString("OUTPUT_InitAWPP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instruction.
        /// </summary>
        internal static string OUTPUT_Instruction {
            get {
                return ResourceManager.GetString("OUTPUT_Instruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instruction Index.
        /// </summary>
        internal static string OUTPUT_InstructionIndex {
            get {
                return ResourceManager.GetString("OUTPUT_InstructionIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid file type({0}) during import, got file({1}).
        /// </summary>
        internal static string OUTPUT_InvalidFileType {
            get {
                return ResourceManager.GetString("OUTPUT_InvalidFileType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of Entry must not be less than zero..
        /// </summary>
        internal static string OUTPUT_InvalidNumEntry {
            get {
                return ResourceManager.GetString("OUTPUT_InvalidNumEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is not a valid selection, not adding to {1}.
        /// </summary>
        internal static string OUTPUT_InvalidSelection {
            get {
                return ResourceManager.GetString("OUTPUT_InvalidSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Signal {0} is not declared as an instruction in Virtual Controller. 
        ///
        ///The Signal struct in the Rapid code will not contain the signal..
        /// </summary>
        internal static string OUTPUT_IsNotDeclaredAsAnInstructionInVC {
            get {
                return ResourceManager.GetString("OUTPUT_IsNotDeclaredAsAnInstructionInVC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jointtarget named{0} is NOT a valid program jointpos/target name. r_.
        /// </summary>
        internal static string OUTPUT_IsNOTValidJointPosName {
            get {
                return ResourceManager.GetString("OUTPUT_IsNOTValidJointPosName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} is NOT a valid target or waypoint name. .
        /// </summary>
        internal static string OUTPUT_IsNOTValidToPointName {
            get {
                return ResourceManager.GetString("OUTPUT_IsNOTValidToPointName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Jump To First Instruction.
        /// </summary>
        internal static string OUTPUT_JumpToFirstInstruction {
            get {
                return ResourceManager.GetString("OUTPUT_JumpToFirstInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load Program from file: {0}..
        /// </summary>
        internal static string OUTPUT_LOAD_PROGRAM_FROM_FILE {
            get {
                return ResourceManager.GetString("OUTPUT_LOAD_PROGRAM_FROM_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loaded Default Application Settings.
        /// </summary>
        internal static string OUTPUT_LoadedDefaultApplicationSettings {
            get {
                return ResourceManager.GetString("OUTPUT_LoadedDefaultApplicationSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load Default Property Values.
        /// </summary>
        internal static string OUTPUT_LoadedDefaultProperties {
            get {
                return ResourceManager.GetString("OUTPUT_LoadedDefaultProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loaded RAPID Data Type Descriptor.
        /// </summary>
        internal static string OUTPUT_LoadedRapidDataDescriptor {
            get {
                return ResourceManager.GetString("OUTPUT_LoadedRapidDataDescriptor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loaded Arc Case Data.
        /// </summary>
        internal static string OUTPUT_LoadedVirtualArcCase {
            get {
                return ResourceManager.GetString("OUTPUT_LoadedVirtualArcCase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load Empty Case.
        /// </summary>
        internal static string OUTPUT_LoadEmptyProgram {
            get {
                return ResourceManager.GetString("OUTPUT_LoadEmptyProgram", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Loading.
        /// </summary>
        internal static string OUTPUT_Loading {
            get {
                return ResourceManager.GetString("OUTPUT_Loading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load Test Program Failed!.
        /// </summary>
        internal static string OUTPUT_LoadTestProgramFailed {
            get {
                return ResourceManager.GetString("OUTPUT_LoadTestProgramFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Main procedure missing.
        /// </summary>
        internal static string OUTPUT_MAIN_PROCEDURE_MISSING {
            get {
                return ResourceManager.GetString("OUTPUT_MAIN_PROCEDURE_MISSING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Given matrix is not rigid for CouplerData..
        /// </summary>
        internal static string OUTPUT_MatrixNotRigid {
            get {
                return ResourceManager.GetString("OUTPUT_MatrixNotRigid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mechanism failed activation process.
        ///  Reason: {0}.
        /// </summary>
        internal static string OUTPUT_MechanismActivationError {
            get {
                return ResourceManager.GetString("OUTPUT_MechanismActivationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} might not be a move instruction..
        /// </summary>
        internal static string OUTPUT_MightNotBeAMoveInstruction {
            get {
                return ResourceManager.GetString("OUTPUT_MightNotBeAMoveInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing.
        /// </summary>
        internal static string OUTPUT_Missing {
            get {
                return ResourceManager.GetString("OUTPUT_Missing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Missing template for {0}..
        /// </summary>
        internal static string OUTPUT_MissingTemplateFor {
            get {
                return ResourceManager.GetString("OUTPUT_MissingTemplateFor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Instruction.
        /// </summary>
        internal static string OUTPUT_MoveInstruction {
            get {
                return ResourceManager.GetString("OUTPUT_MoveInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not find case..
        /// </summary>
        internal static string OUTPUT_NoCaseFound {
            get {
                return ResourceManager.GetString("OUTPUT_NoCaseFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not able to activate. 
        ///Target Mechanism: {0}
        ///Activated Mechanism : {1}.
        /// </summary>
        internal static string OUTPUT_NotAbleToActivate {
            get {
                return ResourceManager.GetString("OUTPUT_NotAbleToActivate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You are not able to created part procedure as selected robot is not in Main part.
        ///Please project a part on the robot body..
        /// </summary>
        internal static string OUTPUT_NotAbleToCreatePartProcedure {
            get {
                return ResourceManager.GetString("OUTPUT_NotAbleToCreatePartProcedure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not able to find controller infor..
        /// </summary>
        internal static string OUTPUT_NotAbleToFindControllerInfo {
            get {
                return ResourceManager.GetString("OUTPUT_NotAbleToFindControllerInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not able to find virtual controller.
        /// </summary>
        internal static string OUTPUT_NotAbleToFindVirtController {
            get {
                return ResourceManager.GetString("OUTPUT_NotAbleToFindVirtController", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not able to import.
        /// </summary>
        internal static string OUTPUT_NotAbleToImport {
            get {
                return ResourceManager.GetString("OUTPUT_NotAbleToImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not a valid PLC code: {0}..
        /// </summary>
        internal static string OUTPUT_NotAValidPLCCode {
            get {
                return ResourceManager.GetString("OUTPUT_NotAValidPLCCode", resourceCulture);
            }
        }
    }
}
