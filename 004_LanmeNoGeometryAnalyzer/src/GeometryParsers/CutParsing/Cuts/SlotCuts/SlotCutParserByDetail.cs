/*
 * Tells a slot detail (CNC command "slot") hosted on a member.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.SlotCuts
{
    public class SlotCutParserByDetail
    {
        public static bool IsSlotCutElement(Element e)
        {
            try
            {
                if (e != null)
                {
                    return CutsByDetailsHelperUtils.GetDetailCommandName(e).ToLower() == "slot";
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
