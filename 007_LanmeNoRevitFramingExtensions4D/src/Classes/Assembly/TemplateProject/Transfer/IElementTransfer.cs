/*
 * Moves a set of elements of one Revit element type from a source document into a target document.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Assembly.TemplateProject.Transfer
{
    public interface IElementTransfer<T> where T : Element
    {
        void Transfer(Document fromDocument, Document toDocument, IEnumerable<T> elements);
    }
}
