/*
 * Turns the index tuple of one array element into the suffix text that map files of a given format
 * use for it, such as "[3][1]" or "._03_._01_". The constructor does the setup once: it derives
 * the largest index from the dimension sizes and gets a pair of format templates from
 * ArrayIndexingService. GetName then only formats indices.
 */
using System;

namespace Vector.MCD.LinkMap.SymbolsProvider.Services
{
    public class ArrayElementNameProvider
    {
        readonly MapFormatNumber mMapFormat;
        readonly ArrayIndexForm mArrayIndexForm;
        readonly UInt32 mMaxIndex;
        readonly String mIndexTemplate1;
        readonly String mIndexTemplate2;

        public ArrayElementNameProvider(MapFormatNumber mapFormat, ArrayIndexForm arrayIndexForm, UInt32[] arrDimensionSizes)
        {
            mMapFormat = mapFormat;
            mArrayIndexForm = arrayIndexForm;
            // The largest dimension size minus one sets the digit width of the zero-padded forms;
            // sizes {3, 12} give 11, so the IEEE format yields "._{0:00}_".
            mMaxIndex = GetMaxIndexInArray(arrDimensionSizes);
            GetArrayIndexTemplate(out mIndexTemplate1, out mIndexTemplate2);
        }

        public String GetName(UInt32[] indicesOfArrayElement)
        {
            var arrayElementName = "";

            var numIndices = indicesOfArrayElement.Length;
            var first = false;
            for (var i = 0; i < numIndices; ++i)
            {
                var index = indicesOfArrayElement[i];
                // Only the first index uses template 1. With ElfFormat2, indices {1, 2} give
                // "._1_" + "2_" = "._1_2_", and an empty index array gives "".
                if (!first)
                {
                    arrayElementName = arrayElementName + String.Format(mIndexTemplate1, index);
                    first = true;
                }
                else
                {
                    arrayElementName = arrayElementName + String.Format(mIndexTemplate2, index);
                }
            }
            return arrayElementName;
        }

        static UInt32 GetMaxIndexInArray(UInt32[] arrDimensionSizes)
        {
            UInt32 maxIndex = 0;
            foreach (var sizeCurrDimension in arrDimensionSizes)
            {
                if (sizeCurrDimension > maxIndex) maxIndex = sizeCurrDimension;
            }
            return maxIndex - 1;
        }

        void GetArrayIndexTemplate(out String indexTemplate1, out String indexTemplate2)
        {
            ArrayIndexingService.GetArrayIndexTemplate(mMaxIndex, mMapFormat, mArrayIndexForm,
                                                       out indexTemplate1, out indexTemplate2);
        }
    }
}
