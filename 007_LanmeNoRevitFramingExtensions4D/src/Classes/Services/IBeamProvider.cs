/*
 * Anything that holds framing members and can give their elements in a document (a member with
 * its split pieces, the members copied to a frame, ...).
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Services
{
    public interface IBeamProvider<T> where T : Element
    {
        List<T> GetAllBeams(Document doc);
    }
}
