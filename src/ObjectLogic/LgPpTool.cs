/*
 * Reads six tool process properties from string attributes on the tool data into one
 * ProcessPacToolGeometryProperties when the object is built, using defaults for any property not
 * read. Callers change the values through Properties and must call WritePropertiesToObject to
 * store them, since nothing is written back on its own. Dispose only drops both references, so it
 * belongs after any write.
 */
using System;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ppSupport;

namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// Operation logic for a tool's process properties (stick-out, gas cup, wire), kept as
    /// attributes on the RsToolData. Properties are read once; WritePropertiesToObject stores them.
    /// </summary>
    public class LgPpTool : IDisposable
    {
        #region Private Variables
        /// <summary>
        /// Each key names a string attribute on the tool data that holds one or three numbers as
        /// the text that NumbersToText makes.
        /// </summary>
        private const string cKeyNominalStickOut =              "ppKeyNominalStickOut";
        private const string cKeyWireDiameter =                 "ppKeyWireDiameter";
        private const string cKeySearchHitPoint =               "ppKeySearchHitPoint";
        private const string cKeyBottomOfGasCup =               "ppKeyBottomOfGasCup";
        private const string cKeyWireClearanceGasCupSearch =    "ppKeyWireClearanceGasCupSearch";
        private const string cKeyGasCupClearanceWireSearch =    "ppKeyGasCupClearanceWireSearch";

        private RsToolData _ToolData;
        private ProcessPacToolGeometryProperties _Properties;
        #endregion

        /// <summary>
        /// A tool without stored properties gets those of a common welding torch.
        /// </summary>
        public LgPpTool(RsToolData ToolData)
        {
            _ToolData = ToolData;
            _Properties = new ProcessPacToolGeometryProperties();
            // Each scalar read asks for one number and takes element [0], which is either the
            // stored number or the default.
            _Properties.NominalStickOut = pvReadNumbers(cKeyNominalStickOut, 0.015)[0];
            _Properties.WireDiameter = pvReadNumbers(cKeyWireDiameter, 0.0012)[0];
            // Vector properties are stored as three numbers, x, y and z, and default to fixed
            // offsets when no attribute is found.
            _Properties.SearchHitPoint = pvReadVector(cKeySearchHitPoint, new Vector3(0, 0.009, 0.012));
            _Properties.BottomOfGasCup = pvReadVector(cKeyBottomOfGasCup, new Vector3(0, 0, 0.012));
            _Properties.WireClearanceGasCupSearch = pvReadNumbers(cKeyWireClearanceGasCupSearch, 0.003)[0];
            _Properties.GasCupClearanceWireSearch = pvReadNumbers(cKeyGasCupClearanceWireSearch, 0.02)[0];
        }

        public RsToolData ToolData
        {
            get { return _ToolData; }
        }

        public ProcessPacToolGeometryProperties Properties
        {
            get { return _Properties; }
        }

        public void WritePropertiesToObject()
        {
            // Each call replaces the whole attribute text. Vectors are written in x, y, z order,
            // which is the layout pvReadVector expects when it reads them back.
            pvWrite(cKeyNominalStickOut, _Properties.NominalStickOut);
            pvWrite(cKeyWireDiameter, _Properties.WireDiameter);
            pvWrite(cKeySearchHitPoint, _Properties.SearchHitPoint.x, _Properties.SearchHitPoint.y, _Properties.SearchHitPoint.z);
            pvWrite(cKeyBottomOfGasCup, _Properties.BottomOfGasCup.x, _Properties.BottomOfGasCup.y, _Properties.BottomOfGasCup.z);
            pvWrite(cKeyWireClearanceGasCupSearch, _Properties.WireClearanceGasCupSearch);
            pvWrite(cKeyGasCupClearanceWireSearch, _Properties.GasCupClearanceWireSearch);
        }

        /// <summary>
        /// Drops the tool and the properties; unsaved changes are lost.
        /// </summary>
        public void Dispose()
        {
            // After this, Properties returns null.
            _ToolData = null;
            _Properties = null;
        }

        #region Private Methods
        private double[] pvReadNumbers(string Key, params double[] Default)
        {
            // TextToNumbers is asked for exactly Default.Length numbers. When it returns null, the
            // whole Default array is used, so a result never mixes stored and default values.
            double[] Numbers = LgTargetMath.TextToNumbers(ObjAttributes.ReadString(_ToolData, Key, string.Empty), Default.Length);
            return Numbers ?? Default;
        }

        private Vector3 pvReadVector(string Key, Vector3 Default)
        {
            // The default components go in as the params array, which makes the expected count
            // three, so Numbers always has three elements.
            double[] Numbers = pvReadNumbers(Key, Default.x, Default.y, Default.z);
            return new Vector3(Numbers[0], Numbers[1], Numbers[2]);
        }

        private void pvWrite(string Key, params double[] Numbers)
        {
            ObjAttributes.WriteString(_ToolData, Key, LgTargetMath.NumbersToText(Numbers));
        }
        #endregion
    }
}
