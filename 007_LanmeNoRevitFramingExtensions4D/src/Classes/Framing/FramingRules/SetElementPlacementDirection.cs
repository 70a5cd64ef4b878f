/*
 * Marks on each framing member the direction it was placed from: the first flag from the frame's
 * start (or bottom), the second from its end (or top). Noggings take it from their array's direction
 * (NoggingParametersUpdater); once a frame is updated, every other member takes it from its location
 * line against the frame's left-to-right and bottom-to-top vectors.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingRules
{
    public class SetElementPlacementDirection
    {
        public const string PLACED_FROM_START = "Placed From Start";
        public const string PLACED_FROM_END = "Placed From End";

        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public SetElementPlacementDirection(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        // Every member of the frame but the noggings, whose direction their arrays gave.
        public void SetPlacementDirection()
        {
            var fv = _frame?.CommonWallFrameInfo?.FrameV;
            if (fv == null) return;

            var noggingIds = new HashSet<ElementId>(_frame.GetHorizontalNoggingBeams(_doc)
                .Concat(_frame.GetVerticalNoggingBeams(_doc)).Select(b => b.Id));

            foreach (var beam in _frame.GetAllFrameBeams(_doc).Where(b => !noggingIds.Contains(b.Id)))
            {
                var line = beam.GetLocationCurveLine();
                if (line == null) continue;

                double along = line.Direction.DotProduct(fv.LeftToRight);
                double up = line.Direction.DotProduct(fv.BottomToTop);
                double d = System.Math.Abs(along) >= System.Math.Abs(up) ? along : up;
                SetPlacementDirection(Enumerable.Repeat(beam, 1), d > 0, d < 0);
            }
        }

        public static void SetPlacementDirection(IEnumerable<Element> elements, bool fromStart, bool fromEnd)
        {
            foreach (var element in elements)
            {
                element.SetParameterValue(PLACED_FROM_START, fromStart);
                element.SetParameterValue(PLACED_FROM_END, fromEnd);
            }
        }
    }
}
