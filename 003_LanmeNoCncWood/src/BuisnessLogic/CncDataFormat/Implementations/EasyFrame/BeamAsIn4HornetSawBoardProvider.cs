/*
 * Builds one saw board record per analyzed framing beam. Provide first classifies the element and
 * gets its marking rule from the frame's marking config. It then builds elevation and plan
 * outlines from the distinct points of the beam's cut faces, measured against the host's bounding
 * planes. Only if both outlines have points does it go on to fill in label, member type, type
 * code, lengths and material. Every length goes through the same conversion to inches, rounded to
 * three and then to two decimals. Types that are not implemented, an empty outline, or any
 * exception along the way all end in null rather than a partial board.
 */
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.iN4HornetSaw.DTO;
using LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Interfaces;
using LanmeNo.CncWood.Service.Frame.LayeredFrame.Parsed;
using LanmeNo.CncWood.Utils;
using LanmeNo.ElementExtentions;
using LanmeNo.ElementUtils.MaterialUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Geometry.Models;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.Models;
using LanmeNo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using LanmeNo.Revit.UnitUtilities;
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Utilities;
using LanmeNo.ElementUtils;
using Point = LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.iN4HornetSaw.DTO.Point;

namespace LanmeNo.CncWood.BuisnessLogic.CncDataFormat.Implementations.EasyFrame
{
    public class BeamAsIn4HornetSawBoardProvider : IBeamAsPartProvider<In4HornetSawFramePartWrapper>
    {
        /// <summary>
        /// Shared by every call: it supplies the project document for unit conversion and is passed
        /// through to the marking-rule generators.
        /// </summary>
        private DocumentContainer _docH;

