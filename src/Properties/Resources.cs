/*
 * Exposes localized text and images from the assembly's resources as static read-only properties,
 * so callers never type a resource key themselves. Each getter passes a key equal to its own
 * property name to ResourceManager along with resourceCulture. String properties return the
 * GetString result directly. Image properties call GetObject and cast the result to
 * System.Drawing.Bitmap. The getters keep no fields of their own, so every access goes back to the
 * manager, and a change to resourceCulture between two reads can change what the second read
 * returns.
 */
namespace ProcessPac.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class Resources {

        /// <summary>
        /// Properties with the RapidDataDesc_ prefix form the largest block. Each key is the
        /// prefix, then a segment such as be_fixedaxes or loaddata, then a field segment. All of
        /// them are plain string lookups that share the same culture rules, so what is said here
        /// applies down to the last RapidDataDesc_ entry.
        /// </summary>
        internal static string RapidDataDesc_be_fixedaxes_Axis11 {
            get {
                // GetString looks the key up for resourceCulture. When that is null, the library
                // uses the thread's CurrentUICulture, then falls back through parent cultures to
                // the neutral resources. For example, with a null culture and CurrentUICulture
                // de-DE, it tries de-DE, then de, then the neutral set. If no set has the key, the
                // result is null, not an exception.
                return ResourceManager.GetString("RapidDataDesc_be_fixedaxes_Axis11", resourceCulture);
            }
        }

        /// <summary>
        /// The declarations follow ordinal string order of the names, which is why Axis11 and
        /// Axis12 come before Axis7. Order in the file has no effect on lookup, so a new entry can
        /// go anywhere without changing any result.
        /// </summary>
        internal static string RapidDataDesc_be_fixedaxes_Axis12 {
            get {
                return ResourceManager.GetString("RapidDataDesc_be_fixedaxes_Axis12", resourceCulture);
            }
        }

        /// <summary>
        /// The key string must match the resource name exactly, including case and the digit
        /// suffix. If this literal were changed to another axis number, the getter would quietly
        /// return that entry's text, or null if no such key exists, and nothing at compile time
        /// would catch it.
        /// </summary>
        internal static string RapidDataDesc_be_fixedaxes_Axis7 {
            get {
                return ResourceManager.GetString("RapidDataDesc_be_fixedaxes_Axis7", resourceCulture);
            }
        }

        internal static string RapidDataDesc_be_fixedaxes_Axis8 {
            get {
                return ResourceManager.GetString("RapidDataDesc_be_fixedaxes_Axis8", resourceCulture);
            }
        }

        internal static string RapidDataDesc_be_fixedaxes_Axis9 {
            get {
                return ResourceManager.GetString("RapidDataDesc_be_fixedaxes_Axis9", resourceCulture);
            }
        }

        /// <summary>
        /// The bool_data and num_data keys have no middle field segment, unlike most of this block.
        /// The getter mechanics are identical, and only the key text differs.
        /// </summary>
        internal static string RapidDataDesc_bool_data {
            get {
                return ResourceManager.GetString("RapidDataDesc_bool_data", resourceCulture);
            }
        }

        /// <summary>
        /// The four loaddata properties (ix, iy, iz, mass) sit next to each other only because of
        /// name ordering. Each is an independent lookup with no shared cached value.
        /// </summary>
        internal static string RapidDataDesc_loaddata_ix {
            get {
                return ResourceManager.GetString("RapidDataDesc_loaddata_ix", resourceCulture);
            }
        }

        internal static string RapidDataDesc_loaddata_iy {
            get {
                return ResourceManager.GetString("RapidDataDesc_loaddata_iy", resourceCulture);
            }
        }

        internal static string RapidDataDesc_loaddata_iz {
            get {
                return ResourceManager.GetString("RapidDataDesc_loaddata_iz", resourceCulture);
            }
        }

        internal static string RapidDataDesc_loaddata_mass {
            get {
                return ResourceManager.GetString("RapidDataDesc_loaddata_mass", resourceCulture);
            }
        }

        /// <summary>
        /// The ten menudata entries run from allowAfterError to validStation. A caller that builds
        /// a full set of labels makes one GetString call per property read. If one key is absent
        /// from the resources, only that property returns null, while the rest still resolve.
        /// </summary>
        internal static string RapidDataDesc_menudata_allowAfterError {
            get {
                return ResourceManager.GetString("RapidDataDesc_menudata_allowAfterError", resourceCulture);
            }
        }

