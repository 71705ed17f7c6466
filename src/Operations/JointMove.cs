/*
 * Builds a joint-space interpolation between the start and To items of a path segment, so a robot
 * and its active external axis units can be stepped through evenly spaced joint values. A
 * constructor reads robot and external axis values at both ends and fills unused external start
 * slots with the units' present joint values. It then derives a step count from the largest
 * single-joint difference divided by the allowed step size and computes per-joint increments.
 * Callers read Count and call JumpToIndex with indices 0 to Count - 1 to place the mechanisms, and
 * setting Count recomputes the increments. DataValid stays false when a robot axis array is null.
 */
using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ObjectLogic;
using ProcessPac.ppUserControls;
using Math = System.Math;

namespace ProcessPac.Operations
{
    /// <summary>
    /// This class provides functionality to create a joint path for the robot
    /// </summary>
    public class JointMove
    {
        /// <summary>
        /// External axis slots holding this value count as having no value and are skipped when
        /// differences and increments are computed and when units are moved.
        /// </summary>
        private const double cAXIS_NOT_USED = 9000000000.0;
        /// <summary>
        /// Six-slot external axis arrays, indexed by logical axis minus 7; unused slots of the
        /// start array are filled from the units' current joints.
        /// </summary>
        private double[] _ExtAxValuesStart;
        private double[] _ExtAxValuesTo;
        /// <summary>
        /// Robot joint values at the segment ends; they stay null in ext-only mode, where
        /// CalcIncrement and JumpToIndex skip the robot.
        /// </summary>
        private double[] _RobAxValuesStart;
        private double[] _RobAxValuesTo;
        /// <summary>
        /// Per-step increments, so step Index sits at start + increment * Index and step Count - 1
        /// reaches To.
        /// </summary>
        private double[] _RobAxIncrement;
        private double[] _ExtAxIncrement;
        private RsTask _Task;
        /// <summary>
        /// Active workpiece or external axis units of the task, gathered once in the constructor
        /// and shared by the moving and filling helpers.
        /// </summary>
        private ArrayList _ActiveExtAxMechUnits;
        private bool _MoveExtAxOnly;
        /// <summary>
        /// Number of positions including both ends; the constructors keep it at least 5 unless
        /// MaxJointIncrements is smaller.
        /// </summary>
        private int _Count = 5;

        /// <summary> Indicator to check if the calulated JointMove parameters are valid. </summary>
        public bool DataValid;

        /// <summary>
        /// Constructor for Joint Move
        /// </summary>
        /// <param name="ToolRobSegment">The path segment</param>
        /// <param name="MaxDistOri">Max distance / angle between the start orientation and the target orientation </param>
        /// <param name="MoveExtAxOnly">If true move only the ExtAx, else also the main robot</param>
        /// <param name="MaxJointIncrements">Max number of joint movements to move from one orientation to the other</param>
        public JointMove( PathSegment ToolRobSegment, double MaxDistOri, bool MoveExtAxOnly, int MaxJointIncrements )
        {
            // Set true only after all arrays and increments exist; the early returns leave it
            // false.
            DataValid = false;
            _MoveExtAxOnly = MoveExtAxOnly;
            double nMaxJointSteps = 5;

            _Task = LgTask.GetRsTask( ToolRobSegment.Start.PathProcedure );
            _ActiveExtAxMechUnits = GetActiveExtAxMechUnits( _Task );
            // Only ext ax movements
            if( _MoveExtAxOnly )
            {
                _ExtAxValuesTo = ExtAxisValues( ToolRobSegment.To );

                _ExtAxValuesStart = ExtAxisValues( ToolRobSegment.Start);
                ReplaceUnusedAxesWithPresent(ref _ExtAxValuesStart );
                // In ext-only mode the step count comes from the external axes alone, and the
                // robot arrays stay null.
                nMaxJointSteps = MaxTotRotation( ref _ExtAxValuesStart, ref _ExtAxValuesTo ) / MaxDistOri;
            }
            else
            {
                // If the robot To values are null the constructor returns here with DataValid
                // false.
                GetRobotAxisToValue( ToolRobSegment );
                if( _RobAxValuesTo == null )
                    return;
                _ExtAxValuesTo = ExtAxisValues( ToolRobSegment.To );
                GetRobotAxisStartValue( ToolRobSegment );
                
                if( _RobAxValuesStart == null )
                    return;
                _ExtAxValuesStart = ExtAxisValues( ToolRobSegment.Start );
                ReplaceUnusedAxesWithPresent(ref _ExtAxValuesStart);

                // The larger of the robot and external maximum single-joint differences sets the
                // step count; for example robot 0.73, external 0.2 and MaxDistOri 0.1 give 7.3.
                double NoRobSteps = MaxTotRotation( ref _RobAxValuesStart, ref _RobAxValuesTo );
                double NoExtSteps = MaxTotRotation( ref _ExtAxValuesStart, ref _ExtAxValuesTo );
                if( NoRobSteps > NoExtSteps )
                    nMaxJointSteps = NoRobSteps / MaxDistOri;
                else
                    nMaxJointSteps = NoExtSteps / MaxDistOri;
            }
            // Truncating 7.3 gives 7, and adding 1 for the start position makes 8; the floor of 5
            // is applied before the MaxJointIncrements cap, so a cap below 5 wins.
            _Count = (int) nMaxJointSteps + 1;
            if( _Count < 5 )
                _Count = 5;
            if( _Count > MaxJointIncrements )
                _Count = MaxJointIncrements;
            // Count positions span Count - 1 intervals, so the increments divide by Count - 1:
            // moving from 0 to 0.7 with Count 8 gives a step of 0.1.
            CalcIncrement( _Count - 1 );
            DataValid = true;
        }

