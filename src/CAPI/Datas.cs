using System;
using System.Collections;
using System.Windows.Forms;

namespace ProcessPac.CAPI
{
	/// <summary>
	/// Holds on Blocking data
	/// </summary>
	public class PpArcWeldBlocking
	{
		private bool _blockWelding;
		private bool _blockWeaving;
		private bool _blockTracking;
		private bool _blockAll;


		#region Methods
		/// <summary>
		/// Holds Block Welding data
		/// </summary>
		public bool BlockWelding{get{return _blockWelding;}set{_blockWelding = value;}}

		/// <summary>
		/// Holds Block Weaving data
		/// </summary>
		public bool BlockWeaving{get{return _blockWeaving;}set{_blockWeaving = value;}}

		/// <summary>
		/// Holds Block Tracking data
		/// </summary>
		public bool BlockTracking{get{return _blockTracking;}set{_blockTracking = value;}}

		/// <summary>
		/// Holds Block All data
		/// </summary>
		public bool BlockAll{get{return _blockAll;}set{_blockAll = value;}}
		#endregion Methods
		#region Constructors
		
		/// <summary>
		/// Creates a new PpArcWeldBlocking object
		/// </summary>
		public PpArcWeldBlocking()
		{
		
		}
		#endregion Constructors

		#region Utils
		/// <summary>
		/// Compares field by field and stops at the first difference, so the result is true only
		/// when all four flags match. A null NewData throws NullReferenceException on the first
		/// comparison. Each of the four flags is checked separately, so if BlockAll is set it does
		/// not make the other flags count as equal.
		/// </summary>
		public bool IsEqual(PpArcWeldBlocking NewData)
		{
			if(_blockWelding != NewData._blockWelding)
				return false;
			if(_blockWeaving != NewData._blockWeaving)
				return false;
			if(_blockTracking != NewData._blockTracking)
				return false;
			if(_blockAll != NewData._blockAll)
				return false;

			return true;
		}
		#endregion Utils
	}

	/// <summary>
	/// Holds on Procedure info (Name and Procedure call list)
	/// </summary>
	public class PpProcedureInfo
	{
		/// <summary>
		/// Holds Procedure name
		/// </summary>
		public string ProcedureName;
		/// <summary>
		/// Holds Procedure call list
		/// </summary>
		public PpProcedureCallList List;

		/// <summary>
		/// Constructor
		/// </summary>
		public PpProcedureInfo()
		{
			// Starts with an empty name and empty list, so callers can use both without a null
			// check.
			ProcedureName = string.Empty;
			List = new PpProcedureCallList();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="ProcedureName">Procedure name</param>
		public PpProcedureInfo(string ProcedureName)
		{
			// The name is stored as given, so it may be null here, unlike the parameterless
			// constructor.
			this.ProcedureName = ProcedureName;
			List = new PpProcedureCallList();
		}
	}

	/// <summary>
	/// Holds on List with procedure call names
	/// </summary>
	public class PpProcedureCallList: ICollection
	{
		/// <summary>
		/// Holds only strings, because Add takes a string and the indexer casts back to string.
		/// Items keep the order they were added, and duplicates are kept.
		/// </summary>
		private ArrayList List = new ArrayList();

		/// <summary>
		/// Copies the Collection to a target
		/// </summary>
		/// <param name="a">Target array</param>
		/// <param name="index">First position in target array</param>
		public void CopyTo( Array a, int index ) 
		{
			List.CopyTo( a, index );
		}


		/// <summary>
		/// Holds number of items in the Collection
		/// </summary>
		public int  Count { get { return List.Count; } }

		/// <summary>
		/// Indexed retrieval from Collection
		/// </summary>
		public string this[int index]  
		{
			get 
			{
				// Casting a null entry to string gives null, not an exception. An index outside 0
				// to Count-1 throws ArgumentOutOfRangeException.
				return (string)List[index];
			}
		}
		#region Utils
		/// <summary>
		/// Holds SyncRoot
		/// </summary>
		public object SyncRoot { get { return this; } }


		/// <summary>
		/// Nothing here takes a lock. Callers that share an instance across threads must lock on
		/// SyncRoot themselves, and SyncRoot is the collection object itself.
		/// </summary>
		public bool IsSynchronized { get { return false; } }


		/// <summary>
		/// Returns an enumerator to enumerate Collection members
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator() 
		{
			// Modifying the list with Add or Clear while it is being enumerated makes the
			// enumerator throw on its next MoveNext.
			return List.GetEnumerator();
		}


		#endregion Utils
		#region Methods
		/// <summary>
		/// Add new object to Collection
		/// </summary>
		/// <param name="NewProcedureCall">New object</param>
		public void Add( string NewProcedureCall) 
		{
			List.Add( NewProcedureCall );
		}

		/// <summary>
		/// Clears Collection
		/// </summary>
		public void Clear()
		{
			List.Clear();
		}
		#endregion Methods
	}

	/// <summary>
	/// Holds on module generic data
	/// </summary>
	public class PpModuleGenericDatas
	{
		/// <summary>
		/// Holds on module gen data
		/// </summary>
		public PpModuleGenericDataList List;

		/// <summary>
		/// Constructor
		/// </summary>
		public PpModuleGenericDatas()
		{
			List = new PpModuleGenericDataList();
		}
	}

	/// <summary>
	/// Holds a list with module generic data
	/// </summary>
	public class PpModuleGenericDataList: ICollection
	{
		/// <summary>
		/// Same string-only, insertion-ordered storage as PpProcedureCallList, with the same rules
		/// for index, null and enumeration.
		/// </summary>
		private ArrayList List = new ArrayList();

		/// <summary>
		/// Copies the Collection to a target
		/// </summary>
		/// <param name="a">Target array</param>
		/// <param name="index">First position in target array</param>
		public void CopyTo( Array a, int index )
		{
			List.CopyTo( a, index );
		}


		/// <summary>
		/// Holds number of items in the Collection
		/// </summary>
		public int  Count { get { return List.Count; } }

		/// <summary>
		/// Indexed retrieval from Collection
		/// </summary>
		public string this[int index]  
		{
			get 
			{
				return (string)List[index];
			}
		}
		#region Utils
		/// <summary>
		/// Holds SyncRoot
		/// </summary>
		public object SyncRoot { get { return this; } }


		public bool IsSynchronized { get { return false; } }


		/// <summary>
		/// Returns an enumerator to enumerate Collection members
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return List.GetEnumerator();
		}


		#endregion Utils
		#region Methods
		/// <summary>
		/// Add new data to Collection
		/// </summary>
		/// <param name="NewGenericData">New string to add</param>
		public void Add( string NewGenericData)
		{
			List.Add( NewGenericData );
		}

		/// <summary>
		/// Clears Collection
		/// </summary>
		public void Clear()
		{
			List.Clear();
		}
		#endregion Methods
	}
}
