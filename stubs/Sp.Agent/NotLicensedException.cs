// Stands in for the Sp.Agent licensing agent's NotLicensedException: what the agent throws when a feature has no valid licence.
using System;

namespace Sp.Agent
{
    public class NotLicensedException : Exception
    {
        public NotLicensedException()
            : base("No valid licence for this feature.")
        {
        }
    }
}
