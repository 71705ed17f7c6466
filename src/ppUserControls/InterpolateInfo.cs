/*
 * Holds a run of point entries, each with a segment length and arrays of robot and external axis
 * values. It rewrites the axis values of every entry after the first so that they run from the
 * first entry's values to the last entry's values. The list sums segment lengths as entries are
 * added, and that total decides whether the change is spread by distance or in equal steps.
 * Entries must be added before either interpolate method is called, since both read the first and
 * last entries as fixed end points.
 */
using System;
using System.Collections;
using ABB.Robotics.RobotStudio.Stations;
using Math = System.Math;

namespace ProcessPac.ppUserControls
{
    public class PpInterpolateInfoList
    {
        /// <summary>
        /// Untyped store: every element must be a PpInterpolateInfo, because the indexer casts each
        /// item back to that type.
        /// </summary>
        public ArrayList List = new ArrayList();
        /// <summary>
        /// Sum of SegmentLength over every added entry, including the first. Add keeps it current
        /// and Clear resets it, so adding to List directly would leave the total stale.
        /// </summary>
        public double TotalLength;

        public PpInterpolateInfo this[int index] => (PpInterpolateInfo) List[index];

        public int Count => List.Count;
        public void Add(PpInterpolateInfo NewInterpolateInfo)
        {
            TotalLength += NewInterpolateInfo.SegmentLength;
            List.Add(NewInterpolateInfo);
        }
        public void Clear()
        {
            TotalLength = 0.0;
            List.Clear();
        }

        /// <summary>
        /// Interpolates only the wrist axes, array positions 3 to 5, and leaves positions 0 to 2
        /// untouched. It returns false and changes nothing unless the first entry holds exactly six
        /// robot axis values. The list must hold at least one entry; with only one entry the loop
        /// does not run and true is returned.
        /// </summary>
        public bool InterpolateRobotWristAxes()
        {
            var ValuesOK = false;
            if (this[0].RobotAxesValuesArray.Length == 6)
            {
                double[] Span = new double[this[0].RobotAxesValuesArray.Length];
                for (var AxIndex = 3; AxIndex < Span.Length; AxIndex++)
                {
                    double calcSpan = this[Count - 1].RobotAxesValuesArray[AxIndex] - this[0].RobotAxesValuesArray[AxIndex];
                    // Spans of 0.001 or less count as no motion, so those axes are later copied
                    // straight from the first entry rather than scaled.
                    if (Math.Abs(calcSpan) > 0.001)
                    {
                        Span[AxIndex] = calcSpan;
                    }
                    else
                    {
                        Span[AxIndex] = 0.0;
                    }
                }

                // Running fraction of the span reached so far. Entry k ends up with the sum of
                // SegmentLength over entries 1 to k divided by TotalLength.
                double AxisPosFactor = 0;
                for (var Index = 1; Index < Count; Index++)
                {
                    // Makes the main axis move linear, but not the wrist axis when low speed.
                    // PTP move seems to use part of the axis speed as more or less of a fraction to the speed needed to make distance from last point.
                    //  => Will cause wrist axis not to arrive at final destination.
                    // To handle this we fake an AxisPosFactor by distance.
                    double CurrentPosFactor = (1.0 / (Count - 1));   // Linear factor deviding as equal parts
                    if (TotalLength > 0.00000001)
                    {
                        // Interpolate by distance:
                        CurrentPosFactor = this[Index].SegmentLength / TotalLength;
                    }
                    // Example: segment lengths 0, 10 and 30 give TotalLength 40, so the factors
                    // are 0.25 and then 1.0. A wrist axis going from 10 to 30 becomes 15 at the
                    // middle entry and 30 at the last. With TotalLength near zero and four
                    // entries, each step adds 1/3 instead.
                    AxisPosFactor += CurrentPosFactor;
                    
                    for (int AxIndex = 3; AxIndex < Span.Length; AxIndex++)
                    {
                        if (Span[AxIndex] != 0.0)
                        {
                            double CalcAxValue = this[0].RobotAxesValuesArray[AxIndex] + AxisPosFactor * Span[AxIndex];
                            this[Index].RobotAxesValuesArray[AxIndex] = CalcAxValue;
                        }
                        else
                        {
                            this[Index].RobotAxesValuesArray[AxIndex] = this[0].RobotAxesValuesArray[AxIndex];
                        }
                    }
                }
                ValuesOK = true;
            }
            return ValuesOK;
        }

