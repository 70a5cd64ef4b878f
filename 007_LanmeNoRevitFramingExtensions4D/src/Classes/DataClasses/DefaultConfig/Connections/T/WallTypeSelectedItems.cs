/*
 * Holds the wall types chosen for a configuration and answers membership queries by passing id,
 * family name and type name to each stored item's IsEqual.
 */
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T
{
    public class WallTypeSelectedItems
    {
        public List<Tallenex.Revit.Framing4D.UI.ViewModels.HostObjAttributesInfoExtended> SelectedItems =
            new List<Tallenex.Revit.Framing4D.UI.ViewModels.HostObjAttributesInfoExtended>();

        public bool Contains(Tallenex.Revit.Framing4D.UI.ViewModels.HostObjAttributesInfoExtended item)
        {
            // Returns false when the list or the item is null, and always false for an empty list.
            return SelectedItems != null && item != null && SelectedItems.Any(x =>
                x.IsEqual(item.Guid, item.FamilyName, item.TypeName));
        }

        public bool Contains(string guid, string familyName, string typeName)
        {
            // Any null argument gives false before IsEqual is ever called.
            return SelectedItems != null && guid != null && familyName != null && typeName != null && SelectedItems.Any(x =>
                x.IsEqual(guid, familyName, typeName));
        }
    }
}
