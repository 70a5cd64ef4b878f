/*
 * A host that can be measured: whether its curves are known, its centre, its faces and its category.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;

namespace LanmeNo.Revit.InsertExtensions.Model.Interfaces
{
    public interface IMeasurable
    {
        bool HasMeasures { get; }

        XYZ Center { get; }

        List<FaceAndTransfom> AllFaces { get; }

        BuiltInCategory Category { get; }
    }
}
