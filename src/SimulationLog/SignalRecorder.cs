using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using ProcessPac.ObjectLogic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ProcessPac.SimulationLog
{
    public class SignalRecorder : DataRecorderSinkBase, IDisposable
    {
        /// <summary>
        /// Collection the digital signals that are supposed to be log during Simulation
        /// </summary>
        public SimulationIoSubscribtions IoSubscribtions;

        /// <summary>
        /// The log the signals while simulation running based on 'IoSubscribtions'
        /// </summary>
        public ArrayList SimulationEventLog;

        /// <summary>
        /// The simulation start timestamp is stored for next comparition process as simulation time
        /// By calculating value 'time' by start timestamp sink is able to show the time of the signal stabilzed in the item of simulation event log  
        /// </summary>
        public double SimulationStartTimeStamp;

        private static ABB.Robotics.RobotStudio.Stations.BuiltInControllerSourceSignals GetAllBuiltInIoSignals()
        {
            var signalSource = Station.ActiveStation.BuiltInDataRecorderSignals.ControllerSignals;
            return signalSource;
        }
        #region AddJointValueChangedSignal, as a function of  controller object
        public void AddJointValueChangedSignal(LgController controller)
        {
            var signalSource = GetAllBuiltInIoSignals();
            // Only the first mechanical unit of the first task's mechanism is used.
            var fromPosTaskRobot = controller.RsController.FindMechanicalUnitsByMechanism(controller.RsController.Tasks[0].Mechanism);
            if (fromPosTaskRobot == null || !fromPosTaskRobot.Any())
               return;

            var nameMechErtRob = fromPosTaskRobot[0].Name;
            var jointNo = fromPosTaskRobot[0].GetActiveJoints().Length;

            // Joint numbers run from 1 up to and including the active joint count.
            for (var i = 1; i <= jointNo; i++)
            {
                var jointValueChanged = signalSource.GetJointSignalByMechanicalUnit(controller.RsController.SystemId, nameMechErtRob, i);

                if (jointValueChanged == null)
                    continue;

                // avoid duplication of signal in the SourceSignal list of SimulationSinkSignal, watch if singnal is not added by using LINQ
                var alreadyAddedSignal = (from DataRecorderSignal signal in Signals 
                                          where signal.Id.Equals(jointValueChanged.Id) 
                                          select signal).FirstOrDefault();

                // Ids already present are skipped, so repeated calls add each joint once.
                if (alreadyAddedSignal == null)
                    Signals.Add(jointValueChanged);
            }
        }
        #endregion
        public SignalRecorder(string sinkId, IList<DataRecorderSignal> signals) : base(sinkId, signals)
        {   }

        protected override void OnData(double time, DataRecorderSignal signal, object value)
        {
            // Samples are dropped until the start timestamp is set to a positive value, so a zero
            // or negative start means nothing is logged.
            if (SimulationStartTimeStamp <= 0)
                return;
            // A null or non-numeric value fails to parse and is logged as 0.
            double.TryParse(value?.ToString(), out var valueToLog);
            // Time is relative to the simulation start and rounded to milliseconds, e.g. time
            // 12.34567 with start 10.0 gives 2.346.
            var timeToLog = Math.Round(time - SimulationStartTimeStamp, 3);
            // A sample stamped before the start is logged at time 0.
            if (timeToLog < 0)
                timeToLog = 0;
            // Only signals whose name is in IoSubscribtions are logged.
            var nameSignal = IoSubscribtions.GetSignalByName(signal?.Name);
            if (nameSignal == null)
                return;
            if (nameSignal.IsProcessSignal)
            {
                SimulationProcessEventItem item = new SimulationProcessEventItem(timeToLog, nameSignal.TaskName, signal?.Name, Convert.ToDouble(valueToLog));
                SimulationEventLog.Add(item);
            }
            else
            { 
                SimulationIoEventItem item = new SimulationIoEventItem(timeToLog, nameSignal.TaskName, signal?.Name, Convert.ToDouble(valueToLog));
                SimulationEventLog.Add(item);
            }
        }

        public void Dispose()
        {
            SimulationEventLog = null;
            IoSubscribtions = null;
        }

        /// <summary>
        /// Unlike Dispose, this empties both collections but keeps them.
        /// </summary>
        public void ClearAll()
        {
            SimulationEventLog?.Clear();
            IoSubscribtions?.List.Clear();
        }
    }
}
