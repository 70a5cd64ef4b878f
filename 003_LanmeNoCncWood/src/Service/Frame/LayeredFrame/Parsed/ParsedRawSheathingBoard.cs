/*
 * Wraps one stock entry as a rectangular board that sheathing parts are nested onto along its
 * longer side. Sizes and material are read straight from Stock, and the side-processing match is
 * recomputed from the two trimming entries on every read. After CreateFromStockEntry,
 * SetContourCurvesAndBP must run with a placed sheath and the table plane before BP or BPforTGCalc
 * are read, because it is the only code that fills the contour and bounding planes. Callers then
 * add sheaths to ParsedSheaths and use IsOpenForMoreParts and GetAvailableLength to decide whether
 * another part fits.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.GeometryAnalyzer.GeometryParsers.PartParsers;
using LanmeNo.GeometryAnalyzer.ValueObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer.Analyzers;



namespace LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// It represents a physical raw sheathing board (stock) parsed from revit parts.
    /// </summary>
    public class ParsedRawSheathingBoard
    {
        /// <summary>
        /// represents the minimum dimension of the physical raw comming from manufacturing side.
        /// </summary>
        public double ShorterSideLength => Stock.Height < Stock.Length ? Stock.Height : Stock.Length;

        /// <summary>
        /// represents the maximum dimension of the physical raw comming from manufacturing side.
        /// </summary>
        public double LongerSideLength => Stock.Height < Stock.Length ? Stock.Length : Stock.Height;


        /// <summary>
        /// Material ID defined in the manufacturing steel
        /// </summary>
        public string MaterialId => Stock.MaterialID;

        /// <summary>
        /// The thickness of the sheathing board
        /// </summary>
        public double Thickness => Stock.Width;


        /// <summary>
        /// The way the rawpart is processed CNC-wise
        /// </summary>
        public SheathingNestingStockEntry Stock { get; set; }


        /// <summary>
        /// The part the rawpart is prepared for, needed for RS and LS creation
        /// </summary>

        public PartTrimmingInfoEntry PartTrimmingInfo { get; set; }

        /// <summary>
        /// The rawpart the rawpart is prepared for, needed for RS and LS creation
        /// </summary>

        public PartTrimmingInfoEntry RawpartTrimmingInfo { get; set; }


        /// <summary>
        /// The four contours of the parsed sheathing board
        /// </summary>
        public ProfileByVectors ProfileContour { get; set; }

        /// <summary>
        /// Only SetContourCurvesAndBP assigns this, so it is null before that call, and reading
        /// BPforTGCalc earlier throws a NullReferenceException.
        /// </summary>
        private BoundingPlanes _bp { get; set; }
        /// <summary>
        /// The six bounding planes of the parsed sheathing board
        /// </summary>
        public BoundingPlanes BP => _bp;


        /// <summary>
        /// the rawpartTrimedInfo RS designation (row value) in lowercase
        /// </summary>
        public string? RightDesignation => RawpartTrimmingInfo?.RsDesignation?.ToLower();


        /// <summary>
        /// the rawpartTrimedInfo LS designation (row value) in lowercase
        /// </summary>
        public string? LeftDesignation => RawpartTrimmingInfo?.LsDesignation?.ToLower();

        /// <summary>
        /// the PartTrimedInfo RS designation (row value) in lowercase
        /// </summary>
        public string? PartRightDesignation => PartTrimmingInfo?.RsDesignation?.ToLower();


        /// <summary>
        /// the PartTrimedInfo LS designation (row value) in lowercase
        /// </summary>
        public string? PartLeftDesignation => PartTrimmingInfo?.LsDesignation?.ToLower();



        /// <summary>
        /// The matching of the rawpart side processings with the part side processings
        /// </summary>
        public RawNestedSheathingSideProcessingMatching PartRawpartSideProcessingsMatch
        {
            // Each read uses the current trimming entries, so replacing either entry changes the
            // result. The designations are lower-cased first, so the comparison ignores letter
            // case.
            get
            {
                // A match is decided only when both boards have distinct right and left
                // designations. If either pair is equal, including both null, the two sides cannot
                // be told apart and the result is Irregular.
                if (RightDesignation != LeftDesignation && PartRightDesignation != PartLeftDesignation)
                {
                    // This is the same orientation: raw ("a","b") with part ("a","b") gives
                    // Regular.
                    if (RightDesignation == PartRightDesignation && LeftDesignation == PartLeftDesignation)
                        return RawNestedSheathingSideProcessingMatching.Regular;

                    // This is the swapped orientation: raw ("a","b") with part ("b","a") gives
                    // Opposite, because each raw side equals the part's other side.
                    if (RightDesignation == PartLeftDesignation && LeftDesignation == PartRightDesignation)
                        return RawNestedSheathingSideProcessingMatching.Opposite;
                }

                // This is reached when a pair is not distinct or when neither orientation fits,
                // e.g. raw ("a","b") with part ("a","c").
                return RawNestedSheathingSideProcessingMatching.Irregular;
            }
        }




        /// <summary>
        /// The bounding planes of the parsed rawpart board for calculating the transformation from the table to the stock(rawpart board), 
        /// it should be different from the original rawpart bounding planes, since it may be that it has been rebounded before
        /// machine part insert. In this case the original rawpart bounding planes are not relevant for the transformation.
        /// The following manipulations ensure, that the dimensional profile of the machined part is included in
        /// the rawpart bounding planes. The part is calculated first. From this, first the collinear contours are generated,
        /// which correspond to the surfaces of the semi-finished products and form the bounding planes for the transformation calculation.
        /// </summary>
        public BoundingPlanes BPforTGCalc => new(_bp.Top,
                    _bp.Bottom,
                    _bp.Right,
                    _bp.Left,
                    _bp.Front,
                    _bp.Back);

        /// <summary>
        /// Checks if the rawpart is open for more parts
        /// </summary>
        /// <param name="maxPartPerRawpart"></param>
        /// <returns></returns>
        public bool IsOpenForMoreParts(int maxPartPerRawpart) => ParsedSheaths.Count < maxPartPerRawpart;


        /// <summary>
        /// Gets the available length of the rawpart.
        /// </summary>
        /// <param name="minGap"></param>
        /// <returns></returns>
        public double GetAvailableLength(double minGap) => LongerSideLength - ParsedSheaths.Sum(s => s.ExportLength + minGap);

        /// <summary>
        /// Gets the error message if there is any.
        /// </summary>
        public string ErrorMessage { get; set; } = string.Empty;

        /// <summary>
        /// The parsed sheaths nested on the rawpart
        /// </summary>
        public List<NestedParsedSheath> ParsedSheaths { get; set; } = new List<NestedParsedSheath>();


        /// <summary>
        /// Sets the contour curves and bounding planes of the parsed rawpart board.
        /// </summary>
        /// <param name="sheath"></param>
        /// <param name="tableSide"></param>
        public void SetContourCurvesAndBP(IParsedSheat sheath, Plane tableSide)
        {
            // This builds a closed rectangle from the local origin, with the shorter stock side
            // along the sheath's Right vector and the longer side along Top. The board is
            // therefore laid out long-edge-up whichever of Height and Length is larger.
            List<Curve> curveList = new List<Curve>();
            // Each edge starts where the previous one ends, so the loop stays continuous for the
            // profile analysis. A zero stock side would make edges degenerate, and
            // Line.CreateBound rejects those.
            curveList.Add(Line.CreateBound(new XYZ(0, 0, 0), sheath.PV.Right * ShorterSideLength));
            curveList.Add(Line.CreateBound(sheath.PV.Right * ShorterSideLength, sheath.PV.Right * ShorterSideLength + sheath.PV.Top * LongerSideLength));
            curveList.Add(Line.CreateBound(sheath.PV.Right * ShorterSideLength + sheath.PV.Top * LongerSideLength, sheath.PV.Top * LongerSideLength));
            curveList.Add(Line.CreateBound(sheath.PV.Top * LongerSideLength, new XYZ(0, 0, 0)));

            // This moves the rectangle's origin corner onto the sheath's BLP point.
            var tr = Transform.CreateTranslation(sheath.BP.BLP);
            // Every moved edge is projected onto the table-side plane, so all four edges lie in
            // that plane before the profile is analysed.
            List<Curve> collinearContours = curveList.Select(c => ProjectionUtils.CurveProjectionOnPlane(c.CreateTransformed(tr), tableSide)).ToList();


            // Reconstructure the profile contour, so parts that process the existing board will ge the right analysis
            ProfileContour = ProfileByVectorsAnalyzer.GetProfileByVectors(collinearContours, sheath.BP.Front, sheath.PV);

            // Back is normalized so the shift equals Thickness exactly, e.g. a thickness of 0.05
            // moves the plane 0.05 whatever the vector's stored length.
            var t = Transform.CreateTranslation(sheath.PV.Back.Normalize() * Thickness);
            // The profile lies on the table plane, so its back plane is pushed one board thickness
            // away to form the board's far face.
            var partBack = ProfileContour.BP.Back.ApplyTransform(t);
            // Five faces come unchanged from the reconstructed profile; only the back face is
            // replaced by the shifted plane.
            _bp = new BoundingPlanes(
                ProfileContour.BP.Left,
                ProfileContour.BP.Right,
                ProfileContour.BP.Top,
                ProfileContour.BP.Bottom,
                ProfileContour.BP.Front,
                partBack);
        }


        /// <summary>
        /// Creates a parsed raw sheathing board from a parsed sheathing board stock entry.
        /// </summary>
        /// <param name="stock"></param>
        /// <param name="parsedSheath"></param>
        /// <returns></returns>

        public static ParsedRawSheathingBoard CreateFromStockEntry(
            IParsedSheat parsedSheath,
            SheathingNestingStockEntry stock,
            PartTrimmingInfoEntry partTrimming,
            PartTrimmingInfoEntry rawpartTrimming)
        {

            // Only the stock and both trimming entries are set, and ParsedSheaths starts empty.
            // GetAvailableLength therefore first returns the whole longer side. With a longer side
            // of 2500, sheaths of export length 1200 and 800 and a minGap of 10, it later returns
            // 2500 − 1210 − 810 = 480. The gap is counted once per sheath, and the result can go
            // negative.
            return new ParsedRawSheathingBoard()
            {
                Stock = stock,
                PartTrimmingInfo = partTrimming,
                RawpartTrimmingInfo= rawpartTrimming
            };
        }

    }

}