        /// <summary>
        /// Stores the robot joint values of the segment's To item in _RobAxValuesTo, or null when
        /// the inverse kinematics solve fails.
        /// </summary>
        private async void GetRobotAxisToValue( PathSegment pToRobSegment )
        {
            _RobAxValuesTo = await RobotAxisValues( pToRobSegment.To );
        }

        /// <summary>
        /// Stores the robot joint values of the segment's start item in _RobAxValuesStart, or null
        /// when the solve fails.
        /// </summary>
        private async void GetRobotAxisStartValue( PathSegment pToRobSegment )
        {
            _RobAxValuesStart = await RobotAxisValues( pToRobSegment.Start );
        }

        /// <summary>
        /// Constructor for Joint Move
        /// </summary>
        /// <param name="ObjSegment">The path segment (Box position)</param>
        /// <param name="ToolRobSegment">The path segment (Robot tool position)</param>
        /// <param name="MaxDistOri">Max distance / angle between the start orientation and the target orientation </param>
        /// <param name="MaxJointIncrements">Max number of joint movements to move from one orientation to the other</param>
        public JointMove( PathSegment ObjSegment, PathSegment ToolRobSegment, double MaxDistOri, int MaxJointIncrements )
        {
            DataValid = false;
            _Task = LgTask.GetRsTask( ToolRobSegment.Start.PathProcedure );
            _ActiveExtAxMechUnits = GetActiveExtAxMechUnits( _Task );
            // The object segment is moved to its To position before the robot To values are read,
            // and to its Start before the start values, pairing each robot read with the matching
            // object position.
            CheckTargetPositionJumpTo( ObjSegment );
            GetRobotAxisToValue( ToolRobSegment );
            if( _RobAxValuesTo == null )
                return;
            _ExtAxValuesTo = ExtAxisValues( ToolRobSegment.To );
            CheckStartPositionJumpTo( ObjSegment );
            GetRobotAxisStartValue( ToolRobSegment );
            if( _RobAxValuesStart == null )
                return;
            _ExtAxValuesStart = ExtAxisValues( ToolRobSegment.Start );
            ReplaceUnusedAxesWithPresent(ref _ExtAxValuesStart );
            // From here the step count, clamping and increments follow the same path as the other
            // constructor.
            double NoRobSteps = MaxTotRotation( ref _RobAxValuesStart, ref _RobAxValuesTo );
            double NoExtSteps = MaxTotRotation( ref _ExtAxValuesStart, ref _ExtAxValuesTo );
            double nMaxJointSteps;
            if( NoRobSteps > NoExtSteps )
                nMaxJointSteps = NoRobSteps / MaxDistOri;
            else
                nMaxJointSteps = NoExtSteps / MaxDistOri;
            _Count = (int) nMaxJointSteps + 1;
            if( _Count < 5 )
                _Count = 5;
            if( _Count > MaxJointIncrements )
                _Count = MaxJointIncrements;
            CalcIncrement( _Count - 1 );
            DataValid = true;
        }

        /// <summary>
        /// Moves the object segment's start item and logs an error when JumpTo reports failure.
        /// </summary>
        private static async void CheckStartPositionJumpTo( PathSegment ObjSegment )
        {
            if( ! await ObjSegment.Start.JumpTo( false ) )
                Helper.OutputLog( LogMessageSeverity.Error, "JointMove", Properties.Resources.OUTPUT_FailedToMoveObjectRobot );
        }

        /// <summary>
        /// Moves the object segment's To item and logs an error when JumpTo reports failure.
        /// </summary>
        private static async void CheckTargetPositionJumpTo( PathSegment ObjSegment )
        {
            if( ! await ObjSegment.To.JumpTo( false ) )
                Helper.OutputLog( LogMessageSeverity.Error, "JointMove", Properties.Resources.OUTPUT_FailedToMoveObjectRobot );
        }

