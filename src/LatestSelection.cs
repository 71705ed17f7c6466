/*
 * Keeps the last chosen controller and task in static fields shared process-wide. Clear is an
 * instance method but resets those shared fields for every caller.
 */
using ABB.Robotics.RobotStudio.Stations;

namespace ProcessPac
{
    public class LatestSelection
    {
        static RsIrc5Controller _lgContorller = null;
        static RsTask _lgTask = null;

        public static RsIrc5Controller LgContorller {
            get { return _lgContorller; }
            set { _lgContorller = value; }
        }
        public static RsTask LgTask {
            get { return _lgTask; }
            set { _lgTask = value; }
        }   
        public void Clear() {
            _lgContorller = null;
            _lgTask = null;
        }   	
    }
}
