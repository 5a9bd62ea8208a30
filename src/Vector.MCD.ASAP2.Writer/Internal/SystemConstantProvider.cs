using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.Writer.Internal
{
    /// <summary>
    /// Just  provides the data in the manner the <see cref="PelteRia.Utility.FormulaParser.Interface.IFormula"/>
    /// expects it
    /// </summary>
    internal class SystemConstantProvider
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="module">Module</param>
        public SystemConstantProvider(IModule module)
        {
            mCurrentModule = module;
        }

        /// <summary>
        /// Asks for the value of the Constant
        /// </summary>
        /// <param name="name">Name of the <see cref="ISystemConstant"/></param>
        public string GetSysConstValue(string name)
        {
            // The constructor accepts a null module, so lookups then return null, the same result
            // as an unknown constant name.
            if (mCurrentModule != null)
            {
                ISystemConstant sysConst = mCurrentModule.FindSystemConstant(name);
                if (sysConst != null)
                {
                    return sysConst.Value;
                }
            }

            return null;
        }

        /// <summary>
        /// May be null; GetSysConstValue checks it on every call.
        /// </summary>
        protected IModule mCurrentModule;
    }
}
