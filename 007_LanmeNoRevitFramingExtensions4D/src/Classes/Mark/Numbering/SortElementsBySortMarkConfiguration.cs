/*
 * The sort mark configurations offered for one kind of element, each with whether the numbering
 * setup runs it.
 */
using System.Collections.Generic;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public class SortElementsBySortMarkConfiguration
    {
        public List<SelectItemModel<SortMarkConfigurationIdentity>> Items { get; set; } = new List<SelectItemModel<SortMarkConfigurationIdentity>>();
    }
}
