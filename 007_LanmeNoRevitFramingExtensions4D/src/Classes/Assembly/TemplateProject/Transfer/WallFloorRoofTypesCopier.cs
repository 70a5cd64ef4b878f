/*
 * Copies the given elements from one document into another by passing their ids to
 * CopyElementUtils.DuplicateElementsAcrossDocuments. TransferWallFloorRoofTypes uses it to copy
 * the types the user selected.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.Transfer
{
    public class WallFloorRoofTypesCopier<T> : IElementTransfer<T> where T : Element
    {
        public void Transfer(Document fromDocument, Document toDocument, IEnumerable<T> elements)
        {
            CopyElementUtils.DuplicateElementsAcrossDocuments(fromDocument,
                                                                  elements.Select(x => x.Id).ToList(), toDocument, false);
        }
    }

}
