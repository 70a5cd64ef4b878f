/*
 * The diagonal braces of a frame with the settings of plain and of corner braces. A brace runs
 * between two picked corners (a vertical and a horizontal member meeting); ApplyBraceOffsets moves
 * its ends off the corners: past half the members' width to their faces, then by the settings'
 * horizontal and vertical offsets, along the brace's own direction.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
    public class BracingManager
    {
        public BracingManager()
        {
        }

        public BracingManager(BracingInfo bracingSettings, BracingInfo cornerBracingSettings)
        {
            BracingSettings = bracingSettings;
            CornerBracingSettings = cornerBracingSettings;
        }

        public BracingInfo BracingSettings { get; set; }

        public BracingInfo CornerBracingSettings { get; set; }

        public List<DiagonalFrameSegment> Braces { get; set; } = new List<DiagonalFrameSegment>();

        public List<FamilyInstance> GetAllBeams(Document doc)
        {
            return Braces.SelectMany(x => x.GetAllBeams(doc)).ToList();
        }

        public DiagonalFrameSegment GetBraceByBeamUid(string beamUid)
        {
            return Braces.FirstOrDefault(x => x.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(beamUid) ?? false);
        }

        /// <summary>
        /// Moves the brace ends off the corners of the members they were picked at: by half the
        /// vertical member's width and the horizontal offset along the frame, by half the horizontal
        /// member's width and the vertical offset up or down, each towards the other end.
        /// </summary>
        public static void ApplyBraceOffsets(TotalFrame frame, XYZ braceDirection, XYZ flatBraceDirection,
            BracingPickedPointInfo startInfo, BracingPickedPointInfo endInfo, ref XYZ startPoint, ref XYZ endPoint,
            FamilyInstance startBeamV, FamilyInstance startBeamH, FamilyInstance endBeamV, FamilyInstance endBeamH,
            BracingInfo bracingSettings, bool drawDirectionIsFromTopToBottom)
        {
            startPoint = Offset(startPoint, braceDirection, flatBraceDirection,
                startBeamV.GetB() / 2 + bracingSettings.HorizontalOffset,
                startBeamH.GetB() / 2 + bracingSettings.VerticalOffset, 1);
            endPoint = Offset(endPoint, braceDirection, flatBraceDirection,
                endBeamV.GetB() / 2 + bracingSettings.HorizontalOffset,
                endBeamH.GetB() / 2 + bracingSettings.VerticalOffset, -1);
        }

        /// <summary>
        /// As ApplyBraceOffsets for braces between frame supports, known by their lines only: the
        /// ends move by the settings' offsets alone.
        /// </summary>
        public static void ApplyBraceOffsetsForSupports(TotalFrame frame, XYZ braceDirection, XYZ flatBraceDirection,
            BracingPickedPointInfo startInfo, BracingPickedPointInfo endInfo, ref XYZ startPoint, ref XYZ endPoint,
            Curve startCurveV, Curve startCurveH, Curve endCurveV, Curve endCurveH,
            BracingInfo bracingSettings, bool drawDirectionIsFromTopToBottom)
        {
            startPoint = Offset(startPoint, braceDirection, flatBraceDirection, bracingSettings.HorizontalOffset, bracingSettings.VerticalOffset, 1);
            endPoint = Offset(endPoint, braceDirection, flatBraceDirection, bracingSettings.HorizontalOffset, bracingSettings.VerticalOffset, -1);
        }

        private static XYZ Offset(XYZ point, XYZ braceDirection, XYZ flatBraceDirection, double alongFrame, double upOrDown, int towardsEnd)
        {
            XYZ along = flatBraceDirection.IsZeroLength() ? XYZ.Zero : flatBraceDirection.Normalize();
            XYZ vertical = braceDirection.Z >= 0 ? XYZ.BasisZ : XYZ.BasisZ.Negate();
            return point + (along * alongFrame + vertical * upOrDown) * towardsEnd;
        }
    }
}
