/*
 * Turns a framing family instance and its connections into machine command codes, each placed at a
 * distance along the member's lengthened location line. CollectLengheningData reads the
 * end-extension parameters and builds the lengthened line. GetCncCommandCodes then takes one
 * connected member at a time. It picks command kinds from that member's own code or from the
 * connection tables, and passes each kind to a placement helper. For sloped connections the
 * helpers widen a single entry into a run of evenly spaced entries covering the connection. Fields
 * such as Slope, PointOfInstance, HostMemberConnectsWithEndPoint and VectorFromConnection on the
 * connected member must be filled in before codes are requested. The Tag marker for rotated,
 * off-centre members changes every offset the helpers read.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses;
using LanmeNo.ElementExtentions.StorageClasses.CNC.DataClasses.Connections;
using LanmeNo.ElementUtils;
using LanmeNo.ElementUtils.StorageClasses;
using LanmeNo.Geometry;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;

#endregion

namespace LanmeNo.ElementExtentions.StorageClasses.CNC
{
    /// <summary>
    /// Holds a family instance, its location curve and its export state. Most properties read
    /// parameters from InstanceElement each time they are accessed rather than caching them, so
    /// they always reflect the current model values.
    /// </summary>
    public class CNCElement : FamilyInstanceCurve
    {
        /// <summary>
        /// Free text set by the constructors. Only the exact value compared in
        /// IsRotatatedAndNotInFrameCenter has meaning here: it switches GetFaceOffset,
        /// GetCutOffset, GetTf and the slope test onto their tagged path. Assigning any other text
        /// clears that state.
        /// </summary>
        public string Tag;
        public bool IsItersectingMidleWithMiddle = false;
        /// <summary>
        /// When this is not NONE, GetCncCommandCode resolves it through the caller's lookup and
        /// ignores ExternalCommandCode. GetCncCommandCodes also drops a Notch of this kind that
        /// falls exactly on either lengthened end.
        /// </summary>
        public CncCommand CncCommandForCode = CncCommand.NONE;
        public string CommandsString = string.Empty;
        public List<string> CommandsForGrouping = new List<string>();
        /// <summary>
        /// Returned by GetCncCommandCode only when CncCommandForCode is NONE and this text is not
        /// blank. Such a raw code is shifted by notchOffset when it is placed.
        /// </summary>
        public string ExternalCommandCode = string.Empty;
        public CNCElementType MemberType;
        /// <summary>
        /// Read on the connected member in GetCncCommandCodes. INVALID routes to that member's own
        /// single code; any other value goes through the connection-type command tables.
        /// </summary>
        public CncConnectionType TypeOfConnection;
        public string FM_SortMark => InstanceElement.GetParameterValueString("FM SortMark");

        /// <summary>
        /// Read from the type (Symbol), not the instance. A missing symbol, or any exception during
        /// the lookup, gives an empty string.
        /// </summary>
        public string Type_Specification
        {
            get
            {
                try
                {
                    if (InstanceElement.Symbol != null)
                    {
                        return InstanceElement.Symbol.GetParameterValueString("Specification");
                    }
                }
                catch
                {
                }

                return "";
            }
        }

        /// <summary>
        /// Type-level flag. It is false when there is no symbol or when the parameter read throws.
        /// </summary>
        public bool Type_Add_Cut_Ends
        {
            get
            {
                try
                {
                    if (InstanceElement.Symbol != null)
                    {
                        return InstanceElement.Symbol.GetParameterValueAsBooleanNotNullable("Add Cut Ends");
                    }
                }
                catch
                {
                }

                return false;
            }
        }

        /// <summary>
        /// Reads the instance parameter, and only after a symbol is confirmed present. No symbol,
        /// or a thrown lookup, gives false.
        /// </summary>
        public bool Cut_Start_End
        {
            get
            {
                try
                {
                    if (InstanceElement.Symbol != null)
                    {
                        return InstanceElement.GetParameterValueAsBooleanNotNullable("Cut Start End");
                    }
                }
                catch
                {
                }

                return false;
            }
        }

        /// <summary>
        /// Same pattern as Cut_Start_End, applied to the end side.
        /// </summary>
        public bool Cut_End_End
        {
            get
            {
                try
                {
                    if (InstanceElement.Symbol != null)
                    {
                        return InstanceElement.GetParameterValueAsBooleanNotNullable("Cut End End");
                    }
                }
                catch
                {
                }

                return false;
            }
        }

        public string FramingMemberType => InstanceElement.GetParameterValueString("Framing Member Type");
        public string FramingMember => InstanceElement.GetParameterValueString("Framing Member");
        /// <summary>
        /// Prefers FM HostMemberSortMark. It falls back to FM HostSortMark when the first value is
        /// null, empty or whitespace, and returns the fallback unchanged even if that is blank too.
        /// </summary>
        public string FM_HostMemberSortMark => InstanceElement.GetParameterValueString("FM HostMemberSortMark") is var v && string.IsNullOrWhiteSpace(v) ? InstanceElement.GetParameterValueString("FM HostSortMark") : v;
        public string Priority => InstanceElement.GetParameterValueString("Priority");
        public string Pack => InstanceElement.GetParameterValueString("Pack");
        public string CrownName => InstanceElement.GetParameterValueString("Crown Name");
        public string Crown => InstanceElement.GetParameterValueString("Crown");
        public string NumberInCrown => InstanceElement.GetParameterValueString("Number in Crown");
        public double CuttingLenght => InstanceElement.GetParameterValueAsDoubleNotNullable(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH);

        public double b => InstanceElement.GetBeamB();
        public double B_True => InstanceElement.GetBeam_b_true();
        public double h => InstanceElement.GetBeamH();

        /// <summary>
        /// Searches in this order: CNC Cross-Meas 2 on the instance, then Cut Depth on the
        /// instance, then Cut Depth on the type. The first parameter found is read with AsDouble. 0
        /// is returned only when none of the three exists.
        /// </summary>
        public double Cut_Depth
        {
            get
            {
                Parameter cutDepth1 = InstanceElement.GetParameter("CNC Cross-Meas 2");
                if (cutDepth1 == null)
                {
                    cutDepth1 = InstanceElement.GetParameter("Cut Depth");
                    if (cutDepth1 == null && InstanceElement.Symbol != null)
                    {
                        cutDepth1 = InstanceElement.Symbol.GetParameter("Cut Depth");
                    }
                }

                if (cutDepth1 != null)
                {
                    return cutDepth1.AsDouble();
                }

                return 0;
            }
        }
        /// <summary>
        /// Prefers a Hole Diameter parameter, searching the instance and then the type. Otherwise
        /// it doubles a Hole Radius found the same way, so a radius of 0.05 gives 0.1. Returns 0
        /// when neither parameter exists.
        /// </summary>
        public double Hole_Diameter
        {
            get
            {
                var diameter = InstanceElement.GetParameter("Hole Diameter");
                if (diameter == null && InstanceElement.Symbol != null)
                {
                    diameter = InstanceElement.Symbol.GetParameter("Hole Diameter");
                }

                if (diameter != null)
                {
                    return diameter.AsDouble();
                }

                if (diameter == null)
                {
                    diameter = InstanceElement.GetParameter("Hole Radius");
                    if (diameter == null && InstanceElement.Symbol != null)
                    {
                        diameter = InstanceElement.Symbol.GetParameter("Hole Radius");
                    }

                    if (diameter != null)
                    {
                        return diameter.AsDouble() * 2;
                    }
                }

                return 0;
            }
        }
        public string FamilyAndType => InstanceElement.GetFamilyAndTypeName(false);
        public Element ParentElement;
        /// <summary>
        /// These values are filled by CollectLengheningData from instance parameters. They feed
        /// startLenght and endLenght, the signed amounts by which each end of the location line is
        /// extended.
        /// </summary>
        public double bStart;
        public double bEnd;
        public double lengthenStart;
        public double lengthenEnd;
        /// <summary>
        /// After CollectLengheningData this holds half of the Start Flange parameter, because
        /// non-zero values are halved. flangeEnd is treated the same way.
        /// </summary>
        public double flangeStart;
        public double flangeEnd;
        public double shStart;
        public double shEnd;
        public double startLenght;
        public double endLenght;
        /// <summary>
        /// The location line extended by startLenght and endLenght. It stays null until
        /// CollectLengheningData runs on a member that has a curve.
        /// </summary>
        public Line LenghtenedLine;
        public XYZ LenghtenedStartPoint;
        public XYZ LenghtenedEndPoint;
        public double LenghtenedLenght;
        /// <summary>
        /// Adds both extensions to the curve length arithmetically. LenghtenedLenght, by contrast,
        /// is measured between the endpoints of LenghtenedLine.
        /// </summary>
        public double memberLenght;
        public List<string>
            Commands = new List<string>(); //в них хранятся коды команд для станка. Может быть одна и больше

        public List<Tuple<double, string>> RawCommandsAndDistances = new List<Tuple<double, string>>();


        public List<CNCElement> ConnectedElements = new List<CNCElement>();
        public List<Element> ConnectedOtherElements = new List<Element>();
        /// <summary>
        /// An angle in radians, read mostly on the connected member. Any value that is not
        /// perpendicular counts as sloped in IsThisConnectedElementsSloped. Its absolute value
        /// feeds the tan and sin terms in AddAndIfNeededRecalculate.
        /// </summary>
        public double Slope;
        public double BottomSlope;
        /// <summary>
        /// Optional. When set, AddAndIfNeededRecalulateAtEnd compares it with the connected
        /// member's facing to choose between the cut and face offsets. When null, the host member's
        /// location direction is used for that comparison.
        /// </summary>
        public XYZ VectorFromConnection;
        public bool IsIntersectingEndWithOther;
        public bool AdditionalCutNeeded;
        public bool ThisIntersectingMemberConnectsWithEndPoint;
        /// <summary>
        /// Read on the connected member. When true, Swage, Lip_Cut, Notch and End_Truss are
        /// anchored relative to the nearer lengthened end of this member instead of at the
        /// connection distance.
        /// </summary>
        public bool HostMemberConnectsWithEndPoint;
        public int SortedIndex;

        /// <summary>
        /// The XmlIgnore attribute keeps this field out of XmlSerializer output.
        /// </summary>
        [XmlIgnore] public string dummyString = "0";

        /// <summary>
        /// Reads the lengthening parameters and derives how far each end of the location line is
        /// extended. The whole body sits in one try block, so a failing read leaves the fields set
        /// before it updated and the fields after it unchanged.
        /// </summary>
        public void CollectLengheningData(bool isWallFloorExport = false, bool isLogExport = false)
        {
            try
            {
                bStart = InstanceElement.GetParameterValueAsDoubleNotNullable("B_Start");
                bEnd = InstanceElement.GetParameterValueAsDoubleNotNullable("B_End");

                // When a Lengthen_Start_True parameter exists on the instance, its value replaces
                // Lengthen_Start. For studs in wall/floor export it is then used as the final
                // extension with nothing subtracted.
                bool isLengthenStartTrue = false;
                if (InstanceElement.GetParameter("Lengthen_Start_True") != null)
                {
                    isLengthenStartTrue = true;
                    lengthenStart = InstanceElement.GetParameterValueAsDoubleNotNullable("Lengthen_Start_True");
                }
                else
                {
                    lengthenStart = InstanceElement.GetParameterValueAsDoubleNotNullable("Lengthen_Start");
                }

                bool isLengthenEndTrue = false;
                if (InstanceElement.GetParameter("Lengthen_End_True") != null)
                {
                    isLengthenEndTrue = true;
                    lengthenEnd = InstanceElement.GetParameterValueAsDoubleNotNullable("Lengthen_End_True");
                }
                else
                {
                    lengthenEnd = InstanceElement.GetParameterValueAsDoubleNotNullable("Lengthen_End");
                }

                flangeStart = InstanceElement.GetParameterValueAsDoubleNotNullable("Start Flange");
                // Flanges are halved, so a Start Flange of 0.2 becomes 0.1. The zero test only
                // skips dividing a value that is already zero.
                if (!DoubleUtilities.IsDoublesEqual(flangeStart, 0))
                {
                    flangeStart /= 2;
                }

                flangeEnd = InstanceElement.GetParameterValueAsDoubleNotNullable("End Flange");
                if (!DoubleUtilities.IsDoublesEqual(flangeEnd, 0))
                {
                    flangeEnd /= 2;
                }

                shStart = InstanceElement.GetParameterValueAsDoubleNotNullable("Sh_Start");
                shEnd = InstanceElement.GetParameterValueAsDoubleNotNullable("Sh_End");

                // Three formulas are used. A stud in wall/floor export takes a _True value as it
                // stands. Log export subtracts Sh, B and the half flange. Every other case
                // subtracts Sh and B. For example, Lengthen_Start 0.5, Sh_Start 0.1 and B_Start
                // 0.05 give 0.35, and log export with a half flange of 0.1 gives 0.25. The stud
                // branch is checked first, so it wins over isLogExport.
                if (isWallFloorExport && MemberType == CNCElementType.stud)
                {
                    if (isLengthenStartTrue)
                    {
                        startLenght = lengthenStart;
                    }
                    else
                    {
                        // A stud with no _True parameter falls back to the same formula as the
                        // default branch.
                        startLenght = lengthenStart - shStart - bStart;
                    }

                    if (isLengthenEndTrue)
                    {
                        endLenght = lengthenEnd;
                    }
                    else
                    {
                        endLenght = lengthenEnd - shEnd - bEnd;
                    }
                }
                else if (isLogExport)
                {
                    startLenght = lengthenStart - shStart - bStart - flangeStart;
                    endLenght = lengthenEnd - shEnd - bEnd - flangeEnd;
                }
                else
                {
                    startLenght = lengthenStart - shStart - bStart;
                    endLenght = lengthenEnd - shEnd - bEnd;
                }

                // The lengthened geometry is built only when a curve is present. For example, a
                // curve of length 3.0 with extensions 0.35 and 0.2 gives a memberLenght of 3.55.
                // The curve is cast to Line before LengthenLine is called.
                if (CurveOfInstance != null)
                {
                    memberLenght = CurveOfInstance.Length + startLenght + endLenght;
                    LenghtenedLine = CurveUtils.LengthenLine(CurveOfInstance as Line, startLenght, endLenght);
                    LenghtenedStartPoint = CurveUtils.GetEndPoint(LenghtenedLine, 0);
                    LenghtenedEndPoint = CurveUtils.GetEndPoint(LenghtenedLine, 1);
                    LenghtenedLenght = LenghtenedStartPoint.DistanceTo(LenghtenedEndPoint);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Produces (distance from the lengthened start, command code) pairs for one connection
        /// with connectedMember, sorted by distance, with blank codes removed. Distances are
        /// measured along a line of length lengthenedLength running from lengthenedSp to
        /// lengthenedEp, so callers must pass the same lengthened geometry. If an exception occurs,
        /// the entries added so far are kept unsorted, and the blank filter still runs.
        /// </summary>
        public List<Tuple<double, string>> GetCncCommandCodes(
            Func<CncCommand, CncCommandInfo> GetCncCommandInfo,
            CNCElement connectedMember,
            double distanceFromStartAPI,
            double lengthenedLength,
            XYZ lengthenedSp,
            XYZ lengthenedEp,
            double notchOffset,
            double lipCutOffset,
            XYZ leftDirection,
            XYZ upDirection,
            CncType cncExportType,
            bool analyzeCuts
        )
        {
            List<Tuple<double, string>> resultCommandCodesWithDistanceFromStart =
                new List<Tuple<double, string>>();
            try
            {
                var cncConnectionType = connectedMember.TypeOfConnection;

                // INVALID means no typed connection. The connected member supplies its own command
                // (a typed CncCommandForCode or an ExternalCommandCode), and at most one entry is
                // emitted.
                if (cncConnectionType == CncConnectionType.INVALID)
                {
                    var externalCommandCode =
                        connectedMember.GetCncCommandCode(GetCncCommandInfo);
                    if (!string.IsNullOrWhiteSpace(externalCommandCode))
                    {
                        // A typed command is placed at the raw connection distance. A Notch lying
                        // exactly at 0 or at the lengthened length is dropped, because it would
                        // fall on an end.
                        if (connectedMember.CncCommandForCode != CncCommand.NONE)
                        {
                            bool shouldAdd = true;
                            if (connectedMember.CncCommandForCode == CncCommand.Notch)
                            {
                                if (distanceFromStartAPI.IsDoublesEqual(0) ||
                                    distanceFromStartAPI.IsDoublesEqual(lengthenedLength))
                                {
                                    shouldAdd = false;
                                }
                            }

                            if (shouldAdd)
                            {
                                resultCommandCodesWithDistanceFromStart.Add(
                                    new Tuple<double, string>(distanceFromStartAPI,
                                        externalCommandCode)
                                );
                            }
                        }
                        else if (connectedMember.CurveOfInstance != null)
                        {
                            // A raw external code is shifted by notchOffset in one of two
                            // directions. The connected curve direction is first flipped to agree
                            // with this member's facing, then compared with this member's curve
                            // direction. With distance 1.0 and notchOffset 0.02, the entry lands
                            // at 1.02 when the directions agree and 0.98 when they are opposed.
                            var thisElementFacingVector = InstanceElement.FacingOrientation;
                            var thisElementCurveVector = CurveOfInstance.GetVectorOfCurve();

                            var anotherElementCurveVector =
                                connectedMember.CurveOfInstance.GetVectorOfCurve();
                            if (thisElementFacingVector.DotProduct(anotherElementCurveVector) <
                                0)
                            {
                                anotherElementCurveVector = anotherElementCurveVector.Negate();
                            }

                            if (thisElementCurveVector.DotProduct(anotherElementCurveVector) > 0)
                            {
                                resultCommandCodesWithDistanceFromStart.Add(
                                    new Tuple<double, string>(distanceFromStartAPI + notchOffset,
                                        externalCommandCode)
                                );
                            }
                            else
                            {
                                resultCommandCodesWithDistanceFromStart.Add(
                                    new Tuple<double, string>(distanceFromStartAPI - notchOffset,
                                        externalCommandCode)
                                );
                            }
                        }
                        else
                        {
                            // With no curve on the connected member there is no direction to
                            // compare, so the offset is simply added.
                            resultCommandCodesWithDistanceFromStart.Add(
                                new Tuple<double, string>(distanceFromStartAPI + notchOffset,
                                    externalCommandCode)
                            );
                        }
                    }
                }
                else
                {
                    // isConnectionFromThisStud tells the command tables which side of the pair
                    // they are answering for. It starts from this member's type and is refined
                    // just below.
                    var isConnectionFromThisStud = MemberType.IsStud();
                    var areBodyMetalStuds = MemberType.IsPlate();

                    if (cncConnectionType.IsStudWithStudConnection() && isConnectionFromThisStud)
                    {
                        // In a stud-with-stud connection, a stud counts as the originating side
                        // only when its curve is parallel to upDirection, in either sense. A stud
                        // lying across the frame is treated as the other side.
                        var thisStudVector = CurveOfInstance.GetVectorOfCurve();

                        if (!VectorUtils.IsVectorsEqualAnySide(thisStudVector, upDirection))
                        {
                            isConnectionFromThisStud = false;
                        }
                    }
                    else if (!isConnectionFromThisStud && areBodyMetalStuds &&
                             connectedMember.MemberType.IsPlate())
                    {
                        // When neither member is a stud and both are plates,
                        // CncConnectionUtils.IsFirstStud decides whether this member acts as the
                        // originating side.
                        isConnectionFromThisStud =
                            CncConnectionUtils.IsFirstStud(this, connectedMember);
                    }


                    var cncCommandCodes = new List<CncCommand>();
                    // KnudsonKfsT1420 export uses its own table, driven by the connected member.
                    // Every other export type passes the connection type, both members, the frame
                    // directions and analyzeCuts.
                    if (cncExportType == CncType.KnudsonKfsT1420)
                    {
                        cncCommandCodes =
                            CncConnectionTypeUtils
                                .GetCncCommandsForKnudsonExporter(connectedMember,
                                    isConnectionFromThisStud);
                    }
                    else
                    {
                        cncCommandCodes = CncConnectionTypeUtils
                            .GetCncCommandsFromConnection(cncConnectionType,
                                isConnectionFromThisStud, this,
                                connectedMember, leftDirection, upDirection, analyzeCuts);
                    }


                    foreach (var cncCommand in cncCommandCodes)
                    {
                        // Each command's code, CommandLength, CommandTolerance and
                        // DimensionFromStartEnd come from the caller's lookup. Command kinds not
                        // handled by the switch add nothing.
                        var commandConfig = GetCncCommandInfo.Invoke(cncCommand);
                        switch (cncCommand)
                        {
                            case CncCommand.Dimple:
                                // Dimple, Swage and Lip_Cut are all skipped when either member
                                // carries the rotated, off-centre tag.
                                if (!IsRotatatedAndNotInFrameCenter() &&
                                    !connectedMember.IsRotatatedAndNotInFrameCenter())
                                {
                                    if (cncConnectionType
                                        .IsEndToEndOnSameLineConnection())
                                    {
                                        // In end-to-end connections on one line, the dimple sits
                                        // this fixed distance in from whichever lengthened end is
                                        // nearer the connection, not at distanceFromStartAPI.
                                        double
                                            dimpleDimension = 0.164041995;

                                        // The end is chosen by comparing the distances from the
                                        // lengthened start and end points to the connected
                                        // member's PointOfInstance. On an exact tie the end side
                                        // is chosen. The same test appears in the Swage,
                                        // End_Truss, Lip_Cut and Notch branches.
                                        if (lengthenedSp.DistanceTo(
                                            connectedMember.PointOfInstance) <
                                            lengthenedEp.DistanceTo(
                                                connectedMember.PointOfInstance))
                                        {
                                            resultCommandCodesWithDistanceFromStart
                                                .Add(new Tuple<double, string>(
                                                        dimpleDimension,
                                                        commandConfig.CommandCode)
                                                );
                                            // For a SCREW_COUNT code the identical entry is added
                                            // a second time, so two equal tuples sit at that
                                            // distance after sorting.
                                            if (commandConfig.CommandCode ==
                                                "SCREW_COUNT")
                                            {
                                                resultCommandCodesWithDistanceFromStart
                                                    .Add(new Tuple<double, string>(
                                                            dimpleDimension,
                                                            commandConfig.CommandCode)
                                                    );
                                            }
                                        }
                                        else
                                        {
                                            resultCommandCodesWithDistanceFromStart
                                                .Add(new Tuple<double, string>(
                                                        lengthenedLength - dimpleDimension,
                                                        commandConfig.CommandCode)
                                                );
                                            if (commandConfig.CommandCode ==
                                                "SCREW_COUNT")
                                            {
                                                resultCommandCodesWithDistanceFromStart
                                                    .Add(new Tuple<double, string>(
                                                            lengthenedLength - dimpleDimension,
                                                            commandConfig.CommandCode)
                                                    );
                                            }
                                        }
                                    }
                                    else if (!distanceFromStartAPI.IsDoublesEqual(0) &&
                                             !distanceFromStartAPI.IsDoublesEqual(
                                                 lengthenedLength))
                                    {
                                        // For other connection types the dimple goes at the
                                        // connection distance, unless that distance coincides with
                                        // either lengthened end.
                                        resultCommandCodesWithDistanceFromStart.Add(
                                            new Tuple<double, string>(
                                                distanceFromStartAPI,
                                                commandConfig.CommandCode)
                                        );
                                    }
                                }

                                break;


                            case CncCommand.Swage:
                                if (!IsRotatatedAndNotInFrameCenter() &&
                                    !connectedMember.IsRotatatedAndNotInFrameCenter())
                                {
                                    // When the connection is at an end, the swage anchor is
                                    // DimensionFromStartEnd in from the nearer end. With length
                                    // 3.0 and dimension 0.1 that gives 0.1 or 2.9. The helper may
                                    // then add further swages between the anchor and the
                                    // connection.
                                    if (connectedMember.HostMemberConnectsWithEndPoint)
                                    {
                                        if (lengthenedSp.DistanceTo(
                                                connectedMember.PointOfInstance) <
                                            lengthenedEp.DistanceTo(
                                                connectedMember.PointOfInstance))
                                        {
                                            AddAndIfNeededRecalulateAtEndSwage(
                                                commandConfig.DimensionFromStartEnd,
                                                distanceFromStartAPI,
                                                resultCommandCodesWithDistanceFromStart,
                                                commandConfig,
                                                connectedMember,
                                                this, true, lengthenedLength
                                            );
                                        }
                                        else
                                        {
                                            AddAndIfNeededRecalulateAtEndSwage(
                                                lengthenedLength -
                                                commandConfig.DimensionFromStartEnd,
                                                distanceFromStartAPI,
                                                resultCommandCodesWithDistanceFromStart,
                                                commandConfig,
                                                connectedMember,
                                                this, false, lengthenedLength
                                            );
                                        }
                                    }
                                    else
                                    {
                                        // A connection part-way along the member goes to the
                                        // helper that spreads swages on both sides of the
                                        // connection distance.
                                        AddAndIfNeededRecalulateSwage(distanceFromStartAPI,
                                            resultCommandCodesWithDistanceFromStart, commandConfig,
                                            connectedMember, this);
                                    }
                                }

                                break;

                            case CncCommand.End_Truss:
                                // End_Truss is emitted only when the pair is not perpendicular and
                                // the connection is at an end. It is placed DimensionFromStartEnd
                                // from the nearer end, with no slope correction and no check of
                                // the rotated tag.
                                if (!IsConnectionPerpendicullar(connectedMember) &&
                                    connectedMember.HostMemberConnectsWithEndPoint)
                                {
                                    if (lengthenedSp.DistanceTo(
                                            connectedMember.PointOfInstance) <
                                        lengthenedEp.DistanceTo(
                                            connectedMember.PointOfInstance))
                                    {
                                        resultCommandCodesWithDistanceFromStart.Add(
                                            new Tuple<double, string>(
                                                commandConfig.DimensionFromStartEnd,
                                                commandConfig.CommandCode)
                                        );
                                    }
                                    else
                                    {
                                        resultCommandCodesWithDistanceFromStart.Add(
                                            new Tuple<double, string>(
                                                lengthenedLength -
                                                commandConfig.DimensionFromStartEnd,
                                                commandConfig.CommandCode)
                                        );
                                    }
                                }

                                break;

                            case CncCommand.Lip_Cut:

                                if (!IsRotatatedAndNotInFrameCenter() &&
                                    !connectedMember.IsRotatatedAndNotInFrameCenter())
                                {
                                    // A Lip_Cut at an end is anchored DimensionFromStartEnd from
                                    // the nearer end. A Lip_Cut part-way along the member is
                                    // shifted by lipCutOffset and widened by
                                    // AddAndIfNeededRecalculate.
                                    if (connectedMember.HostMemberConnectsWithEndPoint)
                                    {
                                        if (lengthenedSp.DistanceTo(
                                                connectedMember.PointOfInstance) <
                                            lengthenedEp.DistanceTo(
                                                connectedMember.PointOfInstance))
                                        {
                                            AddAndIfNeededRecalulateAtEnd(
                                                commandConfig.DimensionFromStartEnd,
                                                distanceFromStartAPI, lipCutOffset,
                                                resultCommandCodesWithDistanceFromStart,
                                                commandConfig, connectedMember, this, true,
                                                lengthenedLength, leftDirection);
                                        }
                                        else
                                        {
                                            AddAndIfNeededRecalulateAtEnd(
                                                lengthenedLength -
                                                commandConfig.DimensionFromStartEnd,
                                                distanceFromStartAPI, lipCutOffset,
                                                resultCommandCodesWithDistanceFromStart,
                                                commandConfig, connectedMember, this, false,
                                                lengthenedLength, leftDirection);
                                        }
                                    }
                                    else
                                    {
                                        AddAndIfNeededRecalculate(distanceFromStartAPI,
                                            lipCutOffset,
                                            resultCommandCodesWithDistanceFromStart, commandConfig,
                                            connectedMember, this, leftDirection, upDirection
                                        );
                                    }
                                }

                                break;

                            case CncCommand.Notch:
                                // For Notch, the rotated, off-centre check applies only in the end
                                // branch. Notches part-way along the member reach
                                // AddAndIfNeededRecalculate even when a member is tagged.
                                if (connectedMember.HostMemberConnectsWithEndPoint)
                                {
                                    if (!IsRotatatedAndNotInFrameCenter() &&
                                        !connectedMember.IsRotatatedAndNotInFrameCenter())
                                    {
                                        double longDimensionBolt =
                                            commandConfig.DimensionFromStartEnd;

                                        bool additionalXL206Offset = false;
                                        // For AMS XL206 exports, a DimensionFromStartEnd equal to
                                        // 1 makes the anchor the connection distance itself. On
                                        // the end side that anchor is then passed unchanged
                                        // instead of being subtracted from the lengthened length.
                                        if (cncExportType.IsAMS_XL206() &&
                                            longDimensionBolt.IsDoublesEqual(1))
                                        {
                                            longDimensionBolt = distanceFromStartAPI;
                                            additionalXL206Offset = true;
                                        }

                                        if (lengthenedSp.DistanceTo(
                                                connectedMember.PointOfInstance) <
                                            lengthenedEp.DistanceTo(
                                                connectedMember.PointOfInstance))
                                        {
                                            AddAndIfNeededRecalulateAtEnd(longDimensionBolt,
                                                distanceFromStartAPI, notchOffset,
                                                resultCommandCodesWithDistanceFromStart,
                                                commandConfig, connectedMember, this, true,
                                                lengthenedLength, leftDirection
                                            );
                                        }
                                        else
                                        {
                                            if (additionalXL206Offset)
                                            {
                                                AddAndIfNeededRecalulateAtEnd(longDimensionBolt,
                                                    distanceFromStartAPI, notchOffset,
                                                    resultCommandCodesWithDistanceFromStart,
                                                    commandConfig, connectedMember, this, false,
                                                    lengthenedLength, leftDirection
                                                );
                                            }
                                            else
                                            {
                                                AddAndIfNeededRecalulateAtEnd(
                                                    lengthenedLength - longDimensionBolt,
                                                    distanceFromStartAPI, notchOffset,
                                                    resultCommandCodesWithDistanceFromStart,
                                                    commandConfig, connectedMember, this, false,
                                                    lengthenedLength, leftDirection
                                                );
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    AddAndIfNeededRecalculate(distanceFromStartAPI,
                                        notchOffset,
                                        resultCommandCodesWithDistanceFromStart, commandConfig,
                                        connectedMember, this, leftDirection, upDirection
                                    );
                                }

                                break;
                        }
                    }
                }


                // Sorting happens only on the success path. OrderBy is stable, so entries at equal
                // distances keep the order in which they were added.
                resultCommandCodesWithDistanceFromStart = resultCommandCodesWithDistanceFromStart
                    .OrderBy(x => x.Item1)
                    .ToList();
            }
            catch
            {
            }

            // Entries whose code is null or whitespace are removed here, after sorting, on both
            // the success and the exception path.
            resultCommandCodesWithDistanceFromStart.RemoveAll(x =>
                string.IsNullOrWhiteSpace(x.Item2)
            );
            return resultCommandCodesWithDistanceFromStart;
        }


        /// <summary>
        /// Places a command anchored at distanceFromEndCalculated for a connection near one end. If
        /// the connected member is not sloped, only the anchor is added. Otherwise it works out how
        /// far the connection reaches along this member from both members' offsets and the crossing
        /// angle. When that reach extends more than one CommandLength from the end, it adds a
        /// second entry there and fills the gap with evenly spaced entries. This method has no try
        /// block, so an exception propagates to GetCncCommandCodes.
        /// </summary>
        private static void AddAndIfNeededRecalulateAtEnd(double distanceFromEndCalculated,
            double distanceFromStartAPI,
            double lipCutOffset,
            List<Tuple<double, string>> result,
            CncCommandInfo commandConfig,
            CNCElement connectedMember,
            CNCElement member,
            bool connectionOnStartPoint,
            double lenthenedLength,
            XYZ LeftDirection
        )
        {
            bool shouldRecalculate = false;
            if (connectedMember.IsThisConnectedElementsSloped())
            {
                var intersectionAngle = Math.Abs(
                    member.InstanceElement
                        .GetVectorOfElementLocationLine()
                        .GetMinAngle(connectedMember.InstanceElement
                            .GetVectorOfElementLocationLine()
                        )
                );

                // The angle between the location lines is folded into [0, π/2], so 2.0 rad becomes
                // π−2.0 ≈ 1.14. This keeps the tan and sin terms below non-negative.
                if (intersectionAngle > Math.PI / 2)
                {
                    intersectionAngle = Math.PI - intersectionAngle;
                }

                double faceOffsetOffset;
                // For Notch this uses this member's face offset, and for other commands its cut
                // offset, divided by tan of the angle. An offset of 0.05 stays 0.05 at 45° and
                // becomes about 0.087 at 30°.
                if (commandConfig.Command == CncCommand.Notch)
                {
                    faceOffsetOffset = member.GetFaceOffset() / intersectionAngle.SafeTan();
                }
                else
                {
                    faceOffsetOffset = member.GetCutOffset() / intersectionAngle.SafeTan();
                }

                double minimalOffsetOffset;
                // One of the connected member's offsets is divided by sin of the angle: the cut
                // offset when the reference direction points against the connected member's
                // facing, the face offset otherwise. The reference is VectorFromConnection when it
                // is set, else this member's location direction. For example, 0.05 at 30° gives
                // 0.1.
                if (connectedMember.VectorFromConnection != null)
                {
                    if (connectedMember.IsIntersectingEndWithOther)
                    {
                        if (connectedMember.VectorFromConnection.DotProduct(
                                connectedMember.InstanceElement.FacingOrientation
                            ) < 0
                        )
                        {
                            minimalOffsetOffset =
                                connectedMember.GetCutOffset() / intersectionAngle.SafeSin();
                        }
                        else
                        {
                            minimalOffsetOffset =
                                connectedMember.GetFaceOffset() / intersectionAngle.SafeSin();
                        }
                    }
                    else
                    {
                        if (connectedMember.VectorFromConnection.DotProduct(
                                connectedMember.InstanceElement.FacingOrientation
                            ) < 0
                        )
                        {
                            minimalOffsetOffset =
                                connectedMember.GetCutOffset() / intersectionAngle.SafeSin();
                        }
                        else
                        {
                            minimalOffsetOffset =
                                connectedMember.GetFaceOffset() / intersectionAngle.SafeSin();
                        }
                    }
                }
                else
                {
                    if (member.InstanceElement
                        .GetVectorOfElementLocationLine()
                        .DotProduct(
                            connectedMember.InstanceElement.FacingOrientation
                        ) < 0
                    )
                    {
                        minimalOffsetOffset =
                            connectedMember.GetCutOffset() / intersectionAngle.SafeSin();
                    }
                    else
                    {
                        minimalOffsetOffset =
                            connectedMember.GetFaceOffset() / intersectionAngle.SafeSin();
                    }
                }

                double distanceBetweenElementAndDrill;


                // Combines the two terms. When IsFacingVectorFromStud holds, Notch uses minimal −
                // face + tf/tan and other commands use minimal + face; when it does not hold, the
                // formulas swap. With minimal 0.1, face 0.087, tf 0.01 and 30°, the results are
                // about 0.030 and 0.187.
                if (IsFacingVectorFromStud(connectedMember, member, connectionOnStartPoint))
                {
                    if (commandConfig.Command == CncCommand.Notch)
                    {
                        distanceBetweenElementAndDrill = minimalOffsetOffset - faceOffsetOffset +
                                                         member.GetTf() / intersectionAngle
                                                             .SafeTan();
                    }
                    else
                    {
                        distanceBetweenElementAndDrill = minimalOffsetOffset +
                                                         faceOffsetOffset;
                    }
                }
                else
                {
                    if (commandConfig.Command == CncCommand.Notch)
                    {
                        distanceBetweenElementAndDrill = minimalOffsetOffset +
                                                         faceOffsetOffset;
                    }
                    else
                    {
                        distanceBetweenElementAndDrill = minimalOffsetOffset -
                                                         faceOffsetOffset +
                                                         member.GetTf() / intersectionAngle
                                                             .SafeTan();
                    }
                }


                double commandSecondDistance = 0;
                // On the start side the reach is added to the connection distance; on the end side
                // it is subtracted. A second entry is needed only when that point lies more than
                // one CommandLength from its end. It is then moved half a CommandLength toward
                // that end and CommandTolerance away from it. For example, start side with
                // distance 0.4, reach 0.187, length 0.1 and tolerance 0.01 gives 0.587, then
                // 0.537, then 0.547.
                if (connectionOnStartPoint)
                {
                    commandSecondDistance =
                        distanceFromStartAPI + distanceBetweenElementAndDrill;
                    shouldRecalculate = commandSecondDistance > commandConfig.CommandLength;
                    if (shouldRecalculate)
                    {
                        commandSecondDistance -= commandConfig.CommandLength / 2;
                    }
                }
                else
                {
                    commandSecondDistance =
                        distanceFromStartAPI - distanceBetweenElementAndDrill;
                    shouldRecalculate =
                        lenthenedLength - commandSecondDistance >
                        commandConfig.CommandLength;
                    if (shouldRecalculate)
                    {
                        commandSecondDistance += commandConfig.CommandLength / 2;
                    }
                }

                if (shouldRecalculate)
                {
                    if (connectionOnStartPoint)
                    {
                        commandSecondDistance += commandConfig.CommandTolerance;
                    }
                    else
                    {
                        commandSecondDistance -= commandConfig.CommandTolerance;
                    }

                    result.Add(new Tuple<double, string>(commandSecondDistance,
                        commandConfig.CommandCode)
                    );

                    int countOfDrills;
                    double currentDistance;
                    // Extra entries are added only when the gap between the second entry and the
                    // anchor exceeds one CommandLength. The count is ceil((gap − L)/L), spaced
                    // gap/(count+1) apart, starting from the smaller of the two. With anchor 0.1,
                    // second 0.547 and L 0.1, the gap is 0.447, giving 4 entries near 0.189,
                    // 0.279, 0.368 and 0.458.
                    if (Math.Abs(commandSecondDistance - distanceFromEndCalculated) >
                        commandConfig.CommandLength)
                    {
                        var distance = Math.Abs(commandSecondDistance - distanceFromEndCalculated);
                        countOfDrills =
                            (int)Math.Ceiling((distance - commandConfig.CommandLength) /
                                              commandConfig.CommandLength);
                        distance = Math.Abs(commandSecondDistance - distanceFromEndCalculated);

                        var step = distance / (countOfDrills + 1);
                        currentDistance = commandSecondDistance;
                        if (distanceFromEndCalculated < commandSecondDistance)
                        {
                            currentDistance = distanceFromEndCalculated;
                        }

                        for (int i = 0; i < countOfDrills; i++)
                        {
                            currentDistance += step;
                            result.Add(new Tuple<double, string>(currentDistance,
                                commandConfig.CommandCode)
                            );
                        }
                    }
                }
            }

            // Every branch adds the anchor at distanceFromEndCalculated, including the unsloped
            // case, and always as the last entry from this call.
            if (shouldRecalculate)
            {
                result.Add(new Tuple<double, string>(distanceFromEndCalculated,
                    commandConfig.CommandCode));
            }
            else
            {
                if (connectionOnStartPoint)
                {
                    result.Add(new Tuple<double, string>(distanceFromEndCalculated,
                        commandConfig.CommandCode));
                }
                else
                {
                    result.Add(new Tuple<double, string>(distanceFromEndCalculated,
                        commandConfig.CommandCode));
                }
            }
        }

        /// <summary>
        /// Decides whether member's facing points toward connectedMember. A first guess comes from
        /// a dot product, inverted for end-side connections. The geometric test below replaces that
        /// guess whenever it completes, so connectionOnStartPoint only matters if that test throws.
        /// </summary>
        private static bool IsFacingVectorFromStud(CNCElement connectedMember, CNCElement member,
            bool connectionOnStartPoint)
        {
            bool isFacingDirectionToArticle =
                connectedMember.InstanceElement.GetVectorOfElementLocationLine()
                    .DotProduct(
                        member.InstanceElement.FacingOrientation
                    ) < 0;
            if (!connectionOnStartPoint)
            {
                isFacingDirectionToArticle = !isFacingDirectionToArticle;
            }

            try
            {
                var studDirectionVector =
                    member.InstanceElement.GetVectorOfElementLocationLine();
                var membersDirectionVector =
                    connectedMember.InstanceElement.GetVectorOfElementLocationLine();

                // Crossing twice gives a vector perpendicular to the connected member's direction
                // that lies in the plane spanned by both directions.
                var memberFacingVector = studDirectionVector
                    .CrossProduct(membersDirectionVector).Normalize()
                    .CrossProduct(membersDirectionVector).Normalize();

                // The vector is flipped unless it points to the same side as the vector from the
                // connected member's midpoint to member's midpoint.
                if (!VectorUtils.IsVectorPointingToSide(
                        VectorUtils.GetVector(
                            connectedMember.CurveOfInstance
                                .GetMiddlePointOfCurve(),
                            member.CurveOfInstance
                                .GetMiddlePointOfCurve()
                        ), memberFacingVector
                    ))
                {
                    memberFacingVector = memberFacingVector.Negate();
                }

                var studVector = memberFacingVector.CrossProduct(studDirectionVector)
                    .Normalize();

                // The angle from member's facing to that vector is measured around studVector. An
                // angle in the first or last quarter turn counts as facing the connected member;
                // the two middle quarters count as facing away.
                var angleToStudVector = member.InstanceElement.FacingOrientation
                    .AngleOnPlaneTo(
                        memberFacingVector,
                        studVector
                    );

                // If the angle falls in none of the four ranges, the flag stays false and the
                // result is true.
                bool wrongFacingDirection = false;
                if (DoubleUtilities.IsBetween(angleToStudVector,
                        0, Math.PI / 2))
                {
                    wrongFacingDirection = false;
                }
                else if (DoubleUtilities.IsBetween(angleToStudVector,
                             Math.PI / 2, Math.PI))
                {
                    wrongFacingDirection = true;
                }
                else if (DoubleUtilities.IsBetween(angleToStudVector,
                             Math.PI, Math.PI * 1.5))
                {
                    wrongFacingDirection = true;
                }
                else if (DoubleUtilities.IsBetween(angleToStudVector,
                             Math.PI * 1.5, Math.PI * 2))
                {
                    wrongFacingDirection = false;
                }

                isFacingDirectionToArticle = !wrongFacingDirection;
            }
            catch
            {
            }

            return isFacingDirectionToArticle;
        }

        /// <summary>
        /// A tagged, rotated and off-centre member uses half of GetH() instead of the Face Offset
        /// parameter, which is taken from the instance or the type.
        /// </summary>
        public double GetFaceOffset()
        {
            if (IsRotatatedAndNotInFrameCenter())
            {
                return InstanceElement.GetH() / 2;
            }

            return InstanceElement.GetParameterValueInstaceOrTypeDoubleNotNulable("Face Offset");
        }

        /// <summary>
        /// Same substitution as GetFaceOffset: tagged members use half of GetH() instead of the
        /// instance's cut offset.
        /// </summary>
        public double GetCutOffset()
        {
            if (IsRotatatedAndNotInFrameCenter())
            {
                return InstanceElement.GetH() / 2;
            }

            return InstanceElement.GetCutOffset();
        }

        /// <summary>
        /// Returns 0 for tagged members, so every tf/tan term in the placement helpers vanishes.
        /// Otherwise it reads tf through the type symbol.
        /// </summary>
        public double GetTf()
        {
            if (IsRotatatedAndNotInFrameCenter())
            {
                return 0;
            }

            return InstanceElement.Symbol
                .GetParameterValueInstaceOrTypeDoubleNotNulable("tf");
        }

        /// <summary>
        /// A member counts as sloped when Slope is not perpendicular or when it carries the rotated
        /// tag. The placement helpers apply their offset corrections only in that case.
        /// </summary>
        public bool IsThisConnectedElementsSloped()
        {
            return !this.Slope.IsAnglePerpendicular() || this.IsRotatatedAndNotInFrameCenter();
        }

        /// <summary>
        /// End-anchored swage placement. It follows the same second-entry and fill-in steps as
        /// AddAndIfNeededRecalulateAtEnd, but the reach comes from CalculateDistanceFromConnection
        /// on the full location lines. Unlike that method, its whole body is in a try block, so an
        /// exception before the final add leaves no entry from this call.
        /// </summary>
        private static void AddAndIfNeededRecalulateAtEndSwage(double distanceFromEndCalculated,
            double distanceFromStartAPI,
            List<Tuple<double, string>> result,
            CncCommandInfo commandConfig,
            CNCElement connectedMember,
            CNCElement member,
            bool connectionOnStartPoint,
            double lenthenedLength
        )
        {
            try
            {
                bool shouldRecalculate = false;
                if (connectedMember.IsThisConnectedElementsSloped())
                {
                    var memberCurveOfInstance = member.CurveOfInstance as Line;
                    var connectedMemberCurveOfInstance =
                        connectedMember.CurveOfInstance as Line;

                    double minimalOffsetOffset = CalculateDistanceFromConnection(
                        connectedMember, member, memberCurveOfInstance,
                        connectedMemberCurveOfInstance);

                    try
                    {
                        // For end-to-end connections, both curve directions are first oriented to
                        // run away from the connected member's PointOfInstance. If the two
                        // directions do not point to the same side, the reach is set to 0, and the
                        // second-entry test then compares the plain connection distance with
                        // CommandLength.
                        if (connectedMember.TypeOfConnection.IsEndToEndConnection())
                        {
                            var connectedMemberVector = connectedMember.CurveOfInstance
                                .GetVectorOfCurve();

                            if (connectedMember.PointOfInstance
                                    .DistanceTo(
                                        CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, 0)) >
                                connectedMember.PointOfInstance
                                    .DistanceTo(
                                        CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, 1))
                            )
                            {
                                connectedMemberVector = connectedMemberVector.Negate();
                            }

                            var thisMemberVector = member.CurveOfInstance
                                .GetVectorOfCurve();
                            if (connectedMember.PointOfInstance
                                    .DistanceTo(
                                        CurveUtils.GetEndPoint(member.CurveOfInstance, 0)) >
                                connectedMember.PointOfInstance
                                    .DistanceTo(CurveUtils.GetEndPoint(member.CurveOfInstance, 1))
                            )
                            {
                                thisMemberVector = thisMemberVector.Negate();
                            }

                            if (!VectorUtils.IsVectorPointingToSideOrZero(
                                    thisMemberVector, connectedMemberVector))
                            {
                                minimalOffsetOffset = 0;
                            }
                        }
                    }
                    catch
                    {
                    }


                    double commandSecondDistance = 0;
                    if (connectionOnStartPoint)
                    {
                        // Same recalculation as the Lip_Cut and Notch path. For example, on the
                        // end side with length 3.0, distance 2.6, reach 0.15, L 0.1 and tolerance
                        // 0.01, the second entry moves from 2.45 to 2.5 and then to 2.49. With an
                        // anchor of 2.9, four fill-ins follow at 2.572, 2.654, 2.736 and 2.818.
                        commandSecondDistance =
                            distanceFromStartAPI + minimalOffsetOffset;
                        shouldRecalculate =
                            commandSecondDistance > commandConfig.CommandLength;
                        if (shouldRecalculate)
                        {
                            commandSecondDistance -= commandConfig.CommandLength / 2;
                        }
                    }
                    else
                    {
                        commandSecondDistance =
                            distanceFromStartAPI - minimalOffsetOffset;
                        shouldRecalculate =
                            lenthenedLength - commandSecondDistance >
                            commandConfig.CommandLength;
                        if (shouldRecalculate)
                        {
                            commandSecondDistance += commandConfig.CommandLength / 2;
                        }
                    }


                    if (shouldRecalculate)
                    {
                        if (connectionOnStartPoint)
                        {
                            commandSecondDistance += commandConfig.CommandTolerance;
                        }
                        else
                        {
                            commandSecondDistance -= commandConfig.CommandTolerance;
                        }

                        result.Add(new Tuple<double, string>(commandSecondDistance,
                            commandConfig.CommandCode)
                        );

                        int countOfDrills;
                        double currentDistance;
                        if (Math.Abs(commandSecondDistance - distanceFromEndCalculated) >
                            commandConfig.CommandLength)
                        {
                            var distance =
                                Math.Abs(commandSecondDistance - distanceFromEndCalculated) -
                                commandConfig.CommandLength;
                            countOfDrills = (int)Math.Ceiling(distance /
                                                              commandConfig.CommandLength);
                            distance = Math.Abs(
                                    commandSecondDistance - distanceFromEndCalculated);

                            var step = distance / (countOfDrills + 1);
                            currentDistance = commandSecondDistance;
                            if (distanceFromEndCalculated < commandSecondDistance)
                            {
                                currentDistance = distanceFromEndCalculated;
                            }

                            for (int i = 0; i < countOfDrills; i++)
                            {
                                currentDistance += step;
                                result.Add(new Tuple<double, string>(currentDistance,
                                    commandConfig.CommandCode)
                                );
                            }
                        }
                    }
                }

                if (shouldRecalculate)
                {
                    result.Add(new Tuple<double, string>(distanceFromEndCalculated,
                        commandConfig.CommandCode));
                }
                else if (connectionOnStartPoint)
                {
                    result.Add(new Tuple<double, string>(distanceFromEndCalculated,
                        commandConfig.CommandCode));
                }
                else
                {
                    result.Add(new Tuple<double, string>(distanceFromEndCalculated,
                        commandConfig.CommandCode));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Estimates how far along member the connection extends. Both lines are projected onto the
        /// plane they span, and each member's offset (face or cut) is chosen by whether its facing
        /// ray crosses the other line. The reach t/tan(beta) works out to (c + t·cosθ)/sinθ. With t
        /// = c = 0.05 and θ = 60°, that gives about 0.087. Any exception returns 0.
        /// </summary>
        private static double CalculateDistanceFromConnection(CNCElement connectedMember,
            CNCElement member, Line memberCurveOfInstance, Line connectedMemberCurveOfInstance)
        {
            try
            {
                double intersectionAngle = Math.Abs(connectedMember.Slope);

                double thisMemberoffset = 0;
                double connectedMemberOffset = 0;

                XYZ thisMemberOffsetPoint =
                    memberCurveOfInstance.GetMiddlePointOfCurve();
                XYZ connectedMemberOffsetPoint =
                    connectedMemberCurveOfInstance.GetMiddlePointOfCurve();

                XYZ member1Vector = memberCurveOfInstance.GetVectorOfCurve();
                XYZ member2Vector =
                    connectedMemberCurveOfInstance.GetVectorOfCurve();


                // The angle used is the one between the two curve directions.
                intersectionAngle =
                    member1Vector.GetMinAngle(
                        member2Vector
                    );
                // The plane passes through this member's midpoint with normal a×b. Both lines are
                // projected onto it so that the facing rays below can meet them.
                Plane testPlane = PlaneUtils.NewPlane(
                    member1Vector.CrossProduct(member2Vector).Normalize(),
                    thisMemberOffsetPoint
                );

                Line projectedArticle1 =
                    ProjectionUtils.LineProjectationOnPlane(testPlane,
                        memberCurveOfInstance
                    );
                Line projectedArticle2 =
                    ProjectionUtils.LineProjectationOnPlane(testPlane,
                        connectedMemberCurveOfInstance
                    );
                // Each ray is tested against the other member's projected line made unbound, so a
                // crossing beyond the line's ends still counts.
                projectedArticle2 = LineUtils.MakeLineUnbound(projectedArticle2);
                Line projectedArticle2Bounded =
                    LineUtils.MakeLineUnbound(projectedArticle1);

                thisMemberoffset = GetMemberOffsetPointingToMinSlope(member,
                    thisMemberOffsetPoint,
                    testPlane, projectedArticle2
                );
                // The connected member's ray starts from the point returned by
                // GetMidPointOfConnectedMember, which lies on the projected connected line, not
                // from its own midpoint.
                connectedMemberOffsetPoint =
                    GetMidPointOfConnectedMember(connectedMember, member, projectedArticle2,
                        connectedMember.PointOfInstance,
                        memberCurveOfInstance,
                        connectedMemberCurveOfInstance);
                connectedMemberOffset = GetMemberOffsetPointingToMinSlope(connectedMember,
                    connectedMemberOffsetPoint,
                    testPlane, projectedArticle2Bounded
                );


                // Here t is this member's offset, c is the connected member's offset and θ is the
                // crossing angle. beta is the angle whose tangent is t·sinθ / (c + t·cosθ).
                var beta = Math.Atan(thisMemberoffset *
                                     ((double)intersectionAngle).SafeSin()
                                     /
                                     (connectedMemberOffset +
                                      thisMemberoffset *
                                      ((double)intersectionAngle).SafeCos())
                );
                var minimalOffsetOffset = thisMemberoffset / ((double)beta).SafeTan();

                return minimalOffsetOffset;
            }
            catch
            {
            }

            return 0;
        }

        /// <summary>
        /// Swage placement part-way along the member. Both members are split at the connection
        /// point, and the reach is computed on each side. If the two reaches together exceed one
        /// CommandLength, entries go at both outer limits with fill-ins between them; otherwise a
        /// single entry goes at the connection distance. Unsloped connections always get that
        /// single entry.
        /// </summary>
        private static void AddAndIfNeededRecalulateSwage(double distanceFromStartAPI,
            List<Tuple<double, string>> result,
            CncCommandInfo commandConfig,
            CNCElement connectedMember,
            CNCElement member
        )
        {
            try
            {
                if (connectedMember.IsThisConnectedElementsSloped())
                {
                    // The start-side pair is made of this member from its start to the connection
                    // point and the connected member from the connection point to its start. The
                    // end-side pair below is built the same way from the end points.
                    var member1FromEndMember =
                        LineUtils.NewLineBound(CurveUtils.GetEndPoint(member.CurveOfInstance, 0),
                            connectedMember.PointOfInstance);
                    var member2FromEndMember =
                        LineUtils.NewLineBound(connectedMember.PointOfInstance,
                            CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, 0));
                    var minDistance = CalculateDistanceFromConnection(connectedMember, member,
                        member1FromEndMember,
                        member2FromEndMember);

                    member1FromEndMember = LineUtils.NewLineBound(CurveUtils.GetEndPoint(member.CurveOfInstance, 1),
                        connectedMember.PointOfInstance);
                    member2FromEndMember =
                        LineUtils.NewLineBound(connectedMember.PointOfInstance,
                            CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, 1));

                    double maxDistance;
                    // When no end-side line is returned for the connected member, the end-side
                    // reach is taken as half a CommandLength.
                    if (member2FromEndMember != null)
                    {
                        maxDistance = CalculateDistanceFromConnection(connectedMember, member,
                            member1FromEndMember,
                            member2FromEndMember);
                    }
                    else
                    {
                        maxDistance = commandConfig.CommandLength / 2;
                    }

                    // Each limit moves inward by half a CommandLength and outward by the
                    // tolerance. With distance 1.5, reaches 0.08 and 0.09, L 0.1 and tolerance
                    // 0.01, the limits are 1.46 and 1.55. Their gap of 0.09 gives a fill-in count
                    // of 0, so only the two entries remain.
                    if (minDistance + maxDistance > commandConfig.CommandLength)
                    {
                        var firstCommand =
                            distanceFromStartAPI - minDistance - commandConfig.CommandTolerance +
                            commandConfig.CommandLength / 2;
                        var secondCommand =
                            distanceFromStartAPI + maxDistance + commandConfig.CommandTolerance -
                            commandConfig.CommandLength / 2;

                        result.Add(new Tuple<double, string>(firstCommand,
                            commandConfig.CommandCode));
                        result.Add(new Tuple<double, string>(secondCommand,
                            commandConfig.CommandCode
                        ));

                        // This test repeats the one above, so the fill-in count is computed
                        // whenever the outer pair is added. It comes out 0 whenever the limits lie
                        // within one CommandLength of each other.
                        if (Math.Abs(minDistance + maxDistance) > commandConfig.CommandLength)
                        {
                            var countOfDrills =
                                (int)Math.Ceiling((Math.Abs(firstCommand - secondCommand) -
                                                   commandConfig.CommandLength) /
                                                  commandConfig.CommandLength);
                            var step = Math.Abs(firstCommand - secondCommand) /
                                       (countOfDrills + 1);
                            var currentStep = firstCommand;
                            for (int i = 0; i < countOfDrills; i++)
                            {
                                currentStep += step;
                                result.Add(new Tuple<double, string>(currentStep,
                                    commandConfig.CommandCode)
                                );
                            }
                        }
                    }
                    else
                    {
                        result.Add(new Tuple<double, string>(distanceFromStartAPI,
                            commandConfig.CommandCode));
                    }
                }
                else
                {
                    result.Add(new Tuple<double, string>(distanceFromStartAPI,
                        commandConfig.CommandCode
                    ));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Starts at the intersection point and moves along this member, from its nearer end toward
        /// the farther one, by zeroOffset times that end-to-end vector. zeroOffset is half the
        /// shorter distance from the intersection to the connected curve's ends. The result is
        /// projected onto connectedMemberLine.
        /// </summary>
        private static XYZ GetMidPointOfConnectedMember(
            CNCElement connectedMember,
            CNCElement member,
            Line connectedMemberLine,
            XYZ intersectionPoint,
            Line memberCurveOfInstance,
            Line connectedMemberCurveOfInstance
        )
        {
            var distanceFromStartPointOfConnectedMember =
                intersectionPoint.DistanceTo(CurveUtils.GetEndPoint(connectedMemberCurveOfInstance, 0));
            var distanceFromEndPointOfConnectedMember =
                intersectionPoint.DistanceTo(CurveUtils.GetEndPoint(connectedMemberCurveOfInstance, 1));

            // If the intersection is 0.4 from the connected start and 1.2 from its end, zeroOffset
            // becomes 0.2.
            var zeroOffset = distanceFromStartPointOfConnectedMember / 2;
            if (distanceFromEndPointOfConnectedMember <
                distanceFromStartPointOfConnectedMember)
            {
                zeroOffset = distanceFromEndPointOfConnectedMember / 2;
            }

            // When the intersection sits on a connected end, half the connected curve's length is
            // used instead, so the point still moves away from the intersection.
            if (zeroOffset
                .IsDoublesEqual(0))
            {
                zeroOffset = connectedMemberCurveOfInstance.Length / 2;
            }

            var distanceFromPointToStart = CurveUtils.GetEndPoint(memberCurveOfInstance, 0)
                .DistanceTo(intersectionPoint);
            var distanceFromPointToEnd = CurveUtils.GetEndPoint(memberCurveOfInstance, 1)
                .DistanceTo(intersectionPoint);

            // Picks index 0 or 1 for this member's end nearer the intersection. On a tie, index 0
            // is kept, because OrderBy is stable.
            var startPoint1 = new List<Tuple<double, int>>()
            {
                new Tuple<double, int>(distanceFromPointToStart, 0),
                new Tuple<double, int>(distanceFromPointToEnd, 1),
            }.OrderBy(x => x.Item1).First().Item2;

            var vectorInDirection = VectorUtils.GetVector(
                CurveUtils.GetEndPoint(memberCurveOfInstance, startPoint1),
                CurveUtils.GetEndPoint(memberCurveOfInstance, (startPoint1 + 1) % 2)
            ); //точка веткора напрравления 

            var wrappingPoint = intersectionPoint + vectorInDirection * zeroOffset;

            var offset = connectedMemberLine.GetPointProjected(wrappingPoint);

            return offset;
        }

        /// <summary>
        /// Casts a long ray from midMember along member's facing and projects it onto the plane. If
        /// the ray meets the unbound connected line, the face offset is returned; otherwise the cut
        /// offset. Returns 0 if anything throws.
        /// </summary>
        private static double GetMemberOffsetPointingToMinSlope(
            CNCElement member,
            XYZ midMember,
            Plane testPlane,
            Line connectedMemberLine
        )
        {
            double offset = 0;
            try
            {
                var z = LineUtils.NewLineBound(midMember,
                    midMember + member.InstanceElement.FacingOrientation * 9999);

                z = ProjectionUtils.LineProjectationOnPlane(testPlane, z
                );

                if (IntersectionUtils.GetCurvesIntersectionPoint(
                        connectedMemberLine.MakeLineUnbound(),
                        z
                    ) != null)
                {
                    offset = member.GetFaceOffset();
                }
                else
                {
                    offset = member.GetCutOffset();
                }
            }
            catch
            {
            }

            return offset;
        }

        /// <summary>
        /// Placement part-way along the member for Notch and Lip_Cut. When the connected member is
        /// not sloped, a single entry goes at distance + offset. When it is sloped, left and right
        /// limits are built from the connected member's offsets over sin α, and one side is widened
        /// by tf/tan. The result is either both limits with fill-ins, or their midpoint.
        /// </summary>
        private static void AddAndIfNeededRecalculate(double distanceFromStartAPI,
            double lipCutOffset,
            List<Tuple<double, string>> result,
            CncCommandInfo commandConfig,
            CNCElement connectedMember,
            CNCElement member,
            XYZ leftDirection,
            XYZ upDirection
        )
        {
            if (connectedMember.IsThisConnectedElementsSloped())
            {
                var slope = GetSlopeFromTFAddition(connectedMember, member,
                    leftDirection, upDirection);

                // cDifference uses the absolute, unfolded Slope. alpha is folded into [0, π/2]
                // only afterwards, for the sin terms.
                var alpha = Math.Abs(connectedMember.Slope);

                var cDifference = member.GetTf() / ((double)alpha).SafeTan();
                cDifference = Math.Abs(cDifference);

                bool minusFace = false;
                bool minusCut = false;

                // If the facing-to-connected angle is above π, the left limit is widened;
                // otherwise the right limit is. For Lip_Cut the choice is reversed.
                if (slope > Math.PI)
                {
                    minusFace = true;
                }
                else
                {
                    minusCut = true;
                }

                if (commandConfig.Command == CncCommand.Lip_Cut)
                {
                    minusFace = !minusFace;
                    minusCut = !minusCut;
                }

                if (alpha > Math.PI / 2)
                {
                    alpha = Math.PI - alpha;
                }

                double leftMid;
                double rightMid;
                // Which of the connected member's offsets goes to the left depends on whether this
                // member's direction runs against the connected member's facing. In both cases
                // half a CommandLength is subtracted.
                if (member.InstanceElement
                        .GetVectorOfElementLocationLine()
                        .DotProduct(connectedMember.InstanceElement.FacingOrientation) < 0)
                {
                    leftMid = connectedMember.GetFaceOffset() / ((double)alpha).SafeSin() -
                              commandConfig.CommandLength / 2;
                    rightMid = connectedMember.GetCutOffset() / ((double)alpha).SafeSin() -
                               commandConfig.CommandLength / 2;
                }
                else
                {
                    leftMid = connectedMember.GetCutOffset() / ((double)alpha).SafeSin() -
                              commandConfig.CommandLength / 2;
                    rightMid = connectedMember.GetFaceOffset() / ((double)alpha).SafeSin() -
                               commandConfig.CommandLength / 2;
                }

                if (minusFace)
                {
                    leftMid += cDifference;
                }

                if (minusCut)
                {
                    rightMid += cDifference;
                }


                // For example, with distance 1.0, offset 0.02, α 60°, face 0.06, cut 0.04, L 0.1,
                // tolerance 0.01 and tf 0, leftMid is about 0.0193 and rightMid is about −0.0038.
                // That puts the limits at about 0.9907 and 1.0262.
                var leftSize = distanceFromStartAPI + lipCutOffset -
                               leftMid - commandConfig.CommandTolerance;
                var rightSize = distanceFromStartAPI + lipCutOffset +
                                rightMid + commandConfig.CommandTolerance;

                // The span is measured including half a CommandLength beyond each limit. In the
                // example it is 0.1355, which exceeds 0.1, so both limits are added. Their gap of
                // 0.0355 is under L, so no fill-ins follow.
                if (rightSize + commandConfig.CommandLength / 2 - (leftSize -
                        commandConfig.CommandLength / 2) >
                    commandConfig.CommandLength)
                {
                    result.Add(new Tuple<double, string>(leftSize, commandConfig.CommandCode));
                    result.Add(new Tuple<double, string>(rightSize, commandConfig.CommandCode));

                    if (Math.Abs(leftSize - rightSize) > commandConfig.CommandLength)
                    {
                        var distance = Math.Abs(leftSize - rightSize) -
                                       commandConfig.CommandLength;

                        var countOfDrills = (int)Math.Ceiling(distance /
                                                               commandConfig.CommandLength);
                        var step = Math.Abs(leftSize - rightSize) /
                                   (countOfDrills + 1);
                        var currentStep = leftSize;
                        for (int i = 0; i < countOfDrills; i++)
                        {
                            currentStep += step;
                            result.Add(new Tuple<double, string>(currentStep,
                                commandConfig.CommandCode)
                            );
                        }
                    }
                }
                else
                {
                    // A narrow span collapses into a single entry halfway between the two limits.
                    result.Add(new Tuple<double, string>(
                        (leftSize + rightSize) / 2, commandConfig.CommandCode)
                    );
                }
            }
            else
            {
                result.Add(new Tuple<double, string>(
                    distanceFromStartAPI + lipCutOffset, commandConfig.CommandCode)
                );
            }
        }

        /// <summary>
        /// Orients the connected member's direction upward when its ends differ in Z, and toward
        /// LeftDirection otherwise. It returns the angle from member's facing to that direction,
        /// measured around LeftDirection × upDirection, which AngleOnPlaneTo gives in [0, 2π).
        /// </summary>
        private static double GetSlopeFromTFAddition(CNCElement connectedMember, CNCElement member,
            XYZ LeftDirection, XYZ upDirection)
        {
            var zDirection = LeftDirection.CrossProduct(upDirection);

            var connectedMemberDirection =
                connectedMember.CurveOfInstance
                    .GetVectorOfCurve();

            var antherMemberStartPoint =
                CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, 0);
            var antherMemberEndPoint =
                CurveUtils.GetEndPoint(connectedMember.CurveOfInstance, 1);

            if (!antherMemberStartPoint.Z.IsDoublesEqual(antherMemberEndPoint.Z))
            {
                if (antherMemberStartPoint.Z > antherMemberEndPoint.Z)
                {
                    connectedMemberDirection = connectedMemberDirection.Negate();
                }
            }
            else
            {
                if (LeftDirection.DotProduct(connectedMemberDirection) < 0)
                {
                    connectedMemberDirection =
                        connectedMemberDirection
                            .Negate();
                }
            }

            var slope = member.InstanceElement.FacingOrientation
                .AngleOnPlaneTo(
                    connectedMemberDirection,
                    zDirection
                );
            return slope;
        }


        /// <summary>
        /// A typed command takes priority over the external code. The result is an empty string
        /// when neither is set, or when the lookup throws or returns null, because the catch also
        /// covers a null delegate.
        /// </summary>
        public string GetCncCommandCode(Func<CncCommand, CncCommandInfo> GetCncCommandInfo)
        {
            try
            {
                if (this.CncCommandForCode != CncCommand.NONE)
                {
                    return GetCncCommandInfo.Invoke(this.CncCommandForCode).CommandCode;
                }
                else if (!string.IsNullOrWhiteSpace(this.ExternalCommandCode))
                {
                    return this.ExternalCommandCode;
                }
            }
            catch
            {
            }

            return "";
        }

        /// <summary>
        /// Perpendicular only when both members' slopes are perpendicular. End_Truss is placed only
        /// when this returns false.
        /// </summary>
        private bool IsConnectionPerpendicullar(CNCElement connectedMember)
        {
            return this.Slope.IsAnglePerpendicular() && connectedMember.Slope.IsAnglePerpendicular();
        }

        /// <summary>
        /// Overwrites any tag passed to a constructor. Once set, the offset getters and the sloped
        /// test switch to their tagged behaviour.
        /// </summary>
        public void SetIsRotatatedAndNotInFrameCenter()
        {
            this.Tag = "RotatedAndNotCenteredElemensOnFramePlane";
        }

        public bool IsRotatatedAndNotInFrameCenter()
        {
            return this.Tag == "RotatedAndNotCenteredElemensOnFramePlane";
        }

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. This one leaves every field at
        /// its initializer.
        /// </summary>
        public CNCElement()
        {
        }

        /// <summary>
        /// Sets only the instance, curve, type and tag. PointOfInstance, CncCommandForCode and the
        /// connection fields keep their defaults.
        /// </summary>
        public CNCElement(FamilyInstance instance, Curve curve,
            CNCElementType cncElementType, string tag = "")
        {
            this.InstanceElement = instance;
            this.CurveOfInstance = curve;
            this.MemberType = cncElementType;
            this.Tag = tag;
        }


        /// <summary>
        /// Builds a member that carries its own connection point and command, as read in the
        /// INVALID branch of GetCncCommandCodes. The external code defaults to empty, so
        /// GetCncCommandCode returns blank unless a typed command is given.
        /// </summary>
        public CNCElement(Element parent, FamilyInstance instance, CNCElementType memberType,
            Curve curve, XYZ point,
            CncCommand cncCommand, string externalCncCommandCode = "", string tag = "")
        {
            this.ParentElement = parent;
            this.MemberType = memberType;
            this.InstanceElement = instance;
            this.CurveOfInstance = curve;
            this.PointOfInstance = point;
            this.CncCommandForCode = cncCommand;
            this.ExternalCommandCode = externalCncCommandCode;
            this.Tag = tag;
        }

        /// <summary>
        /// Returns null when the instance has no location curve. Narrow members (B below the fixed
        /// threshold) with a non-zero Face Offset have their line moved against the facing by k =
        /// Face Offset − B/2. For example, Face Offset 0.02 and B 0.02 move it by 0.01. The member
        /// type is always Default.
        /// </summary>
        public static CNCElement Create(FamilyInstance instance)
        {
            CNCElement result = null;

            var instanceCurve = instance.GetLocationCurveCurve();
            if (instanceCurve != null)
            {
                var beamB = instance.GetB();
                if (beamB < 0.032808399)
                {
                    var faceOffsetCrutch = instance
                        .GetParameterValueInstaceOrTypeDoubleNotNulable(
                            "Face Offset");
                    double k = 0;
                    XYZ crutchMove = XYZ.Zero;
                    if (faceOffsetCrutch != 0)
                    {
                        k = faceOffsetCrutch - beamB / 2;
                        crutchMove =
                            instance.FacingOrientation.Negate() * k;
                        instanceCurve =
                            (instanceCurve as Line).MoveLine(crutchMove);
                    }
                }

                result = new CNCElement(instance, instanceCurve, CNCElementType.Default);
            }

            return result;
        }

        /// <summary>
        /// Copies every instance field, public or not, that member's runtime type and its base
        /// types declare, as far as this object has them too, which includes auto-property backing
        /// fields.
        /// </summary>
        protected void CopyFieldsFrom(CNCElement member)
        {
            // Walks from member's runtime type up to object, skipping any level that this object
            // is not an instance of. DeclaredOnly keeps each field from being copied twice. Values
            // are assigned as they are, so reference fields such as the Commands and
            // ConnectedElements lists end up shared by both objects.
            for (var type = member.GetType(); type != null; type = type.BaseType)
            {
                if (!type.IsInstanceOfType(this))
                {
                    continue;
                }
                foreach (var field in type.GetFields(
                    System.Reflection.BindingFlags.NonPublic |
                    System.Reflection.BindingFlags.Instance |
                    System.Reflection.BindingFlags.Public |
                    System.Reflection.BindingFlags.DeclaredOnly))
                {
                    field.SetValue(this, field.GetValue(member));
                }
            }
        }
    }
}
