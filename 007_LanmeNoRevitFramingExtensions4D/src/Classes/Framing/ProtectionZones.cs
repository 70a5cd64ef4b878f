/*
 * The zones of a frame that its studs and ends must not cross while it is built: the boxes of the openings'
 * elements (a frame end crossing one is not placed), of the openings' kings and trimmers that are resolved by
 * deleting them (they give way to the member that crosses them), of the ridge, and of the vertical blocks.
 * Written from WallFramingManager's callers.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing
{
    public class ProtectionZones
    {
        private List<OrientedXYZBox> _openingElementBoxes = new List<OrientedXYZBox>();
        private List<OrientedBoundingBoxFromElements> _separateOpeningElementBoxes = new List<OrientedBoundingBoxFromElements>();
        private List<OrientedBoundingBoxFromElements> _ridgeBoxes = new List<OrientedBoundingBoxFromElements>();
        private List<OrientedBoundingBoxFromElements> _verticalBlockBoxes = new List<OrientedBoundingBoxFromElements>();

        /// <summary>
        /// A null list leaves that kind of zone empty.
        /// </summary>
        public void SetOpeningElementBoxes(List<OrientedXYZBox> openingElementBoxes, List<OrientedBoundingBoxFromElements> separateOpeningElementBoxes,
            List<OrientedBoundingBoxFromElements> ridgeBoxes)
        {
            _openingElementBoxes = openingElementBoxes ?? new List<OrientedXYZBox>();
            _separateOpeningElementBoxes = separateOpeningElementBoxes ?? new List<OrientedBoundingBoxFromElements>();
            _ridgeBoxes = ridgeBoxes ?? new List<OrientedBoundingBoxFromElements>();
        }

        /// <summary>
        /// One box for each vertical block of the frame, around its beams.
        /// </summary>
        public void SetVerticalBlockBoxes(TotalFrame frame, Document doc)
        {
            _verticalBlockBoxes = new List<OrientedBoundingBoxFromElements>();
            var fv = frame.CommonWallFrameInfo.FrameV;
            foreach (var beam in frame.GetAdditionalVerticalBlockBeams(doc, frame))
            {
                var box = new OrientedBoundingBoxFromElements(fv.Normal, fv.LeftToRight, fv.BottomToTop);
                box.Add(beam, true);
                _verticalBlockBoxes.Add(box);
            }
        }

        /// <summary>
        /// How far a member of the symbol reaches from its insertion line to either side: half its width, or half
        /// its height when it is turned by 90 degrees.
        /// </summary>
        public static double GetOffset(FamilySymbol symbol, bool rotate90)
        {
            if (symbol == null) return 0;
            return (rotate90 ? symbol.GetH() : symbol.GetB()) / 2;
        }

        /// <summary>
        /// Whether a member of the symbol on the line would cross an opening's elements or a vertical block; uid
        /// names what it crosses (the element's or block's first element), else it is empty.
        /// </summary>
        public bool IntersectsOpeningElements(Line insertLine, FamilySymbol fs, XYZ widthDirection, out string uid, bool isYRotated)
        {
            uid = "";
            var lines = GetMemberLines(insertLine, fs, widthDirection, isYRotated);
            foreach (var box in _openingElementBoxes)
            {
                if (lines.Any(l => box.IsIntersecting(l, false)))
                {
                    uid = box.ElemenUid ?? "";
                    return true;
                }
            }
            foreach (var box in _verticalBlockBoxes)
            {
                if (lines.Any(l => box.IsIntersecting(l, true, false)))
                {
                    uid = box.members.FirstOrDefault()?.ElemenUid ?? "";
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The kings and trimmers (resolved by deletion) that a member of the symbol on the line crosses.
        /// </summary>
        public List<OrientedBoundingBoxFromElements> GetIntersectedSeparateOpeningElements(Line insertLine, FamilySymbol fs, XYZ widthDirection, bool isYRotated)
        {
            var lines = GetMemberLines(insertLine, fs, widthDirection, isYRotated);
            return _separateOpeningElementBoxes.FindAll(box => lines.Any(l => box.IsIntersecting(l, true, false)));
        }

        /// <summary>
        /// The ridge boxes that a ridge member of the symbol on the line crosses.
        /// </summary>
        public List<OrientedBoundingBoxFromElements> GetIntersectedSeparateOpeningElementsRidge(Line insertLine, FamilySymbol fs, FrameVectorBase fv, bool rotate90,
            bool includeIntersectionsOnEdge)
        {
            var offset = GetOffset(fs, rotate90);
            var lines = new List<Line> { insertLine, insertLine.MoveLine(fv.LeftToRight * offset), insertLine.MoveLine(fv.LeftToRight.Negate() * offset) };
            return _ridgeBoxes.FindAll(box => lines.Any(l => box.IsIntersecting(l, true, includeIntersectionsOnEdge)));
        }

        /// <summary>
        /// The insertion line and the member's two faces beside it.
        /// </summary>
        private static List<Line> GetMemberLines(Line insertLine, FamilySymbol fs, XYZ widthDirection, bool isYRotated)
        {
            var offset = GetOffset(fs, isYRotated);
            var lines = new List<Line> { insertLine };
            if (offset > 0 && widthDirection != null)
            {
                lines.Add(insertLine.MoveLine(widthDirection * offset));
                lines.Add(insertLine.MoveLine(widthDirection.Negate() * offset));
            }
            return lines;
        }
    }
}
