using System.Collections.Generic;
using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Pairs a text with an ordered list of integer handles. Duplicate handles are kept.
    /// </summary>
    internal class CalibrationHandle : ICalibrationHandle
    {
        private readonly List<int> mHandleList;
        internal CalibrationHandle(string text)
        {
            HandleText = text;
            mHandleList = new List<int>();
        }

        /// <summary>
        /// Adds an integer values to the calibration handles list.
        /// </summary>
        public void AddHandle(int handle)
        {
            mHandleList.Add(handle);
        }

        /// <summary>
        /// Checks, if another ICalibrationHandle instance is equal to this instance.
        /// </summary>
        internal bool IsEqual(CalibrationHandle calibrationHandle)
        {
            // A null argument counts as unequal rather than throwing.
            if (calibrationHandle == null)
            {
                return false;
            }

            if (!Comparison.AreEqual(HandleText, calibrationHandle.HandleText))
            {
                return false;
            }

            // Comparison is by position and order matters, so handles [1, 2] and [2, 1] are not
            // equal.
            if (mHandleList.Count != calibrationHandle.mHandleList.Count)
            {
                return false;
            }

            // List length is equal, so check length only of the first list
            for (int i = 0; i < mHandleList.Count; i++)
            {
                if (mHandleList[i] != calibrationHandle.mHandleList[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The name of the handle.
        /// </summary>
        public string HandleText { get; set; }

        /// <summary>
        /// Enumerates all values of the calibration handle.
        /// </summary>
        public IEnumerable<int> Handles => mHandleList;
    }
}
