using System.Collections.Generic;

namespace Vector.MCD.LinkMap.DataModel.Util
{
    /// <summary>
    /// Turns a linear index into one index per dimension, in row-major order where the last
    /// dimension varies fastest. Sizes [2,3,4] give strides [12,4,1] and 24 elements, so index 17
    /// becomes [1,1,1].
    /// </summary>
    public class ArrayDelinearizer
    {
        /// <summary>
        ///Initializes a new instance of the <see cref="ArrayDelinearizer"/> class.
        /// </summary>
        /// <param name="sizesOfDimensions">The sizes of dimensions used to split the index.</param>
        public ArrayDelinearizer(uint[] sizesOfDimensions)
        {
            mSizesOfArrayDimensions = new List<uint>(sizesOfDimensions);
            InitSubArraySizes();
            // Strides must exist before the element count is used. With no dimensions the count is
            // 1. A dimension of size 0 makes it 0, and then every index is out of range.
            mNumberOfElements = CalculateNumberOfArrayElements();
        }

        /// <summary>
        /// Gets the number of array elements. 
        /// The number of array elements is the product of the sizes of all dimensions.
        /// </summary>
        /// <value>The number of array elements.</value>
        public uint NumberOfArrayElements
        {
            get { return mNumberOfElements; }
        }

        /// <summary>
        /// Splits a linear index into the indices of each dimension, starting with the first dimension.
        /// </summary>
        /// <param name="linearIndex">The linear index of the element.</param>
        /// <returns>The indices per dimension, or null if the linear index is out of range.</returns>
        public List<uint> GetIndicesForLinearIndex(uint linearIndex)
        {
            if (linearIndex >= mNumberOfElements)
                return null;
            var sizeOfIndices = mSizesOfArrayDimensions.Count;
            var indices = new List<uint>(sizeOfIndices);
            if (linearIndex < mNumberOfElements)
            {
                for (var index = 0; index < sizeOfIndices; index++)
                {
                    // The stride of a dimension is the number of elements one step in it skips.
                    // Divide by the stride to get this dimension's index, then keep the remainder
                    // for the later dimensions.
                    var subElementSize = mElementsInSubArrays[index];
                    var subIndex = linearIndex/subElementSize;
                    linearIndex %= subElementSize;
                    indices.Add(subIndex);
                }
            }
            return indices;
        }

        /// <summary>
        /// Same as GetIndicesForLinearIndex, but the last dimension comes first. An out-of-range
        /// index still gives null.
        /// </summary>
        public List<uint> GetIndicesForLinearIndexReversed(uint linearIndex)
        {
            var indices = GetIndicesForLinearIndex(linearIndex);
            indices?.Reverse();
            return indices;
        }

        private uint CalculateNumberOfArrayElements()
        {
            uint numberOfElements = 1;
            for (int index = 0, nr = mSizesOfArrayDimensions.Count; index < nr; index++)
            {
                // This is a uint product. In an unchecked context it wraps around when the sizes
                // are very large.
                numberOfElements *= mSizesOfArrayDimensions[index];
            }
            return numberOfElements;
        }

        /// <summary>
        /// Calculates the Sizes of the subarrays
        /// </summary>
        private void InitSubArraySizes()
        {
            //we start with the size of the last dimension
            int nrOfDimensions = mSizesOfArrayDimensions.Count;
            uint[] subArraySizesTemp = new uint[nrOfDimensions];
            uint subSize = 1;
            // Walks from the last dimension back to the first. Each stride is the product of the
            // sizes of all later dimensions, so the size of the first dimension is never used
            // here.
            for (int index = nrOfDimensions - 1; index >= 0; index--)
            {
                if (index == nrOfDimensions - 1)
                {
                    subArraySizesTemp[index] = 1; //the size of a subelement at the last dimension is 1
                    subSize = 1;
                }
                else
                {
                    uint subSubSize = subSize * (mSizesOfArrayDimensions[index + 1]);
                    subArraySizesTemp[index] = subSubSize;
                    subSize = subSubSize;
                }
            }
            mElementsInSubArrays = new List<uint>(subArraySizesTemp);
        }

        private readonly List<uint> mSizesOfArrayDimensions;

        // size (number of elements) in each subarray
        private List<uint> mElementsInSubArrays;
        private readonly uint mNumberOfElements;
    }
}
