using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace ProcessPac.GenericData
{
    /// <summary>
    /// Names and describes the components of one RAPID record type, in record order, so the data
    /// editor can show "main_arc.voltage" instead of a position. Read from the settings file.
    /// </summary>
    public class PpRapidRecordDescriptor
    {
        public string DataType = string.Empty;
        public PpRapidComponentDescriptor[] Components = new PpRapidComponentDescriptor[0];

        public PpRapidRecordDescriptor() { }

        public PpRapidRecordDescriptor(string DataType, params PpRapidComponentDescriptor[] Components)
        {
            this.DataType = DataType;
            this.Components = Components;
        }

        /// <summary>
        /// Null when the record has fewer components than Index + 1.
        /// </summary>
        public PpRapidComponentDescriptor GetComponent(int Index)
        {
            if (Components == null || Index < 0 || Index >= Components.Length)
                return null;
            return Components[Index];
        }
    }

    /// <summary>
    /// One component of a record: an atomic value, an array of them (ArrayLength > 0) or a
    /// record of the type named in RecordType.
    /// </summary>
    public class PpRapidComponentDescriptor
    {
        public string Name = string.Empty;
        public string Description = string.Empty;
        public DataType AtomicDataType = DataType.NUM;
        public string RecordType = string.Empty;
        public int ArrayLength;
        public PpRapidNumDataDescriptor NumDataDescriptor = new PpRapidNumDataDescriptor();
        public PpRapidStringDataDescriptor StringDataDescriptor = new PpRapidStringDataDescriptor();
        public PpRapidBoolDataDescriptor BoolDataDescriptor = new PpRapidBoolDataDescriptor();

        public PpRapidComponentDescriptor() { }

        public PpRapidComponentDescriptor(string Name, DataType AtomicDataType, string Description)
        {
            this.Name = Name;
            this.AtomicDataType = AtomicDataType;
            this.Description = Description;
        }
    }

    public class PpRapidNumDataDescriptor
    {
        public bool IntegerOnly;
        public PpRapidNumLimits Limits = new PpRapidNumLimits();
        public PpRapidEnumerations Enumerations = new PpRapidEnumerations();
    }

    public class PpRapidNumLimits
    {
        public bool Enabled;
        public double Min;
        public double Max;
    }

    /// <summary>
    /// Named values a num may take; with UseEnumerationsOnly no other value is allowed.
    /// </summary>
    public class PpRapidEnumerations
    {
        public bool UseEnumerationsOnly;
        public List<PpRapidDataSelectionItem> Items = new List<PpRapidDataSelectionItem>();

        [XmlIgnore]
        public bool Enabled
        {
            get { return Items != null && Items.Count > 0; }
        }

        /// <summary>
        /// Index of the item whose value equals Value (as numbers when both parse), or -1.
        /// </summary>
        public int GetCurrentIndex(string Value, out bool Found)
        {
            Found = false;
            string Trimmed = (Value ?? string.Empty).Trim();
            for (int i = 0; i < Items.Count; i++)
            {
                double a, b;
                bool Same = Items[i].Value == Trimmed;
                if (!Same && double.TryParse(Items[i].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out a)
                          && double.TryParse(Trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out b))
                    Same = a == b;
                if (Same)
                {
                    Found = true;
                    return i;
                }
            }
            return -1;
        }
    }

    public class PpRapidStringDataDescriptor
    {
        /// <summary>
        /// RAPID strings hold at most 80 characters.
        /// </summary>
        public int MaxStringLength = 80;

        /// <summary>
        /// When set, the value is the name of a data of this type and is picked from a list.
        /// </summary>
        public string ListDataTypeName = string.Empty;

        public bool IsImageFileName;
    }

    public class PpRapidBoolDataDescriptor
    {
        public PpRapidDataSelectionItem FalseItem = new PpRapidDataSelectionItem("FALSE", string.Empty);
        public PpRapidDataSelectionItem TrueItem = new PpRapidDataSelectionItem("TRUE", string.Empty);
    }
}
