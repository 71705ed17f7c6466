// Stand-in for the host's add-in SDK: the exceptions the host and controller throw, the base class of
// a hosted add-in, and the licence check. The licence stand-in always refuses.
using System;

namespace ABB.Robotics
{
    public class GeneralException : Exception
    {
        public GeneralException(string message) : base(message) { }
        public GeneralException(string message, Exception inner) : base(message, inner) { }
    }

    public class TimeoutException : Exception
    {
        public TimeoutException(string message) : base(message) { }
    }
}

namespace ABB.Robotics.RobotStudio
{
    /// <summary>Base of an add-in the host loads; the host calls OnLoad, CanActivate and OnActivate.</summary>
    public abstract class HostedAddInBase
    {
        private bool _deactivating;

        public virtual void OnLoad() { }
        public virtual bool OnActivate() { return true; }
        public virtual bool OnDeactivate() { return true; }

        public virtual bool CanActivate(out string reason)
        {
            reason = string.Empty;
            return true;
        }

        public virtual bool CanDeactivate(out string reason)
        {
            reason = string.Empty;
            return true;
        }

        /// <summary>Asks the host to deactivate the add-in: the host calls OnDeactivate once (not again while it runs).</summary>
        public void Deactivate()
        {
            if (_deactivating)
                return;
            _deactivating = true;
            try
            {
                string reason;
                if (CanDeactivate(out reason))
                    OnDeactivate();
            }
            finally
            {
                _deactivating = false;
            }
        }
    }

    public class LicenseInformation
    {
        public DateTime ExpirationDate { get; internal set; } = DateTime.MinValue;
    }

    /// <summary>Licence check of the host. No licence can be had here: every feature is refused.</summary>
    public static class LicenseValidator
    {
        public static bool IsValidLicenseAvailable(string feature)
        {
            return false;
        }

        /// <summary>No licence exists, so the information is left as it is (no expiry date).</summary>
        public static bool GetLicenseInformation(string feature, ref LicenseInformation information)
        {
            if (information == null)
                information = new LicenseInformation();
            return false;
        }
    }
}
