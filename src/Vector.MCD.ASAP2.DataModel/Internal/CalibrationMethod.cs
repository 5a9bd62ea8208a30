using System.Collections.Generic;
using System.Linq;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Name and version are fixed at construction. Handles can only be appended, through
    /// CreateCalibrationHandle.
    /// </summary>
    internal class CalibrationMethod : ICalibrationMethod
    {
        private readonly List<CalibrationHandle> mCalibrationHandles;

        internal CalibrationMethod(string name, uint version)
        {
            Name = name;
            Version = version;

            mCalibrationHandles = new List<CalibrationHandle>();
        }

        /// <summary>
        /// The name of the calibration method.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The version of the calibration method.
        /// </summary>
        public uint Version { get; }

        /// <summary>
        /// Enumerates the calibration handles of the calibration method.
        /// </summary>
        public IEnumerable<ICalibrationHandle> CalibrationHandles => mCalibrationHandles;

        /// <summary>
        /// Checks, if another ICalibrationMethod instance is equal to this instance.
        /// </summary>
        public bool IsEqual(ICalibrationMethod calibrationMethod)
        {
            if (calibrationMethod == null)
            {
                return false;
            }

            if (!Comparison.AreEqual(Name, calibrationMethod.Name))
            {
                return false;
            }

            if (Version != calibrationMethod.Version)
            {
                return false;
            }

            // OfType drops handles of any other ICalibrationHandle type, so such a method compares
            // unequal whenever this drops its count.
            var handleList = calibrationMethod.CalibrationHandles.OfType<CalibrationHandle>().ToList();
            if (mCalibrationHandles.Count != handleList.Count)
            {
                return false;
            }

            // Compares handles by index. The count check above keeps handleList[i] in range, and
            // Any stops at the first mismatch.
            var notEqualHandles = mCalibrationHandles.Where((t, i) => !t.IsEqual(handleList[i]));

            return !notEqualHandles.Any();
        }

        /// <summary>
        /// Creates a new calibration handle and inserts it into the list of all calibration handles.
        /// </summary>
        /// <param name="text">The calibration handle number for the created calibration handle.</param>
        /// <returns>the newly created calibration handle.</returns>
        public ICalibrationHandle CreateCalibrationHandle(string text)
        {
            var calibrationHandle = new CalibrationHandle(text);
            mCalibrationHandles.Add(calibrationHandle);
            return calibrationHandle;
        }
    }
}
