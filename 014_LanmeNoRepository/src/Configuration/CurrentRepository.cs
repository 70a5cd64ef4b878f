/*
 * Adds nothing to ConfigurationNameAndGuid, so it keeps that type's GUID-only equality.
 */
using LanmeNo.Utilities;

namespace LanmeNo.Repository.Configuration
{
    public class CurrentRepository : ConfigurationNameAndGuid
    {
    }
}
