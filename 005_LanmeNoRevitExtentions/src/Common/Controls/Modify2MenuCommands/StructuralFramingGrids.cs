using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanmeNo.ElementUtils;
using LanmeNo.ProgressBar;

namespace LanmeNo.Revit.Extentions.Common.Controls.Modify2MenuCommands
{
    /// <summary>
    /// Grid location marks of framing members, as Revit gives columns theirs: the names of the
    /// grid nearest to a point of the member and of the nearest grid crossing it, "A-1".
    /// </summary>
    public class StructuralFramingGrids
    {
        public enum LocationMarkType
        {
            StartLocationMark,
            LocationMark,
            EndLocationMark,
            /// <summary>For members stacked along Z (logs): the mark at the member's middle, as LocationMark.</summary>
            ALongZ
        }

        private readonly Document _document;

        public StructuralFramingGrids(UIApplication uiApp)
        {
            _document = uiApp.ActiveUIDocument.Document;
        }

        /// <summary>
        /// Writes into the text parameter of each element the mark at its start, middle or end; an
        /// element without a location curve, or a model without two crossing grids, gets none.
        /// Gives back the elements marked.
        /// </summary>
        public List<Element> SetLocationMarks(List<Element> elements, string parameterName, LocationMarkType locationMarkType, bool showProgress = false)
        {
            List<Element> marked = new List<Element>();
            List<Grid> grids = new FilteredElementCollector(_document).OfClass(typeof(Grid)).Cast<Grid>().Where(g => g.Curve != null).ToList();
            if (showProgress)
            {
                Progress.ProgressInit(elements.Count);
            }
            foreach (Element element in elements)
            {
                if (showProgress)
                {
                    Progress.ProgressNext();
                }
                if (!(element?.Location is LocationCurve location) || location.Curve == null)
                {
                    continue;
                }
                Curve curve = location.Curve;
                XYZ point = locationMarkType == LocationMarkType.StartLocationMark ? curve.GetEndPoint(0)
                    : locationMarkType == LocationMarkType.EndLocationMark ? curve.GetEndPoint(1)
                    : curve.Evaluate(0.5, true);
                string mark = GetLocationMark(grids, point);
                if (mark != null)
                {
                    ParameterUtilsAc.SetParameterValue(element, parameterName, mark);
                    marked.Add(element);
                }
            }
            return marked;
        }

        /// <summary>
        /// The mark of a point: the nearest grid in plan, then the nearest grid not parallel to it;
        /// null when there are no two such grids.
        /// </summary>
        public static string GetLocationMark(List<Grid> grids, XYZ point)
        {
            XYZ planPoint = new XYZ(point.X, point.Y, 0);
            var byDistance = grids.OrderBy(g => Flat(g.Curve).Distance(planPoint)).ToList();
            Grid first = byDistance.FirstOrDefault();
            Grid second = byDistance.Skip(1).FirstOrDefault(g => !IsParallel(first.Curve, g.Curve));
            return first == null || second == null ? null : first.Name + "-" + second.Name;
        }

        private static Curve Flat(Curve curve)
        {
            XYZ start = curve.GetEndPoint(0);
            XYZ end = curve.GetEndPoint(1);
            return curve is Line ? Line.CreateUnbound(new XYZ(start.X, start.Y, 0), new XYZ(end.X - start.X, end.Y - start.Y, 0)) : curve;
        }

        private static bool IsParallel(Curve a, Curve b)
        {
            if (!(a is Line lineA) || !(b is Line lineB))
            {
                return false;
            }
            return lineA.Direction.CrossProduct(lineB.Direction).GetLength() < 1e-6;
        }
    }
}
