/*
 * Collects the polylines found inside each geometry instance of an import instance's geometry,
 * read at fine detail, into one list.
 */
using LanmeNo.CollectionExtensions;
using LanmeNo.LoggingUtility;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace LanmeNo.Geometry.ImportInstanceUtils
{
    public static class ImportInstanceExtensions
    {
        public static List<PolyLine> CollectPolyLinesFromInstance(this ImportInstance import)
        {
            var res = new List<PolyLine>();
            foreach (var element in import.GetGeometryElement(null, true, false, ViewDetailLevel.Fine, null))
            {
                // Only geometry instances at the top level are opened. Other top-level items are
                // skipped, and instances nested deeper are not searched.
                if (element is GeometryInstance instance)
                {
                    var geometryElement = instance.GetInstanceGeometryElementFromGeometryInstance();
                    if (geometryElement != null)
                    {
                        foreach (var item in geometryElement)
                        {
                            // Lines, arcs and other curves are dropped. When no polyline is found,
                            // the result is an empty list, not null.
                            if (item is PolyLine polyLine)
                            {
                                res.Add(polyLine);
                            }
                        }
                    }
                }
            }
            return res;
        }
    }

}
