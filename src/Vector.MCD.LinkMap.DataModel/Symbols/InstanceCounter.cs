namespace Vector.MCD.LinkMap.DataModel.Symbols
{
    /// <summary>
    /// The counter is static, so every caller of the singleton draws from one shared sequence.
    /// </summary>
    internal class InstanceCounter
    {
        /// <summary>
        /// Static counter variable.
        /// </summary>
        static uint sInstanceCounter;

        /// <summary>
        /// Singleton instance pointer.
        /// </summary>
        static InstanceCounter sInstance;

        /// <summary>
        /// Lazy instantiation of the InstanceCounter singleton.
        /// </summary>
        /// <returns>Singleton instance pointer</returns>
        public static InstanceCounter Singleton()
        {
            // The instance is created on first use. Ids start at 1, because the counter is
            // incremented before it is returned.
            return sInstance ?? (sInstance = new InstanceCounter());
        }

        /// <summary>
        /// Releases the singleton instance pointer and counter.
        /// </summary>
        public static void ReleaseSingleton()
        {
            // After a release the next id is 1 again, so ids issued before the release can repeat.
            sInstance = null;
            sInstanceCounter = 0;
        }

        /// <summary>
        /// Creates a unique id by incrementing the counter.
        /// </summary>
        /// <returns>Next value of counter</returns>
        public uint CreateUniqueId()
        {
            // uint arithmetic is unchecked by default, so after 4294967295 the counter wraps to 0.
            sInstanceCounter++;
            return sInstanceCounter;
        }

        /// <summary>
        /// Gets the current value of the counter.
        /// </summary>
        /// <returns>Current value of counter</returns>
        public uint Instances()
        {
            return sInstanceCounter;
        }

        /// <summary>
        /// Private constructor of the singleton.
        /// </summary>
        InstanceCounter()
        {
        }
    }
}
