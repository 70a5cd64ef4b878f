/*
 * The numbering steps offered, in the order they run, each with whether the numbering setup runs it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Mark.Numbering
{
    public class SortAndNumberingSteps
    {
        public List<SelectItemModel<SortAndNumberingType>> Items { get; set; } =
            Enum.GetValues(typeof(SortAndNumberingType)).Cast<SortAndNumberingType>()
                .Select(x => new SelectItemModel<SortAndNumberingType>(x, false)).ToList();
    }
}
