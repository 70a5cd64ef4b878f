/*
 * Turns position vectors, bounding planes and a beam's face list into its bounding faces.
 */
using Autodesk.Revit.Creation;
using System;
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.UnitUtilities;

using Autodesk.Revit.DB;

using Document = Autodesk.Revit.DB.Document;
using Plane = Autodesk.Revit.DB.Plane;
using Solid = Autodesk.Revit.DB.Solid;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;

public interface IBoundingFacesParser
{
    /// <summary>
    /// Settable delegate that takes a plane, the bounding planes and candidate faces and returns a
    /// filtered face list. Replacing it changes how start and end faces are picked without a new
    /// parser implementation.
    /// </summary>
    Func<Plane, BoundingPlanes, List<FaceInfo>, List<FaceInfo>> ExtractStartEndBoundingFaces { get; set; }
    BoundingFaces Parse(PositionVectors pv, BoundingPlanes bp, List<FaceInfo> referenceData);
}
