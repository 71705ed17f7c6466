/*
 * Eight public boolean flags, all false until set, since nothing here initializes them.
 */
namespace ProcessPac.ppSupport
{
    public class PpSyncSettings
    {

        public bool AirInline;
        public bool SearchInline;
        public bool SingleProcInline;
        public bool ApproachInline;
        public bool DepartInline;
        public bool ProcStartInline;
        public bool ProcViaInline;
        public bool ProcEndInline;


    }

}
