namespace Vector.MCD.LinkMapReader
{
    /// <summary>
    /// Creates the linker map reader.
    /// </summary>
    public static class VLinkerMapReaderFactory
    {
        public static ILinkerMapReader MakeLinkerMapReader()
        {
            return new VLinkerMapReader();
        }
    }
}
