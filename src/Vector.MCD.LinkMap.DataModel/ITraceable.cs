using System.IO;

namespace Vector.MCD.LinkMap.DataModel
{
    /// <summary>
    /// A traceable LMR entry.
    /// As of now its purpose is purely private to this component.
    /// </summary>
    internal interface ITraceable
    {
        /// <summary>
        /// Logs traces of an entry with <see cref="Level.Debug"/>
        /// </summary>
        void Trace(TextWriter sw);

        /// <summary>
        /// Logs trace with <see cref="Level.Debug"/> in a particular depth of detail
        /// </summary>
        /// <remarks>
        /// Type AARtracetest.mytype_1 
        /// {
        /// 	Name = mytype_1; Size = 1; UniqueId = 2318 { ~ 292h (header)
        /// 	ParentScope = 0; CU = 0; Type = 0;  }
        /// } 
        /// </remarks>
        void Trace(TextWriter sw, int depth);
    }
}
