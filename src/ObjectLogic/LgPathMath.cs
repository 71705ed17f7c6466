using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ABB.Robotics.Math;
using ABB.Robotics.RobotStudio;
using ProcessPac.ppUserControls;
using ProcessPac.Properties;

namespace ProcessPac.ObjectLogic
{
    /// <summary>
    /// The path coordinate system of a row of targets: X of each reference frame along the path
    /// (the tangent of the circle in circular moves), Z the plate normal the frame had, made square
    /// to X. The points are the origins of the reference frames, in path order, in RefFrameDatas;
    /// the frames that change are marked Modified.
    /// </summary>
    public class LgPathMath
    {
        #region Private Variables
        private const double cTolerance = 1e-9;
        private const int cMotionTypeCircular = 2;

        private List<RefFrameData> _RefFrameDatas = new List<RefFrameData>();

        /// <summary>
        /// Index in RefFrameDatas of the selected item, -1 when none.
        /// </summary>
        private int _SelectedIndex = -1;
        #endregion

        #region Constructors
        /// <summary>
        /// The process section (start to end) that the item at ItemIndex of the path item list is
        /// in; for another item, the targets just around it.
        /// </summary>
        public LgPathMath(Control ItemList, int ItemIndex)
        {
            int First = ItemIndex;
            int Last = ItemIndex;
            PathItem Item = pvItem(ItemList, ItemIndex);
            if (Item != null && Item.HasTarget && Item.LgTarget.IsProcessSection)
            {
                for (int i = ItemIndex; i >= 0; i--)
                {
                    PathItem Before = pvItem(ItemList, i);
                    if (Before == null || !Before.HasTarget)
                        continue;
                    if (!Before.LgTarget.IsProcessSection)
                        break;
                    First = i;
                    if (Before.LgTarget.InstructionType == (int)LgTarget.e_InstructionType.ProcStart && !Before.IsCircTarget)
                        break;
                }
                for (int i = ItemIndex; i < ItemList.Controls.Count; i++)
                {
                    PathItem After = pvItem(ItemList, i);
                    if (After == null || !After.HasTarget)
                        continue;
                    if (!After.LgTarget.IsProcessSection)
                        break;
                    Last = i;
                    if (After.LgTarget.InstructionType == (int)LgTarget.e_InstructionType.ProcEnd && !After.IsCircTarget)
                        break;
                }
            }
            else
            {
                // Three targets before (start of a circle and the point before it) and one after.
                First = pvNextTargetIndex(ItemList, ItemIndex, -1, 3);
                Last = pvNextTargetIndex(ItemList, ItemIndex, 1, 1);
            }
            pvAddItems(ItemList, First, Last);
            _SelectedIndex = _RefFrameDatas.FindIndex(x => x.PathItemIndex == ItemIndex);
        }

        /// <summary>
        /// The targets of the item list from IndexMin to IndexMax.
        /// </summary>
        public LgPathMath(Control ItemList, int IndexMin, int IndexMax)
        {
            pvAddItems(ItemList, IndexMin, IndexMax);
        }

        /// <summary>
        /// The frames of Positions (RefFrameDatas[i] is Positions[i]); SelectedIndex is the
        /// position UpdateSelectedViaPoint works on.
        /// </summary>
        public LgPathMath(PositionData Positions, int SelectedIndex)
        {
            for (int i = 0; i < Positions.Count; i++)
            {
                Frames Position = Positions[i];
                _RefFrameDatas.Add(new RefFrameData(i, Position.InstructionType, Position.MotionType, Position.IsCircTarget, Position.Frame));
            }
            if (SelectedIndex >= 0 && SelectedIndex < _RefFrameDatas.Count)
                _SelectedIndex = SelectedIndex;
        }
        #endregion

        public List<RefFrameData> RefFrameDatas
        {
            get { return _RefFrameDatas; }
        }

        #region Path Math
        public void UpdatePathCoordinateSystem()
        {
            UpdatePathVectors();
            UpdateRefFrames();
        }

