using System;
using System.Collections;
using RobotStudio.Services.RobApi;
using ABB.Robotics.Math;

namespace ProcessPac.ObjectLogic
{
    #region class PpRobotJointAnglesData

    /// <summary>
    /// Class to store the PpRobotJointAngles and data required to
    /// to describe the PpRobotJointAngle(s)
    /// </summary>
    class PpRobotJointAnglesData
    {
        /// <summary>
        /// Wanted and original Jointangles 
        /// </summary>
        public double[] InitJointAngles;

        /// <summary>
        /// List of PpRobotJointAngle
        /// </summary>
        public PpRobotJointAngles List = new PpRobotJointAngles();

        /// <summary>
        /// Weighting factors for each rotation
        /// </summary>
        public double[] JointAnglesWeight = new double[] { 1d, 1d, 1d, 1d, 1d, 1d };

        /// <summary>
        /// Specifies the smallest value (minimum threshold) for Axis 5. 
        /// </summary>
        public double Axis5_MinAngle;

        public PpRobotJointAnglesData()
        { 
        }
        public PpRobotJointAnglesData(double[] InitJointAngles)
        {
            this.InitJointAngles = InitJointAngles;
        }
        public PpRobotJointAnglesData(double[] InitJointAngles, double[] JointAnglesWeight, double MinAngleAxis_5)
        {
            this.InitJointAngles = InitJointAngles;
            this.JointAnglesWeight = JointAnglesWeight;
            this.Axis5_MinAngle = MinAngleAxis_5;
        }

        /// <summary>
        /// Adds the item without calling IsValid, unlike the overload below, so an item's Magnitude
        /// stays -1 until IsValid or Magnitude is read.
        /// </summary>
        public PpRobotJointAngle AddItem(PpRobotJointAngle NewItem)
        {
            List.Add(NewItem);
            return NewItem;
        }

        /// <summary>
        /// Add a new Jointangle settings
        /// </summary>
        /// <param name="JointAngles">New Joinangles</param>
        /// <param name="CheckAxis5_Sign">Specify to check sign for axis 5</param>
        /// <param name="CheckAxis5_MinAngle">Specify to Check minimum angle for Axis_5, </param>
        public PpRobotJointAngle AddItem(double SpinAngle, double[] JointAngles, bool CheckAxis5_Sign, bool CheckAxis5_MinAngle)
        {

            // The instance's InitJointAngles, JointAnglesWeight and Axis5_MinAngle are passed by
            // reference, so every item shares the same arrays.
            PpRobotJointAngle NewItem = new PpRobotJointAngle(SpinAngle, InitJointAngles, JointAngles, JointAnglesWeight,
                CheckAxis5_Sign, CheckAxis5_MinAngle,this.Axis5_MinAngle);

            // Calling IsValid also sets the item's _Magnitude, so items added here already carry
            // their sort key. Invalid candidates return null and are not stored.
            if (NewItem.IsValid() == true)
            {
                List.Add(NewItem);
                return NewItem;
            }
            else
                return null;
        }
    }

    #endregion

    #region class PpRobotJointAngles

    /// <summary>
    /// Collection of RobotJointAngles
    /// </summary>
    public class PpRobotJointAngles : ICollection
    {
        ArrayList RobotJointAngles = new ArrayList();

        public PpRobotJointAngle this[int index]
        {
            get { return ((PpRobotJointAngle)(RobotJointAngles[index])); }
        }

        public void CopyTo(Array a, int index)
        {
            RobotJointAngles.CopyTo(a, index);
        }

        public int Count
        {
            get { return (RobotJointAngles.Count); }
        }

        public object SyncRoot
        {
            get { return (this); }
        }

        public bool IsSynchronized
        {
            get { return (false); }
        }

        public IEnumerator GetEnumerator()
        {
            return (RobotJointAngles.GetEnumerator());
        }

        /// <summary>
        /// Add a RobotJointAngle to the collection
        /// </summary>
        /// <param name="RobotJointAngle"></param>
        public void Add(PpRobotJointAngle RobotJointAngle)
        {
            RobotJointAngles.Add(RobotJointAngle);
        }

        /// <summary>
        /// Sort the PpRobotJointAngles
        /// </summary>
        public void Sort()
        {
            RobotJointAngles.Sort();
        }

        /// <summary>
        /// Clear List
        /// </summary>
        public void Clear()
        {
            // A new ArrayList replaces the old one instead of clearing it, so an enumerator taken
            // before Clear still walks the old items.
            this.RobotJointAngles = new ArrayList();
        }

    }
    #endregion

    #region class PpRobotJointAngle

    /// <summary>
    /// Convinience class store PpRobotJointAngle
    /// </summary>
    public class PpRobotJointAngle : IComparable
    {
        /// <summary>
        /// Rotations relatee to spinning position
        /// </summary>
        public double SpinAngle;

        /// <summary>
        /// Original Jointangles
        /// </summary>
        double[] InitJointAngles;

        /// <summary>
        /// Wanted Jointangles
        /// </summary>
        public double[] JointAngles;

        /// <summary>
        /// Weighting factors for each rotation
        /// </summary>
        double[] JointAnglesWeight = new double[] { 1d, 1d, 1d, 1d, 1d, 1d };

