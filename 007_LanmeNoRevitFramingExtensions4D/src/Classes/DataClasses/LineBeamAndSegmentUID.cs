/*
 * Links a Revit line and beam to the frame segment they belong to. Only SegmentUID, SegmentBeamUID
 * and BeamIndexInSegment are serialized; the line, beam, tag, segment and stud type exist only at
 * run time. After loading, GetSegmentBeamAndRefreshInfo rebuilds the runtime fields from the
 * document. It looks the beam up by its stored UniqueId first and searches the frame by segment
 * UID only if that fails.
 */
using LanmeNo.Geometry;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing;
using LanmeNo.Revit.FramingExtensions4D.Classes.Mark;
using LanmeNo.Revit.FramingExtensions4D.Classes.Services.Search;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using System.Linq;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class LineBeamAndSegmentUID
    {
        [System.Xml.Serialization.XmlIgnore]
        public Line SegmentLine
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnore]
        public FamilyInstance SegmentBeam
        {
            get;
            set;
        }

        public string SegmentUID
        {
            get;
            set;
        }

        public string SegmentBeamUID
        {
            get;
            set;
        }

        public string BeamIndexInSegment
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnore]
        public string Tag
        {
            get;
            set;
        }

        [System.Xml.Serialization.XmlIgnore]
        public VerticalFrameSegment VerticalSegment
        {
            get;
            set;
        }

        /// <summary>
        /// Delegates with the segment's UID, which is null when no segment is given, and then keeps
        /// the segment object itself.
        /// </summary>
        public LineBeamAndSegmentUID(Line segmentLine, VerticalFrameSegment verticalSegment, FamilyInstance segmentBeam, StudType type = StudType.INVALID) : this(segmentLine, verticalSegment?.UID, segmentBeam, type)
        {
            VerticalSegment = verticalSegment;
        }

        [System.Xml.Serialization.XmlIgnore]
        public StudType TypeOfStud = StudType.INVALID;

        public LineBeamAndSegmentUID(Line segmentLine, string segmentUid, FamilyInstance beam = null, StudType type = StudType.INVALID)
        {
            TypeOfStud = type;
            SegmentLine = segmentLine;
            SegmentUID = segmentUid;
            SegmentBeam = beam;
            try
            {
                // A null beam gives a null UID. If reading UniqueId throws, the exception is
                // swallowed and SegmentBeamUID stays null.
                SegmentBeamUID = beam?.UniqueId;
            }
            catch { }
        }

        public Element GetSegmentBeamAndRefreshInfo(Document doc, WallFramingManager frameManager = null)
        {
            // Without a manager the frame is null, so only the stored beam UID can resolve the
            // beam.
            return GetSegmentBeamAndRefreshInfo(doc, frameManager?.Frame);
        }

        /// <summary>
        /// Refreshes SegmentLine, SegmentBeam and SegmentBeamUID from the live document and returns
        /// the beam it found. It returns null when nothing matches, and in that case the fields are
        /// left as they were, except for the virtual-line case below.
        /// </summary>
        public Element GetSegmentBeamAndRefreshInfo(Document doc, TotalFrame frame, bool useVirtualSegmentLine = false)
        {
            FamilyInstance segmentBeam = CollectorUtils.GetElement(doc, SegmentBeamUID) as FamilyInstance;
            if (segmentBeam != null)
            {
                SegmentLine = segmentBeam.GetLocationCurveLineAsCopy();
                SegmentBeam = segmentBeam;
                SegmentBeamUID = segmentBeam.UniqueId;
            }
            else if (!string.IsNullOrWhiteSpace(SegmentUID) && SegmentUID != "-1-" && frame != null)
            {
                // Search order: vertical segment by UID and beam index, then horizontal segment by
                // UID, then any segment that owns SegmentBeamUID.
                VerticalFrameSegment seg = SearchInFrameUtils.FindVerticalSegmentBySegmentUid(frame, doc, SegmentUID, true, true, BeamIndexInSegment);
                if (seg == null)
                    seg = SearchInFrameUtils.FindHorizontalSegmentBySegmentUid(frame, doc, SegmentUID);
                if (seg == null)
                    seg = frame.FindAnySegmentByBeamUid(SegmentBeamUID, out var _);
                if (seg != null)
                {
                    // Prefers the segment's first framing beam and falls back to the first of all
                    // its beams.
                    segmentBeam = seg.GetFirstFramingBeam(doc) ?? seg.GetAllBeams(doc).FirstOrDefault();
                    if (segmentBeam != null)
                    {
                        SegmentLine = segmentBeam.GetLocationCurveLineAsCopy();
                        SegmentBeam = segmentBeam;
                        SegmentBeamUID = segmentBeam.UniqueId;
                    }
                    else if (useVirtualSegmentLine)
                    {
                        // When the segment has no beam, the line comes from its profile curve. The
                        // method still returns null, and SegmentBeam keeps its previous value.
                        SegmentLine = seg.ProfileCurve.GetLine();
                    }
                }
            }

            return segmentBeam;
        }

        public VerticalFrameSegment GetVerticalSegment(TotalFrame frame, Document doc)
        {
            // Uses the same vertical search as the first step of GetSegmentBeamAndRefreshInfo.
            return SearchInFrameUtils.FindVerticalSegmentBySegmentUid(frame, doc, SegmentUID, true, true, BeamIndexInSegment);
        }

        public Profile.ProfileSegment GetHorizontalSegment(TotalFrame frame, Document doc)
        {
            // Unlike the vertical lookup, this one matches on the beam UID, not the segment UID.
            return SegmentsInFameExtensions.SearchAnyPlateSegmentByBeamUid(frame, SegmentBeamUID);
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. Instances made this way have
        /// null strings and TypeOfStud set to INVALID.
        /// </summary>
        public LineBeamAndSegmentUID()
        {
        }
    }
}
