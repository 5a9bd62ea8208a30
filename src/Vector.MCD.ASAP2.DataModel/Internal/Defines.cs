namespace Vector.MCD.ASAP2.DataModel.Internal
{
    /// <summary>
    /// Constants of the data model: the ASAP2 version numbers and the XML namespace.
    /// </summary>
    internal static class Defines
    {
        /// <summary>ASAP2 version 1.40</summary>
        internal const ushort VersionNumberAsap140 = 140;

        /// <summary>ASAP2 version 1.60</summary>
        internal const ushort VersionNumberAsap160 = 160;

        /// <summary>ASAP2 version 1.70</summary>
        internal const ushort VersionNumberAsap170 = 170;

        /// <summary>ASAP2 version 1.71</summary>
        internal const ushort VersionNumberAsap171 = 171;

        /// <summary>XML namespace of the serialized data model</summary>
        internal const string Asap2Namespace = "http://www.asam.net/ASAP2";
    }
}