        /// <summary>
        /// Specify to Check the minimum angle for Axis_5, 
        /// Used to prevene damage when rotating around axis_5
        /// "The insulated cable coat may not allow more than 180 on axis_5 to axis_4"
        /// </summary>
        public bool CheckJointAxis5_MinAngle;

        /// <summary>
        /// Specifies the smallest value (minimum threshold) for Axis 5. 
        /// </summary>
        public double JointAxis5_MinAngle;

        /// <summary>
        /// Specify to check the sign difference for axis 5 after reorintation
        /// Used to prevene damage when rotating around axis_5. 
        /// "The insulated cable coat may not allow more than 180 on axis_5 to axis_4"
        /// </summary>
        public bool CheckJointAxis5_Sign;

        /// <summary>
        /// -1 means "not computed yet". IsValid sets the real value.
        /// </summary>
        int _Magnitude = -1;


        public PpRobotJointAngle()
        {
        }

        public PpRobotJointAngle(double[] InitJointAngles, double[] JointAngles)
        {
            this.InitJointAngles = InitJointAngles;
            this.JointAngles = JointAngles;
        }

        public PpRobotJointAngle(double SpinAngle, double[] InitJointAngles, double[] JointAngles, double[] JointAnglesWeight,
                                 bool CheckSignAxis_5, bool CheckMinAngleAxis_5, double MinAngleAxis_5)
        {
            this.SpinAngle = SpinAngle;
            this.InitJointAngles = InitJointAngles;
            this.JointAngles = JointAngles;
            this.JointAnglesWeight = JointAnglesWeight;
            this.CheckJointAxis5_MinAngle = CheckMinAngleAxis_5;
            this.JointAxis5_MinAngle = MinAngleAxis_5;
            this.CheckJointAxis5_Sign = CheckSignAxis_5;
        }
        public int Magnitude
        {
            get
            {
                // On an item that was never validated, reading Magnitude runs IsValid. If that
                // item is valid, the getter returns the weighted value IsValid just stored. If it
                // is invalid, IsValid stores the weighted value and then the sentinel 999999
                // overwrites it, so invalid items sort last. An item already validated keeps
                // whatever value IsValid stored, even if it was invalid.
                if (_Magnitude == -1 && IsValid() == false)
                {
                    _Magnitude = 999999;
                }
                return (_Magnitude);
            }
        }

        /// <summary>
        /// Return a string describing the PpRobotJointAngle
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            double Ang;
            string Str;

            Ang = this.SpinAngle * 180.0d / Math.PI;
            // Uses _Magnitude directly, so this prints -1 if neither IsValid nor Magnitude has
            // run.
            Str = " Test Angle: " + Ang.ToString("0.00") + "  Value: " + this._Magnitude.ToString() + " joint(";

            // Both loops take their count from InitJointAngles, so JointAngles must be at least as
            // long.
            for (int cnt = 0; cnt < this.InitJointAngles.Length; cnt++)
            {
                // The joint values are divided by 3.1415 rather than Math.PI, so the printed
                // degrees differ slightly from the Spin Angle conversion above.
                Ang = this.JointAngles[cnt] * 180.0d / 3.1415;
                Str = Str + ", " + Ang.ToString("0.0");
            }
            Str = Str + ") change(";
            for (int cnt = 0; cnt < this.InitJointAngles.Length; cnt++)
            {
                Ang = Math.Abs(this.InitJointAngles[cnt] - this.JointAngles[cnt]) * 180.0d / 3.1415;
                Str = Str + ", " + Ang.ToString("0.0");
            }
            Str = Str +")";

            return (Str);
        }

        #region IComparable Members

        public int CompareTo(object obj)
        {
			if (obj is PpRobotJointAngle)
			{
                PpRobotJointAngle otherPpRobotJointAngle = (PpRobotJointAngle)obj;

                // Compares through Magnitude, so sorting forces validation of every item that has
                // not yet been validated.
                return (Magnitude.CompareTo(otherPpRobotJointAngle.Magnitude));
			}
			throw new ArgumentException("object is not a PpRobotJointAngle");
        }

        #endregion

        /// <summary>
        /// Is the current PpRobotJointAngles allowed ?
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            bool blValid = true;
            double Weight = 0.0d;
            // InitJointAngles, JointAngles and JointAnglesWeight must each have at least as many
            // entries as InitJointAngles. A null InitJointAngles throws here.
            for (int cnt = 0; cnt < InitJointAngles.Length; cnt++)
            {
                // The weighted sum of absolute joint changes. Example: changes of 0.1 and 0.2 rad,
                // with weights 1 and 2, give 0.1 + 0.4 = 0.5.
                Weight = Weight + Math.Abs(InitJointAngles[cnt] -
                    JointAngles[cnt]) * JointAnglesWeight[cnt];

                // Specific Rules
                if (cnt == 4)
                {
                    // Check sign for axis 5
                    if (CheckJointAxis5_Sign && (InitJointAngles[cnt] * JointAngles[cnt] < 0.0d))
                        blValid = false;
                    // definiera minvinkel.
                    if (CheckJointAxis5_MinAngle && Math.Abs(JointAngles[cnt]) < JointAxis5_MinAngle)
                        blValid = false;
                }
            }
            // Scaled by 1000 so the rounded integer keeps milli-radian resolution. Example: 0.5
            // gives 500. The value is stored even when the result is invalid.
            _Magnitude = Convert.ToInt32(Weight*1000);

            return (blValid);
        }

    }
    #endregion

}
