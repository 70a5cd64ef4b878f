/*
 * Splits a closed analytical outline into its top edges and all remaining edges, and measures its
 * perimeter. GetLines turns the polyloop's points into bound segments and closes the loop back to
 * the first point. GetPolyloopData then groups those segments: each segment longer than 1 foot
 * stands alone, while consecutive shorter ones are chained into one group. The group holding the
 * segment with the highest end point becomes UpperCurves, and every other segment goes to
 * OtherCurves.
 */
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.Geometry
{
    public class PolyLoopUtils
    {
        /// <summary>
        /// This function get class with data of polyloop.
        /// Curve in polyloop data in Feet unit.
        /// </summary>
        public static PolyloopData GetPolyloopData(Autodesk.Revit.ApplicationServices.Application app, Autodesk.Revit.DB.Analysis.Polyloop polyloop)
        {
            PolyloopData result = new PolyloopData();
            result.UpperCurves = new List<CurveData>();
            result.OtherCurves = new List<CurveData>();

            List<Line> Lines = GetLines(app, polyloop);

            PolyloopCombinedLinesArray array = new PolyloopCombinedLinesArray();
            array.CombinedLines = new List<PolyloopCombinedLine>();
            // True while the current group is a run of short segments, so the next short segment
            // joins it; a long segment resets it.
            bool combined = false;
            PolyloopCombinedLine combinedLine = null;
            for (int j = 0; j < Lines.Count; j++)
            {
                var line = Lines[j];
                // For example, lengths 5, 0.3, 0.4, 6 and 0.2 give groups {0}, {1,2}, {3} and {4},
                // because grouping follows list order and does not wrap across the closing point.
                if (line.Length > 1)
                {
                    combinedLine = new PolyloopCombinedLine();
                    array.CombinedLines.Add(combinedLine);
                    combinedLine.PolyloopLines = new List<PolyloopLine>();
                    var polyloopLine = new PolyloopLine(j, line);
                    combinedLine.PolyloopLines.Add(polyloopLine);
                    combined = false;
                }
                else if (combined)
                {
                    var polyloopLine = new PolyloopLine(j, line);
                    combinedLine.PolyloopLines.Add(polyloopLine);
                }
                else
                {
                    combinedLine = new PolyloopCombinedLine();
                    array.CombinedLines.Add(combinedLine);
                    combinedLine.PolyloopLines = new List<PolyloopLine>();
                    var polyloopLine = new PolyloopLine(j, line);
                    combinedLine.PolyloopLines.Add(polyloopLine);
                    combined = true;
                }
            }
            //Check proximity of combinedLines
            List<CurveData> Datas = new List<CurveData>();
            // Each segment is listed once per end point, so the sort can rank segments by their
            // highest end.
            for (int i = 0; i < Lines.Count; i++)
            {
                CurveData data1 = new CurveData(i, LineUtils.GetEndPoint(Lines[i], 0), Lines[i]);
                Datas.Add(data1);
                CurveData data2 = new CurveData(i, LineUtils.GetEndPoint(Lines[i], 1), Lines[i]);
                Datas.Add(data2);
            }
            // Sorts by end point Z rounded to 5 decimals, highest first. On equal Z, the segment
            // with the smallest vertical span comes first, so a horizontal top edge wins over a
            // sloped one reaching the same height; the lowest index breaks remaining ties.
            var lineDist = (from item in Datas
                            let p = item.Point
                            let curve = item.Curve
                            let p0 = CurveUtils.GetEndPoint(curve, 0)
                            let p1 = CurveUtils.GetEndPoint(curve, 1)
                            let distance = p0.DistanceTo(p1)
                            let distanceZ = Math.Abs(p0.Z - p1.Z)
                            let z = Convert.ToDecimal(Math.Round(p.Z, 5))
                            orderby z descending, distanceZ, item.Index
                            select new { item.Index, z, distanceZ, distance, p, item }).ToList();


            // GetLines always returns at least one segment and every index belongs to exactly one
            // group, so the first entry exists and a group is found for it.
            var combinedLineFirst = array.GetCombinedLine(lineDist[0].Index);

            //Devid curves to PolyloopLines
            for (int i = 0; i < combinedLineFirst.PolyloopLines.Count; i++)
            {
                var line = combinedLineFirst.PolyloopLines[i];
                // Point is null here, because only the segment and its index matter from this step
                // on.
                result.UpperCurves.Add(new CurveData(line.Index, null, Lines[line.Index]));
            }
            for (int i = 0; i < Lines.Count; i++)
            {
                var curveData = new CurveData(i, null, Lines[i]);
                // Each CurveData here is newly created, so membership is tested with
                // CurveDataIndexComparer rather than by reference.
                if (!result.UpperCurves.Contains(curveData, new CurveDataIndexComparer()))
                {
                    result.OtherCurves.Add(curveData);
                }
            }
            return result;
        }

        /// <summary>
        /// Segment i runs from point i to i+1, and the last runs from the final point back to the
        /// first, so n points give n segments. At least one point is needed, because the closing
        /// segment indexes the last one.
        /// </summary>
        public static List<Line> GetLines(Autodesk.Revit.ApplicationServices.Application app, Autodesk.Revit.DB.Analysis.Polyloop polyloop)
        {
            List<Line> Lines = new List<Line>();
            var outLine = polyloop.GetPoints().ToList();
            for (int i = 0; i < outLine.Count - 1; i++)
            {
                Line line = LineUtils.NewLineBound(outLine[i], outLine[i + 1]);
                Lines.Add(line);
            }
            var finalLine = LineUtils.NewLineBound(outLine[outLine.Count - 1], outLine[0]);
            Lines.Add(finalLine);
            return Lines;
        }

        /// <summary>
        /// Follows the same walk as GetLines but sums distances; for example, a square with 2-unit
        /// sides gives 2+2+2+2 = 8.
        /// </summary>
        public static double GetPerimeter(Autodesk.Revit.DB.Analysis.Polyloop polyloop)
        {
            double perimeter = 0;
            var outLine = polyloop.GetPoints().ToList();
            for (int i = 0; i < outLine.Count - 1; i++)
            {
                perimeter += outLine[i].DistanceTo(outLine[i + 1]);
            }
            perimeter += outLine[outLine.Count - 1].DistanceTo(outLine[0]);
            return perimeter;
        }
        

        //Other
        public class PolyloopData
        {
            //Top contur lines if exist. Problem get this datas in centrifugal and elevator plan
            public List<CurveData> UpperCurves;
            /// <summary>
            /// Holds every segment whose index is not in UpperCurves.
            /// </summary>
            public List<CurveData> OtherCurves;
        }
        /// <summary>
        /// Holds all groups built by GetPolyloopData; each segment index appears in exactly one of
        /// them.
        /// </summary>
        public class PolyloopCombinedLinesArray
        {
            public List<PolyloopCombinedLine> CombinedLines;

            /// <summary>
            /// Returns the first group holding a segment with the given index, or null if none
            /// does.
            /// </summary>
            public PolyloopCombinedLine GetCombinedLine(int index)
            {
                foreach (var line in CombinedLines)
                {
                    foreach (var pl in line.PolyloopLines)
                    {
                        if (pl.Index == index)
                        {
                            return line;
                        }
                    }
                }
                return null;
            }
        }
        public class PolyloopCombinedLine
        {
            public List<PolyloopLine> PolyloopLines;
        }
        public class PolyloopLine
        {
            /// <summary>
            /// Position of the segment in the list from GetLines, which is how groups map back to
            /// segments.
            /// </summary>
            public int Index;
            public Line Line;

            public PolyloopLine(int Index, Line Line)
            {
                this.Index = Index;
                this.Line = Line;
            }
        }
    }
}