        internal static string RapidDataDesc_menudata_blockOtherTasks {
            get {
                return ResourceManager.GetString("RapidDataDesc_menudata_blockOtherTasks", resourceCulture);
            }
        }

        /// <summary>
        /// Null from a missing key behaves differently depending on how the caller uses it. In C#
        /// string concatenation, "Label: " + null yields "Label: ", so a missing description
        /// disappears silently. String.Format treats a null argument as empty. Calling a method on
        /// the result, such as Length, throws NullReferenceException.
        /// </summary>
        internal static string RapidDataDesc_menudata_description {
            get {
                return ResourceManager.GetString("RapidDataDesc_menudata_description", resourceCulture);
            }
        }

        internal static string RapidDataDesc_menudata_image {
            get {
                return ResourceManager.GetString("RapidDataDesc_menudata_image", resourceCulture);
            }
        }

        internal static string RapidDataDesc_menudata_minUserLevel {
            get {
                return ResourceManager.GetString("RapidDataDesc_menudata_minUserLevel", resourceCulture);
            }
        }

        internal static string RapidDataDesc_menudata_plcCode {
            get {
                return ResourceManager.GetString("RapidDataDesc_menudata_plcCode", resourceCulture);
            }
        }

        /// <summary>
        /// procName under menudata and pathProcName under partdata are separate keys. Editing the
        /// text of one resource does not affect the other, even though the names look related.
        /// </summary>
        internal static string RapidDataDesc_menudata_procName {
            get {
                return ResourceManager.GetString("RapidDataDesc_menudata_procName", resourceCulture);
            }
        }

        internal static string RapidDataDesc_menudata_taskList {
            get {
                return ResourceManager.GetString("RapidDataDesc_menudata_taskList", resourceCulture);
            }
        }

        internal static string RapidDataDesc_menudata_validPosition {
            get {
                return ResourceManager.GetString("RapidDataDesc_menudata_validPosition", resourceCulture);
            }
        }

        internal static string RapidDataDesc_menudata_validStation {
            get {
                return ResourceManager.GetString("RapidDataDesc_menudata_validStation", resourceCulture);
            }
        }

        /// <summary>
        /// multidata and navgeodata each have only one or two fields here. They follow the same
        /// pattern: the key is the property name, looked up with resourceCulture.
        /// </summary>
        internal static string RapidDataDesc_multidata_Direction {
            get {
                return ResourceManager.GetString("RapidDataDesc_multidata_Direction", resourceCulture);
            }
        }

        internal static string RapidDataDesc_navgeodata_SearchOffset {
            get {
                return ResourceManager.GetString("RapidDataDesc_navgeodata_SearchOffset", resourceCulture);
            }
        }

        internal static string RapidDataDesc_navgeodata_SphereRad {
            get {
                return ResourceManager.GetString("RapidDataDesc_navgeodata_SphereRad", resourceCulture);
            }
        }

        /// <summary>
        /// num_data, num_data_limits and num_data_selection are three distinct keys that share a
        /// common start. GetString matches the whole key, not a prefix, so num_data never returns
        /// the text stored under num_data_limits.
        /// </summary>
        internal static string RapidDataDesc_num_data {
            get {
                return ResourceManager.GetString("RapidDataDesc_num_data", resourceCulture);
            }
        }

        internal static string RapidDataDesc_num_data_limits {
            get {
                return ResourceManager.GetString("RapidDataDesc_num_data_limits", resourceCulture);
            }
        }

        internal static string RapidDataDesc_num_data_selection {
            get {
                return ResourceManager.GetString("RapidDataDesc_num_data_selection", resourceCulture);
            }
        }

        /// <summary>
        /// The partdata entries use "Image" with a capital I, while menudata uses "image". Resource
        /// names are matched with the manager's IgnoreCase setting. That setting defaults to false,
        /// so these keys are treated as written, and their case must stay as shown.
        /// </summary>
        internal static string RapidDataDesc_partdata_advPart {
            get {
                return ResourceManager.GetString("RapidDataDesc_partdata_advPart", resourceCulture);
            }
        }

        internal static string RapidDataDesc_partdata_description {
            get {
                return ResourceManager.GetString("RapidDataDesc_partdata_description", resourceCulture);
            }
        }

        internal static string RapidDataDesc_partdata_Image {
            get {
                return ResourceManager.GetString("RapidDataDesc_partdata_Image", resourceCulture);
            }
        }

        internal static string RapidDataDesc_partdata_pathProcName {
            get {
                return ResourceManager.GetString("RapidDataDesc_partdata_pathProcName", resourceCulture);
            }
        }

