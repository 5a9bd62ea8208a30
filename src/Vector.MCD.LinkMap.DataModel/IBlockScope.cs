namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// This interface belongs to artificial elements
    /// </summary>
    public interface IBlockScope : IScope
    {
        /// <summary>
        /// Delivers a unique id for an Multi-block (non-contiguous code) resp.
        /// a sub_block scope In none of these scopes the value is 0, since no guarantees are
        /// made per definition that any sub block will be unique.
        /// 
        /// The intended usage of this unique id is to compare any block sub scope only with the
        /// same kind of blocks. The string will adhere to following schema:
        /// 
        /// (1) '<name of C_Function entry>'   -   Multi block
        /// (2) 'Block<id>'                     -   Sub Block like if () { ... }
        /// 
        /// Example for (1) :   SystemCalculation
        /// Example for (2) :   Block1
        /// </summary>
        string BlockIdentifier { get; }
    }
}
