/*
 * Module ("FM Module ...") parameters of frame members that aren't placed by a custom join, and the
 * marks of the frame's end, T join and vertical block modules: the module kind, then the wall mark.
 * Written from FrameModulesExporter, FrameEndsFMModuleWriter and OpeningsFmModuleWriter.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public static class FmModuleWriter
    {
        private const string Spacer = " ";

        /// <summary>
        /// Writes the module type and mark onto every element; empty strings clear them.
        /// </summary>
        public static void SetFmModuleParameters<T>(this IEnumerable<T> elements, string fmModuleType, string fmModuleMark) where T : Element
        {
            if (elements == null)
                return;
            foreach (var element in elements)
            {
                try
                {
                    CustomJoinFmModuleManager.SetFmModuleParameters(element, fmModuleType, fmModuleMark);
                }
                catch
                {
                }
            }
        }

        public static string GetFrameEndSegmentFmModuleMark(EndFrameSegment endSegment, string wallMark)
        {
            var side = endSegment?.Side == FrameSide.Right ? "R" : "L";
            return "FrameEnd" + Spacer + side + Spacer + wallMark;
        }

        public static string GetTJoinFmModuleMark(string wallMark)
        {
            return "TJoin" + Spacer + wallMark;
        }

        public static string GetVerticalBlockFmModuleMark(string wallMark)
        {
            return "VerticalBlock" + Spacer + wallMark;
        }
    }
}
