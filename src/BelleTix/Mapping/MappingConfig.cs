using AutoMapper;

namespace BelleTix.Mapping
{
    /// <summary>
    /// The one AutoMapper configuration of the library: every Profile of this assembly, initialised once.
    /// </summary>
    public static class MappingConfig
    {
        private static readonly object sync = new object();
        private static bool initialized;

        public static void Initialize()
        {
            lock (sync)
            {
                if (!initialized)
                {
                    Mapper.Initialize(cfg => cfg.AddProfiles(typeof(MappingConfig).Assembly));
                    initialized = true;
                }
            }
        }
    }
}
