using System;

namespace Vector.MCD.ASAP2.DataModel.Interface
{
    /// <summary>
    /// Extension class for the DataType.
    /// </summary>
    public static class DataTypeExtensions
    {
        /// <summary>
        /// Extension method: Checks if the given type is any kind of floating point type
        /// </summary>
        /// <returns>True if the type is a floating point type</returns>
        public static bool IsFloat(this DataType dataType)
        {
            // True only for Double, Float32 and Float16. Every other member of DataType returns
            // false, including any floating point kind added to DataType later.
            return ((dataType == DataType.Double) || (dataType == DataType.Float32) || (dataType == DataType.Float16));
        }
    }
}
