/*
 * The faces a cutting detail left on the element it cuts: those of the element's faces whose
 * centre lies on one of the detail's own faces.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementExtentions;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces.CuttingDetailFacesParsers;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

public class CuttingDetailFacesParserByDetailDelete : ICuttingDetailFacesParser
{
    private const double Tolerance = 0.0001;
    private readonly DocumentContainer _docH;

    public CuttingDetailFacesParserByDetailDelete(DocumentContainer docH)
    {
        _docH = docH;
    }

    /// <summary>t takes the element's faces to the model, where the detail's faces are.</summary>
    public List<FaceInfo> AnalyzeDetailForFaces(IParsedElement parsedElement, Element hosted, Transform t)
    {
        List<FaceInfo> result = new List<FaceInfo>();
        if (parsedElement?.Faces == null || hosted == null) return result;
        List<Face> detailFaces = FaceUtils.GetFacesAll(hosted);
        foreach (FaceInfo fi in parsedElement.Faces)
        {
            XYZ center = t != null && fi.C != null ? t.OfPoint(fi.C) : fi.C;
            if (center != null && detailFaces.Any(df => df.Project(center) is IntersectionResult r && r.Distance < Tolerance))
                result.Add(fi);
        }
        return result;
    }
}
