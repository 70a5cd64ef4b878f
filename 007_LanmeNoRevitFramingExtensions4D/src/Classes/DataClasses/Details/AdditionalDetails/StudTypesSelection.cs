/*
 * The kinds of frame members (studs or plates) an additional-details tab may go on, each with a
 * check mark; the details are placed on the members whose kind is ticked.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails
{
    public class StudTypesSelection
    {
        public List<SelectItemModel<StudType>> SelectedStudTypes { get; set; } = new List<SelectItemModel<StudType>>();

        /// <summary>Adds every offered kind the list lacks, unticked; kinds already there keep their check mark.</summary>
        public void AddMissing(IEnumerable<StudType> offered)
        {
            SelectedStudTypes ??= new List<SelectItemModel<StudType>>();
            foreach (var studType in offered)
            {
                if (SelectedStudTypes.All(x => x.Item != studType))
                    SelectedStudTypes.Add(new SelectItemModel<StudType>(studType, false));
            }
        }
    }
}
