using System.Windows.Forms;
using ABB.Robotics.RobotStudio;
using ABB.Robotics.RobotStudio.Stations;
using Microsoft.Win32;


using ProcessPac.ppUserControls;

namespace ProcessPac.Operations
{
	/// <summary>
	/// Contains information about a segment of a path procedure. A path is
	/// divided into segments where one segment is defined by a start instruction,
	/// and a to or a via/end instruction.
	/// </summary>
	public class PathSegment
	{
		public PathItem Start;
		public PathItem Circ;
		public PathItem To;

		/// <summary>
		/// All items stay null; IsCircular is then false.
		/// </summary>
		public PathSegment()
		{
			this.Start = null;
			this.Circ = null;
			this.To = null;
		}

        public PathSegment(PathItem Start, PathItem To)
        {
            //Constructor for linear movements
            this.Start = Start;
            this.Circ = null;
            this.To = To;
        }

        public PathSegment(PathItem Start, PathItem Circ, PathItem To)
		{
			//Constructor for circular movements
			this.Start = Start;
			this.Circ = Circ;
			this.To = To;
		}

		/// <summary>
		/// Circularity is decided only by Circ being set, not by the instruction type of Start or
		/// To.
		/// </summary>
		public bool IsCircular
		{
			get
			{
				if (Circ != null)
				{
					return true;
				}

				return false;
			}
		}
	}
}
