/*
 * Holds the geometry used to pick a robot's arm configuration. The parameterless constructor
 * selects the cfx-based route with zero geometry, while the four-number constructor turns cfx off
 * and stores the axis offsets and lengths that ElbowUpInfront uses.
 */
using System;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Environment;
using ABB.Robotics.RobotStudio.Stations;
using ABB.Robotics.RobotStudio.Stations.Forms;
using ProcessPac.RobotConfigurationTools;

namespace ProcessPac.ObjectLogic
{
    public class LgPpMechData
    {
        #region LgPpMechData properties and functions

        #region Globals for robots with cfx
        bool _UsesCfx;
        #endregion

        #region Globals for robots without cfx
        double _OffsetAxis_2;
        double _LengthAxis_2;
        double _OffsetAxis_3;
        double _LengthAxis_3;
        #endregion

        public LgPpMechData()
        {
            _UsesCfx = true;
            _OffsetAxis_2 = 0;
            _LengthAxis_2 = 0;
            _OffsetAxis_3 = 0;
            _LengthAxis_3 = 0;
        }
        public LgPpMechData(double OffsetAxis_2, double LengthAxis_2, double OffsetAxis_3, double LengthAxis_3)
        {
            _UsesCfx = false;
            _OffsetAxis_2 = OffsetAxis_2;
            _LengthAxis_2 = LengthAxis_2;
            _OffsetAxis_3 = OffsetAxis_3;
            _LengthAxis_3 = LengthAxis_3;
        }

        public Boolean UsesCfx
        {
            get { return _UsesCfx; }
        }

        public Boolean ElbowUpInfront(double AngleAxes2, double AngleAxes3)
        {
            // Angles are taken in radians, as Math.Sin and Math.Cos expect, and since sin(-a3) =
            // -sin(a3), l3 = cos(a3)*L3 + sin(a3)*O3. Example with (100, 705, 135, 755) and both
            // angles 0: l2 = 100, l3 = 755, and the sum 855 >= 0 gives true.
            double l2 = Math.Sin(AngleAxes2) * _LengthAxis_2 + _OffsetAxis_2;
            double l3 = Math.Cos(AngleAxes3) * _LengthAxis_3 - Math.Sin(-AngleAxes3) * _OffsetAxis_3;

            if ((l2 + l3) >= 0)
                return true;
            else
                return false;
        }

        #endregion
    }
}
