/*
 * Wraps one atomic value of a RAPID expression with its name, its type and the component
 * descriptor that holds its editing rules. The descriptor properties pass on its num, string and
 * bool settings. ToString shows a num by the text of its matching enumeration item.
 */
using System.Globalization;

namespace ProcessPac.GenericData
{
    /// <summary>
    /// One atomic value inside a RAPID data expression, with its name and the rules for editing
    /// it. ComponentValue is RAPID text: strings keep their quotes.
    /// </summary>
    public class PpRapidDataComponent
    {
        private readonly PpRapidComponentDescriptor _Descriptor;

        public string ComponentName;
        public string ComponentValue;

        public PpRapidDataComponent(string ComponentName, string ComponentValue, DataType AtomicDataType, PpRapidComponentDescriptor Descriptor)
        {
            this.ComponentName = ComponentName;
            this.ComponentValue = ComponentValue;
            this.AtomicDataType = AtomicDataType;
            // A null descriptor becomes a default one, so the properties below have a descriptor
            // to read even when none is given.
            _Descriptor = Descriptor ?? new PpRapidComponentDescriptor();
        }

        public DataType AtomicDataType { get; private set; }

        public string ComponentDescription
        {
            get { return _Descriptor.Description ?? string.Empty; }
        }

        public PpRapidNumDataDescriptor NumDataDescriptor
        {
            get { return _Descriptor.NumDataDescriptor; }
        }

        public PpRapidStringDataDescriptor StringDataDescriptor
        {
            get { return _Descriptor.StringDataDescriptor; }
        }

        public PpRapidBoolDataDescriptor BoolDataDescriptor
        {
            get { return _Descriptor.BoolDataDescriptor; }
        }

        public bool IsString
        {
            get { return AtomicDataType == DataType.STRING; }
        }

        public bool IsBool
        {
            get { return AtomicDataType == DataType.BOOL; }
        }

        public bool ComponentValueIsInteger
        {
            get
            {
                long Dummy;
                // Only whole numbers in invariant culture pass. "12" and "-3" pass, while "1.5"
                // and "TRUE" fail, and null counts as empty and fails.
                return long.TryParse((ComponentValue ?? string.Empty).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out Dummy);
            }
        }

        /// <summary>
        /// The value as shown read-only: a num with named values shows the name of its value.
        /// </summary>
        public override string ToString()
        {
            if (AtomicDataType == DataType.NUM && NumDataDescriptor.Enumerations.Enabled)
            {
                bool Found;
                // Values compare as numbers when both sides parse, so "2.0" finds the item whose
                // value is "2".
                int Index = NumDataDescriptor.Enumerations.GetCurrentIndex(ComponentValue, out Found);
                if (Found)
                    return NumDataDescriptor.Enumerations.Items[Index].ToString();
            }
            // Strings, bools and unmatched nums return their RAPID text unchanged, with any quotes
            // kept.
            return ComponentValue;
        }
    }
}