        /// <summary>
        /// The travel direction at each point: along the segment before and after it (the circle's
        /// tangent in a circular move), between the two at a corner.
        /// </summary>
        public void UpdatePathVectors()
        {
            int Count = _RefFrameDatas.Count;
            for (int k = 0; k < Count; k++)
            {
                Vector3 Vector = new Vector3(0, 0, 0);
                if (k > 0)
                    Vector = pvSegmentTangent(k - 1, k);
                if (k < Count - 1)
                {
                    Vector3 Out = pvSegmentTangent(k, k);
                    Vector = Vector.Add(Out);
                    if (Vector.Length() < cTolerance)
                        Vector = Out;
                }
                _RefFrameDatas[k].PathVector = LgTargetMath.Unit(Vector);
            }
        }

        /// <summary>
        /// Turns each reference frame so that X is its path vector.
        /// </summary>
        public void UpdateRefFrames()
        {
            foreach (RefFrameData Data in _RefFrameDatas)
            {
                if (Data.PathVector.Length() < cTolerance)
                    continue;
                pvSetRefMatrix(Data, Data.PathVector, Data.RefMatrix.Translation);
            }
        }

        /// <summary>
        /// Moves the circle point of the circular move at the selected item to the middle of the
        /// arc from the point before it to the point after it, its X along the arc. When the three
        /// points lie on a line, the arc is the one that goes on from the segment before.
        /// </summary>
        public void UpdateSelectedViaPoint()
        {
            int Circ = pvSelectedCircIndex();
            if (Circ < 1 || Circ >= _RefFrameDatas.Count - 1)
                return;

            Vector3 Start = pvPoint(Circ - 1);
            Vector3 End = pvPoint(Circ + 1);
            Vector3 Center;
            Vector3 Normal;
            if (!pvCircle(Start, pvPoint(Circ), End, out Center, out Normal))
            {
                if (Circ < 2 || !pvTangentArc(pvPoint(Circ - 2), Start, End, out Center, out Normal))
                    return;
            }

            Vector3 Radius = Start.Subtract(Center);
            Vector3 EndRadius = End.Subtract(Center);
            double Angle = Math.Atan2(Normal.Dot(Radius.Cross(EndRadius)), Radius.Dot(EndRadius));
            if (Angle < 0)
                Angle += 2 * Math.PI;
            Vector3 Middle = Center.Add(LgTargetMath.Rotate(Radius, Normal, Angle / 2));

            pvSetRefMatrix(_RefFrameDatas[Circ], LgTargetMath.Unit(Normal.Cross(Middle.Subtract(Center))), Middle);
        }
        #endregion

        #region Private Methods
        private static PathItem pvItem(Control ItemList, int Index)
        {
            if (Index < 0 || Index >= ItemList.Controls.Count)
                return null;
            return ItemList.Controls[Index] as PathItem;
        }

        /// <summary>
        /// The index of the Count-th target from Index in Direction (the last one found).
        /// </summary>
        private static int pvNextTargetIndex(Control ItemList, int Index, int Direction, int Count)
        {
            int Result = Index;
            for (int i = Index + Direction; Count > 0 && i >= 0 && i < ItemList.Controls.Count; i += Direction)
            {
                PathItem Item = pvItem(ItemList, i);
                if (Item != null && Item.HasTarget)
                {
                    Result = i;
                    Count--;
                }
            }
            return Result;
        }

        private void pvAddItems(Control ItemList, int First, int Last)
        {
            for (int i = Math.Max(First, 0); i <= Last && i < ItemList.Controls.Count; i++)
            {
                PathItem Item = pvItem(ItemList, i);
                if (Item == null || !Item.HasTarget)
                    continue;
                _RefFrameDatas.Add(new RefFrameData(i, Item.LgTarget.InstructionType, Item.MotionType, Item.IsCircTarget,
                                                    new LgTargetMath(Item.LgTarget.Target).RefMatrix));
            }
        }

        private Vector3 pvPoint(int Index)
        {
            return _RefFrameDatas[Index].RefMatrix.Translation;
        }

        /// <summary>
        /// The circle point of the circular move at the selected item (the item itself, or the
        /// point before the end of the move, or the point after its start).
        /// </summary>
        private int pvSelectedCircIndex()
        {
            int s = _SelectedIndex;
            if (s < 0)
                return -1;
            if (_RefFrameDatas[s].IsCircTarget)
                return s;
            if (s > 0 && _RefFrameDatas[s - 1].IsCircTarget && _RefFrameDatas[s].MotionType == cMotionTypeCircular)
                return s - 1;
            if (s < _RefFrameDatas.Count - 1 && _RefFrameDatas[s + 1].IsCircTarget)
                return s + 1;
            return -1;
        }

