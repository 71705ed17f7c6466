using System;
using System.Collections;
using ABB.Robotics.Math;
using ProcessPac.CAPI;

namespace ProcessPac.ObjectLogic
{

    /// <summary>
    /// Contains all X, Y, Z and orentational information for a station which
    /// has position information for all Axis of the Chassi and ARC Devices
    /// </summary>
    public class PositionData
    {
        #region Enums
        /// <summary>
        /// Declared here but not used by this class.
        /// </summary>
        public enum eCalcMethod { FirstSegment, LastSegment };

        #endregion

        #region Class variabels
        private ArrayList DataArray = new ArrayList();

        #endregion

        #region Properties

        /// <summary>
        /// Position data for a station. (X,Y,Z and Orentation)
        /// </summary>
        public Frames this[int index]
        {
            get
            {
                return (Frames)DataArray[index];
            }
            set
            {
                DataArray[index] = value;
            }
        }

        /// <summary>
        /// Moves the frame along its own X axis by OffsetX; a negative value moves it backwards.
        /// </summary>
        public Matrix4 FrameBefore(int index, double OffsetX)
        {
            Matrix4 Frame = this[index].FrameBefore;
            Vector3 newX = new Vector3(Frame.x);
            Frame.Translate(newX.Multiply(OffsetX));
            return Frame;
        }

        public Matrix4 FrameAfter(int index, double OffsetX)
        {
            Matrix4 Frame = this[index].FrameAfter;
            Vector3 newX = new Vector3(Frame.x);
            Frame.Translate(newX.Multiply(OffsetX));
            return Frame;
        }

        public void Add(Frames Positions)
        {
            DataArray.Add(Positions);
        }

        public void RemoveAt(int index)
        {
            DataArray.RemoveAt(index);
        }

        /// <summary>
        /// Index may equal Count to append; beyond that ArrayList throws.
        /// </summary>
        public void InsertAt(int index, Frames Positions)
        {
            DataArray.Insert(index, Positions);
        }

        /// <summary>
        /// Number of positions (=number of RAPID Items = ArrayList.Count)
        /// </summary>
        public int Count
        {
            get
            {
                return DataArray.Count;
            }
        }

        #endregion

        #region functions
        /// <summary>
        /// Clears the object
        /// </summary>
        public void Clear()
        {
            DataArray.Clear();
        }

        #endregion

    }

}
