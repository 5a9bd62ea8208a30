/*
 * Describes an axis whose values are kept in the description itself: an equidistant flag, Offset,
 * Number and Distance values, and an explicit list of point values. The data type is fixed to
 * Double and the axis is always read-only, and the setters for both ignore assignments. Copy and
 * the FixAxisPoints setter copy values into the private list, so two instances never share it.
 */
using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    class FixAxis : AxisDescription, IFixAxis
    {
        private readonly List<double> mFixAxisPoints;

        internal FixAxis(string name, Module module)
            : base(name, module)
        {
            // Defaults are offset 0, one point, distance 1, equidistant and an empty point list.
            Offset = 0.0;
            Number = 1;
            Distance = 1.0;
            Equidistant = true;

            mFixAxisPoints = new List<double>();
        }

        public override AxisDescription Clone()
        {
            var clone = new FixAxis(mName, mModule);
            clone.Copy(this);
            return clone;
        }

        public override void Copy(ITypedef typeDefinition)
        {
            base.Copy(typeDefinition);

            if (typeDefinition is FixAxis fixAxis)
            {
                Equidistant = fixAxis.Equidistant;
                Distance = fixAxis.Distance;
                Number = fixAxis.Number;
                Offset = fixAxis.Offset;

                mFixAxisPoints.Clear();
                foreach (double d in fixAxis.mFixAxisPoints)
                {
                    mFixAxisPoints.Add(d);
                }
            }
        }

        public bool Equidistant { get; set; }

        /// <summary>
        /// The getter yields values through an iterator over the live list, so callers cannot cast
        /// it back and modify it, and adding points while enumerating throws
        /// InvalidOperationException.
        /// </summary>
        public IEnumerable<double> FixAxisPoints
        {
            get
            {
                foreach (double d in mFixAxisPoints)
                {
                    yield return d;
                }
            }

            set
            {
                mFixAxisPoints.Clear();
                foreach (var d in value)
                {
                    mFixAxisPoints.Add(d);
                }
            }
        }

        public double Offset { get; set; }
        public int Number { get; set; }
        public double Distance { get; set; }

        /// <summary>
        /// The setter does nothing, so DataType stays Double whatever is assigned.
        /// </summary>
        public override DataType DataType
        {
            get { return DataType.Double; }
            set { }
        }

        public override bool ReadOnly
        {
            get { return true; }
            set { }
        }

        public override AxisType AxisType
        {
            get
            {
                return AxisType.FixAxis;
            }
        }

        public void AddFixAxisPoint(double value)
        {
            mFixAxisPoints.Add(value);
        }

        public override bool IsEqual(INamedItem item, bool ignoreName = false)
        {
            if (!base.IsEqual(item, ignoreName))
                return false;

            if (!(item is FixAxis axis))
                return false;

            if (Number != axis.Number)
                return false;

            if (Equidistant != axis.Equidistant)
                return false;

            if (!Offset.Equals(axis.Offset))
                return false;

            if (!Distance.Equals(axis.Distance))
                return false;

            if (mFixAxisPoints.Count != axis.mFixAxisPoints.Count)
                return false;

            // After the count check, points are compared pairwise by index; double.Equals treats
            // NaN as equal to NaN, unlike ==.
            if (mFixAxisPoints.Where((t, i) => !t.Equals(axis.mFixAxisPoints[i])).Any())
                return false;

            return true;
        }
    }
}