        /// <summary>
        /// Travel direction at point At (From or From + 1) of the segment from point From to the
        /// next: the circle's tangent when the segment is part of a circular move.
        /// </summary>
        private Vector3 pvSegmentTangent(int From, int At)
        {
            int Circ = -1;
            if (_RefFrameDatas[From + 1].IsCircTarget && From + 2 < _RefFrameDatas.Count)
                Circ = From + 1;
            else if (_RefFrameDatas[From].IsCircTarget && From > 0)
                Circ = From;

            Vector3 Center;
            Vector3 Normal;
            if (Circ >= 0 && pvCircle(pvPoint(Circ - 1), pvPoint(Circ), pvPoint(Circ + 1), out Center, out Normal))
                return LgTargetMath.Unit(Normal.Cross(pvPoint(At).Subtract(Center)));
            return LgTargetMath.Unit(pvPoint(From + 1).Subtract(pvPoint(From)));
        }

        /// <summary>
        /// The circle through P1, P2, P3; Normal is its axis in the travel direction P1 to P3 (right
        /// hand). False when the points lie on a line.
        /// </summary>
        private static bool pvCircle(Vector3 P1, Vector3 P2, Vector3 P3, out Vector3 Center, out Vector3 Normal)
        {
            Center = P2;
            Normal = new Vector3(0, 0, 0);
            Vector3 A = P1.Subtract(P3);
            Vector3 B = P2.Subtract(P3);
            Vector3 AxB = A.Cross(B);
            if (AxB.Length() < 1e-6 * A.Length() * B.Length() || AxB.Length() < cTolerance)
                return false;
            Vector3 Sum = B.Multiply(A.Dot(A)).Subtract(A.Multiply(B.Dot(B)));
            Center = P3.Add(Sum.Cross(AxB).Multiply(1 / (2 * AxB.Dot(AxB))));
            Normal = LgTargetMath.Unit(P2.Subtract(P1).Cross(P3.Subtract(P2)));
            return true;
        }

        /// <summary>
        /// The circle from Start to End that goes on in the direction from Before to Start.
        /// </summary>
        private static bool pvTangentArc(Vector3 Before, Vector3 Start, Vector3 End, out Vector3 Center, out Vector3 Normal)
        {
            Center = Start;
            Vector3 Tangent = LgTargetMath.Unit(Start.Subtract(Before));
            Vector3 Chord = End.Subtract(Start);
            Normal = Tangent.Cross(Chord);
            if (Normal.Length() < cTolerance)
                return false;
            Normal.Normalize();
            Vector3 Inward = Normal.Cross(Tangent);
            double Radius = Chord.Dot(Chord) / (2 * Chord.Dot(Inward));
            Center = Start.Add(Inward.Multiply(Radius));
            return true;
        }

        /// <summary>
        /// Rebuilds the frame of Data with X along PathVector at Position, Z as near its old Z as it
        /// can; marks it Modified when it changes.
        /// </summary>
        private static void pvSetRefMatrix(RefFrameData Data, Vector3 PathVector, Vector3 Position)
        {
            Vector3 X = PathVector;
            Vector3 OldZ = new Vector3(Data.RefMatrix.z);
            Vector3 Z = OldZ.Subtract(X.Multiply(X.Dot(OldZ)));
            if (Z.Length() < 1e-8)
            {
                Helper.OutputLog(LogMessageSeverity.Error, Resources.OUTPUT_TARGET_MATH_ERROR + ": ", Resources.OUTPUT_FaceNormalParallelToPath);
                return;
            }
            Z.Normalize();
            Matrix4 New = LgTargetMath.Frame(X, Z.Cross(X), Z, Position);

            Matrix4 Old = Data.RefMatrix;
            if (new Vector3(New.x).AlmostEquals(new Vector3(Old.x)) && new Vector3(New.y).AlmostEquals(new Vector3(Old.y))
                && new Vector3(New.z).AlmostEquals(new Vector3(Old.z)) && New.Translation.AlmostEquals(Old.Translation))
                return;
            Data.RefMatrix = New;
            Data.Modified = true;
        }
        #endregion
    }
}
