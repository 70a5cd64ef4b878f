/*
 * Tells a drill detail (CNC command "drill") hosted on a member.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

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

        /// <summary>The drill details nested in a detail family, each as a drill-by-detail cut.</summary>
        public static List<CutInfo> ExtractDrillDetailsCuts(FamilyInstance detail)
        {
            var result = new List<CutInfo>();
            if (detail == null)
                return result;
            foreach (var id in detail.GetSubComponentIds())
            {
                var subElement = detail.Document.GetElement(id);
                if (IsDrillElement(subElement))
                    result.Add(new CutInfo() { CuttingElement = subElement, Type = CutType.DrillByDetail });
            }
            return result;
        }
    }
}
