/*
 * Stores an n-dimensional grid of doubles in one flat array, with the first index varying fastest,
 * plus optional axis point arrays, one per dimension. The constructor derives per-dimension
 * strides (mFactors) and the element count; GetInternalIndex and GetIndexVector use these to
 * translate between index vectors and flat positions. Add and Sub broadcast a scalar right
 * operand, Mult a scalar on either side, and all three return new objects, while Div, Mod and Chs
 * change this object in place. Interpolation brackets each input between two axis points,
 * enumerates the 2^n corners of that cell and blends their values with multilinear weights in
 * DLinearInterpolation. Mismatched operands and unusable axes raise InvalidDataException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PelteRia.Utility.FormulaParser.Interface;
using PelteRia.Utility.FormulaParser.Properties;

namespace PelteRia.Utility.FormulaParser.Internal
{
    /// <summary>
    /// Class representing a multi-dimensional double value
    /// </summary>
    /// <remarks>
    /// It supports (if axis values exist) a lookup based on axis values and interpolation
    /// The dimension vector has the following semantics:
    /// 1-dim:  x_dim = (n)
    /// 2-dim:  xy_dim = (n, m)
    /// 3-dim:  xyz_dim = (n, m, l)
    /// 4-dim:  xyzu_dim = (n, m, l, k)
    /// The values are linearized like this: xyz_value = z*m*n + y*n + x
    /// 
    /// For interpolation the notation is:
    /// double xInput; // input value to the first axis
    /// double yInput; // input value to the second axis
    /// double zInput; // input value to the third axis
    /// double uInput; // input value to the fourth axis
    /// </remarks>
    class MultiDimValue : IMultiDimValue
    {
        /// <summary>
        /// dimensions 
        /// </summary>
        internal ushort[] Dimensions { get; }

        /// <summary>
        /// factors for order determination
        /// </summary>
        private readonly UInt64[] mFactors;

        /// <summary>
        /// vector of values
        /// </summary>
        internal Double[] Values { get; }

        /// <summary>
        /// vector of axes values
        /// </summary>
        internal List<Double[]> AxisValues { get; set; }

        /// <summary>
        /// Volume, e.g. Length(x_dim, y_dim)
        /// </summary>
        internal Int32 Volume { get; }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="dimensions">Dimension of values</param>
        internal MultiDimValue(ushort[] dimensions)
        {
            // A null dimension vector makes a scalar: dimensions (1) holding one value.
            if (dimensions == null)
            {
                Dimensions = new ushort[] { 1 };
            }
            else
            {
                Dimensions = dimensions;
            }
            // Strides: mFactors[0] is 1, and each later stride is the product of all earlier
            // dimensions. Example: dimensions (4,2,3) give strides (1,4,8), so index (x,y,z) maps
            // to x + 4y + 8z.
            mFactors = new UInt64[Dimensions.Length];
            for (int i = 0; i < Dimensions.Length; i++)
            {
                mFactors[i] = 1;
            }
            for (int i = 1; i < mFactors.Length; i++)
            {
                mFactors[i] = mFactors[i - 1] * Dimensions[i - 1];
            }
            // Volume is the product of all dimensions, 24 for (4,2,3); a zero dimension gives 0
            // and an empty Values array.
            Volume = 1;
            foreach (ushort dim in Dimensions)
            {
                Volume = Volume * dim;
            }
            Values = new Double[Volume];
            AxisValues = null;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="other">Other MultiDim value</param>
        internal MultiDimValue(MultiDimValue other)
        {
            // Dimensions and strides are shared by reference with other. Values and axis arrays
            // are copied element by element, so changing the copy's values leaves other unchanged.
            Dimensions = other.Dimensions;
            mFactors = other.mFactors;
            Volume = other.Volume;
            Values = new Double[Volume];
            for (int i = 0; i < Volume; i++)
            {
                Values[i] = other.Values[i];
            }
            if (other.AxisValues != null)
            {
                AxisValues = new List<Double[]>();
                // Exactly Dimensions[i] points are copied per axis, so other must carry one axis
                // array per dimension, each with at least that many points.
                for (int i = 0; i < Dimensions.Length; i++)
                {
                    Double[] newDoublets = new Double[Dimensions[i]];
                    for (int j = 0; j < Dimensions[i]; j++)
                    {
                        newDoublets[j] = other.AxisValues[i][j];
                    }
                    AxisValues.Add(newDoublets);
                }
            }
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="value">scalar value</param>
        internal MultiDimValue(Double value)
        {
            Dimensions = new ushort[] { 1 };
            mFactors = new UInt64[] { 1 };
            Volume = 1;
            Values = new Double[] { value };
            AxisValues = null;
        }

        /// <summary>
        /// Returns the value at the given position
        /// </summary>
        /// <param name="position">Address vector</param>
        /// <returns>value at the indicated position</returns>
        public Double GetValue(ushort[] position)
        {
            // The flat index comes from GetInternalIndex; each position entry is expected to be
            // below that dimension's size.
            int index = GetInternalIndex(position);
            return Values[index];
        }

        /// <summary>
        /// Returns the axis value at the given position
        /// </summary>
        /// <param name="axisNumber">axis number</param>
        /// <param name="position">position on the axis</param>
        /// <returns>value at the indicated position</returns>
        public Double GetAxisValue(ushort axisNumber, ushort position)
        {
            return AxisValues[axisNumber][position];
        }

        /// <summary>
        /// Checks if the object is scalar
        /// </summary>
        /// <returns>True if scalar</returns>
        public bool IsScalar()
        {
            // Only the exact dimension vector (1) counts as scalar; (1,1) also holds one value but
            // is not scalar here.
            return Dimensions.Length == 1 && Dimensions[0] == 1;
        }

        internal MultiDimValue Add(MultiDimValue addValue)
        {
            // A scalar right operand is added to every element of a copy; this object and its axes
            // stay unchanged.
            if (addValue.IsScalar())
            {
                MultiDimValue res = new MultiDimValue(this);
                for (int i = 0; i < Volume; i++)
                {
                    res.Values[i] += addValue.Values[0];
                }
                return res;
            }
            else
            {
                // Two non-scalars need equal dimensions and equal axis arrays. A scalar this with
                // a non-scalar addValue fails the dimension check.
                CheckForEqualDimension(addValue, "+");
                CheckForEqualAxes(addValue, "+");
                MultiDimValue res = new MultiDimValue(this);
                for (int i = 0; i < Volume; i++)
                {
                    res.Values[i] += addValue.Values[i];
                }
                return res;
            }
        }

        /// <summary>
        /// Gets a vector given the internal index
        /// </summary>
        /// <remarks>e.g. dim = (4,2), index = 5 --> vector = (1,1)</remarks>
        /// <param name="internalIndex">internal index</param>
        /// <returns>vector</returns>
        internal ushort[] GetIndexVector(int internalIndex)
        {
            ushort[] vector = new ushort[mFactors.Length];
            // Walks from the slowest dimension down, taking the quotient and remainder by each
            // stride. Example: dimensions (4,2) with strides (1,4) and index 5: 5 / 4 = 1
            // remainder 1, then 1 / 1 = 1, giving (1,1).
            for (int i = mFactors.Length - 1; i >= 0; i--)
            {
                vector[i] = (ushort)(internalIndex / (long)mFactors[i]);
                internalIndex -= vector[i] * (int)mFactors[i];
            }
            return vector;
        }

        /// <summary>
        /// Gets the internal index given an address vector
        /// </summary>
        /// <remarks>e.g. dim = (4,2), vector = (1,1) --> index = 5</remarks>
        /// <param name="indices">indices address vector</param>
        /// <returns>internal index</returns>
        internal int GetInternalIndex(ushort[] indices)
        {
            // Sum of each index times its stride, the inverse of GetIndexVector: (1,1) with
            // strides (1,4) gives 1 + 4 = 5. The vector must not be longer than the dimension
            // vector.
            int index = 0;
            for (int i = 0; i < indices.Length; i++)
            {
                index += indices[i] * (int)mFactors[i];
            }
            return index;
        }

        internal MultiDimValue Sub(MultiDimValue subValue)
        {
            // Same rules as Add: a scalar subtrahend is taken from every element; otherwise equal
            // dimensions and axes are required.
            if (subValue.IsScalar())
            {
                MultiDimValue res = new MultiDimValue(this);
                for (int i = 0; i < Volume; i++)
                {
                    res.Values[i] -= subValue.Values[0];
                }
                return res;
            }
            else
            {
                CheckForEqualDimension(subValue, "-");
                CheckForEqualAxes(subValue, "-");
                MultiDimValue res = new MultiDimValue(this);
                for (int i = 0; i < Volume; i++)
                {
                    res.Values[i] -= subValue.Values[i];
                }
                return res;
            }
        }

        internal MultiDimValue Mult(MultiDimValue multValue)
        {
            if (multValue.IsScalar())
            {
                MultiDimValue res = new MultiDimValue(this);
                for (int i = 0; i < res.Volume; i++)
                {
                    res.Values[i] *= multValue.Values[0];
                }
                return res;
            }
            else
            {
                // If multValue is not scalar, this must be scalar. The result then takes
                // multValue's dimensions and axes, so two non-scalars cannot be multiplied.
                DependentCalculator.AssertScalarValue(this, "*");
                MultiDimValue res = new MultiDimValue(multValue);
                for (int i = 0; i < res.Volume; i++)
                {
                    res.Values[i] *= Values[0];
                }
                return res;
            }
        }

        /// <summary>
        /// Unlike Add, Sub and Mult, the methods Div, Mod and Chs change Values in place. A zero
        /// divisor follows IEEE rules here (infinity or NaN) with no check.
        /// </summary>
        internal void Div(double divValue)
        {
            for (int i = 0; i < Volume; i++)
            {
                Values[i] /= divValue;
            }
        }

        internal void Mod(double divValue)
        {
            for (int i = 0; i < Volume; i++)
            {
                Values[i] = Values[i] % divValue;
            }
        }

        internal void Chs()
        {
            for (int i = 0; i < Volume; i++)
            {
                Values[i] = -Values[i];
            }
        }

        internal MultiDimValue Min()
        {
            // Reduces all elements to one scalar. NaN elements never pass the comparison, and an
            // empty grid yields Double.MaxValue.
            double min = Double.MaxValue;
            for (int i = 0; i < Volume; i++)
            {
                if (Values[i] < min)
                {
                    min = Values[i];
                }
            }
            return new MultiDimValue(min);
        }

        internal MultiDimValue Max()
        {
            // Double.MinValue is the most negative double, so any finite element replaces it; an
            // empty grid yields that value.
            double max = Double.MinValue;
            for (int i = 0; i < Volume; i++)
            {
                if (Values[i] > max)
                {
                    max = Values[i];
                }
            }
            return new MultiDimValue(max);
        }

        internal MultiDimValue Interpolation(List<double> inputValues)
        {
            // One input per axis is required. A grid without axes always fails this check, because
            // the null-conditional count is then null.
            ushort register = (ushort)inputValues.Count;
            if (register != AxisValues?.Count)
            {
                throw new InvalidDataException(Resources.kStrWrongInputNumberInInterpolation);
            }
            ushort[] lowerBoundIndices = new ushort[register];
            ushort[] upperBoundIndices = new ushort[register];
            for (ushort j = 0; j < register; j++)
            {
                // Every axis must be strictly monotone; flat or zig-zag axes are rejected rather
                // than interpolated.
                Monotony monotony = CheckForStrictMonotony(j);
                if (monotony == Monotony.Unknown)
                {
                    throw new InvalidDataException(Resources.kStrMonotonyErrorInInterpolation);
                }
                // Lower and upper refer to axis values, not positions: on a decreasing axis the
                // upper bound has the smaller index. An input outside the axis range, or exactly
                // on a point, gives equal bounds.
                lowerBoundIndices[j] = GetLowerBound(AxisValues[j], inputValues[j], monotony);
                upperBoundIndices[j] = GetUpperBound(AxisValues[j], inputValues[j], monotony);
            }
            List<ushort[]> supportIndices = new List<ushort[]>();
            ushort[] demandDimension = new ushort[register];
            for (int i = 0; i < register; i++)
            {
                demandDimension[i] = 2;
            }
            // A helper grid of dimensions (2,...,2) has 2^n elements. Each element's index vector,
            // read per axis as 0 for lower and 1 for upper, selects one corner of the enclosing
            // cell. For two axes the corners come out as (lo,lo), (hi,lo), (lo,hi), (hi,hi).
            MultiDimValue demandVector = new MultiDimValue(demandDimension);
            for (int support = 0; support < demandVector.Volume; support++)
            {
                ushort[] vector = new ushort[register];
                for (int i = 0; i < register; i++)
                {
                    vector[i] = (demandVector.GetIndexVector(support)[i] == 0) ? lowerBoundIndices[i] : upperBoundIndices[i];
                }
                supportIndices.Add(vector);
            }
            return new MultiDimValue(DLinearInterpolation(supportIndices,
                inputValues, lowerBoundIndices, upperBoundIndices));
        }

        /// <summary>
        /// Each corner's weight is the product over all axes of 1 − |input − corner point| / cell
        /// width, so the weights of all corners sum to 1. Example: one axis [0,10] with values v0,
        /// v1 and input 2.5 gives weights 0.75 and 0.25, so the result is 0.75·v0 + 0.25·v1.
        /// </summary>
        private double DLinearInterpolation(
            List<ushort[]> supportIndices, 
            List<double> inputValues, 
            ushort[] lowerBoundIndices,
            ushort[] upperBoundIndices)
        {
            int register = inputValues.Count;
            double result = 0;
            foreach (var supportIndex in supportIndices)
            {
                double weight = 1.0;
                for (int i = 0; i < register; i++)
                {
                    double axisValue = AxisValues[i][supportIndex[i]];
                    double delta = AxisValues[i][upperBoundIndices[i]] - AxisValues[i][lowerBoundIndices[i]];
                    if (delta > 0.0)
                    {
                        weight *= 1.0 - Math.Abs((inputValues[i] - axisValue) / delta);
                    }
                    else
                    {
                        // A zero cell width means both corners on this axis are the same point.
                        // Giving each 0.5 keeps their sum at 1, so an input beyond the axis ends
                        // is clamped to the end value instead of extrapolated.
                        weight *= 0.5;
                    }
                }
                result += weight * GetValue(supportIndex);
            }
            return result;
        }

        /// <summary>
        /// Returns the index of the axis point with the largest value not above input; for inputs
        /// beyond the axis ends it returns the end nearest to input. Example: increasing [0,5,10]
        /// with input 7 gives index 1, and decreasing [10,5,0] with input 7 also gives index 1
        /// (value 5).
        /// </summary>
        private ushort GetLowerBound(double[] axisPoints, double input, Monotony monotony)
        {
            if (monotony == Monotony.Increasing)
            {
                if (input <= axisPoints[0])
                {
                    return 0;
                }
                for (int i = axisPoints.Length - 1; i >= 0; i--)
                {
                    if (input >= axisPoints[i])
                    {
                        return (ushort)i;
                    }
                }
            }
            else
            {
                if (input <= axisPoints[axisPoints.Length - 1])
                {
                    return (ushort)(axisPoints.Length - 1);
                }
                for (int i = 0; i < axisPoints.Length; i++)
                {
                    if (input >= axisPoints[i])
                    {
                        return (ushort)i;
                    }
                }
            }
            // Reached only when no comparison holds, for example with a NaN input.
            throw new InvalidDataException("internal error");
        }

        /// <summary>
        /// Mirror of GetLowerBound: returns the index of the axis point with the smallest value not
        /// below input, clamped to the end nearest to input. Increasing [0,5,10] with 7 gives 2;
        /// decreasing [10,5,0] with 7 gives 0.
        /// </summary>
        private ushort GetUpperBound(double[] axisPoints, double input, Monotony monotony)
        {
            if (monotony == Monotony.Increasing)
            {
                if (input >= axisPoints[axisPoints.Length - 1])
                {
                    return (ushort)(axisPoints.Length - 1);
                }
                for (int i = 0; i < axisPoints.Length; i++)
                {
                    if (input <= axisPoints[i])
                    {
                        return (ushort)(i);
                    }
                }
            }
            else
            {
                if (input >= axisPoints[0])
                {
                    return 0;
                }
                for (int i = axisPoints.Length - 1; i >= 0; i--)
                {
                    if (input <= axisPoints[i])
                    {
                        return (ushort)i;
                    }
                }
            }
            throw new InvalidDataException("internal error");
        }

        private void CheckForEqualAxes(MultiDimValue other, String operation)
        {
            // Axes must be absent on both sides, or present on both and equal element by element;
            // axes on only one side are an error.
            if (AxisValues == null && other.AxisValues == null)
            {
                return;
            }
            else if (AxisValues == null || other.AxisValues == null)
            {
                throw new InvalidDataException(string.Format(Resources.kStrDifferentTypeOfInputParameters, operation));
            }
            else if (AxisValues.Count != other.AxisValues.Count)
            {
                throw new InvalidDataException(string.Format(Resources.kStrDifferentNumberOfAxesPoints, operation));
            }
            else
            {
                for (int i = 0; i < AxisValues.Count; i++)
                {
                    if (!AxisValues[i].SequenceEqual(other.AxisValues[i]))
                    {
                        throw new InvalidDataException(string.Format(Resources.kStrDifferentAxisValues, operation));
                    }
                }
            }
        }

        private void CheckForEqualDimension(MultiDimValue other, String operation)
        {
            if (!DimensionsEqual(Dimensions, other.Dimensions))
            {
                throw new InvalidDataException(string.Format(Resources.kStrDifferentDimensions, operation));
            }
        }

        /// <summary>
        /// Checks if two vectors are equal
        /// </summary>
        /// <param name="vector1">First vector</param>
        /// <param name="vector2">Second vector</param>
        /// <returns>true if equal</returns>
        internal static bool DimensionsEqual(ushort[] vector1, ushort[] vector2)
        {
            // Length is compared first, so (2) and (2,1) differ even though both hold the same
            // number of values.
            if (vector1.Length != vector2.Length)
            {
                return false;
            }
            for (int i = 0; i < vector1.Length; i++)
            {
                if (vector1[i] != vector2[i])
                {
                    return false;
                }
            }
            return true;
        }


        private Monotony CheckForStrictMonotony(ushort axisNumber)
        {
            // Strict monotony: the first pair fixes the direction and every later pair must keep
            // it, and equal neighbours anywhere give Unknown. Example: [0,5,10] is Increasing,
            // while [0,5,5] and [0,5,3] are Unknown.
            ushort length = Dimensions[axisNumber];
            if (length > 1)
            {
                Monotony monotony = Monotony.Unknown;
                for (ushort i = 0; i < length - 1; i++)
                {
                    double before = AxisValues[axisNumber][i];
                    double post = AxisValues[axisNumber][i + 1];
                    if (monotony == Monotony.Unknown)
                    {
                        if (post > before)
                        {
                            monotony = Monotony.Increasing; 
                        }
                        else if (post < before)
                        {
                            monotony = Monotony.Decreasing;
                        }
                        else
                        {
                            return Monotony.Unknown;
                        }
                    }
                    else
                    {
                        if (monotony == Monotony.Increasing)
                        {
                            if (before >= post)
                            {
                                return Monotony.Unknown;
                            }
                        }
                        else if (monotony == Monotony.Decreasing)
                        {
                            if (before <= post)
                            {
                                return Monotony.Unknown;
                            }
                        }
                    }
                }
                return monotony;
            }
            // An axis with a single point counts as increasing. Both of its bounds are then 0, and
            // interpolation uses the 0.5 weights on it.
            return Monotony.Increasing;
        }
    }
}
