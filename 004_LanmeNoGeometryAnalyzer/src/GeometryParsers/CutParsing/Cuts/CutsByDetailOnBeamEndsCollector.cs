/*
 * Finds the machining details that shape a beam's ends (tenons) and adds each to the beam's
 * initial cutouts, typed for the cut parser that reads it. A tenon detail hosted on or nested in
 * the beam gives the beam its tenon. A mortise detail standing on another member, cutting the beam
 * or placed within the beam's bounds, gives the beam's end the tenon that fits it. Details
 * already in the cutouts are not added again.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.DovtailCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

public class CutsByDetailOnBeamEndsCollector : ICutsByDetailOnBeamCollector
{
    public void SearchForStructuralConnectorsOnBeam(IParsedBeam parsedBeam, bool collectNails)
    {
        if (parsedBeam?.E == null)
        {
            return;
        }

        parsedBeam.InitialCutouts ??= new List<CutInfo>();
        foreach (var detail in Candidates(parsedBeam))
        {
            CutType? type = EndCutType(parsedBeam, detail);
            if (type != null && !parsedBeam.InitialCutouts.Any(x => x.CuttingElement?.UniqueId == detail.UniqueId))
            {
                parsedBeam.InitialCutouts.Add(new CutInfo() { CuttingElement = detail, Type = type.Value });
            }
        }
    }

    private static CutType? EndCutType(IParsedBeam parsedBeam, FamilyInstance detail)
    {
        bool onBeam = CutsByDetailsHelperUtils.IsHostedOrNested(parsedBeam.E, detail);
        if (onBeam)
        {
            if (TenonByDetailCutParser.IsRoundedTenon(detail)) return CutType.RoundedTenon;
            if (DovtailTenonByDovtailDetailCutParser.IsDovtailTenonsElement(detail)) return CutType.DovetailTenon;
            return null;
        }

        CutType? type = null;
        if (MortiseByMortiseDetailCutParser.IsMortiseElement(detail)) type = CutType.RoundedTenonByTenonMortise;
        else if (DovtailMortiseByDetailCutParser.IsDovtailMortiseElement(detail)) type = CutType.DovetailMortiseTenon;
        else if (DovtailRectangleMortiseByDetailCutParser.IsDovtailRectangleMortiseElement(detail)) type = CutType.DovetailRectangleTenon;

        return type != null && (IsInsideBeam(parsedBeam, detail) || CutsByDetailsHelperUtils.IsCutting(parsedBeam.E, detail)) ? type : null;
    }

    private static bool IsInsideBeam(IParsedBeam parsedBeam, FamilyInstance detail)
    {
        XYZ point = detail.GetLocationPointByConnector();
        return point != null && parsedBeam.BP != null && parsedBeam.BP.IsPointInside(point, true, 0.017);
    }

    /// <summary>
    /// The beam's hosted and cutting elements, and the document's other family instances (the
    /// mortise details other members carry).
    /// </summary>
    private static IEnumerable<FamilyInstance> Candidates(IParsedBeam parsedBeam)
    {
        var own = PartParser.GetHostedElements(parsedBeam.E).OfType<FamilyInstance>().ToList();
        var others = new FilteredElementCollector(parsedBeam.E.Document)
            .OfClass(typeof(FamilyInstance))
            .Cast<FamilyInstance>()
            .Where(x => x.Id != parsedBeam.E.Id && own.All(o => o.UniqueId != x.UniqueId));
        return own.Concat(others);
    }
}
