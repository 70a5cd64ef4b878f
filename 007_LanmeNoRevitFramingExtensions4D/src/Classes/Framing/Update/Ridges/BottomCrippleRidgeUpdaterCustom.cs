/*
 * Places the members of a ridge block along a ridge that stands under an opening, as the bottom
 * cripples there do: each member runs along the ridge line, its lower end brought down (or up) to
 * the point where the bottom cripples meet the element below them (bottomIntersectCustom), and its
 * framing beam records that element as what it joins to at its start, as SillCrippleRidgeUpdater
 * does for its cripple ridges. Without that point the ridge line is used as it is. Written from its
 * caller BottomCrippleRidgeUpdater; it fills the hooks of VerticalCustomElementUpdaterBase.
 */
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    public class BottomCrippleRidgeUpdaterCustom : StudCustomUpdater
    {
        private readonly PointAndElement _bottomIntersectCustom;

        public BottomCrippleRidgeUpdaterCustom(StudsUpdaterCustom updater, WallFramingManager frameManager,
            PointAndElement bottomIntersectCustom, RidgeBlock ridgeBlock) : base(updater, frameManager, ridgeBlock.Block)
        {
            _bottomIntersectCustom = bottomIntersectCustom;
        }

        protected override IInsertLineData GetSegmentCenterLine(VerticalFrameSegment verticalSegment)
        {
            var line = verticalSegment.ProfileCurve.GetLine();
            return line == null ? null : new StudInsertLineData(line);
        }

        /// <summary>
        /// The lower end (along the frame's bottom-to-top) moves along the line to the level of the
        /// bottom intersection point; the upper end stays.
        /// </summary>
        protected override IInsertLineData GetInsertLine(VerticalFrameSegment verticalSegment, IInsertLineData line,
            out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment)
        {
            joinsToTopSegment = string.IsNullOrEmpty(verticalSegment.TopUID) ? null : Manager.Frame.FindTopProfileSegment(verticalSegment.TopUID);
            joinsToBottomSegment = string.IsNullOrEmpty(verticalSegment.BottomUID) ? null : Manager.Frame.FindBottomProfileSegment(verticalSegment.BottomUID);
            var insertLine = line?.InsertLine;
            if (insertLine == null || _bottomIntersectCustom?.Point == null)
            {
                return line;
            }
            XYZ start = insertLine.GetEndPoint(0), end = insertLine.GetEndPoint(1);
            var bottomToTop = Manager.FrameHost.Fv.BottomToTop;
            XYZ top = (end - start).DotProduct(bottomToTop) >= 0 ? end : start;
            var direction = insertLine.Direction;
            var bottom = start + direction * (_bottomIntersectCustom.Point - start).DotProduct(direction);
            if (bottom.DistanceTo(top) < 1e-6)
            {
                return null;
            }
            line.InsertLine = Line.CreateBound(bottom, top);
            return line;
        }

        protected override FamilyInstance CreateBeam(CustomJoinItemAnalyzed item, IInsertLineData insertLine)
        {
            return BeamCreator.CreateBeam(Manager.Frame.GetCreateBeamData(), Manager.FrameHost.UniqueId, _doc, item.Symbol.Symbol,
                Manager.FrameHostLevel, insertLine.InsertLine, Manager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false);
        }

        protected override void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment,
            ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb)
        {
            if (fb != null && _bottomIntersectCustom != null)
            {
                fb.JoinstoOnStart = _bottomIntersectCustom;
            }
            StudCreatorUpdaterBase.UpdateParameters(Manager, beam, item, segment, joinsToTopSegment, joinsToBottomSegment, fb);
        }
    }
}
