/*
 * Treats two log items as duplicates when assembly name, message and view name all match; any
 * exception, such as from a null item, makes them unequal.
 */
using System.Collections.Generic;

namespace Tallenex.Revit.Extensions.Forms.GravityPointErrorReport
{
    public class AssemblyErrorLogItemComparer : IEqualityComparer<AssemblyErrorLogItem>
    {
        public bool Equals(AssemblyErrorLogItem x, AssemblyErrorLogItem y)
        {
            try
            {
                if (x.AssemblyName == y.AssemblyName && x.Message == y.Message && x.ViewName == y.ViewName)
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        public int GetHashCode(AssemblyErrorLogItem obj)
        {
            // Every item gets the same hash, so hash-based LINQ such as Distinct falls back to
            // calling Equals for each pair.
            return 0;
        }
    }
}
