using System.Collections.Generic;
using System.Data;
using LanmeNo.ElementExtentions;

namespace LanmeNo.Revit.Extentions.Common.Interfaces
{
    /// <summary>
    /// A browser controller that adjusts the built table (and the parameters it lists) before the
    /// grid is bound to it.
    /// </summary>
    public interface IBidBrowserDataProceeder
    {
        void PrepareBidBrowserData(DataTable dataTable, ref Dictionary<string, ParameterInfo> allParameters);
    }
}
