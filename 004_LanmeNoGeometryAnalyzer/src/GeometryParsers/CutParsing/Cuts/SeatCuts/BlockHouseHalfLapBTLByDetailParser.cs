/*
 * A block house half lap placed by a detail family (see BlockHouseHalfLapBTL): the detail's point
 * gives the station and, by its normal, the reference side; its parameters P03 to P19 go to the
 * BTL process unchanged.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;
using LanmeNo.GeometryAnalyzer.Enums;
using LanmeNo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using LanmeNo.GeometryAnalyzer.GeometryParsers.Cuts;
using LanmeNo.GeometryAnalyzer.Models;

namespace LanmeNo.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts
{
    public class BlockHouseHalfLapBTLByDetailParser : ICutParser
    {
        /// <summary>
        /// Returns a list with at most one half lap. It is empty unless the cutting element is a
        /// block house half lap detail whose connector point lies within the member.
        /// </summary>
        public List<ICut> Calculate(IParsedElement beamM, CutInfo cut)
        {
            try
            {
                var detail = cut?.CuttingElement as FamilyInstance;
                var lp = detail.GetLocationPointByConnector();
                // The point must be inside the member's bounding planes, within a tolerance of
                // 0.017. A detail placed off the member gives no cut, even if it is a half lap
                // detail.
                if (BlockHouseHalfLapBTL.IsBlockHouseHalfLapElement(detail) && lp != null && beamM.BP.IsPointInside(lp, true, 0.017))
                {
                    // The reference side is the side plane whose direction makes the smallest
                    // angle with the detail's normal, as chosen by the detail's priority order of
                    // normals.
                    var pos = beamM.BP.FindSidePlaneBySmallestAngleToDir(detail.GetDetailNormalByPriority(), beamM.BP.Right.Normal);
                    var position = beamM.BP.FindPositionByNormal(pos?.Normal);
                    // When the chosen plane maps to no side of the member, the detail is dropped
                    // rather than placed on a guessed side.
                    if (position != CutPosition.None)
                    {
                        return new List<ICut>
                        {
                            new BlockHouseHalfLapBTL(cut)
                            {
                                // The by-detail type keeps this cut apart from half laps read from
                                // geometry. The insertion point is the detail's point as it
                                // stands, not projected onto the side plane.
                                Type = CutType.BlockHouseHalfLapBTLByDetail,
                                Position = position,
                                CutPositionPlane = pos,
                                InsertionPoint = lp,
                                DistanceFromStart1 = CutParsingHelperUtils.DistanceFromStart(lp, beamM.BP.StartPlaneForDistance),
                                P03 = Read(detail, "P03"),
                                P04 = Read(detail, "P04"),
                                P05 = Read(detail, "P05"),
                                P08 = Read(detail, "P08"),
                                P09 = Read(detail, "P09"),
                                P10 = Read(detail, "P10"),
                                P11 = Read(detail, "P11"),
                                P12 = Read(detail, "P12"),
                                P13 = Read(detail, "P13"),
                                P14 = Read(detail, "P14"),
                                P15 = Read(detail, "P15"),
                                P16 = Read(detail, "P16"),
                                P17 = Read(detail, "P17"),
                                P18 = Read(detail, "P18"),
                                P19 = Read(detail, "P19"),
                            }
                        };
                    }
                }
            }
            catch { }

            // Any failure along the way, such as a missing parameter or plane, ends here through
            // the empty catch. The caller then sees no cut instead of an error.
            return new List<ICut>();
        }

        /// <summary>
        /// Each P value is looked up on the instance first and then on the type.
        /// </summary>
        private static double Read(Element detail, string name) =>
            ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(ParameterUtilsAc.GetParameter_InstanceOrType(detail, name));
    }
}
