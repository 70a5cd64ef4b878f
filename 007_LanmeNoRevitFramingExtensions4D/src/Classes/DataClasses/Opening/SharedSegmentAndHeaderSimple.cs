/*
 * A header over one or more openings with what placing it needs: the shared segment it lies on,
 * its settings, the document, the frame's vectors and the layer width. Standing alone it is a
 * top support header; SharedSegmentAndHeader adds the header's top support header and the
 * offsets trimmers take from it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class SharedSegmentAndHeaderSimple
    {
        public SharedSegmentAndHeaderSimple()
        {
        }

        /// <summary>The top support header of a header.</summary>
        public SharedSegmentAndHeaderSimple(SharedSegmentAndHeader header, Document doc, TotalFrame frame)
        {
            Uid = header.Uid;
            SharedSegment = header.SharedSegment;
            Header = header.TopSupportHeader;
            HeaderSettings = header.TopSupportHeaderSettings;
            Doc = doc;
            Fv = frame.CommonWallFrameInfo.FrameV;
            CurrentLayerWidth = frame.GetCurrentLayerWidth();
        }

        public string Uid { get; set; } = System.Guid.NewGuid().ToString();

        public SharedOpeningSegmentWithInBetweens SharedSegment { get; set; }

        public OpeningHeader Header { get; set; }

        public OpeningHeaderSettings HeaderSettings { get; set; }

        [XmlIgnore]
        public Document Doc { get; set; }

        [XmlIgnore]
        public FrameVectorBase Fv { get; set; }

        public double CurrentLayerWidth { get; set; }

        public void SetHeaderSettings(OpeningHeaderSettings settings)
        {
            HeaderSettings = settings;
            if (Header != null && settings != null)
            {
                Header.HeaderType = settings.HeaderType;
                Header.IsSkylightLike = settings.IsSkylightLike;
                Header.RotateBySlope = settings.RotateBySlope;
            }
        }

        /// <summary>
        /// Height of the top support header's members above its line; withoutFirst leaves out
        /// the member on the line.
        /// </summary>
        public double GetTopSupportHeaderHeight(bool withoutFirst = false)
        {
            return GetStackHeight(Header, withoutFirst);
        }

        /// <summary>
        /// How far the members placed on a header's top segment reach from the segment's line,
        /// across it towards the frame's top: the farthest member's middle plus half its width.
        /// Zero before members are placed.
        /// </summary>
        protected double GetStackHeight(OpeningHeader header, bool withoutFirst)
        {
            Line line = header?.TopSegment?.ProfileCurve?.GetLine();
            if (line == null || Doc == null || Fv == null)
            {
                return 0;
            }

            List<FamilyInstance> beams = header.GetAllBeams(Doc);
            if (withoutFirst && beams.Count > 0)
            {
                beams = beams.Skip(1).ToList();
            }

            return StackHeight(beams, line, Fv.BottomToTop);
        }

        internal static double StackHeight(List<FamilyInstance> beams, Line line, XYZ outwards)
        {
            double height = 0;
            XYZ origin = line.GetEndPoint(0);
            foreach (FamilyInstance beam in beams)
            {
                if (!(beam?.Location is LocationCurve location))
                {
                    continue;
                }

                XYZ middle = (location.Curve.GetEndPoint(0) + location.Curve.GetEndPoint(1)) / 2;
                double reach = (middle - origin).DotProduct(outwards) + beam.GetB() / 2;
                height = System.Math.Max(height, reach);
            }

            return height;
        }
    }
}
