using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config
{
    /// <summary>The parameters that can be sorted or marked by.</summary>
    public class SMParameters : List<SMParameter>
    {
        public SMParameter GetItem(SMParameterId id)
        {
            return this.FirstOrDefault(x => x.Id.Equals(id));
        }
    }
}