        public BeamAsIn4HornetSawBoardProvider(DocumentContainer docH)
        {
            _docH = docH;
        }
        public In4HornetSawFramePartWrapper Provide(BeamAsPartProviderArgs item)
        {
            try
            {
                IParsedHost frame = item.Frame;
                IParsedLayer layer = item.Layer;
                IParsedBeamWithCuts analyzedBeam = item.Beam;
                // Elements classified as NotImplemented skip the whole block and reach the final
                // return null.
                CNCElementType cncElementType = HelperUtils.DefineCncElementType(analyzedBeam.ParsedBeam.E, null);
                if (cncElementType != CNCElementType.NotImplemented)
                {
                    Element baseElement = analyzedBeam.ParsedBeam.E;
                    CNCMarkingRule markingRule = frame.Frame.FrameAnalyzerConfig.MarkingConfig.GetMarkingConfigForElementType(cncElementType);
                    Board board = new Board();
                    // Both outlines must have points; if either comes back empty the beam yields
                    // no board at all.
                    board.ElevationView = CalculateFrontViewPointsForPart(frame, layer, analyzedBeam);
                    board.BottomView = CalculateTopViewPointsForPart(frame, layer, analyzedBeam);
                    if (CollectionUtils.IsNullOrEmptyIList(board.ElevationView)
                    || CollectionUtils.IsNullOrEmptyIList(board.BottomView))
                    {
                        return null;
                    }
                    // The unique id is lower-cased, so the same element always maps to the same
                    // lower-case board id.
                    board.BoardGuid = baseElement.UniqueId.ToLower();
                    board.Label = markingRule.GenerateMarkLabelName(baseElement, "", _docH);
                    // Spaces are stripped from the member type name, so a name of "Top Plate" is
                    // stored as "TopPlate".
                    board.FamilyMemberName = markingRule.GenerateMemberTypeName((baseElement), "0", _docH)?.Replace(" ", "");
                    // The numeric type code is derived from the rule's type-id name; names that
                    // DefineFamilyTypeId does not recognize give 0.
                    board.FamilyMember = DefineFamilyTypeId(markingRule.GenerateMemberTypeIdName(baseElement, "0", _docH));
                    board.StartAngle = 0.00;
                    board.EndAngle = 0.00;
                    board.StartBevel = 0.00;
                    board.EndBevel = 0.00;
                    // BoardFeet receives the solid length in inches, the same value later stored
                    // as ActualLength. For example, a solid length of 8 API units (feet) converts
                    // to 96.000 and rounds to 96.00.
                    board.BoardFeet = Math.Round(MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(analyzedBeam.ParsedBeam.L_by_Solids, _docH.CurrentProjectDocument, 3), 2);
                    // Thickness comes from GetB and width from GetBeamD, and both use the same
                    // two-step rounding. They also form the size text, so 1.5 and 3.5 give
                    // "1.5x3.5", because doubles print without trailing zeros.
                    double actuslT = Math.Round(MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(baseElement.GetB(), _docH.CurrentProjectDocument, 3), 2);
                    double actusW = Math.Round(MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(baseElement.GetBeamD(), _docH.CurrentProjectDocument, 3), 2);
                    board.Material = new iN4HornetSaw.DTO.Material()
                    {
                        Description = markingRule.GenerateMaterialName(baseElement, "0", _docH),
                        Grade = GetGrade(analyzedBeam.ParsedBeam.E as FamilyInstance),
                        Species = markingRule.GenerateSpeciesName(baseElement, "", _docH),
                        Size = $"{actuslT}x{actusW}",
                        ActualThickness = actuslT,
                        ActualWidth = actusW,
                        ActualLength = Math.Round(MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(analyzedBeam.ParsedBeam.L_by_Solids, _docH.CurrentProjectDocument, 3), 2)
                    };
                    return new In4HornetSawFramePartWrapper(board, item);
                }
            }
            catch (System.Exception)
            {
            }
            // Reached when the type is NotImplemented or when any step above threw, because the
            // catch swallows the exception.
            return null;
        }
        /// <summary>
        /// Plan outline: each corner is picked from the cut-face points by pairing the host's left
        /// or right normal with its front or back normal. The layer argument is not read.
        /// </summary>
        List<Point> CalculateTopViewPointsForPart(IParsedHost parsedHost, IParsedLayer layer, IParsedBeamWithCuts analyzedBeam)
        {
            List<Point> points = new List<Point>();
            // Duplicates are removed before corners are searched, so coincident points from
            // adjacent faces count only once.
            List<XYZ> pointsLR = FaceInfo.CollectAllCutFacesPoints(analyzedBeam.ParsedBeam.Faces).GetDistinctPoints().ToList();
            if (!CollectionUtils.IsNullOrEmptyIList(pointsLR))
            {
                XYZ rightPoint = pointsLR.FindPoint(parsedHost.BP.Right.Normal, parsedHost.BP.Front.Normal) as XYZ;
                XYZ leftPoint = pointsLR.FindPoint(parsedHost.BP.Left.Normal, parsedHost.BP.Front.Normal) as XYZ;
                XYZ rightPoint2 = pointsLR.FindPoint(parsedHost.BP.Right.Normal, parsedHost.BP.Back.Normal) as XYZ;
                XYZ leftPoint2 = pointsLR.FindPoint(parsedHost.BP.Left.Normal, parsedHost.BP.Back.Normal) as XYZ;

                // The order right-front, right-back, left-back, left-front walks around the
                // rectangle, with each corner sharing a side with the next, instead of crossing
                // it.
                var allPoints = new List<XYZ>();
                allPoints.Add(rightPoint);
                allPoints.Add(rightPoint2);
                allPoints.Add(leftPoint2);
                allPoints.Add(leftPoint);

                foreach (XYZ xyz in allPoints)
                {
                    Point point = new Point();
                    // X is measured from the host's left plane and Y from its front plane. The
                    // coordinates are therefore local to the host, and each is converted to inches
                    // and rounded to two decimals.
                    point.X = xyz.DistanceTo(parsedHost.BP.Left, true, 1, -1);
                    point.X = Math.Round(MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(point.X, _docH.CurrentProjectDocument, 3), 2);
                    point.Y = xyz.DistanceTo(parsedHost.BP.Front, true, -1, 1);
                    point.Y = Math.Round(MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(point.Y, _docH.CurrentProjectDocument, 3), 2);
                    points.Add(point);
                }
            }

            return points;
        }
        /// <summary>
        /// Elevation outline: built the same way as the plan outline, but pairs left or right with
        /// the host's top or bottom normals, and measures Y from the bottom plane.
        /// </summary>
        List<Point> CalculateFrontViewPointsForPart(IParsedHost parsedHost, IParsedLayer layer, IParsedBeamWithCuts analyzedBeam)
        {
            List<Point> points = new List<Point>();
            List<XYZ> pointsLR = FaceInfo.CollectAllCutFacesPoints(analyzedBeam.ParsedBeam.Faces).GetDistinctPoints().ToList();
            if (!CollectionUtils.IsNullOrEmptyIList(pointsLR))
            {
                XYZ rightPoint = pointsLR.FindPoint(parsedHost.BP.Right.Normal, parsedHost.BP.Top.Normal) as XYZ;
                XYZ leftPoint = pointsLR.FindPoint(parsedHost.BP.Left.Normal, parsedHost.BP.Top.Normal) as XYZ;
                XYZ rightPoint2 = pointsLR.FindPoint(parsedHost.BP.Right.Normal, parsedHost.BP.Bottom.Normal) as XYZ;
                XYZ leftPoint2 = pointsLR.FindPoint(parsedHost.BP.Left.Normal, parsedHost.BP.Bottom.Normal) as XYZ;

                var allPoints = new List<XYZ>();
                allPoints.Add(rightPoint);
                allPoints.Add(rightPoint2);
                allPoints.Add(leftPoint2);
                allPoints.Add(leftPoint);

                foreach (XYZ xyz in allPoints)
                {
                    Point point = new Point();
                    point.X = xyz.DistanceTo(parsedHost.BP.Left, true, 1, -1);
                    point.X = Math.Round(MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(point.X, _docH.CurrentProjectDocument, 3), 2);
                    point.Y = xyz.DistanceTo(parsedHost.BP.Bottom, true, 1, -1);
                    point.Y = Math.Round(MyUnit.ConvertToDecimalInchesFromApiWithRoundingSpecified(point.Y, _docH.CurrentProjectDocument, 3), 2);
                    points.Add(point);
                }
            }

            return points;
        }

