using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.Common.Controls
{
    public static class GlobalConstantsBid
    {
        /// <summary>
        /// The ids of the parameters a schedule shows but can't filter by (category, family and
        /// type); the browsers colour their columns so that the user sees it.
        /// </summary>
        public static readonly HashSet<long> ScheduleNoFiltersparameters = new HashSet<long>
        {
            (long)BuiltInParameter.ELEM_CATEGORY_PARAM,
            (long)BuiltInParameter.ELEM_FAMILY_AND_TYPE_PARAM,
        };
    }
}
