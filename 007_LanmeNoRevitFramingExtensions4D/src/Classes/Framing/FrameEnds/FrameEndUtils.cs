using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using LanmeNo.Revit.FramingExtensions4D.Classes.Utils;
using LanmeNo.Revit.FramingExtensions4D.Frame;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    public static class FrameEndUtils
    {
        public static double GetSideFamilySymbolOffset(FrameSide frameSide, TotalFrame frame, Document doc, double fallbackValue = 0)
        {
            try
            {
                if (frame?.SideSegments != null && frame.SideSegments.Count > 1)
                {
                    var segment = frame.SideSegments.FirstOrDefault(x => x.Side == frameSide);
                    if (segment != null)
                    {
                        if (segment.IsEmptyWallEndConfig())
                        {
                            return 0;
                        }
                        else
                        {
                            segment.GetWallEndFramingSymbol(doc, frame, out double suggestedSideBeamWidth);
                            return suggestedSideBeamWidth / 2;
                        }
                    }
                }
            }
            catch { }
            return fallbackValue;
        }

        public static void FindSideSegmentsJoinsTo(TotalFrame frame, Document doc)
        {
            FindSideSegmentsJoinsTo(frame.SideSegments,
                ConnectsToTopBottomProfileHelper.GetFromFrame(frame),
                frame.TopLeftProfileSegmentGroup,
                frame.TopRightProfileSegmentGroup,
                frame.BottomLeftProfileSegmentGroup,
                frame.BottomRightProfileSegmentGroup);
        }
        static void FindSideSegmentsJoinsTo(System.Collections.Generic.List<EndFrameSegment> sideSegments,
            ConnectsToTopBottomProfileHelper helper,
            LeftProfileSegmentGroup<Classes.DataClasses.Plate.Segments.TopProfileSegment> topLeftSegmentGroup,
            RightProfileSegmentGroup<Classes.DataClasses.Plate.Segments.TopProfileSegment> topRightSegmentGroup,
            LeftProfileSegmentGroup<Classes.DataClasses.Plate.Segments.BottomProfileSegment> bottomLeftSegmentGroup,
            RightProfileSegmentGroup<Classes.DataClasses.Plate.Segments.BottomProfileSegment> bottomRightSegmentGroup)
        {
            foreach (var segment in sideSegments)
            {
                if (segment != null)
                {
                    segment.TopUID = helper.GetConnectedTopSegmentUid(segment.ProfileCurve.GetEndPoint());

                    segment.BottomUID = helper.GetConnectedBottomSegmentUid(segment.ProfileCurve.GetStartPoint());


                    if (string.IsNullOrWhiteSpace(segment.TopUID))
                    {
                        try
                        {
                            var te = ProfileSegmentUtils.FindClosestTo(segment, topLeftSegmentGroup, topRightSegmentGroup);

                            if (te is not null)
                            {
                                segment.TopUID = te.UID;
                            }
                            else
                            {
                                segment.TopUID = topLeftSegmentGroup.Segments[0].UID;
                            }
                        }
                        catch { }
                    }
                    if (string.IsNullOrWhiteSpace(segment.BottomUID))
                    {
                        try
                        {
                            var be = ProfileSegmentUtils.FindClosestTo(segment, bottomLeftSegmentGroup, bottomRightSegmentGroup);
                            if (be is not null)
                            {
                                segment.BottomUID = be.UID;
                            }
                            else
                            {
                                segment.BottomUID = bottomLeftSegmentGroup.Segments[0].UID;
                            }
                        }
                        catch { }
                    }
                }
            }
        }
    }
}
