using System.IO;
using Vector.MCD.LinkMap.DataModel.Trace;

namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    /// <summary>
    /// Defines a scope by using the name of an identifikator.
    /// This mostly occures while the generation of a database by ELF files.
    /// </summary>
    public class BlockScope : IBlockScope
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BlockScope"/> class.
        /// </summary>
        /// <param name="blockIdentifier">The identifier.</param>
        /// <param name="uniqueId">The unique id.</param>
        public BlockScope(string blockIdentifier, ulong uniqueId, IScope parentScope)
        {
            this.BlockIdentifier = blockIdentifier;
            this.UniqueId = uniqueId;
            this.ParentScope = parentScope;
            // The block identifier doubles as the scope name, so NameOfScope and BlockIdentifier
            // always hold the same string.
            this.NameOfScope = blockIdentifier;
            this.BlockIdentifier = blockIdentifier;
        }

        /// <summary>
        /// Gets the unique id.
        /// </summary>
        /// <value>
        /// The unique id.
        /// </value>
        public ulong UniqueId { get; }

        /// <summary>
        /// Gets the parent scope.
        /// </summary>
        /// <value>
        /// The parent scope.
        /// </value>
        public IScope ParentScope { get; }

        /// <summary>
        /// Gets the name of scope.
        /// </summary>
        /// <value>
        /// The name of scope.
        /// </value>
        public string NameOfScope { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is global scope.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is global scope; otherwise, <c>false</c>.
        /// </value>
        public bool IsGlobalScope
        { get { return false; } }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public string BlockIdentifier { get; }

        /// <summary>
        /// Traces this instance to <paramref name="sw" />
        /// </summary>
        /// <param name="sw">The sw.</param>
        public void Trace(TextWriter sw)
        {
            // Only the tracing switch is checked here; when it is active, a three-line block with
            // the name and id is written.
            if (Tracing.IsActive == false)
                return;
            sw.WriteLine("{ Begin of Trace of Blockscope ===");
            string s = string.Format("Name: {0}, UniqueId: {1}", NameOfScope, UniqueId);
            sw.WriteLine(s);
            sw.WriteLine("} End of Trace of Blockscope ===");
        }

        /// <summary>
        /// Depth is not passed on to the single-argument Trace. It only decides whether a caller's
        /// own recursion still produces output at this level.
        /// </summary>
        public void Trace(TextWriter sw, int depth)
        {
            // Depths up to 10 trace; for example, depth 10 writes the block and depth 11 returns
            // silently.
            if (depth > 10)
                return;
            this.Trace(sw);
        }
    }
}
