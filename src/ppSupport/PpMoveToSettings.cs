/*
 * Holds tuning values for moving to a point. Their defaults come from the field initializers,
 * which the parameterless constructor keeps.
 */
namespace ProcessPac.ppSupport
{
    public class PpMoveToSettings
    {

        public double MaxDistPos = 0.002;
        public double MaxDistOri = 0.02;
        public int IncrementWaitTime = 10;
        public int MaxLinIncrements = 25;
        public int MaxJointIncrements = 25;
        public int AtPointWaitTime = 200;
        public double LimitSingularityCheck_Axis5 = 0.0872665;
        public double LimitConfigCheck = 1.57;


        public PpMoveToSettings() { }

    }

}