        /// <summary>
        /// Same scheme as InterpolateRobotWristAxes, but over all six external axis positions 0 to
        /// 5, and gated on the first entry holding exactly six external values.
        /// </summary>
        public bool InterpolateExtAxesValues()
        {
            bool ValuesOK = false;
            if (this[0].ExternalAxesValuesArray.Length == 6)
            {
                double[] Span = new double[this[0].ExternalAxesValuesArray.Length];
                for (int AxIndex = 0; AxIndex < Span.Length; AxIndex++)
                {
                    double calcSpan = this[Count - 1].ExternalAxesValuesArray[AxIndex] - this[0].ExternalAxesValuesArray[AxIndex];
                    if (Math.Abs(calcSpan) > 0.001)
                    {
                        Span[AxIndex] = calcSpan;
                    }
                    else
                    {
                        Span[AxIndex] = 0.0;
                    }
                }

                double AxisPosFactor = 0;
                for (int Index = 1; Index < Count; Index++)
                {
                    // Makes the main axis move linear, but not the wrist axis when low speed.
                    // PTP move seems to use part of the axis speed as more or less of a fraction to the speed needed to make distance from last point.
                    //  => Will cause wrist axis not to arrive at final destination.
                    // To handle this we fake an AxisPosFactor by distance.
                    double CurrentPosFactor = (1.0 / (Count - 1));   // Linear factor deviding as equal parts
                    if (TotalLength > 0.00000001)
                    {
                        // Interpolate by distance:
                        CurrentPosFactor = this[Index].SegmentLength / TotalLength;
                    }
                    AxisPosFactor += CurrentPosFactor;

                    for (int AxIndex = 0; AxIndex < Span.Length; AxIndex++)
                    {
                        if (Span[AxIndex] != 0.0)
                        {
                            double CalcAxValue = this[0].ExternalAxesValuesArray[AxIndex] + AxisPosFactor * Span[AxIndex];
                            this[Index].ExternalAxesValuesArray[AxIndex] = CalcAxValue;
                        }
                        else
                        {
                            this[Index].ExternalAxesValuesArray[AxIndex] = this[0].ExternalAxesValuesArray[AxIndex];
                        }
                    }
                }
                ValuesOK = true;
            }
            return ValuesOK;
        }

        /// <summary>
        /// Builds external axis values for a circular via point as the per-axis midpoint of the
        /// entry at Index and the one before it, e.g. 10 and 20 give 15. Index must be at least 1,
        /// and the entry's array needs at least six values to fill the six fields.
        /// </summary>
        public ExternalAxisValues GetCircPointExternalAxisValues(int Index)
        {
            ExternalAxisValues result;
            double[] ExternalAxesValues = new double[this[Index].ExternalAxesValuesArray.Length];
            for (int AxIndex = 0; AxIndex < ExternalAxesValues.Length; AxIndex++)
            {
                if (this[Index].ExternalAxesValuesArray[AxIndex] != this[Index - 1].ExternalAxesValuesArray[AxIndex])
                {
                    ExternalAxesValues[AxIndex] = (this[Index].ExternalAxesValuesArray[AxIndex] + this[Index - 1].ExternalAxesValuesArray[AxIndex]) / 2.0;
                }
                else
                {
                    ExternalAxesValues[AxIndex] = this[Index].ExternalAxesValuesArray[AxIndex];
                }
            }
            result.Eax_a = ExternalAxesValues[0];
            result.Eax_b = ExternalAxesValues[1];
            result.Eax_c = ExternalAxesValues[2];
            result.Eax_d = ExternalAxesValues[3];
            result.Eax_e = ExternalAxesValues[4];
            result.Eax_f = ExternalAxesValues[5];
            return result;
        }
    }

    /// <summary>
    /// One interpolation point. The axis value arrays are not created by the constructor and must
    /// be assigned by the caller before the list methods use them.
    /// </summary>
    public class PpInterpolateInfo
    {
        public int ItemIndex;
        public double SegmentLength;
        public double Factor;

        public double[] ExternalAxesValuesArray;

        public double[] RobotAxesValuesArray;

        public PpInterpolateInfo(int ItemIndex)
        {
            this.ItemIndex = ItemIndex;
            SegmentLength = 0.0;
        }

        public RobotAxisValues GetRobotAxisValues
        {
            get
            {
                RobotAxisValues result;
                // A missing or short array yields a default RobotAxisValues with all six axes zero
                // rather than throwing.
                if (RobotAxesValuesArray != null && RobotAxesValuesArray.Length >= 6)
                {
                    result.Rax_1 = RobotAxesValuesArray[0];
                    result.Rax_2 = RobotAxesValuesArray[1];
                    result.Rax_3 = RobotAxesValuesArray[2];
                    result.Rax_4 = RobotAxesValuesArray[3];
                    result.Rax_5 = RobotAxesValuesArray[4];
                    result.Rax_6 = RobotAxesValuesArray[5];
                }
                else
                {
                    result = new RobotAxisValues();     // All zeroes.
                }
                return result;
            }
        }

        /// <summary>
        /// Unlike the robot getter there is no guard here: the external array must be set and hold
        /// at least six values.
        /// </summary>
        public ExternalAxisValues GetExternalAxisValues
        {
            get
            {
                ExternalAxisValues result;
                result.Eax_a = ExternalAxesValuesArray[0];
                result.Eax_b = ExternalAxesValuesArray[1];
                result.Eax_c = ExternalAxesValuesArray[2];
                result.Eax_d = ExternalAxesValuesArray[3];
                result.Eax_e = ExternalAxesValuesArray[4];
                result.Eax_f = ExternalAxesValuesArray[5];
                return result;
            }
        }
    }
}
