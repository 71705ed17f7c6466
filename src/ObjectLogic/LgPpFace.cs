using System;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio.Stations;

namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// A picked face and its normal at the picked point.
    /// </summary>
    public class LgPpFace
    {
        /// <summary>
        /// Axis of a frame that a normal vector sets (0 X, 1 Y, 2 Z).
        /// </summary>
        public enum eNormalVector { NV_X = 0, NV_Y = 1, NV_Z = 2 };

        #region Private Variables
        private Face _Face;
        private Vector3 _Position;
        private Vector3 _NormalVector;
        #endregion

        public LgPpFace(Face Face)
        {
            _Face = Face;
        }

        /// <summary>
        /// Unit normal found by the last UpdateNormalVector.
        /// </summary>
        public Vector3 NormalVector
        {
            get { return _NormalVector; }
        }

        /// <summary>
        /// A frame on the face at the point found: Z the normal, X along the face (world X laid
        /// onto the face, or world Y when the face is square to X).
        /// </summary>
        public Matrix4 AlignedMatrix
        {
            get
            {
                Vector3 Z = _NormalVector;
                Vector3 X = new Vector3(1, 0, 0).Subtract(Z.Multiply(Z.x));
                if (X.Length() < 1e-6)
                    X = new Vector3(0, 1, 0).Subtract(Z.Multiply(Z.y));
                X.Normalize();
                return LgTargetMath.Frame(X, Z.Cross(X), Z, _Position);
            }
        }

        /// <summary>
        /// Finds the point of the face nearest PickedPosition and the normal there; false when the
        /// face gives none.
        /// </summary>
        public bool UpdateNormalVector(Vector3 PickedPosition)
        {
            Vector3 SurfacePoint;
            Vector3 Normal;
            try
            {
                if (_Face == null || !_Face.GetNormalToSurface(PickedPosition, out SurfacePoint, out Normal))
                    return false;
            }
            catch (Exception ex)
            {
                Helper.OutputLogDebug("LgPpFace.UpdateNormalVector", ex);
                return false;
            }

            if (Normal.Length() < 1e-9)
                return false;

            Normal.Normalize();
            _NormalVector = Normal;
            _Position = SurfacePoint;
            return true;
        }
    }
}
