// Stand-in for the host SDK's simulation and synchronisation enums (ABB.Robotics.RobotStudio.Stations).
namespace ABB.Robotics.RobotStudio.Stations
{
    public enum SimulationState { Stopped, Starting, Running, Paused, Stopping }

    public enum LogEntrySeverity { Information, Warning, Error }

    /// <summary>Direction of a synchronisation between the station and the controller.</summary>
    public enum SyncDirection { ToController, ToStation, PcToController = ToController }
}
