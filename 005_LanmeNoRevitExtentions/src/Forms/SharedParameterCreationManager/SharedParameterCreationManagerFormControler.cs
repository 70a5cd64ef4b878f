/*
 * Supplies the grouping setup for the shared-parameter browser. It builds an ElementFilter over
 * six table columns and loads the saved choice of grouping columns. If nothing was saved, it
 * creates and saves the default grouping by file name and group.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.Extentions.Common.Controls;
using LanmeNo.Revit.Extentions.Common.Controls.DataSerializations;

namespace LanmeNo.Revit.Extentions.Forms.SharedParameterCreationManager
{
    /// <summary>
    /// The grouping choices of the creation manager's browser: its shown columns, kept in
    /// SharedParameterCreationGrouping.xml; until the user chooses, rows are grouped by file and
    /// by shared-parameter group.
    /// </summary>
    public class SharedParameterCreationManagerFormControler : BidBrowserControler
    {
        /// <summary>
        /// Passed to ElementFilter as its SerializationName, the name under which the selection is
        /// saved and read back.
        /// </summary>
        private const string SerializationName = "SharedParameterCreationGrouping.xml";

        /// <summary>
        /// Only these six columns can be chosen for grouping. GUID, definition, file path and the
        /// built-in columns are never offered.
        /// </summary>
        private static readonly string[] Fields =
        {
            SharedCreationManagerConstants.column_FileName, SharedCreationManagerConstants.column_Group,
            SharedCreationManagerConstants.column_ParameterName, SharedCreationManagerConstants.column_ParameterType,
            SharedCreationManagerConstants.column_ParameterGroup, SharedCreationManagerConstants.column_IsInstance
        };

        public override void GetFilter(out ElementFilter filter, out ElementFilterSelected filterSelected)
        {
            // The filter has no groups, and each field starts with an empty GroupCollection.
            filter = new ElementFilter
            {
                SerializationName = SerializationName,
                Groups = new List<Group>(),
                Fields = Fields.Select(x => new Field { Name = x, Caption = SharedCreationManagerConstants.GetGlobalCaptionName(x), GroupCollection = new List<string>() }).ToList()
            };
            // When this returns null, the default selection below is used.
            filterSelected = filter.DeserializeSelected();
            if (filterSelected == null)
            {
                filterSelected = new ElementFilterSelected
                {
                    Fields = new List<string> { SharedCreationManagerConstants.column_FileName, SharedCreationManagerConstants.column_Group },
                    Groups = new List<string>()
                };
                // The default is saved at once, so the next call reads it back instead of
                // rebuilding it.
                filter.SerializeSelected(filterSelected);
            }
        }
    }
}
