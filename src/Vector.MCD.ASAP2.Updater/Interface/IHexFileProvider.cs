namespace Vector.MCD.ASAP2.Updater.Interface
{
    /// <summary>
    /// The memory image (HEX file) that the EPK identifier is read from.
    /// </summary>
    public interface IHexFileProvider
    {
        bool IsRangeValid(uint address, uint length);

        /// <summary>
        /// Because the buffer is passed by ref, the implementation may replace the caller's array.
        /// </summary>
        bool Read(ref byte[] buffer, uint length, uint address, bool byteSwap);
    }
}
