/*
 * Tells a mortise detail (CNC command "mortise").
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.MortiseCuts
{
    public class MortiseByMortiseDetailCutParser
    {
        public static bool IsMortiseElement(FamilyInstance e)
        {
            try
            {
                if (e != null)
                {
                    return CutsByDetailsHelperUtils.GetDetailCommandName(e).ToLower() == "mortise";
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
