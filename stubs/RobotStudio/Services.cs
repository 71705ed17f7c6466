// Stand-in for the host's services: the output window's logger (each message also goes to standard
// output), the options store, and the quantities with their measuring units (lengths and angles).
using System;
using System.Collections.Generic;

namespace ABB.Robotics.RobotStudio
{
    public enum LogMessageSeverity
    {
        Information,
        Warning,
        Error,
        Debug
    }

    public class LogMessage
    {
        public LogMessage(string text, string category, LogMessageSeverity severity)
        {
            Text = text ?? string.Empty;
            Category = category ?? string.Empty;
            Severity = severity;
        }

        public string Text { get; }
        public string Category { get; }
        public LogMessageSeverity Severity { get; }
    }

    /// <summary>The host's output window. Each message is also written to standard output.</summary>
    public static class Logger
    {
        private static readonly object _lock = new object();

        /// <summary>Category key to caption shown in the output window.</summary>
        public static Dictionary<string, string> CategoryCaptions { get; } = new Dictionary<string, string>();

        public static void AddMessage(LogMessage message)
        {
            if (message == null)
                return;
            string caption;
            if (!CategoryCaptions.TryGetValue(message.Category, out caption))
                caption = message.Category;
            lock (_lock)
            {
                Console.Out.WriteLine("[{0}] {1}: {2}", message.Severity, caption, message.Text);
                Console.Out.Flush();
            }
            Output?.Invoke("[" + message.Severity + "] " + caption + ": " + message.Text);
        }

        /// <summary>Where the host's window shows the messages (set once its Output window exists).</summary>
        internal static Action<string> Output;
    }

    /// <summary>The host's options, by group and key. Unknown keys read as null.</summary>
    public static class Options
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>
        {
            { "RobotStudio/Mechanism.ApproachVector", 2 },
            { "RobotStudio/Mechanism.TravelVector", 0 },
            { "RobotStudio/Graphics.FrameSize.Current", 0.1 },
            { "RobotStudio/Graphics.SelectionPreview", true },
            { "RobotStudio/Geometry.AutoPath.MaxGap", 0.0001 },
            { "RobotStudio/OutputWindow.ActivateOnError", true },
        };

        public static object GetValue(string group, string key)
        {
            object value;
            return _values.TryGetValue(group + "/" + key, out value) ? value : null;
        }

        public static void SetValue(string group, string key, object value)
        {
            _values[group + "/" + key] = value;
        }
    }

    public enum BuiltinQuantity
    {
        None,
        Length,
        Distance,
        Position,
        Angle
    }

    /// <summary>A unit of a quantity: SI value = unit value * FactorToSI.</summary>
    public class MeasuringUnit
    {
        public MeasuringUnit(string name, string displayName, double factorToSI)
        {
            Name = name;
            DisplayName = displayName;
            FactorToSI = factorToSI;
        }

        public string Name { get; }
        public string DisplayName { get; }
        public double FactorToSI { get; }

        public double ConvertToSI(double value)
        {
            return value * FactorToSI;
        }

        public double ConvertFromSI(double value)
        {
            return value / FactorToSI;
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }

    /// <summary>
    /// A physical quantity with the units the user can pick. The active unit is the SI unit
    /// (m, rad) until another of MeasuringUnits is made active.
    /// </summary>
    public class Quantity
    {
        public static Quantity Length { get; } = new Quantity(
            new MeasuringUnit("m", "m", 1.0), new MeasuringUnit("mm", "mm", 0.001),
            new MeasuringUnit("cm", "cm", 0.01), new MeasuringUnit("in", "in", 0.0254));

        public static Quantity Angle { get; } = new Quantity(
            new MeasuringUnit("rad", "rad", 1.0), new MeasuringUnit("deg", "deg", System.Math.PI / 180.0));

        private MeasuringUnit _active;

        private Quantity(params MeasuringUnit[] units)
        {
            MeasuringUnits = units;
            _active = units[0];
        }

        public MeasuringUnit[] MeasuringUnits { get; }

        public MeasuringUnit ActiveMeasuringUnit
        {
            get { return _active; }
            set
            {
                if (value == null || Array.IndexOf(MeasuringUnits, value) < 0)
                    throw new ArgumentException("Not a unit of this quantity.", nameof(value));
                _active = value;
            }
        }
    }
}
