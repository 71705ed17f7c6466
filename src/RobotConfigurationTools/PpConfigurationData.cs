using System;
using System.Globalization;

using ABB.Robotics.RobotStudio.Stations;

namespace ProcessPac.RobotConfigurationTools
{
    /// <summary>
    /// One robot configuration as the configuration panel lists it. Sorting puts the solutions
    /// closest to the previous motion's configuration first, then keeps solution order.
    /// </summary>
    public class PpConfigurationData : IComparable
    {
        public int Cf1;
        public int Cf4;
        public int Cf6;
        public int Cfx;

        /// <summary>
        /// Joint values in radians the configuration came from; may be empty.
        /// </summary>
        public double[] jointValues;

        /// <summary>
        /// Index of the solution in SelectConfiguration, or -1 when not a listed solution.
        /// </summary>
        public int SolutionIndex = -1;

        private readonly ConfigurationData _Previous;

        public PpConfigurationData(ConfigurationData ConfigData)
        {
            Cf1 = ConfigData.Cf1;
            Cf4 = ConfigData.Cf4;
            Cf6 = ConfigData.Cf6;
            Cfx = ConfigData.Cfx;
            jointValues = ConfigData.GetJointValues();
        }

        public PpConfigurationData(ConfigurationData ConfigData, int SolutionIndex, ConfigurationData Previous)
            : this(ConfigData)
        {
            this.SolutionIndex = SolutionIndex;
            _Previous = Previous;
        }

        /// <summary>
        /// Quadrant steps from the previous configuration, plus one when cfx differs.
        /// </summary>
        private int pvDistanceToPrevious()
        {
            if (_Previous == null)
                return 0;
            return Math.Abs(Cf1 - _Previous.Cf1) + Math.Abs(Cf4 - _Previous.Cf4) + Math.Abs(Cf6 - _Previous.Cf6) + (Cfx != _Previous.Cfx ? 1 : 0);
        }

        public int CompareTo(object obj)
        {
            PpConfigurationData Other = obj as PpConfigurationData;
            if (Other == null)
                throw new ArgumentException("Object is not a PpConfigurationData");
            int Result = pvDistanceToPrevious().CompareTo(Other.pvDistanceToPrevious());
            return Result != 0 ? Result : SolutionIndex.CompareTo(Other.SolutionIndex);
        }

        /// <summary>
        /// As RAPID writes confdata, for example "[0,-1,0,1]".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0},{1},{2},{3}]", Cf1, Cf4, Cf6, Cfx);
        }
    }
}
