/*
 * Keeps the station's controller infos and finds one by station index, by system folder or by
 * station controller. A station controller is matched by system id first and by full system path
 * after that. Activating events hooks each listed virtual controller's ConnectionChanged, and only
 * a lost connection is passed on as ControllerDisconnected. Controllers listed or given a virtual
 * controller after activation are not hooked until events are deactivated and activated again.
 * Dispose unhooks before it clears the list.
 */
#region

using System;
using System.Collections;
using System.IO;

using ABB.Robotics.Controllers;
using ABB.Robotics.RobotStudio.Stations;

#endregion

namespace ProcessPac.CAPI
{
    /// <summary>
    /// The station's controllers with the virtual controllers found for them. While the events
    /// are active, a virtual controller losing its connection raises ControllerDisconnected.
    /// </summary>
    public class PpRsVirtControllers : IEnumerable, IDisposable
    {
        public PpRsControllerInfoList List = new PpRsControllerInfoList();

        public event EventHandler ControllerDisconnected;

        /// <summary>
        /// Guards both directions, so a second activation does not add the handler twice, which
        /// would raise ControllerDisconnected twice for one disconnect.
        /// </summary>
        private bool _EventsActive;

        public PpRsVirtControllers() { }

        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }

        public void Dispose()
        {
            // Must come before Clear, since the loop reaches the controllers to unhook only
            // through the list.
            DeactivateVirtControllerEvents();
            List.Clear();
        }

        #region Lookup

        /// <summary>
        /// By the controller's index in the station; null when not listed.
        /// </summary>
        public PpRsControllerInfo FindRsControllerInfo(int ControllerIndex)
        {
            foreach (PpRsControllerInfo Info in List)
            {
                if (Info.ControllerIndex == ControllerIndex)
                    return Info;
            }
            return null;
        }

        /// <summary>
        /// By the system folder of the controller (the virtual controller's base directory).
        /// </summary>
        public PpRsControllerInfo FindRsControllerInfo(string BaseDirectory)
        {
            string Wanted = pvNormalize(BaseDirectory);
            foreach (PpRsControllerInfo Info in List)
            {
                // Trailing separators and case are ignored, so "C:\Systems\IRC5_1\" matches
                // "c:\systems\irc5_1".
                if (string.Compare(pvNormalize(Info.BaseDirectory), Wanted, StringComparison.OrdinalIgnoreCase) == 0)
                    return Info;
            }
            return null;
        }

        /// <summary>
        /// By the station controller: its system id, or its system folder when the id is not
        /// known.
        /// </summary>
        public PpRsControllerInfo FindRsControllerInfo(RsIrc5Controller Controller)
        {
            if (Controller == null)
                return null;
            foreach (PpRsControllerInfo Info in List)
            {
                // An empty id is skipped so that an info with no id never matches a controller
                // whose id is also empty.
                if (!string.IsNullOrEmpty(Info.SystemId) && Info.SystemId == Controller.SystemId)
                    return Info;
            }
            return FindRsControllerInfo(Path.GetFullPath(Controller.SystemPath));
        }

        public bool ContainsRsController(string BaseDirectory)
        {
            return FindRsControllerInfo(BaseDirectory) != null;
        }

        public Controller GetVirtController(int ControllerIndex)
        {
            PpRsControllerInfo Info = FindRsControllerInfo(ControllerIndex);
            return Info != null ? Info.VirtController : null;
        }

        public Controller GetVirtController(string BaseDirectory)
        {
            PpRsControllerInfo Info = FindRsControllerInfo(BaseDirectory);
            return Info != null ? Info.VirtController : null;
        }

        public bool HasProductionManager(int ControllerIndex)
        {
            PpRsControllerInfo Info = FindRsControllerInfo(ControllerIndex);
            return Info != null && Info.HasProductionManager;
        }

        #endregion

        #region Events

        public void ActivateVirtControllerEvents()
        {
            if (_EventsActive)
                return;
            foreach (PpRsControllerInfo Info in List)
            {
                if (Info.VirtController != null)
                    Info.VirtController.ConnectionChanged += pvConnectionChanged;
            }
            _EventsActive = true;
        }

        public void DeactivateVirtControllerEvents()
        {
            if (!_EventsActive)
                return;
            foreach (PpRsControllerInfo Info in List)
            {
                if (Info.VirtController != null)
                    Info.VirtController.ConnectionChanged -= pvConnectionChanged;
            }
            _EventsActive = false;
        }

        private void pvConnectionChanged(object sender, ConnectionChangedEventArgs e)
        {
            // Reconnects raise nothing; the sender is this collection, not the controller that was
            // lost.
            if (!e.Connected)
                ControllerDisconnected?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        private static string pvNormalize(string Directory)
        {
            // Null becomes empty, so a missing folder matches only another missing or empty one;
            // "C:\" becomes "C:".
            return (Directory ?? string.Empty).TrimEnd('\\', '/');
        }
    }
}
