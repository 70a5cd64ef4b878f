/*
 * Bundles four flags that say whether an opening's single-line header and sill are sloped and
 * whether their frames exist. The first factory only compares the header's top segment and the
 * sill's bottom segment against the frame's left-to-right direction. The second factory takes all
 * four values from the opening info and FrameOpeningUtils.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Geometry;
using LanmeNo.GeometryAnalyzer.ValueObjects;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    public class SlopedHeaderSillData
    {
        /// <summary>
        /// true if standart header [1 line long] is sloped(meaning it doesn't have a frame)
        /// </summary>
        public bool HeaderFrameExists;
        /// <summary>
        /// The first factory sets this to true when the header top segment is not parallel to
        /// LeftToRight in either sense; a horizontal header gives false whichever way it runs.
        /// </summary>
        public bool StandartHeaderIsSloped;

        /// <summary>
        /// true if standart sill [1 line long] is sloped(meaning it doesn't have a frame)
        /// </summary>
        public bool StandartSillIsSloped;
        public bool SillFrameExists;

        /// <summary>
        /// Only the two slope flags are computed here, and both frame-exists flags are always
        /// false; the FrameOpening overload is the one that fills them.
        /// </summary>
        public static SlopedHeaderSillData GetSlopedData(SharedSegmentAndHeader openingHeader,
            SharedSegmentAndSill openingSill, FrameVectorBase fv)
        {
            var slopedData = new SlopedHeaderSillData
            {
                StandartHeaderIsSloped = !VectorUtils.IsVectorsEqualAnySide(fv.LeftToRight,
                    openingHeader.Header.TopSegment.ProfileCurve.GetVector()),
                StandartSillIsSloped = !VectorUtils.IsVectorsEqualAnySide(fv.LeftToRight,
                    openingSill.Sill.BottomSegment.ProfileCurve.GetVector()),
                HeaderFrameExists = false,
                SillFrameExists = false
            };

            return slopedData;
        }

        public static SlopedHeaderSillData GetSlopedData(FrameOpening fOpening, FrameVectorBase fv)
        {
            var slopedData = new SlopedHeaderSillData
            {
                StandartHeaderIsSloped = fOpening.OpeningInfo.IsHeaderSlopedAndSingleLine(fv),
                StandartSillIsSloped = fOpening.OpeningInfo.IsSillSlopedAndSingleLine(fv),
                HeaderFrameExists = FrameOpeningUtils.DoesHeaderFrameExists(fOpening, fv),
                SillFrameExists = FrameOpeningUtils.DoesSillFrameExists(fOpening, fv)
            };

            return slopedData;
        }
    }
}
