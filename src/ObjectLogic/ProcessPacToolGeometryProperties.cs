using ABB.Robotics.Math;

namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// Process geometry of a welding torch, in SI units. Points are in the tool frame turned over
    /// (Z up the torch from the TCP at the wire end), as LgTargetMath uses it.
    /// </summary>
    public class ProcessPacToolGeometryProperties
    {
        /// <summary>
        /// Wire length from the end of the contact tip to the TCP.
        /// </summary>
        public double NominalStickOut { get; set; }
        public double WireDiameter { get; set; }

        /// <summary>
        /// The point of the gas cup that touches the plate in a gas cup search.
        /// </summary>
        public Vector3 SearchHitPoint { get; set; }
        public Vector3 BottomOfGasCup { get; set; }

        /// <summary>
        /// Default clearance of the wire for a search with the gas cup.
        /// </summary>
        public double WireClearanceGasCupSearch { get; set; }

        /// <summary>
        /// Default clearance of the gas cup for a search with the wire.
        /// </summary>
        public double GasCupClearanceWireSearch { get; set; }

        /// <summary>
        /// Smallest gas cup clearance of a wire search: the wire end then touches the plate.
        /// </summary>
        public double MinWireClearance
        {
            get { return BottomOfGasCup.z; }
        }

        /// <summary>
        /// Largest clearance of a gas cup search: twice the nominal stick-out.
        /// </summary>
        public double MaxWireClearance
        {
            get { return 2 * NominalStickOut; }
        }

        /// <summary>
        /// Largest gas cup clearance of a wire search: the wire end twice the nominal stick-out
        /// above the plate.
        /// </summary>
        public double MaxGasCupClearance
        {
            get { return BottomOfGasCup.z + 2 * NominalStickOut; }
        }
    }
}
