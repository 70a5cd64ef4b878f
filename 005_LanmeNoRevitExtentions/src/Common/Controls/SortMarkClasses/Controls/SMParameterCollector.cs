using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Config;
using LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses;

namespace LanmeNo.Revit.Extentions.Common.Controls.SortMarkClasses.Controls
{
    /// <summary>
    /// Chooses the parameters elements are sorted by, in order; with HaveToleration it offers the
    /// distance to model lines when sorting by them.
    /// </summary>
    public class SMParameterCollector : MyListBoxCollector
    {
        public bool HaveToleration { get; set; }

        /// <summary>The chosen parameters, in order.</summary>
        public IEnumerable<SMParameter> SelectedParameters => SelectedItems.Select(x => x.Key).OfType<SMParameter>();
    }
}
