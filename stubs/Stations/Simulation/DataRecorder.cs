// Stand-in for the host SDK's simulation data recorder, collision detector and program-position events
// (ABB.Robotics.RobotStudio.Stations): sinks that receive signal samples while a simulation runs.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ABB.Robotics.RobotStudio.Stations
{
    /// <summary>A recorded signal: a joint of a mechanical unit, or an I/O signal of a controller.</summary>
    public class DataRecorderSignal
    {
        internal DataRecorderSignal(string id, string name) { Id = id; Name = name; }

        public string Id { get; }
        public string Name { get; }
        internal string SystemId { get; set; }
        internal string MechanicalUnitName { get; set; }
        internal int JointNumber { get; set; }
    }

    /// <summary>A receiver of samples: OnData is called for each sample of its Signals (and for each I/O change).</summary>
    public abstract class DataRecorderSinkBase
    {
        protected DataRecorderSinkBase(string id, IList<DataRecorderSignal> signals)
        {
            Id = id;
            Signals = signals ?? new List<DataRecorderSignal>();
        }

        public string Id { get; }
        public IList<DataRecorderSignal> Signals { get; }

        /// <param name="time">simulation time in seconds.</param>
        protected virtual void OnData(double time, DataRecorderSignal signal, object value) { }

        internal void Post(double time, DataRecorderSignal signal, object value) => OnData(time, signal, value);
    }

    public class DataRecorder
    {
        public List<DataRecorderSinkBase> Sinks { get; } = new List<DataRecorderSinkBase>();
    }

    /// <summary>The controllers' built-in signals of a station.</summary>
    public class BuiltInControllerSourceSignals
    {
        private readonly Station _station;
        internal BuiltInControllerSourceSignals(Station station) { _station = station; }

        /// <summary>The joint signal (joint 1..n) of a mechanical unit of the controller with that system id; null when there is none.</summary>
        public DataRecorderSignal GetJointSignalByMechanicalUnit(string systemId, string mechanicalUnitName, int jointNumber)
        {
            RsMechanicalUnit unit = _station.Irc5Controllers.Where(c => c.SystemId == systemId).SelectMany(c => c.Tasks)
                .SelectMany(t => t.MechanicalUnits).FirstOrDefault(u => u.Name == mechanicalUnitName);
            if (unit == null || jointNumber < 1 || jointNumber > unit.GetMechanismJointIndex().Length) return null;
            return new DataRecorderSignal(systemId + "/" + mechanicalUnitName + "/J" + jointNumber, mechanicalUnitName + " J" + jointNumber)
            { SystemId = systemId, MechanicalUnitName = mechanicalUnitName, JointNumber = jointNumber };
        }
    }

    /// <summary>A place in a RAPID module: rows and columns are 1-based lines and characters of the module text.</summary>
    public class ProgramPosition
    {
        public ProgramPosition(string module, string routine, int beginRow, int beginColumn, int endRow, int endColumn)
        {
            Module = module; Routine = routine; BeginRow = beginRow; BeginColumn = beginColumn; EndRow = endRow; EndColumn = endColumn;
        }

        public string Module { get; }
        public string Routine { get; }
        public int BeginRow { get; }
        public int BeginColumn { get; }
        public int EndRow { get; }
        public int EndColumn { get; }
        public override string ToString() => Module + "/" + Routine + " " + BeginRow + ":" + BeginColumn;
    }

    public class ProgramPositionEventArgs : EventArgs
    {
        public ProgramPositionEventArgs(ProgramPosition position) { Position = position; }

        public ProgramPosition Position { get; }
        /// <summary>The station task whose program pointer moved.</summary>
        internal RsTask Task { get; set; }
    }

    public class CollisionSet : ProjectObject
    {
    }

    public enum CollisionType { Collision, NearMiss }

    public class CollisionEventArgs : EventArgs
    {
        internal CollisionEventArgs(CollisionSet set, GraphicComponent first, GraphicComponent second, CollisionType type)
        {
            CollisionSet = set; FirstPart = first; SecondPart = second; CollisionEvent = type;
        }

        public CollisionSet CollisionSet { get; }
        public GraphicComponent FirstPart { get; }
        public GraphicComponent SecondPart { get; }
        public CollisionType CollisionEvent { get; }
    }

    public delegate void CollisionEventHandler(object sender, CollisionEventArgs e);

    /// <summary>Collision detection between the objects of collision sets. The stand-in station defines no collision
    /// sets, so no collision is ever raised.</summary>
    public static class CollisionDetector
    {
        public static event CollisionEventHandler Collision;
    }
}
