/*
 * Represents a rectangular stock board built from one nesting stock entry, with its dimensions,
 * material and thickness taken from Stock and its side-processing match derived from the raw and
 * part trimming entries. CreateFromStockEntry fills only those inputs; SetContourCurvesAndBP then
 * projects the board outline onto the table plane and derives the profile and six bounding planes,
 * so it has to run before BP or BPforTGCalc are used. Nested sheaths accumulate in ParsedSheaths,
 * which drives both the part-count limit and the remaining-length check.
 */
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.ExtrusionFace;
using LanmeNo.Geometry.OutlinedRectangle;
using LanmeNo.Geometry.VectorCoordinatesSystem;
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
        /// Stays null until SetContourCurvesAndBP assigns it, so BPforTGCalc, which dereferences
        /// it, depends on that call having happened.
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
            // Nothing is cached: every access compares the lower-cased designations of the current
            // trimming entries, so "RS1" and "rs1" count as equal.
            get
            {
                // Both boards need differing right and left designations before orientation can be
                // judged. When the right and left designations of either board are the same, or
                // both are missing, the getter returns Irregular.
                if (RightDesignation != LeftDesignation && PartRightDesignation != PartLeftDesignation)
                {
                    // For example, raw ("x","y") against part ("x","y") gives Regular.
                    if (RightDesignation == PartRightDesignation && LeftDesignation == PartLeftDesignation)
                        return RawNestedSheathingSideProcessingMatching.Regular;

                    // For example, raw ("x","y") against part ("y","x") gives Opposite.
                    if (RightDesignation == PartLeftDesignation && LeftDesignation == PartRightDesignation)
                        return RawNestedSheathingSideProcessingMatching.Opposite;
                }

                // This covers the undecidable pairs and mismatches such as raw ("x","y") against
                // part ("x","z").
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
            // The four edges trace origin, then the right corner, then the far corner, then the
            // top corner, and back to the origin. The shorter stock side runs along PV.Right and
            // the longer side along PV.Top, so a 1250 by 2500 stock always gives a board 1250 wide
            // and 2500 tall in sheath axes.
            List<Curve> curveList = new List<Curve>();
            curveList.Add(Line.CreateBound(new XYZ(0, 0, 0), sheath.PV.Right * ShorterSideLength));
            curveList.Add(Line.CreateBound(sheath.PV.Right * ShorterSideLength, sheath.PV.Right * ShorterSideLength + sheath.PV.Top * LongerSideLength));
            curveList.Add(Line.CreateBound(sheath.PV.Right * ShorterSideLength + sheath.PV.Top * LongerSideLength, sheath.PV.Top * LongerSideLength));
            curveList.Add(Line.CreateBound(sheath.PV.Top * LongerSideLength, new XYZ(0, 0, 0)));

            // Translating by the sheath's BLP anchors the board's origin corner at that point.
            var tr = Transform.CreateTranslation(sheath.BP.BLP);
            // Projecting onto tableSide flattens each edge into the table plane, so the analysed
            // profile sits on the table even if the BLP point lies off it.
            List<Curve> collinearContours = curveList.Select(c => ProjectionUtils.CurveProjectionOnPlane(c.CreateTransformed(tr), tableSide)).ToList();


            // Reconstructure the profile contour, so parts that process the existing board will ge the right analysis
            ProfileContour = ProfileByVectorsAnalyzer.GetProfileByVectors(collinearContours, sheath.BP.Front, sheath.PV);

            // The normalized Back vector makes the offset exactly one Thickness long.
            var t = Transform.CreateTranslation(sheath.PV.Back.Normalize() * Thickness);
            // This shifts the profile's back plane by the board thickness, giving the rear face of
            // the stock.
            var partBack = ProfileContour.BP.Back.ApplyTransform(t);
            // The front and four side planes come from the profile, and only the back is the
            // shifted plane.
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

            // This returns a board with no geometry yet, an empty ErrorMessage and an empty sheath
            // list. IsOpenForMoreParts is true for any positive limit until sheaths are added, and
            // false when the limit is zero.
            return new ParsedRawSheathingBoard()
            {
                Stock = stock,
                PartTrimmingInfo = partTrimming,
                RawpartTrimmingInfo= rawpartTrimming
            };
        }

    }

}
