/*
 * Holds path drawing thicknesses and one PpVisibilitySetting per view mode. Each of those holds a
 * PpTargetVisibilitySetting per target category. Lookup runs in two steps: GetSetting picks the
 * view-mode entry, then its GetTargetVisibilitySetting picks by instruction group type. Only the
 * bool constructor fills the four view-mode entries. After the parameterless constructor they stay
 * null, and GetSetting would return null.
 */
namespace ProcessPac.ppSupport
{
    public class PpVisibilitySettings
    {

        public double PathThicknessDefault = 2;
        public double PathThicknessProcess = 4;

        /// <summary>
        /// These values are passed as ints to GetSetting and to the PpVisibilitySetting
        /// constructor.
        /// </summary>
        public enum eViewMode
        {
            ApplicationClosed = 0,
            Show = 1,
            Hide = 2,
            PathOpen = 3
        }

        public PpVisibilitySetting ApplicationClosed;

        public PpVisibilitySetting Show;

        public PpVisibilitySetting Hide;

        public PpVisibilitySetting PathOpen;




        /// <summary>
        /// Leaves the four view-mode settings null. Only the thickness initializers apply.
        /// </summary>
        public PpVisibilitySettings() { }

        /// <summary>
        /// Fills defaults whatever the argument is. ApplicationClosed shows the path without its
        /// name, Show and PathOpen show both, and Hide shows neither.
        /// </summary>
        public PpVisibilitySettings(bool SetDefaults)
        {
            this.PathThicknessDefault = 2;
            this.PathThicknessProcess = 4;

            this.ApplicationClosed = new PpVisibilitySetting((int)eViewMode.ApplicationClosed, true, false);
            this.Show = new PpVisibilitySetting((int)eViewMode.Show, true, true);
            this.Hide = new PpVisibilitySetting((int)eViewMode.Hide, false, false);
            this.PathOpen = new PpVisibilitySetting((int)eViewMode.PathOpen, true, true);
        }


        /// <summary>
        /// Any value not matched, including 0, returns ApplicationClosed.
        /// </summary>
        public PpVisibilitySetting GetSetting(int ViewMode)
        {
            switch (ViewMode)
            {
                case (int)eViewMode.Show: return this.Show;
                case (int)eViewMode.Hide: return this.Hide;
                case (int)eViewMode.PathOpen: return this.PathOpen;
                default: return this.ApplicationClosed;
            }
        }
    }



    public class PpVisibilitySetting
    {

        public bool ShowPath;
        public bool ShowPathName;


        public PpTargetVisibilitySetting Air;
        public PpTargetVisibilitySetting ApproachDepart;
        public PpTargetVisibilitySetting Process;
        public PpTargetVisibilitySetting Search;
        public PpTargetVisibilitySetting SingleProc;


        public PpVisibilitySetting() { }

        /// <summary>
        /// ViewMode picks the per-category defaults. Show and Hide create all-false target
        /// settings. PathOpen shows targets for Air, Process, Search and SingleProc, and SingleProc
        /// also shows its reference. The default branch, covering ApplicationClosed and unknown
        /// modes, matches PathOpen except that SingleProc shows no reference. ApproachDepart is all
        /// false in every mode.
        /// </summary>
        public PpVisibilitySetting(int ViewMode, bool ShowPath, bool ShowPathName)
        {
            this.ShowPath = ShowPath;
            this.ShowPathName = ShowPathName;
            switch (ViewMode)
            {
                case (int)PpVisibilitySettings.eViewMode.Show:

                    this.Air = new PpTargetVisibilitySetting();
                    this.ApproachDepart = new PpTargetVisibilitySetting();
                    this.Process = new PpTargetVisibilitySetting();
                    this.Search = new PpTargetVisibilitySetting();
                    this.SingleProc = new PpTargetVisibilitySetting();

                    break;

                case (int)PpVisibilitySettings.eViewMode.Hide:

                    this.Air = new PpTargetVisibilitySetting();
                    this.ApproachDepart = new PpTargetVisibilitySetting();
                    this.Process = new PpTargetVisibilitySetting();
                    this.Search = new PpTargetVisibilitySetting();
                    this.SingleProc = new PpTargetVisibilitySetting();

                    break;

                case (int)PpVisibilitySettings.eViewMode.PathOpen:

                    this.Air = new PpTargetVisibilitySetting(true, false, false);
                    this.ApproachDepart = new PpTargetVisibilitySetting();
                    this.Process = new PpTargetVisibilitySetting(true, false, false);
                    this.Search = new PpTargetVisibilitySetting(true, false, false);
                    this.SingleProc = new PpTargetVisibilitySetting(true, true, false);

                    break;

                default:

                    this.Air = new PpTargetVisibilitySetting(true, false, false);
                    this.ApproachDepart = new PpTargetVisibilitySetting();
                    this.Process = new PpTargetVisibilitySetting(true, false, false);
                    this.Search = new PpTargetVisibilitySetting(true, false, false);
                    this.SingleProc = new PpTargetVisibilitySetting(true, false, false);

                    break;
            }
        }


        /// <summary>
        /// Process, StartProcess and EndProcess share the Process entry, and Approach and Depart
        /// share ApproachDepart. Any group type not listed falls back to Air. The result is null if
        /// the fields were never set.
        /// </summary>
        public PpTargetVisibilitySetting GetTargetVisibilitySetting(int InstructionType)
        {
            switch (InstructionType)
            { 
                case (int)ProcessPac.InstructionCollection.eInstructionGroupType.Process:
                case (int)ProcessPac.InstructionCollection.eInstructionGroupType.StartProcess:
                case (int)ProcessPac.InstructionCollection.eInstructionGroupType.EndProcess: return this.Process;
                case (int)ProcessPac.InstructionCollection.eInstructionGroupType.Search: return this.Search;
                case (int)ProcessPac.InstructionCollection.eInstructionGroupType.SingleProc: return this.SingleProc;
                case (int)ProcessPac.InstructionCollection.eInstructionGroupType.Approach:
                case (int)ProcessPac.InstructionCollection.eInstructionGroupType.Depart: return this.ApproachDepart;
                default: return this.Air;
            }


        }
    }


    /// <summary>
    /// The parameterless constructor leaves all three flags false.
    /// </summary>
    public class PpTargetVisibilitySetting
    {

        public bool ShowTarget;
        public bool ShowTargetReference;
        public bool ShowTargetName;


        public PpTargetVisibilitySetting() { }

        public PpTargetVisibilitySetting(bool ShowTarget, bool ShowTargetReference, bool ShowTargetName)
        {
            this.ShowTarget = ShowTarget;
            this.ShowTargetReference = ShowTargetReference;
            this.ShowTargetName = ShowTargetName;
        }

    }


}
