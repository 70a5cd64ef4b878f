/*
 * Finds the machining details hosted on, nested in or cutting a beam along its length (drills,
 * slots, mortises, housings, laps, scarfs and the like) and adds each to the beam's initial
 * cutouts, typed for the cut parser that reads it. A rounded tenon standing on another member that
 * cuts the beam gives the beam the mortise it enters. Nails are added as nailing lines only when
 * asked for. Details already in the cutouts are not added again.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.ArcCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.HousingCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts.CltPanelsConnectionDovetailMortises;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseShoulderCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.Nailing;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SlotCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts;

public class CutByDetailsOnBeamCollector : ICutsByDetailOnBeamCollector
{
    public void SearchForStructuralConnectorsOnBeam(IParsedBeam parsedBeam, bool collectNails)
    {
        if (parsedBeam?.E == null)
        {
            return;
        }

        // Creates the list only when it is absent, so cutouts already gathered (for example by the
        // ends collector, which writes the same list) are kept and count in the duplicate check
        // below.
        parsedBeam.InitialCutouts ??= new List<CutInfo>();
        foreach (var detail in PartParser.GetHostedElements(parsedBeam.E))
        {
            // Compares by UniqueId against every cutout present, including ones added earlier in
            // this loop; cutouts without a cutting element never match.
            if (parsedBeam.InitialCutouts.Any(x => x.CuttingElement?.UniqueId == detail.UniqueId))
            {
                continue;
            }

            // The nail test runs before typing. With collectNails false, a nail falls through to
            // AlongCutType and is added only if one of its tests accepts it.
            if (collectNails && NailContourCutByDetailParser.IsNail(detail))
            {
                // The nail is also kept in GeneratingElements, which IsPossibleNailingLine checks
                // before a nailing-line parser runs.
                parsedBeam.InitialCutouts.Add(new CutInfo()
                {
                    CuttingElement = detail,
                    GeneratingElements = new List<Element>() { detail },
                    Type = CutType.NailingLine
                });
                continue;
            }

            // Null means no along-length test recognised the detail, so it is skipped rather than
            // added untyped.
            CutType? type = AlongCutType(parsedBeam, detail);
            if (type != null)
            {
                parsedBeam.InitialCutouts.Add(new CutInfo() { CuttingElement = detail, Type = type.Value });
            }
        }
    }

    /// <summary>
    /// The first matching test wins. A detail that passes two tests gets the earlier type, so
    /// reordering these lines changes how such details are classified.
    /// </summary>
    private static CutType? AlongCutType(IParsedBeam parsedBeam, Element detail)
    {
        var fi = detail as FamilyInstance;
        if (DrillCutByDetailParser.IsDrillElement(detail)) return CutType.DrillByDetail;
        if (SlotCutParserByDetail.IsSlotCutElement(detail)) return CutType.SlotByDetail;
        if (DovetailMortiseOnSideByDetailCutParser.IsDovetailMortiseOnSideCutElement(detail)) return CutType.DovetailMortiseOnSideByDetail;
        if (DovetailMortiseAlongSideByDetailCutParser.IsDovetailMortiseAlongSideCutElement(detail)) return CutType.DovetailMortiseAlongSideByDetail;
        if (HousingCutByDetailParser.IsHousingElement(detail)) return CutType.HousingByDetail;
        if (MortiseShoulderCutByDetailParser.IsMortiseShoulderElement(detail)) return CutType.MortiseShoulder;
        if (LongitudinalRipCutBtlParser.IsLongitudinalRipCutElement(detail)) return CutType.LongitudinalRipCut;
        if (BlockHouseHalfLapBTL.IsBlockHouseHalfLapElement(detail)) return CutType.BlockHouseHalfLapBTLByDetail;
        // The tests after this line need a FamilyInstance. Any other element that failed the tests
        // above gets no type.
        if (fi == null) return null;
        if (SeatCutByDetailParser.IsShoulderLapElement(fi)) return CutType.ShoulderLapByDetail;
        if (SeatCutByDetailParser.IsLapElement(fi)) return CutType.LapByDetail;
        if (SimpleScarfByDetailBtl.IsSimpleScarfByDetail(fi)) return CutType.SimpleScarf;
        if (ArcCutByDetailParser.IsArcCutByDetail(fi)) return CutType.ArcCut;

        // Being hosted on or nested in the beam decides the beam's side of the joint. Mortise
        // details on the beam cut their mortise in it, while a rounded tenon elsewhere yields the
        // mortise it enters. Mortise details elsewhere return null here; the ends collector turns
        // them into tenons.
        bool onBeam = CutsByDetailsHelperUtils.IsHostedOrNested(parsedBeam.E, detail);
        if (onBeam && MortiseByMortiseDetailCutParser.IsMortiseElement(fi)) return CutType.RoundedTenonMortise;
        if (onBeam && DovtailMortiseByDetailCutParser.IsDovtailMortiseElement(fi)) return CutType.DovetailMortise;
        if (onBeam && DovtailRectangleMortiseByDetailCutParser.IsDovtailRectangleMortiseElement(fi)) return CutType.DovetailRectangleMortise;
        // Unlike the ends collector, no cutting or inside-bounds test is made. The detail already
        // came from GetHostedElements of this beam.
        if (!onBeam && TenonByDetailCutParser.IsRoundedTenon(fi)) return CutType.RoundedTenonMortise;
        return null;
    }
}