        internal static string RapidDataDesc_partdata_plcCode {
            get {
                return ResourceManager.GetString("RapidDataDesc_partdata_plcCode", resourceCulture);
            }
        }

        internal static string RapidDataDesc_partdata_taskList {
            get {
                return ResourceManager.GetString("RapidDataDesc_partdata_taskList", resourceCulture);
            }
        }

        internal static string RapidDataDesc_partdata_validStation {
            get {
                return ResourceManager.GetString("RapidDataDesc_partdata_validStation", resourceCulture);
            }
        }

        /// <summary>
        /// pm_calibdata fields come in numbered pairs (ApprDistance1/2, Description1/2, Image1/2,
        /// SlowSpeed1/2) plus single fields. Each numbered key is its own resource entry, so a
        /// translation added for one number does not cover its partner.
        /// </summary>
        internal static string RapidDataDesc_pm_calibdata_ApprDistance1 {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_calibdata_ApprDistance1", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pm_calibdata_ApprDistance2 {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_calibdata_ApprDistance2", resourceCulture);
            }
        }

        /// <summary>
        /// Description1 and Description2 resolve independently. With a culture such as fr-FR, one
        /// could come from a French set and the other from the neutral fallback if only one was
        /// translated. Each key falls back on its own, not as a group.
        /// </summary>
        internal static string RapidDataDesc_pm_calibdata_Description1 {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_calibdata_Description1", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pm_calibdata_Description2 {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_calibdata_Description2", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pm_calibdata_Image1 {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_calibdata_Image1", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pm_calibdata_Image2 {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_calibdata_Image2", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pm_calibdata_MenuDataName {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_calibdata_MenuDataName", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pm_calibdata_ShowUserMessage {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_calibdata_ShowUserMessage", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pm_calibdata_SlowSpeed1 {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_calibdata_SlowSpeed1", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pm_calibdata_SlowSpeed2 {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_calibdata_SlowSpeed2", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pm_calibdata_UseInSetupOnly {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_calibdata_UseInSetupOnly", resourceCulture);
            }
        }

        /// <summary>
        /// VectAbsJMove_x, _y and _z differ only in their last letter. A caller that builds all
        /// three labels needs three property reads, and therefore three lookups.
        /// </summary>
        internal static string RapidDataDesc_pm_calibdata_VectAbsJMove_x {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_calibdata_VectAbsJMove_x", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pm_calibdata_VectAbsJMove_y {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_calibdata_VectAbsJMove_y", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pm_calibdata_VectAbsJMove_z {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_calibdata_VectAbsJMove_z", resourceCulture);
            }
        }

        /// <summary>
        /// The pm_setupflag entries use snake_case field segments (menu_data_name, setup_done).
        /// Other pm_ groups use PascalCase names such as MenuDataName. Each spelling is a separate
        /// key, so both sets must exist in the resources.
        /// </summary>
        internal static string RapidDataDesc_pm_setupflag_menu_data_name {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_setupflag_menu_data_name", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pm_setupflag_setup_done {
            get {
                return ResourceManager.GetString("RapidDataDesc_pm_setupflag_setup_done", resourceCulture);
            }
        }

        /// <summary>
        /// pmAutoRunByCycle and pmAutoRunByTime share ConfirmExec, Description, Enabled and
        /// MenuDataName as field names. They are still separate keys because the group segment
        /// differs. Editing RapidDataDesc_pmAutoRunByCycle_Enabled has no effect on
        /// RapidDataDesc_pmAutoRunByTime_Enabled.
        /// </summary>
        internal static string RapidDataDesc_pmAutoRunByCycle_ConfirmExec {
            get {
                return ResourceManager.GetString("RapidDataDesc_pmAutoRunByCycle_ConfirmExec", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pmAutoRunByCycle_CycleCount {
            get {
                return ResourceManager.GetString("RapidDataDesc_pmAutoRunByCycle_CycleCount", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pmAutoRunByCycle_Description {
            get {
                return ResourceManager.GetString("RapidDataDesc_pmAutoRunByCycle_Description", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pmAutoRunByCycle_Enabled {
            get {
                return ResourceManager.GetString("RapidDataDesc_pmAutoRunByCycle_Enabled", resourceCulture);
            }
        }

        /// <summary>
        /// ExecAtCount, ExecBeforePart and ExecDuringIndex belong only to the cycle group. The time
        /// group has AtHour, AtMinute and Executed instead, so the two groups do not line up field
        /// for field.
        /// </summary>
        internal static string RapidDataDesc_pmAutoRunByCycle_ExecAtCount {
            get {
                return ResourceManager.GetString("RapidDataDesc_pmAutoRunByCycle_ExecAtCount", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pmAutoRunByCycle_ExecBeforePart {
            get {
                return ResourceManager.GetString("RapidDataDesc_pmAutoRunByCycle_ExecBeforePart", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pmAutoRunByCycle_ExecDuringIndex {
            get {
                return ResourceManager.GetString("RapidDataDesc_pmAutoRunByCycle_ExecDuringIndex", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pmAutoRunByCycle_MenuDataName {
            get {
                return ResourceManager.GetString("RapidDataDesc_pmAutoRunByCycle_MenuDataName", resourceCulture);
            }
        }

        /// <summary>
        /// AtHour and AtMinute return text only. Nothing in these getters reads, parses or checks
        /// an hour or minute value, so any range rules must live wherever the numbers are handled.
        /// </summary>
        internal static string RapidDataDesc_pmAutoRunByTime_AtHour {
            get {
                return ResourceManager.GetString("RapidDataDesc_pmAutoRunByTime_AtHour", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pmAutoRunByTime_AtMinute {
            get {
                return ResourceManager.GetString("RapidDataDesc_pmAutoRunByTime_AtMinute", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pmAutoRunByTime_ConfirmExec {
            get {
                return ResourceManager.GetString("RapidDataDesc_pmAutoRunByTime_ConfirmExec", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pmAutoRunByTime_Description {
            get {
                return ResourceManager.GetString("RapidDataDesc_pmAutoRunByTime_Description", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pmAutoRunByTime_Enabled {
            get {
                return ResourceManager.GetString("RapidDataDesc_pmAutoRunByTime_Enabled", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pmAutoRunByTime_Executed {
            get {
                return ResourceManager.GetString("RapidDataDesc_pmAutoRunByTime_Executed", resourceCulture);
            }
        }

        internal static string RapidDataDesc_pmAutoRunByTime_MenuDataName {
            get {
                return ResourceManager.GetString("RapidDataDesc_pmAutoRunByTime_MenuDataName", resourceCulture);
            }
        }

        /// <summary>
        /// The speeddata group has four fields, v_leax, v_ori, v_reax and v_tcp, and each is a
        /// separate string lookup.
        /// </summary>
        internal static string RapidDataDesc_speeddata_v_leax {
            get {
                return ResourceManager.GetString("RapidDataDesc_speeddata_v_leax", resourceCulture);
            }
        }

        internal static string RapidDataDesc_speeddata_v_ori {
            get {
                return ResourceManager.GetString("RapidDataDesc_speeddata_v_ori", resourceCulture);
            }
        }

        internal static string RapidDataDesc_speeddata_v_reax {
            get {
                return ResourceManager.GetString("RapidDataDesc_speeddata_v_reax", resourceCulture);
            }
        }

        internal static string RapidDataDesc_speeddata_v_tcp {
            get {
                return ResourceManager.GetString("RapidDataDesc_speeddata_v_tcp", resourceCulture);
            }
        }

        /// <summary>
        /// stoppointdata has the most fields of any group here, eleven getters from checkvalue to
        /// type. A form labelling all of them performs eleven independent GetString calls on each
        /// refresh, because none of the results are stored by this class.
        /// </summary>
        internal static string RapidDataDesc_stoppointdata_checkvalue {
            get {
                return ResourceManager.GetString("RapidDataDesc_stoppointdata_checkvalue", resourceCulture);
            }
        }

        internal static string RapidDataDesc_stoppointdata_followtime {
            get {
                return ResourceManager.GetString("RapidDataDesc_stoppointdata_followtime", resourceCulture);
            }
        }

        /// <summary>
        /// inpos_maxtime, inpos_mintime, inpos_position and inpos_speed share the inpos_ segment.
        /// The manager has no notion of sub-groups, so each is looked up as a flat name.
        /// </summary>
        internal static string RapidDataDesc_stoppointdata_inpos_maxtime {
            get {
                return ResourceManager.GetString("RapidDataDesc_stoppointdata_inpos_maxtime", resourceCulture);
            }
        }

        internal static string RapidDataDesc_stoppointdata_inpos_mintime {
            get {
                return ResourceManager.GetString("RapidDataDesc_stoppointdata_inpos_mintime", resourceCulture);
            }
        }

        internal static string RapidDataDesc_stoppointdata_inpos_position {
            get {
                return ResourceManager.GetString("RapidDataDesc_stoppointdata_inpos_position", resourceCulture);
            }
        }

        internal static string RapidDataDesc_stoppointdata_inpos_speed {
            get {
                return ResourceManager.GetString("RapidDataDesc_stoppointdata_inpos_speed", resourceCulture);
            }
        }

        internal static string RapidDataDesc_stoppointdata_progsynch {
            get {
                return ResourceManager.GetString("RapidDataDesc_stoppointdata_progsynch", resourceCulture);
            }
        }

        internal static string RapidDataDesc_stoppointdata_relation {
            get {
                return ResourceManager.GetString("RapidDataDesc_stoppointdata_relation", resourceCulture);
            }
        }

        internal static string RapidDataDesc_stoppointdata_signal {
            get {
                return ResourceManager.GetString("RapidDataDesc_stoppointdata_signal", resourceCulture);
            }
        }

        internal static string RapidDataDesc_stoppointdata_stoptime {
            get {
                return ResourceManager.GetString("RapidDataDesc_stoppointdata_stoptime", resourceCulture);
            }
        }

        internal static string RapidDataDesc_stoppointdata_type {
            get {
                return ResourceManager.GetString("RapidDataDesc_stoppointdata_type", resourceCulture);
            }
        }

        /// <summary>
        /// string_data and string_data_image are two keys. The second one returns text from
        /// GetString, not a picture. Images in this class come only from properties typed as
        /// Bitmap.
        /// </summary>
        internal static string RapidDataDesc_string_data {
            get {
                return ResourceManager.GetString("RapidDataDesc_string_data", resourceCulture);
            }
        }

        internal static string RapidDataDesc_string_data_image {
            get {
                return ResourceManager.GetString("RapidDataDesc_string_data_image", resourceCulture);
            }
        }

        /// <summary>
        /// trackdata has a single field here, and the getter works the same as the rest of the
        /// block.
        /// </summary>
        internal static string RapidDataDesc_trackdata_store_path {
            get {
                return ResourceManager.GetString("RapidDataDesc_trackdata_store_path", resourceCulture);
            }
        }

        /// <summary>
        /// The three weavedata properties (weave_length, weave_shape, weave_type) are plain string
        /// lookups.
        /// </summary>
        internal static string RapidDataDesc_weavedata_weave_length {
            get {
                return ResourceManager.GetString("RapidDataDesc_weavedata_weave_length", resourceCulture);
            }
        }

        internal static string RapidDataDesc_weavedata_weave_shape {
            get {
                return ResourceManager.GetString("RapidDataDesc_weavedata_weave_shape", resourceCulture);
            }
        }

        internal static string RapidDataDesc_weavedata_weave_type {
            get {
                return ResourceManager.GetString("RapidDataDesc_weavedata_weave_type", resourceCulture);
            }
        }

        /// <summary>
        /// The zonedata group ends the RapidDataDesc_ block. finep, the five pzone_ fields and
        /// zone_ori are each a separate key resolved with resourceCulture.
        /// </summary>
        internal static string RapidDataDesc_zonedata_finep {
            get {
                return ResourceManager.GetString("RapidDataDesc_zonedata_finep", resourceCulture);
            }
        }

        internal static string RapidDataDesc_zonedata_pzone_eax {
            get {
                return ResourceManager.GetString("RapidDataDesc_zonedata_pzone_eax", resourceCulture);
            }
        }

        internal static string RapidDataDesc_zonedata_pzone_leax {
            get {
                return ResourceManager.GetString("RapidDataDesc_zonedata_pzone_leax", resourceCulture);
            }
        }

        internal static string RapidDataDesc_zonedata_pzone_ori {
            get {
                return ResourceManager.GetString("RapidDataDesc_zonedata_pzone_ori", resourceCulture);
            }
        }

        internal static string RapidDataDesc_zonedata_pzone_reax {
            get {
                return ResourceManager.GetString("RapidDataDesc_zonedata_pzone_reax", resourceCulture);
            }
        }

        internal static string RapidDataDesc_zonedata_pzone_tcp {
            get {
                return ResourceManager.GetString("RapidDataDesc_zonedata_pzone_tcp", resourceCulture);
            }
        }

        internal static string RapidDataDesc_zonedata_zone_ori {
            get {
                return ResourceManager.GetString("RapidDataDesc_zonedata_zone_ori", resourceCulture);
            }
        }

        /// <summary>
        /// The Rbn_ properties return images instead of text. Most come in pairs that differ only
        /// by the trailing 16 or 32. Each member of a pair is its own resource entry, so one size
        /// can be present while the other is missing.
        /// </summary>
        internal static System.Drawing.Bitmap Rbn_Create_16 {
            get {
                // GetObject also takes resourceCulture, so an image can be localized and falls
                // back through parent cultures like a string. When no set contains the key,
                // GetObject returns null.
                object obj = ResourceManager.GetObject("Rbn_Create_16", resourceCulture);
                // The explicit cast turns the stored object into a Bitmap. A null from GetObject
                // casts to null without error. A stored object of another type throws
                // InvalidCastException here, at the point the property is read.
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// If a caller draws the result, a missing 32 entry shows up only as a null here. Reading
        /// Width or Height on that null throws NullReferenceException in the caller, not in this
        /// getter.
        /// </summary>
        internal static System.Drawing.Bitmap Rbn_Create_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Create_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// The Create family has six pairs: the plain Create icon plus PartProgram, PathSection,
        /// ProcessPath, ServicePath and SetupPath. All twelve getters share the same
        /// GetObject-and-cast body.
        /// </summary>
        internal static System.Drawing.Bitmap Rbn_Create_PartProgram_16 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Create_PartProgram_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_Create_PartProgram_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Create_PartProgram_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_Create_PathSection_16 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Create_PathSection_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_Create_PathSection_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Create_PathSection_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_Create_ProcessPath_16 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Create_ProcessPath_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_Create_ProcessPath_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Create_ProcessPath_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_Create_ServicePath_16 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Create_ServicePath_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_Create_ServicePath_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Create_ServicePath_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_Create_SetupPath_16 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Create_SetupPath_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_Create_SetupPath_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Create_SetupPath_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// The General, Help and HelpBook pairs follow the same pattern. Help and HelpBook are
        /// different keys and resolve to separate images.
        /// </summary>
        internal static System.Drawing.Bitmap Rbn_General_16 {
            get {
                object obj = ResourceManager.GetObject("Rbn_General_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_General_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_General_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_General_Help_16 {
            get {
                object obj = ResourceManager.GetObject("Rbn_General_Help_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_General_Help_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_General_Help_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_General_HelpBook_16 {
            get {
                object obj = ResourceManager.GetObject("Rbn_General_HelpBook_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_General_HelpBook_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_General_HelpBook_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// The Sync_SyncToVC pair is read the same way. Its key contains the segment SyncToVC,
        /// which must appear exactly as written.
        /// </summary>
        internal static System.Drawing.Bitmap Rbn_Sync_SyncToVC_16 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Sync_SyncToVC_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_Sync_SyncToVC_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Sync_SyncToVC_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// The Task and Task_DataManager pairs are separate entries. Renaming the Task_DataManager
        /// image in the resources without updating this literal would make the getter return null.
        /// </summary>
        internal static System.Drawing.Bitmap Rbn_Task_16 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Task_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_Task_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Task_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_Task_DataManager_16 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Task_DataManager_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_Task_DataManager_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_Task_DataManager_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// The VC pair is followed by the EmptyVC, Options and SaveProgram pairs. Together they
        /// make the last set of 16 and 32 images before the remaining single-name resources.
        /// </summary>
        internal static System.Drawing.Bitmap Rbn_VC_16 {
            get {
                object obj = ResourceManager.GetObject("Rbn_VC_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_VC_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_VC_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_VC_EmptyVC_16 {
            get {
                object obj = ResourceManager.GetObject("Rbn_VC_EmptyVC_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_VC_EmptyVC_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_VC_EmptyVC_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_VC_Options_16 {
            get {
                object obj = ResourceManager.GetObject("Rbn_VC_Options_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_VC_Options_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_VC_Options_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_VC_SaveProgram_16 {
            get {
                object obj = ResourceManager.GetObject("Rbn_VC_SaveProgram_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Rbn_VC_SaveProgram_32 {
            get {
                object obj = ResourceManager.GetObject("Rbn_VC_SaveProgram_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// This key is all capitals with underscores, unlike its neighbours. Lookup compares names
        /// case-sensitively under the default IgnoreCase setting, so the capitals are part of the
        /// key.
        /// </summary>
        internal static string RELATIVE_MODIFICATION {
            get {
                return ResourceManager.GetString("RELATIVE_MODIFICATION", resourceCulture);
            }
        }

        /// <summary>
        /// Remove is a single image with no 16 or 32 variant. It goes through the same GetObject
        /// call and cast as the Rbn_ pairs, so null and wrong-type results behave the same way.
        /// </summary>
        internal static System.Drawing.Bitmap Remove {
            get {
                object obj = ResourceManager.GetObject("Remove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// The Ribbon_ strings mostly come as a label key plus a matching key with a _Help suffix.
        /// The two are separate resources, so a translated label can sit next to a fallback help
        /// text, or the reverse, if only one was localized.
        /// </summary>
        internal static string Ribbon_Create_Part {
            get {
                return ResourceManager.GetString("Ribbon_Create_Part", resourceCulture);
            }
        }

        internal static string Ribbon_Create_Part_Help {
            get {
                return ResourceManager.GetString("Ribbon_Create_Part_Help", resourceCulture);
            }
        }

        /// <summary>
        /// The _WithSettings_Help keys for Part, Service and Setup have no matching label key here.
        /// Each is an independent lookup.
        /// </summary>
        internal static string Ribbon_Create_Part_WithSettings_Help {
            get {
                return ResourceManager.GetString("Ribbon_Create_Part_WithSettings_Help", resourceCulture);
            }
        }

        internal static string Ribbon_Create_ProcessPath {
            get {
                return ResourceManager.GetString("Ribbon_Create_ProcessPath", resourceCulture);
            }
        }

        internal static string Ribbon_Create_ProcessPath_Help {
            get {
                return ResourceManager.GetString("Ribbon_Create_ProcessPath_Help", resourceCulture);
            }
        }

        internal static string Ribbon_Create_Service_WithSettings_Help {
            get {
                return ResourceManager.GetString("Ribbon_Create_Service_WithSettings_Help", resourceCulture);
            }
        }

        internal static string Ribbon_Create_ServicePath {
            get {
                return ResourceManager.GetString("Ribbon_Create_ServicePath", resourceCulture);
            }
        }

        internal static string Ribbon_Create_ServicePath_Help {
            get {
                return ResourceManager.GetString("Ribbon_Create_ServicePath_Help", resourceCulture);
            }
        }

        internal static string Ribbon_Create_Setup_WithSettings_Help {
            get {
                return ResourceManager.GetString("Ribbon_Create_Setup_WithSettings_Help", resourceCulture);
            }
        }

        internal static string Ribbon_Create_SetupPath {
            get {
                return ResourceManager.GetString("Ribbon_Create_SetupPath", resourceCulture);
            }
        }

        internal static string Ribbon_Create_SetupPath_Help {
            get {
                return ResourceManager.GetString("Ribbon_Create_SetupPath_Help", resourceCulture);
            }
        }

        internal static string Ribbon_General_Help {
            get {
                return ResourceManager.GetString("Ribbon_General_Help", resourceCulture);
            }
        }

        internal static string Ribbon_General_Help_About {
            get {
                return ResourceManager.GetString("Ribbon_General_Help_About", resourceCulture);
            }
        }

        internal static string Ribbon_General_Help_Contents {
            get {
                return ResourceManager.GetString("Ribbon_General_Help_Contents", resourceCulture);
            }
        }

        /// <summary>
        /// The five Ribbon_Group_ keys (Create, Help, Syncronize, Task, VC) are read with the same
        /// culture rules as the other strings. The key text must match the resource name exactly as
        /// it is spelled here.
        /// </summary>
        internal static string Ribbon_Group_Create {
            get {
                return ResourceManager.GetString("Ribbon_Group_Create", resourceCulture);
            }
        }

        internal static string Ribbon_Group_Help {
            get {
                return ResourceManager.GetString("Ribbon_Group_Help", resourceCulture);
            }
        }

        internal static string Ribbon_Group_Syncronize {
            get {
                return ResourceManager.GetString("Ribbon_Group_Syncronize", resourceCulture);
            }
        }

        internal static string Ribbon_Group_Task {
            get {
                return ResourceManager.GetString("Ribbon_Group_Task", resourceCulture);
            }
        }

        internal static string Ribbon_Group_VC {
            get {
                return ResourceManager.GetString("Ribbon_Group_VC", resourceCulture);
            }
        }

        internal static string Ribbon_Sync_SyncToVC_Help {
            get {
                return ResourceManager.GetString("Ribbon_Sync_SyncToVC_Help", resourceCulture);
            }
        }

        /// <summary>
        /// Ribbon_Tab_ArcWeld is the only key here with a Tab segment, and it is looked up like any
        /// other string.
        /// </summary>
        internal static string Ribbon_Tab_ArcWeld {
            get {
                return ResourceManager.GetString("Ribbon_Tab_ArcWeld", resourceCulture);
            }
        }

        /// <summary>
        /// The Ribbon_Task_DM label and help pair uses the short DM segment as written. It is a
        /// different key from the Rbn_Task_DataManager images.
        /// </summary>
        internal static string Ribbon_Task_DM {
            get {
                return ResourceManager.GetString("Ribbon_Task_DM", resourceCulture);
            }
        }

        internal static string Ribbon_Task_DM_Help {
            get {
                return ResourceManager.GetString("Ribbon_Task_DM_Help", resourceCulture);
            }
        }

        internal static string Ribbon_VC_EmptyVC {
            get {
                return ResourceManager.GetString("Ribbon_VC_EmptyVC", resourceCulture);
            }
        }

        internal static string Ribbon_VC_EmptyVC_Help {
            get {
                return ResourceManager.GetString("Ribbon_VC_EmptyVC_Help", resourceCulture);
            }
        }

        internal static string Ribbon_VC_Options {
            get {
                return ResourceManager.GetString("Ribbon_VC_Options", resourceCulture);
            }
        }

        internal static string Ribbon_VC_Options_Help {
            get {
                return ResourceManager.GetString("Ribbon_VC_Options_Help", resourceCulture);
            }
        }

        /// <summary>
        /// SaveAsProgram_Help has no SaveAsProgram label key beside it, while SaveProgram has both
        /// a label and a help key. These are three separate string resources.
        /// </summary>
        internal static string Ribbon_VC_SaveAsProgram_Help {
            get {
                return ResourceManager.GetString("Ribbon_VC_SaveAsProgram_Help", resourceCulture);
            }
        }

        internal static string Ribbon_VC_SaveProgram {
            get {
                return ResourceManager.GetString("Ribbon_VC_SaveProgram", resourceCulture);
            }
        }

        internal static string Ribbon_VC_SaveProgram_Help {
            get {
                return ResourceManager.GetString("Ribbon_VC_SaveProgram_Help", resourceCulture);
            }
        }

        /// <summary>
        /// RibbonCreatePathSectionHelp has no underscores, unlike the Ribbon_ keys. Because
        /// matching is on the exact name, it would not be found under a spelling such as
        /// Ribbon_Create_PathSection_Help.
        /// </summary>
        internal static string RibbonCreatePathSectionHelp {
            get {
                return ResourceManager.GetString("RibbonCreatePathSectionHelp", resourceCulture);
            }
        }

        /// <summary>
        /// The left-side and right-side keys are two independent strings. A missing translation for
        /// one falls back without affecting the other.
        /// </summary>
        internal static string Search_on_the_Left_Side {
            get {
                return ResourceManager.GetString("Search_on_the_Left_Side", resourceCulture);
            }
        }

        internal static string Search_on_the_Right_Side {
            get {
                return ResourceManager.GetString("Search_on_the_Right_Side", resourceCulture);
            }
        }

        /// <summary>
        /// The five Simulation_ strings (Current, Depth, Leg, Throat, Voltage) return text only.
        /// Nothing here formats or converts a numeric value.
        /// </summary>
        internal static string Simulation_Current {
            get {
                return ResourceManager.GetString("Simulation_Current", resourceCulture);
            }
        }

        internal static string Simulation_Depth {
            get {
                return ResourceManager.GetString("Simulation_Depth", resourceCulture);
            }
        }

        internal static string Simulation_Leg {
            get {
                return ResourceManager.GetString("Simulation_Leg", resourceCulture);
            }
        }

        internal static string Simulation_Throat {
            get {
                return ResourceManager.GetString("Simulation_Throat", resourceCulture);
            }
        }

        internal static string Simulation_Voltage {
            get {
                return ResourceManager.GetString("Simulation_Voltage", resourceCulture);
            }
        }

        /// <summary>
        /// SimulationLog and SimulationLog_PlaySpeed_Label are distinct keys. GetString matches
        /// whole names, so the shorter key never returns the label's text.
        /// </summary>
        internal static string SimulationLog {
            get {
                return ResourceManager.GetString("SimulationLog", resourceCulture);
            }
        }

        internal static string SimulationLog_PlaySpeed_Label {
            get {
                return ResourceManager.GetString("SimulationLog_PlaySpeed_Label", resourceCulture);
            }
        }

        /// <summary>
        /// SimulationStop is the last image in the class. Like Remove, it has no size suffix and
        /// uses the same GetObject call and cast.
        /// </summary>
        internal static System.Drawing.Bitmap SimulationStop {
            get {
                object obj = ResourceManager.GetObject("SimulationStop", resourceCulture);
                // As with the other images, the cast gives null when the key is absent and throws
                // InvalidCastException when the stored object is not a Bitmap. Callers must handle
                // the null case themselves.
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
