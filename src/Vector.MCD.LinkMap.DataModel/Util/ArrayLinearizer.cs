namespace Vector.MCD.LinkMap.DataModel.Util {
    public static class ArrayLinearizer {
        /// <summary>
        /// Calculates the linear index for an element in an array.
        /// </summary>
        /// <param name="arraySize">The sizes of the array dimensions, e.g. [60][21][20].</param>
        /// <param name="elementIndices">The indices of the element in each dimension.</param>
        /// <returns>a plain 1D index for the element.</returns>
        public static uint Linearize(uint[] arraySize, uint[] elementIndices) {
            var numberOfDimensions = arraySize.Length;
            uint linearArrayIndex = 0;
            uint subSize = 1;
            for (var dim = numberOfDimensions - 1; dim >= 0; dim--) {
                linearArrayIndex += subSize * elementIndices[dim];
                subSize *= arraySize[dim];
            }
            return linearArrayIndex;
        }
    }
}
