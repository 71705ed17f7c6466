/*
 * Maps alias data type names to their base type names and holds a plain list of template name
 * strings. AliasDataTypes wraps an AliasDataTypeList of AliasDataType pairs. GetBaseDataType scans
 * that list in insertion order. It returns the base type of the first entry whose name matches,
 * ignoring case. If no entry matches, or the matching entry has a null base type, it returns the
 * input unchanged.
 */
using System;
using System.Collections;

using ProcessPac.ObjectLogic;

namespace ProcessPac.ppSupport
{

    public class AliasDataTypes
    {
        public AliasDataTypeList List = new AliasDataTypeList();


        public AliasDataTypes() { }

        public AliasDataTypes(AliasDataTypeList List)
        {
            this.List = List;
        }


        /// <summary>
        /// Example: with the entry ("myNum", "num"), the input "MYNUM" returns "num", while
        /// "speeddata" with no entry returns "speeddata". When names are duplicated, the first
        /// entry wins. A null argument throws only when the list is non-empty, because ToLower is
        /// called inside the loop.
        /// </summary>
        public string GetBaseDataType(string DataType)
        {

            for (int a = 0; a < List.Count; a++)
            {
                if (List[a].DataType.ToLower() == DataType.ToLower())
                {
                    if (List[a].BaseDataType != null)
                        return List[a].BaseDataType;
                    else
                        return DataType;
                }
            }

            return DataType;
        }

    }





    /// <summary>
    /// A typed, add-only wrapper over an ArrayList with a read-only indexer. SyncRoot returns the
    /// instance itself and IsSynchronized reports false.
    /// </summary>
    public class AliasDataTypeList : ICollection
    {

        private ArrayList List = new ArrayList();

        public AliasDataType this[int index]
        {
            get { return (AliasDataType)List[index]; }
        }


        public void CopyTo(System.Array a, int index)
        {
            List.CopyTo(a, index);
        }

        public int Count
        {
            get { return List.Count; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }


        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }


        public void Add(AliasDataType NewAliasDataType)
        {
            List.Add(NewAliasDataType);
        }

    }



    public class AliasDataType
    {
        public string DataType;
        public string BaseDataType;

        public AliasDataType() { }

        public AliasDataType(string DataType, string BaseDataType)
        {
            this.DataType = DataType;
            this.BaseDataType = BaseDataType;
        }
    }


    /// <summary>
    /// Has the same shape as AliasDataTypeList, but holds strings.
    /// </summary>
    public class TemplateNames : ICollection
    {

        
        private ArrayList List = new ArrayList();


        public string this[int index]
        {
            get { return (string)List[index]; }
        }


        public void CopyTo(System.Array a, int index)
        {
            List.CopyTo(a, index);
        }

        public int Count
        {
            get { return List.Count; }
        }

        public object SyncRoot
        {
            get { return this; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }


        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }


        public void Add(string NewTemplateName)
        {
            List.Add(NewTemplateName);
        }
    }

}