        /// <summary>
        /// The saw takes framing members only: LormeNixEHXSawFrameFormat skips siding and paneling
        /// layers, so there is no trimming outline board to give.
        /// </summary>
        public In4HornetSawFramePartWrapper CreateSidingTrimmingOutlinePart(IParsedHost frame, IParsedSidingLayer sidingLayer)
        {
            return null;
        }

        /// <summary>
        /// Substring tests run before normalization, so any name containing "block" returns 19 and
        /// any other name containing "king" returns 10 whatever else it says. Other names must match a
        /// case exactly once normalized. A name that matches no case gives 0, and a null name
        /// throws inside the try and also gives 0.
        /// </summary>
        private int DefineFamilyTypeId(string memeberTypeName)
        {
            int result = 0;
            try
            {
                if (memeberTypeName.ToLower().Contains("king") && !memeberTypeName.ToLower().Contains("block"))
                {
                    return 10;
                }

                if (memeberTypeName.ToLower().Contains("block") || memeberTypeName.ToLower().Contains("blocking"))
                {
                    return 19;
                }

                // Normalization trims, removes spaces and hyphens, and lower-cases. For example, "
                // Top-Plate" becomes "topplate" and maps to 3, and "Window Sill" becomes
                // "windowsill" and maps to 9.
                switch (memeberTypeName.Trim().Replace(" ", "").Replace("-", "").ToLower())
                {
                    case "roughopening":
                        result = -1;
                        break;
                    case "header":
                        result = 5;
                        break;
                    case "stud":
                        result = 2;
                        break;
                    case "flatstud":
                        result = 6;
                        break;
                    case "sill":
                    case "windowsill":
                        result = 9;
                        break;
                    case "topcripple":
                    case "headercripple":
                        result = 16;
                        break;
                    case "bottomcripple":
                    case "sillcripple":
                        result = 17;
                        break;
                    case "bottomplate":
                        result = 1;
                        break;
                    case "topplate":
                        result = 3;
                        break;
                    case "verytopplate":
                        result = 4;
                        break;
                    case "subassembly":
                        result = 32;
                        break;
                    case "sheet":
                    case "panel":
                    case "clt":
                        result = 40;
                        break;
                    case "criticalstud":
                        result = 47;
                        break;
                    case "kingstud":
                        result = 10;
                        break;
                    case "jack":
                    case "trimmer":
                        result = 13;
                        break;
                    case "blocking":
                    case "block":
                    case "nog":
                        result = 19;
                        break;
                    case "attachedwall":
                        result = 70;
                        break;
                        case "junction":
                        result = 70;
                        break;
                    default:
                        break;
                }
            }
            catch (System.Exception)
            {

            }

            return result;
        }
        /// <summary>
        /// Reads the "Material Grade" parameter from the member's structural material, or from its
        /// first material. A null member, or a grade that is empty or whitespace, yields the
        /// literal "none".
        /// </summary>
        public string GetGrade(FamilyInstance member)
        {
            if (member == null)
                return "none";

            string grade = MaterialUtils.GetStructuralOrFirstElementMaterial(member).GetParameterValueString("Material Grade");
            if (string.IsNullOrWhiteSpace(grade))
                grade = "none";

            return grade;
        }
    }
}
