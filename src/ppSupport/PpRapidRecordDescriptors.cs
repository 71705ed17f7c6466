/*
 * Stores record descriptors in a Hashtable keyed by the lower-cased data type name, so lookups and
 * adds ignore case.
 */
using System;

namespace ProcessPac.ppSupport
{
    public class PpRapidRecordDescriptors
    {
        public System.Collections.Hashtable RapidRecordDescriptorList = new System.Collections.Hashtable();


        public PpRapidRecordDescriptors() { }


        /// <summary>
        /// Returns null for unknown types. A null argument throws.
        /// </summary>
        public ProcessPac.GenericData.PpRapidRecordDescriptor GetRapidRecordDescriptor(string DataType)
        {

            if (RapidRecordDescriptorList.Contains(DataType.ToLower()))
                return (ProcessPac.GenericData.PpRapidRecordDescriptor)RapidRecordDescriptorList[DataType.ToLower()];
            else
                return null;
        }


        /// <summary>
        /// A second descriptor for the same lower-cased type is ignored, so the first one added
        /// stays.
        /// </summary>
        public void AddRapidRecordDescriptor(ProcessPac.GenericData.PpRapidRecordDescriptor RapidRecordDescriptor)
        {
            if (!RapidRecordDescriptorList.Contains(RapidRecordDescriptor.DataType.ToLower()))
                RapidRecordDescriptorList.Add(RapidRecordDescriptor.DataType.ToLower(), RapidRecordDescriptor);
        }
    }
}
