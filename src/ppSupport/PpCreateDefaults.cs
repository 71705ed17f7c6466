/*
 * Holds the naming prefixes and position and angle offsets used as creation defaults. The
 * parameterless constructor keeps the field initializers, including zero vectors. The other
 * constructor overwrites all six fields.
 */
using ABB.Robotics.Math;

namespace ProcessPac.ppSupport
{
    public class PpCreateDefaults
    {

        public string JointTargetPrefix = "jt";
        public string TargetPrefix = "p";
        public string PartPrefix = "Part_";
        public string PathPrefix = "Path_";
        public Vector3 TargetOffset = new Vector3(0, 0, 0);
        public Vector3 TargetAngle = new Vector3(0, 0, 0);


        public PpCreateDefaults() { }

        public PpCreateDefaults(string JointTargetPrefix, string TargetPrefix, string PartPrefix, string PathPrefix, Vector3 TargetOffset, Vector3 TargetAngle)
        {
            this.JointTargetPrefix = JointTargetPrefix;
            this.TargetPrefix = TargetPrefix;
            this.PartPrefix = PartPrefix;
            this.PathPrefix = PathPrefix;
            this.TargetOffset = TargetOffset;
            this.TargetAngle = TargetAngle;

        }

    }


}