        /// <summary>
        /// Setting Count recomputes the increments, so indices 0 to value - 1 still run from start
        /// to To.
        /// </summary>
        public int Count
        {
            get
            {
                return _Count;
            }
            set
            {
                _Count = value;
                CalcIncrement( _Count - 1 );
            }
        }

        public bool HasActiveExtAxMechUnits
        {
            get
            {
                if( _ActiveExtAxMechUnits.Count > 0 )
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Places every active external unit and, unless in ext-only mode, a robot-type task
        /// mechanism at step Index; a failure in one part makes the result false but does not stop
        /// the other part.
        /// </summary>
        public bool JumpToIndex( int Index )
        {
            bool RetValue = true;

            if( _ActiveExtAxMechUnits.Count > 0 )
            {
                // Slots whose increment is 0, because they are unused at either end, stay at their
                // start value.
                double[] NextExtAxValues = new double[_ExtAxValuesStart.Length];
                for( int i = 0; i < _ExtAxValuesStart.Length; i++ )
                    NextExtAxValues[i] = _ExtAxValuesStart[i] + _ExtAxIncrement[i] * Index;
                if( !MoveActiveExtAxMechUnits( NextExtAxValues ) )
                    RetValue = false;
            }
            if( !_MoveExtAxOnly ) {
                Mechanism TaskMechanism = _Task.Mechanism;
                // The robot joints are set only when the task mechanism is of robot type.
                if( TaskMechanism.MechanismType == MechanismType.Robot ) {
                    double[] NextRobAxValues = new double[_RobAxValuesStart.Length];
                    for( int i = 0; i < _RobAxValuesStart.Length; i++ )
                        NextRobAxValues[i] = _RobAxValuesStart[i] + _RobAxIncrement[i] * Index;
                    if( !TaskMechanism.SetJointValues( NextRobAxValues, false ) )
                        RetValue = false;   // Something is wrong
                }
            }
            return RetValue;
        }

        /// <summary>
        /// For each unit the current joint values are read, and only joints with a positive logical
        /// axis are overwritten from ExtAxValues, so logical axis 7 reads slot 0; an unused slot
        /// keeps the current joint value and logs an error.
        /// </summary>
        private bool MoveActiveExtAxMechUnits( double[] ExtAxValues )
        {
            bool RetValue = true;

            for( int i = 0; i < _ActiveExtAxMechUnits.Count; i++ )
            {
                RsMechanicalUnit ExtAxMechUnit = (RsMechanicalUnit) _ActiveExtAxMechUnits[i];
                int[] MechanismJointIndex = ExtAxMechUnit.GetMechanismJointIndex();
                int[] LogicalAxis = ExtAxMechUnit.GetLogicalAxis();
                double[] JointValues = ExtAxMechUnit.Mechanism.GetJointValues();
                for( int j = 0; j < MechanismJointIndex.Length; j++ )
                    if( LogicalAxis[j] > 0 ) {
                        if( ExtAxValues[LogicalAxis[j] - 7] != cAXIS_NOT_USED )
                            JointValues[MechanismJointIndex[j]] = ExtAxValues[LogicalAxis[j] - 7];
                        else
                            Helper.OutputLog( LogMessageSeverity.Error, "JumpTo",
                                              ExtAxMechUnit.Mechanism.Name + " LogicalAxis: " + LogicalAxis[j].ToString() + Properties.Resources.OUTPUT_HasNoValue );
                    }
                // The whole joint array is written back after cleaning by Helper.CleanJointValues;
                // any failing unit makes the result false while later units are still moved.
                if( !ExtAxMechUnit.Mechanism.SetJointValues( Helper.CleanJointValues( JointValues ), false ) )
                    RetValue = false;
            }
            return RetValue;
        }

        /// <summary>
        /// Fills unused start slots with the unit's present joint value, so those axes interpolate
        /// from where they are; when the To slot is also unused the increment stays 0 and the axis
        /// holds still.
        /// </summary>
        private void ReplaceUnusedAxesWithPresent( ref double[] ExtAxValues )
        {
            for( int i = 0; i < _ActiveExtAxMechUnits.Count; i++ )
            {
                RsMechanicalUnit ExtAxMechUnit = (RsMechanicalUnit) _ActiveExtAxMechUnits[i];
                int[] MechanismJointIndex = ExtAxMechUnit.GetMechanismJointIndex();
                int[] LogicalAxis = ExtAxMechUnit.GetLogicalAxis();
                double[] JointValues = ExtAxMechUnit.Mechanism.GetJointValues();
                for( int j = 0; j < MechanismJointIndex.Length; j++ )
                    if( LogicalAxis[j] > 0 && ExtAxValues[LogicalAxis[j] - 7] == cAXIS_NOT_USED )
                        ExtAxValues[LogicalAxis[j] - 7] = JointValues[MechanismJointIndex[j]];
            }
        }

        /// <summary>
        /// Keeps only units of workpiece or external axis type whose activation mode is Active, so
        /// inactive units are never moved.
        /// </summary>
        private ArrayList GetActiveExtAxMechUnits( RsTask Task )
        {
            ArrayList ActiveExtAx = new ArrayList();
            foreach( RsMechanicalUnit MechUnit in RsIrc5Controller.FindMechanicalUnitsByTask( Task ) )
                if( MechUnit.MechanicalUnitType == MechanicalUnitType.Workpiece || MechUnit.MechanicalUnitType == MechanicalUnitType.ExternalAxis )
                    if( MechUnit.ActivationMode == MechanicalUnitActivationMode.Active )
                        ActiveExtAx.Add( MechUnit );
            return ActiveExtAx;
        }

        /// <summary>
        /// Calc. the joint value increment (dif/no hops)
        /// </summary>
        /// <param name="NoIncerements">No increments</param>
        public void CalcIncrement( int NoIncerements )
        {
            // Robot increments are skipped in ext-only mode, where the robot arrays are null.
            if( ! _MoveExtAxOnly ) {
                _RobAxIncrement = new double[_RobAxValuesStart.Length];
                for( int i = 0; i < _RobAxValuesStart.Length; i++ )
                    _RobAxIncrement[i] = (_RobAxValuesTo[i] - _RobAxValuesStart[i]) / NoIncerements;
            }
            _ExtAxIncrement = new double[_ExtAxValuesStart.Length];
            // Slots unused at either end keep the default increment of 0.
            for( int i = 0; i < _ExtAxValuesStart.Length; i++ )
                if( _ExtAxValuesStart[i] != cAXIS_NOT_USED && _ExtAxValuesTo[i] != cAXIS_NOT_USED )
                    _ExtAxIncrement[i] = (_ExtAxValuesTo[i] - _ExtAxValuesStart[i]) / NoIncerements;
        }
        /// <summary>
        /// Get the robot angles for the respective PathItem target
        /// </summary>
        /// <param name="pItem"></param>
        /// <returns></returns>
        private async Task<double[]> RobotAxisValues( PathItem pItem )
        {
            // Six joint values; an ItemType other than 1 or 2 returns all zeros.
            double[] RobAxValues = new double[6];
            // Type 1 items are solved by inverse kinematics for their target and tool; when
            // external units are active the item is jumped to first.
            if( pItem.ItemType == 1 ) {
                if( _ActiveExtAxMechUnits.Count > 0 )
                    await pItem.JumpTo( true );
                // When the solve fails a debug line is written and null is returned.
                if( ! _Task.Mechanism.CalculateInverseKinematics( pItem.LgTarget.Target, pItem.Tool, true, out RobAxValues ) )
                {
                    Helper.OutputLogDebug( "CalculateInverseKinematics failed" );
                    return null;
                }
            }
            else if( pItem.ItemType == 2 )
                RobAxValues = pItem.JointTarget.GetRobotAxes( true ).GetAxisValues();
            return RobAxValues;
        }

        /// <summary>
        /// Get the External axis values for the respective PathItem target
        /// </summary>
        /// <param name="pItem"></param>
        /// <returns>External axis values</returns>
        private double[] ExtAxisValues( PathItem pItem )
        {
            // ItemType 1 reads the robtarget's external axes and type 2 reads the joint target's;
            // any other type gives six zeros.
            double[] ExtAxValues = new double[6];
            if( pItem.ItemType == 1 )
            {
                ExternalAxisValues _ExtAxValues = pItem.LgTarget.Target.RobTarget.GetExternalAxes( true );
                ExtAxValues = _ExtAxValues.GetAxisValues();
            }
            else if( pItem.ItemType == 2 )
                ExtAxValues = pItem.JointTarget.GetExternalAxes( true ).GetAxisValues();
            return ExtAxValues;
        }

        /// <summary>
        /// Get largest joint differences
        /// </summary>
        /// <param name="Start">values from</param>
        /// <param name="To">Values to</param>
        /// <returns>The largest difference found</returns>
        private double MaxTotRotation( ref double[] Start, ref double[] To )
        {
            // Only slots used at both ends count; for example differences of 0.2 and 0.5 give 0.5.
            double Max = 0;
            try
            {
                for( int i = 0; i < Start.Length; i++ )
                    if( Start[i] != cAXIS_NOT_USED && To[i] != cAXIS_NOT_USED )
                    {
                        double Dif = Math.Abs( To[i] - Start[i] );
                        if( Dif > Max )
                            Max = Dif;
                    }
                return Max;
            }
            catch
            {
                // If To is shorter than Start, the out-of-range index is caught and 0 is returned,
                // so that side has no influence on the step count.
                return 0.0;
            }
        }
    }
}
