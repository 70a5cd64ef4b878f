/*
 * A BTL block (log) house half lap: the laps cut around a beam at one station. Built either from
 * the seat cuts found there (Lap1 on the first reference side, Lap2 to Lap4 on the sides that
 * follow it round the beam) or from a detail family whose "CNC Command" is "block house half lap",
 * which gives the BTL process parameters P03 to P19 by parameters of those names.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

public class BlockHouseHalfLapBTL : MachineOperation
{
    public BlockHouseHalfLapBTL(CutInfo cut) : base(cut)
    {
    }

    public BlockHouseHalfLapBTL(List<SeatCut> shapingLapCuts)
    {
        ShapingLapCuts = shapingLapCuts;
        Lap1 = shapingLapCuts.OrderBy(x => CutParsingHelperUtils.GetRederenceSide(x.Position)).First();
        Lap2 = LapOnSideAfterLap1(1);
        Lap3 = LapOnSideAfterLap1(2);
        Lap4 = LapOnSideAfterLap1(3);
        CutData = Lap1.CutData;
        Type = CutType.BlockHouseHalfLapBTL;
        Position = Lap1.Position;
        InsertionPoint = Lap1.InsertionPoint;
        DistanceFromStart1 = Lap1.DistanceFromStartByCenter;
    }

    public List<SeatCut> ShapingLapCuts { get; }
    public SeatCut Lap1 { get; }
    public SeatCut Lap2 { get; }
    public SeatCut Lap3 { get; }
    public SeatCut Lap4 { get; }

    public double P03 { get; set; }
    public double P04 { get; set; }
    public double P05 { get; set; }
    public double P08 { get; set; }
    public double P09 { get; set; }
    public double P10 { get; set; }
    public double P11 { get; set; }
    public double P12 { get; set; }
    public double P13 { get; set; }
    public double P14 { get; set; }
    public double P15 { get; set; }
    public double P16 { get; set; }
    public double P17 { get; set; }
    public double P18 { get; set; }
    public double P19 { get; set; }

    /// <summary>The reference sides run 1 to 4 round the beam; steps go on from Lap1's side.</summary>
    private SeatCut LapOnSideAfterLap1(int steps)
    {
        int side = (CutParsingHelperUtils.GetRederenceSide(Lap1.Position) - 1 + steps) % 4 + 1;
        return ShapingLapCuts.Find(x => CutParsingHelperUtils.GetRederenceSide(x.Position) == side);
    }

    public static bool IsBlockHouseHalfLapElement(Element e)
    {
        try
        {
            return e != null && e.GetDetailCommandName().ToLower() == "block house half lap";
        }
        catch { }

        return false;
    }
}
