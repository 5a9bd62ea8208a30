using Vector.MCD.ASAP2.DataModel.Interface;

namespace Vector.MCD.ASAP2.Updater.Interface
{
    /// <summary>
    /// Creates the updater of the addresses of an ASAP2 database.
    /// </summary>
    public class UpdaterFactory
    {
        /// <summary>
        /// This is a public static field rather than a const, so it can be reassigned at run time.
        /// </summary>
        public static string ComponentId = "ASAP2Updater";

        public static IUpdater CreateUpdater(IInformation informationHandler, IUpdateCallback callback)
        {
            return new Vector.MCD.ASAP2.Updater.Internal.Updater(informationHandler, callback);
        }
    }
}
