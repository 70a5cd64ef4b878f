/*
 * Tells a drill detail (CNC command "drill") hosted on a member.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.RoundHoleCuts
{
    public class DrillCutByDetailParser
    {
        public static bool IsDrillElement(Element e)
        {
            try
            {
                if (e != null)
                {
                    return CutsByDetailsHelperUtils.GetDetailCommandName(e).ToLower() == "drill";
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
