/*
 * A header over one or more openings (the one of a single opening, or a shared header of a
 * joined opening) with its top support header, and the offsets from the opening's top at which
 * trimmers meet it: under it, or above it where they pass through it.
 */
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class SharedSegmentAndHeader : SharedSegmentAndHeaderSimple
    {
        public SharedSegmentAndHeader()
        {
        }

        /// <summary>The header of a single opening, framed by the opening's settings.</summary>
        public SharedSegmentAndHeader(FrameOpening fOpening, Document doc, TotalFrame frame)
        {
            Uid = fOpening.OpeningInfo?.OpeningUID;
            Doc = doc;
            Fv = frame.CommonWallFrameInfo.FrameV;
            CurrentLayerWidth = frame.GetCurrentLayerWidth();
            FamilySymbolAndDimensionProvider = frame.GetIFamilySymbolAndDimensionDataProvider();
            Header = fOpening.OpeningHeader;
            TopSupportHeader = fOpening.TopSupportHeader;
            SharedSegment = new SharedOpeningSegmentWithInBetweens(new SharedSegmentDatabase.SharedOpeningSegment
            {
                Segment = fOpening.OpeningHeader?.TopSegment,
                SharedBetween = { fOpening.OpeningInfo?.OpeningUID }
            }, new System.Collections.Generic.List<Framing.Update.Openings.JoinedOpening.InBetweenVerticalOpeningJoin>());

            SetHeaderSettings(fOpening.OpeningSettings);
        }

        public OpeningHeader TopSupportHeader { get; set; }

        public OpeningHeaderSettings TopSupportHeaderSettings { get; set; }

        [XmlIgnore]
        public IFamilySymbolAndDimensionDataProvider FamilySymbolAndDimensionProvider { get; set; }

        /// <summary>Takes the header and top support header settings of an opening configuration.</summary>
        public void SetHeaderSettings(DefaultOpeningFrameInfoBase settings)
        {
            if (settings == null)
            {
                return;
            }

            SetHeaderSettings(new OpeningHeaderSettings
            {
                HeaderType = settings.HeaderType,
                CustomConnection = settings.CustommHeaderType,
                IsSkylightLike = settings.HeaderIsSkylightLike,
                RotateBySlope = settings.HeaderRotateBySlope
            });
            TopSupportHeaderSettings = new OpeningHeaderSettings
            {
                HeaderType = settings.TopSupportHeaderType,
                CustomConnection = settings.CustommTopSupportHeaderType
            };
        }

        /// <summary>Height of the header's members above the header line.</summary>
        public double GetHeaderHeight()
        {
            return GetStackHeight(Header, false);
        }

        /// <summary>
        /// Where a trimmer under the header ends, measured up from the opening's top: at the top
        /// offset, under the header's first member.
        /// </summary>
        public double GetTopOffsetForTrimerWithoutOpeningOffset(double topOffset, out double flange, out int traverserNumIndex)
        {
            flange = 0;
            traverserNumIndex = 0;
            return topOffset;
        }

        /// <summary>
        /// Where a trimmer above the header (or one passing through it) starts, measured up from
        /// the opening's top: past the top offset and the header's members. traverserNumIndex is
        /// the index of the last member passed.
        /// </summary>
        public double GetBottomOffsetForTopTrimmer(double topOffset, out double flange, out int traverserNumIndex,
            bool withTopSupportHeader = false, bool recalculate = false)
        {
            flange = 0;
            int count = Header?.GetAllBeams(Doc)?.Count ?? 0;
            traverserNumIndex = count > 0 ? count - 1 : 0;

            double offset = topOffset + GetHeaderHeight();
            if (withTopSupportHeader && TopSupportHeader != null)
            {
                offset += GetStackHeight(TopSupportHeader, false);
            }

            return recalculate && Header != null ? Header.GetRecalculatedIfNeeded(offset, true) : offset;
        }

        public double GetBottomOffsetForTopTrimmer(double topOffset, out double flange)
        {
            return GetBottomOffsetForTopTrimmer(topOffset, out flange, out int _);
        }
    }
}
