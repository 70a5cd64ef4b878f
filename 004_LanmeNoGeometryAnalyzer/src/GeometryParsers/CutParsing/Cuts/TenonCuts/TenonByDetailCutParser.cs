/*
 * Tells a tenon detail (CNC command "tenon") whose CNC Shape is round.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.TenonCuts
{
    public class TenonByDetailCutParser
    {
        public static bool IsRoundedTenon(FamilyInstance e)
        {
            try
            {
                if (e != null)
                {
                    return CutsByDetailsHelperUtils.GetDetailCommandName(e).ToLower() == "tenon" && CutsByDetailsHelperUtils.GetShapeFromCNCShapeParameter(e) is CutTypes.TenonShape.Round or CutTypes.TenonShape.Rounded;
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
