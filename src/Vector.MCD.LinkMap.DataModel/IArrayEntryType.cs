namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// This interface allows to access properties of an array type.
    /// </summary>
    public interface IArrayEntryType : IEntryType, ILmrObject
    {
        /// <summary>
        /// This method returns an array that describes the size of
        /// the possible dimensions of an array defined in the
        /// current compile unit context.
        /// </summary>
        uint[] ArrDimensionSizes { get; }

        /// <summary>
        /// This method returns an integer describing the total number of 
        /// possible dimensions of an array type that is defined in the
        /// current compile unit.
        /// The value always matches the number of entries of the array that is returned
        /// by the method <see cref="ArrDimensionSizes"/>.
        /// Example: For the type array [200][400] the method <see cref="ArrDimensionSizes"/>
        /// delivers two entries, so does this property.
        /// </summary>
        int TotalNumberOfDimensionsInArray { get; }
        
        /// <summary>
        /// This method returns the type of an array.
        /// </summary>
        IEntryType Type { get; }
    }
}
