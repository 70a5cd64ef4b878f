/*
 * Places ridge studs from a custom connection block and refuses any stud whose insertion line
 * crosses the boxes that the frame marks as off limits for ridge creation. It overrides two hooks
 * of StudCustomUpdater: one supplies the analyzed join items, and the other vetoes individual
 * insertion lines.
 */
using System.Collections.Generic;
using LanmeNo.Geometry;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.Revit.FramingExtensions4D.Classes.Assembly;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    using System.Collections.Generic;
    using LanmeNo.Geometry;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
    using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
    using Autodesk.Revit.DB;

    public class NonSteepedRidgeUpdaterCustom : StudCustomUpdater
    {
        /// <summary>
        /// Read once in the constructor and reused unchanged for every placement check.
        /// </summary>
        private readonly List<OrientedXYZBox> _doNotPlaceThroughBoxes;
        /// <summary>
        /// Kept as well as passed to the base, because GetItemsToPlace builds its analyzer from it.
        /// </summary>
        private readonly CustomConnectionBase _block;

        public NonSteepedRidgeUpdaterCustom(StudsUpdaterCustom updater,
            WallFramingManager frameManager, FrameBoxes frameBoxes, CustomConnectionBase block) :
            base(updater, frameManager, block)
        {
            _doNotPlaceThroughBoxes = frameBoxes.GetBoxesForRidgeCreation();
            _block = block;
        }

        protected override List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
        {
            // The analysis is anchored at the origin with zero offset. The host frame normal is
            // passed for both direction arguments after LeftToRight.
            var studHandingPoint = XYZ.Zero;
            var placementOffset = 0.0;
            var analyzer = new CustomJoinAnalyzer(_block, Manager.Frame.GetCurrentLayerWidth(), doc);
            return analyzer.AnalyzeT(studHandingPoint, Manager.FrameHost.Fv.LeftToRight, Manager.FrameHost.Fv.Normal, Manager.FrameHost.Fv.Normal, placementOffset);
        }

        protected override bool IsAllowedToPlace(ref IInsertLineData insertLine, FamilySymbol fs)
        {
            // The true argument is passed through as it stands. A line that touches any listed box
            // makes this return false.
            return !OrientedXyzBoxUtils.IsLineIntersectingBoxes(insertLine.InsertLine, _doNotPlaceThroughBoxes, true);
        }
    }

}
