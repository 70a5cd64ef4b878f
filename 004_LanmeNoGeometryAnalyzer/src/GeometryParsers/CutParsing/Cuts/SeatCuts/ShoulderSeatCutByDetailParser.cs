/*
 * A shoulder lap placed by a detail family whose "CNC Command" is "shoulder lap": the lap of
 * SeatCutByDetailParser whose heels lean by the detail's "CNC Rotation" (0 for square heels).
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    /// <summary>
    /// Builds the lap exactly as SeatCutByDetailParser does and then replaces only its
    /// RotationAngle, so every other measure, including the reference side and the start distance,
    /// matches a plain lap detail at the same place.
    /// </summary>
    public class ShoulderSeatCutByDetailParser : ICutParser
    {
        public List<ICut> Calculate(IParsedElement element, CutInfo cutInfo)
        {
            try
            {
                var detail = cutInfo?.CuttingElement as FamilyInstance;
                // The command must be "shoulder lap". A detail with the plain "lap" command is not
                // taken here.
                if (detail != null && IsShoulderLapElement(detail))
                {
                    // A null from CreateLap (a size not positive, the point outside the beam or no
                    // side facing the detail's normal) ends in the empty list below.
                    var lap = SeatCutByDetailParser.CreateLap(element, cutInfo, detail, CutType.ShoulderLapByDetail);
                    if (lap != null)
                    {
                        // The value is subtracted from PI/2, so a rotation of 0 keeps the square
                        // PI/2 that CreateLap sets, and 0.3 gives about 1.27.
                        lap.RotationAngle = Math.PI / 2 - ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(detail, "CNC Rotation"));
                        return new List<ICut> { lap };
                    }
                }
            }
            catch { }

            return new List<ICut>();
        }

        public static bool IsShoulderLapElement(FamilyInstance e) => SeatCutByDetailParser.IsShoulderLapElement(e);
    }
}
