// Stand-in for the robot controller SDK's connection side: finding the virtual controllers of the
// station (NetworkScanner), connecting to one (Controller), mastership, the virtual teach pendant's
// mode switch (VirtualPanel) and the controller's event log. All of it works on the in-memory
// controllers of VirtualControllerStore.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ABB.Robotics.Controllers.EventLogDomain;
using ABB.Robotics.Controllers.RapidDomain;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;

namespace ABB.Robotics.Controllers
{
    public enum ConnectionType { Standalone }

    public enum ControllerOperatingMode { Auto, ManualReducedSpeed, ManualFullSpeed }

    public enum Level { Normal }

    public class ConnectionChangedEventArgs : EventArgs
    {
        internal ConnectionChangedEventArgs(bool connected)
        {
            Connected = connected;
        }

        public bool Connected { get; }
    }

    /// <summary>What the scanner knows of a controller before connecting to it.</summary>
    public class ControllerInfo
    {
        internal readonly RsIrc5Controller Rs;

        internal ControllerInfo(RsIrc5Controller rs)
        {
            Rs = rs;
            SystemId = rs.SystemId;
            Name = rs.Name;
            BaseDirectory = new DirectoryInfo(rs.SystemPath);
        }

        public string SystemId { get; }
        public string Name { get; }
        public DirectoryInfo BaseDirectory { get; }
    }

    /// <summary>A connection to one virtual controller.</summary>
    public class Controller : IDisposable
    {
        internal readonly VirtualController Vc;
        internal int HeldMasterships;
        bool _connected = true;

        internal Controller(VirtualController vc)
        {
            Vc = vc;
            Rapid = new Rapid(this);
        }

        public static Controller Connect(ControllerInfo info, ConnectionType type, bool shared)
        {
            // The type and shared arguments are ignored, and this stub only looks up the in-memory
            // controller of the station, whereas the SDK opens a connection of the kind that type
            // asks for.
            return new Controller(VirtualControllerStore.Get(info.Rs));
        }

        /// <summary>True until Logoff, while the station controller's system runs.</summary>
        public bool Connected => _connected && Vc.Rs.SystemState == SystemState.Started;
        public string Name => Vc.Rs.Name;
        public ControllerOperatingMode OperatingMode => Vc.Mode;
        public Level RunLevel => Level.Normal;
        public Rapid Rapid { get; }
        public EventLog EventLog => Vc.Log;

        public event EventHandler<ConnectionChangedEventArgs> ConnectionChanged;

        /// <summary>Ends the connection and gives back the mastership it still holds.</summary>
        public void Logoff()
        {
            if (!_connected)
                return;
            _connected = false;
            Vc.Masters -= HeldMasterships;
            HeldMasterships = 0;
            ConnectionChanged?.Invoke(this, new ConnectionChangedEventArgs(false));
        }

        public void Dispose()
        {
            Logoff();
        }
    }

    /// <summary>Write access to RAPID, held until disposed.</summary>
    public sealed class Mastership : IDisposable
    {
        Controller _c;

        Mastership(Controller c)
        {
            _c = c;
        }

        public static Mastership Request(Controller controller)
        {
            if (!controller.Connected)
                throw new GeneralException(controller.Name + ": not connected");
            // This stub never refuses a request: it only counts holders, so several connections
            // can hold mastership at once, whereas on a controller one client holds mastership at
            // a time and a request made while another holds it fails.
            controller.Vc.Masters++;
            controller.HeldMasterships++;
            return new Mastership(controller);
        }

        public void Release()
        {
            if (_c == null)
                return;
            if (_c.HeldMasterships > 0)
            {
                _c.HeldMasterships--;
                _c.Vc.Masters--;
            }
            _c = null;
        }

        public void Dispose()
        {
            Release();
        }
    }

    /// <summary>The virtual teach pendant's mode switch.</summary>
    public sealed class VirtualPanel : IDisposable
    {
        Controller _c;

        VirtualPanel(Controller c)
        {
            _c = c;
        }

        public static VirtualPanel Attach(Controller controller)
        {
            if (!controller.Connected)
                throw new GeneralException(controller.Name + ": not connected");
            return new VirtualPanel(controller);
        }

        public void ChangeMode(ControllerOperatingMode mode)
        {
            if (_c == null)
                throw new ObjectDisposedException(nameof(VirtualPanel));
            _c.Vc.SetMode(mode);
        }

        public void Dispose()
        {
            _c = null;
        }
    }
}

namespace ABB.Robotics.Controllers.Discovery
{
    [Flags]
    public enum NetworkScannerSearchCriterias { Real = 1, Virtual = 2 }

    /// <summary>Finds one virtual controller for each controller of the active station whose system runs.</summary>
    public class NetworkScanner
    {
        ControllerInfo[] _found = new ControllerInfo[0];

        public void Scan()
        {
            var found = new List<ControllerInfo>();
            if (Project.ActiveProject is Station station)
                foreach (RsIrc5Controller rs in station.Irc5Controllers)
                    if (rs.SystemState == SystemState.Started)
                        found.Add(new ControllerInfo(rs));
            _found = found.ToArray();
        }

        public ControllerInfo[] GetControllers(NetworkScannerSearchCriterias criterias)
        {
            // Only the virtual controllers found by the last Scan are returned, and asking only
            // for Real gives an empty array, whereas the SDK's scanner also lists the real
            // controllers it finds on the network.
            return (criterias & NetworkScannerSearchCriterias.Virtual) != 0 ? (ControllerInfo[])_found.Clone() : new ControllerInfo[0];
        }
    }
}

namespace ABB.Robotics.Controllers.EventLogDomain
{
    public class EventLogMessage
    {
        internal EventLogMessage(int number, string title)
        {
            Number = number;
            Title = title;
        }

        public int Number { get; }
        public string Title { get; }

        public override string ToString()
        {
            return Number + " " + Title;
        }
    }

    public class MessageWrittenEventArgs : EventArgs
    {
        internal MessageWrittenEventArgs(EventLogMessage message)
        {
            Message = message;
        }

        public EventLogMessage Message { get; }
    }

    /// <summary>The controller's event log; MessageWritten comes on the controller's own thread.</summary>
    public class EventLog
    {
        public event EventHandler<MessageWrittenEventArgs> MessageWritten;

        internal void Write(int number, string title)
        {
            var message = new EventLogMessage(number, title);
            var handler = MessageWritten;
            if (handler != null)
                ThreadPool.QueueUserWorkItem(_ => handler(this, new MessageWrittenEventArgs(message)));
        }
    }
}
