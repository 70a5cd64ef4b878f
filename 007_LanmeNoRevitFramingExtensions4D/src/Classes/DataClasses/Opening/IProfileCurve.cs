/*
 * Contract for items that hold a ProfileCurve and can collect all beam family instances from a
 * given Revit document.
 */
using System.Collections.Generic;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public interface IProfileCurve
    {
        ProfileCurve ProfileCurve { get; set; }

        List<FamilyInstance> GetAllBeams(Document doc);
    }
}
