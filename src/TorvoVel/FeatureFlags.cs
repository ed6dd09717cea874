using System;

namespace TorvoVel
{
    /// <summary>
    /// Features that a base reports in its search reply.
    /// </summary>
    [Flags]
    public enum FeatureFlags
    {
        FixedIP = 1
    }
}
