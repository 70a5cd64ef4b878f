/*
 * Tells a dovetail mortise detail (CNC command "dovetail mortise").
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts
{
    public class DovtailMortiseByDetailCutParser
    {
        public static bool IsDovtailMortiseElement(FamilyInstance e)
        {
            try
            {
                if (e != null)
                {
                    return CutsByDetailsHelperUtils.GetDetailCommandName(e).ToLower() == "dovetail mortise";
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
