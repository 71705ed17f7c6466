/*
 * Stores records that pair an original point and normal with a hit point and the normal found
 * there, and ranks them. Each PpSurfaceNormal computes the angle between the two normals and the
 * distance from original point to hit point once, in its full constructor. PpSurfaceNormals wraps
 * an ArrayList, and its Sort relies on CompareTo, so entries end up ordered by angle in tenths and
 * then by Index.
 */
using System;
using System.Collections;
using ABB.Robotics.Math;


namespace ProcessPac.CreateForms
{
    #region class PpSurfaceNormals

    /// <summary>
    /// Collection of PpSurfaceNormal
    /// </summary>
    public class PpSurfaceNormals : ICollection
    {
        /// <summary>
        /// Untyped backing store. Only Add puts items in, and it takes a PpSurfaceNormal, so the
        /// cast in the indexer holds for every element.
        /// </summary>
        ArrayList List = new ArrayList();

        public PpSurfaceNormal this[int index]
        {
            get { return ((PpSurfaceNormal)(List[index])); }
        }

        public void CopyTo(Array a, int index)
        {
            List.CopyTo(a, index);
        }

        public int Count
        {
            get { return (List.Count); }
        }

        public object SyncRoot
        {
            get { return (this); }
        }

        public bool IsSynchronized
        {
            get { return (false); }
        }

        public IEnumerator GetEnumerator()
        {
            return (List.GetEnumerator());
        }

        /// <summary>
        /// Add a PpSurfaceNormal to the collection
        /// </summary>
        /// <param name="SurfaceNormal"></param>
        public void Add(PpSurfaceNormal SurfaceNormal)
        {
            List.Add(SurfaceNormal);
        }

        /// <summary>
        /// Sort the PpSurfaceNormals
        /// </summary>
        public void Sort()
        {
            // ArrayList.Sort calls PpSurfaceNormal.CompareTo. Two entries with the same angle in
            // tenths and the same Index have no guaranteed relative order, because the sort is not
            // stable.
            List.Sort();
        }
    }

    #endregion

    #region class PpSurfaceNormal

    /// <summary>
    /// Convenience class to store SurfaceNormal and Hitpoint
    /// </summary>
    public class PpSurfaceNormal : IComparable
    {
        public ABB.Robotics.Math.Vector3 OrgPoint;
        public ABB.Robotics.Math.Vector3 OrgNormal;
        public ABB.Robotics.Math.Vector3 Normal;
        public ABB.Robotics.Math.Vector3 HitPoint;
        public double Angle;
        public double  DistAnce;
        public int Index;

        public PpSurfaceNormal()
        {
        
        }
        public PpSurfaceNormal(int Index, ABB.Robotics.Math.Vector3 OrgPoint,
            ABB.Robotics.Math.Vector3 OrgNormal, ABB.Robotics.Math.Vector3 HitPoint,
            ABB.Robotics.Math.Vector3 Normal)
        {
            this.Index = Index;
            this.OrgPoint = OrgPoint;
            this.OrgNormal = OrgNormal;
            this.Normal = Normal;
            this.HitPoint = HitPoint;
            // Angle and DistAnce are fixed here. Changing the public point or normal fields later
            // does not update them, and the parameterless constructor leaves both at zero.
            this.Angle = OrgNormal.Angle(Normal);
            this.DistAnce = HitPoint.Subtract(OrgPoint).Length();
        }

        public int Weight
        {
            get
            {
                // Example: Angle 1.57 gives (int)15.7 = 15, and Index 3 makes 18. Index is added
                // unscaled, so a larger Index can outweigh a full tenth of angle.
                return((int)(Angle * 10.0)+Index);
            }
        }

        #region IComparable Members

        /// <summary>
        /// Ordering is by truncated angle (Angle * 10), then Index; DistAnce is not used for ranking.
        /// </summary>
        public int CompareTo(object obj)
        {
			if (obj is PpSurfaceNormal)
			{
                PpSurfaceNormal otherPpSurfaceNormal = (PpSurfaceNormal)obj;
                // Truncating to tenths makes angles of 0.52 and 0.58 both compare as 5, so Index
                // decides between them.
                int angleCompare = ((int)(Angle * 10.0)).CompareTo((int)(otherPpSurfaceNormal.Angle * 10.0));
                if (angleCompare != 0)
                    return angleCompare;
                return (Index.CompareTo(otherPpSurfaceNormal.Index));
			}
			// Any other type, and also null, ends here because the is test fails for null.
			throw new ArgumentException("object is not a PpSurfaceNormal");
        }

        #endregion
    }

    #endregion
  
}
