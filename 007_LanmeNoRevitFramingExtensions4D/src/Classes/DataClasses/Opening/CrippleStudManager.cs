/*
 * The cripples above (top) or under (bottom) an opening: their segments on the left side, their
 * settings (spacing and how it is laid out, a fixed count, diagonal placing, turning, alignment)
 * and the placement data worked out from them: where the cripple zone starts and ends, how many
 * cripples stand in it and at which offsets.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Lengthen;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using LanmeNo.Revit.FramingExtensions4D.Classes.Profile;
using LanmeNo.Revit.FramingExtensions4D.Frame;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public class CrippleStudManager : TrimmerStudManager
    {
        private const double Tolerance = 1e-6;

        private CrippleSettingsBase _appliedSettings;

        public double Length { get; set; }

        public CrippleSpacingType SpacingType { get; set; }

        public double StartOffset { get; set; }

        public bool DistributeBySpacing { get; set; } = true;

        public double TopCrippleStudSpacing { get; set; } = 2d;

        public double BottomCrippleStudSpacing { get; set; } = 2d;

        public bool DiagonalPlacingCripple { get; set; }

        public double DiagonalOffset { get; set; }

        public bool AllignCripplesWithStuds { get; set; }

        public bool AlignBottomCripplesWithTopCripples { get; set; }

        public RowOrColumnPanelType CriplePanelType { get; set; }

        /// <summary>
        /// The side of the opening the cripples of a joined opening start from: its end is the
        /// header's start (top cripples), its start the sill's start (bottom cripples).
        /// </summary>
        public ProfileCurve OpeningLeftSideCurve { get; set; }

        public CrippleStudManager()
        {
        }

        public CrippleStudManager(int count) : base(count)
        {
        }

        public void ApplySettings(CrippleSettingsBase settings)
        {
            if (settings == null)
            {
                return;
            }
            _appliedSettings = settings;
            SpacingType = settings.SpacingType;
            StartOffset = settings.StartOffset;
            DistributeBySpacing = settings.DistributeBySpacing;
            CountLeft = settings.StudCount;
            CountRight = settings.StudCount;
            if (settings is TopCrippleSettings top)
            {
                TopCrippleStudSpacing = top.Spacing;
                DiagonalPlacingCripple = top.DiagonalPlacing;
                DiagonalOffset = top.DiagonalOffset;
                Rotate180First = top.Rotate180;
            }
            else if (settings is BottomCrippleSettings bottom)
            {
                BottomCrippleStudSpacing = bottom.Spacing;
                Rotate180First = bottom.Rotate180First;
                AlignBottomCripplesWithTopCripples = bottom.AlignBottomCripplesWithTopCripples;
            }
        }

        /// <summary>
        /// The settings the manager stands at, over those it was last given.
        /// </summary>
        public TopCrippleSettings GetTopCrippleSettings()
        {
            var applied = _appliedSettings as TopCrippleSettings;
            return new TopCrippleSettings
            {
                SpacingType = SpacingType,
                StartOffset = StartOffset,
                DistributeBySpacing = DistributeBySpacing,
                StudCount = CountLeft,
                Spacing = TopCrippleStudSpacing,
                UseTrimmerFamilyForTopCripples = _appliedSettings?.UseTrimmerFamilyForTopCripples == true,
                PanelType = applied?.PanelType ?? default,
                DiagonalPlacing = DiagonalPlacingCripple,
                DiagonalOffset = DiagonalOffset,
                Rotate180 = Rotate180First,
                CreateVerticalsInHeaderSill = applied?.CreateVerticalsInHeaderSill == true
            };
        }

        public BottomCrippleSettings GetBottomCrippleSettings()
        {
            return new BottomCrippleSettings
            {
                SpacingType = SpacingType,
                StartOffset = StartOffset,
                DistributeBySpacing = DistributeBySpacing,
                StudCount = CountLeft,
                Spacing = BottomCrippleStudSpacing,
                UseTrimmerFamilyForTopCripples = _appliedSettings?.UseTrimmerFamilyForTopCripples == true,
                Rotate180First = Rotate180First,
                AlignBottomCripplesWithTopCripples = AlignBottomCripplesWithTopCripples
            };
        }

        /// <summary>
        /// Where the cripple zone starts: on the opening's top (or bottom) line at its left end, moved
        /// out over the trimmers of the left side; for a joined opening's cripples, at the opening
        /// side curve the manager was made with.
        /// </summary>
        public XYZ GetCrippleStartPoint(TotalFrame frame, Document doc, bool isBottom, FrameOpening fOpening)
        {
            if (fOpening == null)
            {
                return isBottom ? OpeningLeftSideCurve?.GetStartPoint() : OpeningLeftSideCurve?.GetEndPoint();
            }
            var fv = frame.CommonWallFrameInfo.FrameV;
            var line = isBottom ? fOpening.OpeningInfo.GetBottomLine(fv) : fOpening.OpeningInfo.GetTopLine(fv);
            var start = line.GetEndPoint(0);
            var end = line.GetEndPoint(1);
            var leftEnd = (end - start).DotProduct(fv.LeftToRight) < 0 ? end : start;
            var initialOffset = TopCrippleSegmentsCalculator.GetTopCrippleInitialOffset(fOpening, frame, doc, FrameSide.Left, out _);
            return leftEnd - fv.LeftToRight * initialOffset;
        }

        /// <summary>
        /// Lays the cripples out over a zone of the given length from the start point: with a fixed
        /// count they share the zone evenly; by spacing, the spacing type says where the first
        /// stands and whether the spacing is kept or shortened to fill the zone evenly. Top
        /// cripples of an opening at a special corner get their zone lengthened first.
        /// </summary>
        public CripplePlacementData GetCripplePlacementData(double length, TotalFrame frame, Document doc, FrameOpening fOpening = null,
            bool isBottom = false, bool lengthenSpecialCase = true)
        {
            var data = new CripplePlacementData { Length = length };
            var start = GetCrippleStartPoint(frame, doc, isBottom, fOpening);
            if (start != null)
            {
                data.GeomericInfo.CrippleZoneStartPoint = start;
                data.GeomericInfo.CrippleZoneEndPoint = start + frame.CommonWallFrameInfo.FrameV.LeftToRight * length;
            }
            if (!isBottom && lengthenSpecialCase && fOpening != null)
            {
                data = new LengthenCrippleZoneSpecialCaseTop(frame, doc).LengthenTopCrippleZone(data, fOpening);
            }
            Layout(data, isBottom ? BottomCrippleStudSpacing : TopCrippleStudSpacing);
            return data;
        }

        private void Layout(CripplePlacementData data, double spacing)
        {
            double length = data.Length;
            data.Spacing = spacing;
            if (!DistributeBySpacing)
            {
                data.UseFixedNumber = true;
                data.NeededCount = Math.Max(0, CountLeft);
                data.Spacing = length / (data.NeededCount + 1);
                data.StartOffset = data.Spacing;
                return;
            }
            if (spacing <= Tolerance || length <= Tolerance)
            {
                data.NeededCount = 0;
                return;
            }
            // Cripples between the zone's ends, one spacing apart.
            int inner = Math.Max(0, (int)Math.Ceiling(length / spacing - Tolerance) - 1);
            switch (SpacingType)
            {
                case CrippleSpacingType.FromStart:
                    data.NeededCount = inner;
                    data.StartOffset = spacing;
                    break;
                case CrippleSpacingType.FromEnd:
                    data.NeededCount = inner;
                    data.StartOffset = length - inner * spacing;
                    break;
                case CrippleSpacingType.OffsetFromStart:
                    data.StartOffset = StartOffset;
                    data.NeededCount = StartOffset < length - Tolerance ? (int)Math.Ceiling((length - StartOffset) / spacing - Tolerance) : 0;
                    break;
                case CrippleSpacingType.MaxSpacing:
                    data.NeededCount = inner;
                    data.Spacing = length / (inner + 1);
                    data.StartOffset = data.Spacing;
                    break;
                case CrippleSpacingType.CenteredMaxSpacing:
                    data.NeededCount = (int)Math.Ceiling(length / spacing - Tolerance);
                    data.Spacing = length / data.NeededCount;
                    data.StartOffset = data.Spacing / 2;
                    break;
                case CrippleSpacingType.CenteredCripple:
                    data.NeededCount = 1;
                    data.StartOffset = length / 2;
                    break;
                default:
                    data.NeededCount = inner;
                    data.StartOffset = (length - (inner - 1) * spacing) / 2;
                    break;
            }
        }

        /// <summary>
        /// Diagonal cripples over a zone: as many bays as the top cripple spacing fits (at least
        /// one), each bay's length along the header, and the height the diagonals rise by.
        /// </summary>
        public int CalculateTopDiagonalData(double length, out double bayLength, out double height)
        {
            int bays = TopCrippleStudSpacing > Tolerance ? Math.Max(1, (int)Math.Ceiling(length / TopCrippleStudSpacing - Tolerance)) : 1;
            bayLength = length / bays;
            height = DiagonalOffset;
            return bays;
        }

        /// <summary>
        /// Deletes the beams of every left segment but the first and drops those segments.
        /// </summary>
        public void ClearNonFirstLeftSegments(Document doc)
        {
            var segments = GetLeftSegments();
            foreach (var segment in segments.Skip(1).Where(x => x?.ProfileCurve != null))
            {
                segment.ProfileCurve.RemoveAllBeams(doc);
            }
            if (segments.Count > 1)
            {
                segments.RemoveRange(1, segments.Count - 1);
            }
        }
    }
}
