/*
 * Helpers for Revit MEP curves, mostly pipes and one duct path. They read the sizes a pipe type's
 * routing preferences allow, create pipes, ducts and placeholders with a fallback system type, and
 * reshape a pipe's location line by stretching, splitting or shortening it. They also join pipes
 * to fittings or to each other at tees and crosses, and read diameters from parameters. Nearly
 * every method wraps its work in try/catch and returns null, false, an empty list or a default
 * when anything throws, so callers must check the result. Points count as coincident within 0.001
 * internal length units throughout. Methods that edit the model need an open transaction, and
 * several regenerate the document between steps so that later reads see the new geometry.
 */
using LanmeNo.ElementUtils;
using static LanmeNo.ElementUtils.SelectionFilter;
using LanmeNo.Geometry;
using LanmeNo.Geometry.Extensions;
using LanmeNo.Revit.UnitUtilities;
using LanmeNo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LanmeNo.MepUtils
{
    /// <summary>
    /// Stateless static class. ShortenElement and GetMepCurvesSideElementsWithInCurveConnectorType
    /// are extension methods, so they can be called on an element directly.
    /// </summary>
    public static class MepCurveUtils
    {
        /// <summary>
        /// Builds a two-column table for binding, with one row per size from GetMepSizes in
        /// ascending nominal diameter. "Value" holds the raw API nominal diameter as text and
        /// "Display" holds the same value formatted through MyUnit for the document's units.
        /// Returns null when anything throws, including when GetMepSizes returned null, because
        /// iterating null throws here.
        /// </summary>
        public static DataTable GetMepSizesData(PipeType pipeType)
        {
            try
            {
                List<MEPSize> mepLst = GetMepSizes(pipeType);
                Document doc = pipeType.Document;
                DataTable dt = new DataTable();
                dt.Columns.Add("Value");
                dt.Columns.Add("Display");
                foreach (MEPSize mepItem in mepLst)
                {
                    // Converting needs the document because the visible string depends on that
                    // document's unit settings.
                    string value = MyUnit.ConvertPipeSizeFromApiToVisibleStringValue(
                        mepItem.NominalDiameter,
                        doc);
                    dt.Rows.Add(mepItem.NominalDiameter.ToString(), value);
                }
                return dt;
            }
            catch(Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Gathers every size offered by the segments named in the type's Segments routing rules
        /// and returns them sorted by nominal diameter with duplicates removed. Returns an empty
        /// list when the type has no segment rules. Returns null when anything throws, for example
        /// when a rule's part id does not resolve to a Segment: the cast then yields null and
        /// GetSizes throws.
        /// </summary>
        public static List<MEPSize> GetMepSizes(PipeType pipeType)
        {
            try
            {
                // The sorted dictionary does two jobs: it de-duplicates by diameter, and it yields
                // its values in ascending key order for the list built below.
                SortedDictionary<double, MEPSize> dic = new SortedDictionary<double, MEPSize>();
                RoutingPreferenceManager routeManager = pipeType.RoutingPreferenceManager;
                int SegmentRuleCount = routeManager.GetNumberOfRules(RoutingPreferenceRuleGroupType.Segments);
                if (SegmentRuleCount != 0)
                {
                    for (int i = 0; i != SegmentRuleCount; i++)
                    {
                        RoutingPreferenceRule routingRule = routeManager.GetRule(RoutingPreferenceRuleGroupType.Segments, i);
                        Segment segment = pipeType.Document.GetElement(routingRule.MEPPartId) as Segment;

                        foreach (MEPSize mepSize in segment.GetSizes())
                        {
                            // Rounding to six decimals merges diameters that differ only by
                            // floating noise. For example, 0.0833333331 from one segment and
                            // 0.0833333334 from another both become 0.083333, so only one entry is
                            // kept. The segment visited first, in rule order, supplies the kept
                            // MEPSize.
                            double roundedNominalDiameter = Math.Round(mepSize.NominalDiameter, 6);
                            if (!dic.ContainsKey(roundedNominalDiameter))
                            {
                                dic.Add(roundedNominalDiameter, mepSize);
                            }
                        }
                    }
                }
                List<MEPSize> lst = new List<MEPSize>();
                if (dic.Count > 0)
                {
                    foreach (KeyValuePair<double, MEPSize> mepItem in dic)
                    {
                        lst.Add(mepItem.Value);
                    }
                }
                return lst;
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Replaces the pipe's location with a straight line from startPoint to endPoint, ignoring
        /// the old ends. It does nothing if the pipe is null or its location curve is not a Line.
        /// Failures, such as coincident points, are swallowed, so the pipe may simply remain
        /// unchanged.
        /// </summary>
        public static void StrechPipe(Pipe pipe, XYZ startPoint, XYZ endPoint)
        {
            try
            {
                if (pipe == null)
                    return;
                Document doc = pipe.Document;
                Line line = LocationUtils.GetLocationCurveCurve(pipe) as Line;
                if (line == null)
                    return;
                Line newLine = LineUtils.NewLineBound(startPoint, endPoint); 
                LocationCurve lc = LocationUtils.GetLocationCurve(pipe);
                lc.Curve = newLine;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Moves whichever end of the pipe's line lies nearer to the point onto that point, keeping
        /// the other end fixed. The point is not projected onto the line, so an off-axis point
        /// changes the pipe's direction.
        /// </summary>
        public static void StrechPipe(Pipe pipe, XYZ point)
        {
            try
            {
                if (pipe == null)
                    return;
                Document doc = pipe.Document;
                Line line = LocationUtils.GetLocationCurveCurve(pipe) as Line;
                if (line == null)
                    return;
                XYZ startPoint =  CurveUtils.GetEndPoint(line, 0);
                XYZ endPoint =  CurveUtils.GetEndPoint(line, 1);

                double distance0 = point.DistanceTo(startPoint);
                double distance1 = point.DistanceTo(endPoint);
                Line newLine = null;
                LocationCurve lc = LocationUtils.GetLocationCurve(pipe);
                // Worked case: for a line from (0,0,0) to (10,0,0) and point (-2,0,0), distance0
                // is 2 and distance1 is 12. The start moves, giving (-2,0,0) to (10,0,0). When
                // both distances are equal, the else branch moves the end instead.
                if (distance1 > distance0)
                    newLine = LineUtils.NewLineBound(point, endPoint);
                else
                    newLine = LineUtils.NewLineBound(startPoint, point);

                lc.Curve = newLine;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Creates a duct between two points. If no system type id is given, one is picked by
        /// LookupDefaultDuctSystemType. Returns null when no system type can be found or when
        /// Duct.Create throws.
        /// </summary>
        public static Duct NewDuct(Document doc, ElementId systemTypeId, ElementId typeId, ElementId levelId, XYZ point0, XYZ point1)
        {
            try
            {
                if (systemTypeId == null || systemTypeId == ElementId.InvalidElementId)
                {
                    systemTypeId = LookupDefaultDuctSystemType(doc);
                }

                if (systemTypeId != ElementId.InvalidElementId)
                {
                    return Duct.Create(doc, systemTypeId, typeId, levelId, point0, point1);
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Picks a duct system type: first the one whose classification value is 0, then one with
        /// value 4, and otherwise the first type with a valid id. Returns InvalidElementId when the
        /// document has no duct system types or when the lookup throws.
        /// </summary>
        private static ElementId LookupDefaultDuctSystemType(Document doc)
        {
            ElementId id = ElementId.InvalidElementId;

            try
            {
                List<MechanicalSystemType> systemTypes = CollectorUtils.GetElementTypesOfCategory(doc, BuiltInCategory.OST_DuctSystem)
                    .Cast<MechanicalSystemType>()
                    .ToList();
                if (!systemTypes.IsNullOrEmptyIList())
                {
                    if (systemTypes.Any(x => x.SystemClassification == (MEPSystemClassification)0))
                    {
                        id = systemTypes.Find(x => x.SystemClassification == (MEPSystemClassification)0).Id;
                    }
                    else if (systemTypes.Any(x => x.SystemClassification == (MEPSystemClassification)4))
                    {
                        id = systemTypes.Find(x => x.SystemClassification == (MEPSystemClassification)4).Id;
                    }
                    else
                    {
                        // If no type has a valid id, Find returns null and reading Id throws. The
                        // catch then leaves id as InvalidElementId.
                        id = systemTypes.Find(x => x.Id != ElementId.InvalidElementId).Id;
                    }
                }
            }
            catch
            {
            }


            return id;
        }

        /// <summary>
        /// Splits a straight pipe at a point into two pipes that meet there, and returns the new
        /// second piece. It acts only when the point lies on the curve (within 0.001 of its
        /// projection) and is more than 0.001 from both ends. Otherwise it returns null without
        /// changes. It also returns null, with no changes, when the curve is not a Line.
        /// </summary>
        public static Pipe SplitPipe(
            Pipe pipe,
            XYZ point)
        {
            try
            {
                Pipe newPipe = null;
                Document doc = pipe.Document;
                Curve currentCurve = LocationUtils.GetLocationCurveCurve(pipe);
                XYZ point0 = CurveUtils.GetEndPoint(currentCurve, 0);
                XYZ point1 = CurveUtils.GetEndPoint(currentCurve, 1);
                XYZ proj = ProjectionUtils.GetPointProjected(currentCurve, point);
                if (proj.DistanceTo(point) < 0.001 && proj.DistanceTo(point0) > 0.001 && proj.DistanceTo(point1) > 0.001)
                {
                    Line line = LocationUtils.GetLocationCurveCurve(pipe) as Line;
                    LocationCurve lc = LocationUtils.GetLocationCurve(pipe);
                    if (line != null)
                    {
                        // The original pipe is trimmed before the copy is made. If the copy then
                        // fails, the original stays trimmed to point0–proj and null is returned.
                        Line newLine = LineUtils.NewLineBound(point0, proj);
                        lc.Curve = newLine;
                        // Regeneration here makes the copy below start from the trimmed geometry
                        // rather than the full-length pipe.
                        doc.RegenerateWithRefreshActiveView();
                        XYZ v = CurveUtils.GetEndPoint(newLine, 1) - CurveUtils.GetEndPoint(newLine, 0);
                        // Copying keeps the source pipe's properties on the new piece. Worked
                        // case: for a pipe from (0,0,0) to (10,0,0) split at (4,0,0), the original
                        // becomes 0→4 and v is (4,0,0). The copy lands at 4→8, and its curve is
                        // then reset to 4→10.
                        newPipe = TransformationUtils.CopyElement(pipe, v) as Pipe;
                        if (newPipe != null)
                        {
                            LocationCurve lc1 = LocationUtils.GetLocationCurve(newPipe);
                            Line newLine1 = LineUtils.NewLineBound(proj, point1);
                            lc1.Curve = newLine1;
                        }
                        doc.RegenerateWithRefreshActiveView();
                    }
                }
                return newPipe; 
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Optionally disconnects the pipe first, passing the points list by reference to
        /// ConnectorUtils.DisconnectElement, and then splits as in the two-argument overload.
        /// Returns null if the disconnect throws, in which case no split is attempted.
        /// </summary>
        public static Pipe SplitPipe(
             Pipe pipe,
             XYZ point,
             bool disconect,
             ref List<XYZ> points)
        {
            try
            {
                if (disconect)
                    ConnectorUtils.DisconnectElement(
                        pipe,
                        ref points);
                return SplitPipe(
                    pipe,
                    point);
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Creates a pipe of the given type between two points. Returns null when the points are
        /// equal by AreEqual, when no piping system type can be found, or when Pipe.Create throws.
        /// A missing or invalid systemTypeId is replaced with the default from
        /// LookupDefaultPipingSystemType.
        /// </summary>
        public static Pipe NewPipe(
          PipeType pipeType,
          XYZ point0,
          XYZ point1,
          ElementId levelId,
          ElementId systemTypeId)
        {
            try
            {
                if (!point0.AreEqual(point1))
                {
                    Document doc = pipeType.Document;

                    if (systemTypeId == null || systemTypeId == ElementId.InvalidElementId)
                    {
                        systemTypeId = LookupDefaultPipingSystemType(doc);
                    }

                    if (systemTypeId != ElementId.InvalidElementId)
                    {
                        return Pipe.Create(doc, systemTypeId, pipeType.Id, levelId, point0, point1);
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Same selection order as the duct lookup, using classification value 0, then value 22,
        /// then the first type with a valid id. Returns InvalidElementId when nothing is found or
        /// the lookup throws.
        /// </summary>
        private static ElementId LookupDefaultPipingSystemType(Document doc)
        {
            ElementId id = ElementId.InvalidElementId;

            try
            {
                List<PipingSystemType> systemTypes = CollectorUtils.GetElementTypesOfCategory(doc, BuiltInCategory.OST_PipingSystem)
                    .Cast<PipingSystemType>()
                    .ToList();
                if (!systemTypes.IsNullOrEmptyIList())
                {
                    if (systemTypes.Any(x => x.SystemClassification == (MEPSystemClassification)0))
                    {
                        id = systemTypes.Find(x => x.SystemClassification == (MEPSystemClassification)0).Id;
                    }
                    else if (systemTypes.Any(x => x.SystemClassification == (MEPSystemClassification)22))
                    {
                        id = systemTypes.Find(x => x.SystemClassification == (MEPSystemClassification)22).Id;
                    }
                    else
                    {
                        id = systemTypes.Find(x => x.Id != ElementId.InvalidElementId).Id;
                    }
                }
            }
            catch
            {
            }


            return id;
        }

        /// <summary>
        /// Creates the pipe through the other NewPipe overload, regenerates, and then sets the
        /// diameter parameter. Regeneration comes first so that the new element is fully built
        /// before the parameter is written. Note that this overload's parameter order differs from
        /// the one it calls.
        /// </summary>
        public static Pipe NewPipe(PipeType pipeType, ElementId levelId, ElementId systemTypeId, XYZ point0, XYZ point1, double diameter)
        {
            try
            {
                Document doc = pipeType.Document;
                Pipe pipe = NewPipe(
                          pipeType,
                          point0,
                          point1,
                          levelId,
                          systemTypeId);
                if (pipe != null)
                {
                    doc.RegenerateDocument();
                    pipe.SetParameterValue(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, diameter);
                    return pipe;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Returns the element hosting an insulation or lining, but only if that host is an
        /// MEPCurve. In every other case, including exceptions, it returns null.
        /// </summary>
        public static MEPCurve GetMepCurveElement(InsulationLiningBase element)
        {
            try
            {
                if (element.Document != null && element.HostElementId != null)
                {
                    Element host = CollectorUtils.GetElement(element.Document, element.HostElementId);
                    if (host != null && host is MEPCurve)
                    {
                        return host as MEPCurve;
                    }
                    else
                        return null;
                }
                else
                    return null;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Connects each family-instance connector to each pipe connector whose origin lies within
        /// 0.001 of it. Every pair is tried, so one pipe end can be offered to more than one
        /// fitting connector. Each ConnectTo call has its own try, so one refused connection does
        /// not stop the remaining pairs.
        /// </summary>
        public static void ConnectPipe(Pipe pipe, FamilyInstance familyInstance)
        {
            try
            {
                foreach (Connector cFI in familyInstance.MEPModel.ConnectorManager.Connectors)
                {
                    if (cFI == null)
                        continue;
                    foreach (Connector pipeC in pipe.ConnectorManager.Connectors)
                    {
                        if (pipeC == null)
                            continue;
                        try
                        {
                            if (pipeC.Origin.DistanceTo(cFI.Origin) < 0.001)
                            {
                                pipeC.ConnectTo(cFI);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Uses the same origin matching as ConnectPipe, but inserts a union fitting between
        /// matching connectors instead of connecting them directly. Nothing happens if any argument
        /// is null.
        /// </summary>
        public static void ConnectPipeWithTransitionTest(Pipe pipe, FamilyInstance familyInstance, Document doc)
        {
            if (pipe != null && familyInstance != null && doc != null)
            {
                try
                {
                    foreach (Connector cFI in familyInstance.MEPModel.ConnectorManager.Connectors)
                    {
                        foreach (Connector pipeC in pipe.ConnectorManager.Connectors)
                        {
                            if (pipeC == null)
                                continue;
                            try
                            {
                                if (pipeC.Origin.DistanceTo(cFI.Origin) < 0.001)
                                {
                                    doc.Create.NewUnionFitting(pipeC, cFI);
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// For connectors that coincide within 0.001, it compares their radii. If the radii match
        /// within 0.001, they are connected directly. Otherwise a transition fitting is created
        /// between them.
        /// </summary>
        public static void ConnectPipeWithTransition(Pipe pipe, FamilyInstance familyInstance, bool pipeFirst = true)
        {
            try
            {
                foreach (Connector cFI in familyInstance.MEPModel.ConnectorManager.Connectors)
                {
                    if (cFI == null)
                        continue;
                    foreach (Connector pipeC in pipe.ConnectorManager.Connectors)
                    {
                        if (pipeC == null)
                            continue;
                        try
                        {
                            if (pipeC.Origin.DistanceTo(cFI.Origin) < 0.001)
                            {

                                double cFiRadio = ConnectorUtils.GetRadius(cFI);
                                double pipeCRadio = ConnectorUtils.GetRadius(pipeC);
                                // Worked case: radii of 0.0417 and 0.0625 differ by 0.0208, which
                                // exceeds 0.001, so a transition is inserted. Radii of 0.0625 and
                                // 0.06251 are joined directly.
                                if (Math.Abs(cFiRadio - pipeCRadio) < 0.001)
                                {
                                    // pipeFirst only chooses which connector makes the ConnectTo
                                    // call; the pair being joined is the same either way.
                                    if (pipeFirst)
                                        pipeC.ConnectTo(cFI);
                                    else
                                        cFI.ConnectTo(pipeC);
                                }
                                else
                                {
                                    pipe.Document.Create.NewTransitionFitting(pipeC, cFI);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Maps the routing-preference junction setting to the JunctionType used for fittings. Tee
        /// and Tap map to themselves. Any other value, or an exception, yields Tee.
        /// </summary>
        public static JunctionType GetPreferredJunctionType(MEPCurveType mepCurveType)
        {
            try
            {
                PreferredJunctionType junctionType = mepCurveType.RoutingPreferenceManager.PreferredJunctionType;
                switch (junctionType)
                {
                    case PreferredJunctionType.Tee:
                        return JunctionType.Tee;

                    case PreferredJunctionType.Tap:
                        return JunctionType.Tap;
                }
            }
            catch (Exception)
            {
            }
            return JunctionType.Tee;
        }

        /// <summary>
        /// Returns true only if no connector has a direction other than Bidirectional. A curve with
        /// no connectors, or a null connector manager, therefore counts as bidirectional. Returns
        /// false if reading throws.
        /// </summary>
        public static bool IsBidirectional(MEPCurve mepCurve)
        {
            bool b = true;
            try
            {
                ConnectorManager connMgr = mepCurve.ConnectorManager;
                if (connMgr != null)
                {
                    foreach (Connector conn in connMgr.Connectors)
                    {
                        if (conn.Direction != FlowDirectionType.Bidirectional)
                        {
                            b = false;
                            break;
                        }
                    }
                }
                return b;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// If all of the pipe's connectors are round, it looks up the transition fitting that the
        /// pipe type's routing preferences give for the pipe's current diameter. isRound is reset
        /// to false on entry and set to true only after the shape check passes.
        /// </summary>
        public static Element GetTransition4RoundPipe(Pipe pipe, ref bool isRound)
        {
            try
            {
                isRound = false;
                foreach (Connector conn in ConnectorUtils.GetConnectors(pipe))
                {
                    if (conn.Shape != ConnectorProfileType.Round)
                    {
                        isRound = false;
                        return null;
                    }
                }
                // From here on, a failure returns null while isRound stays true. Callers can
                // therefore tell a non-round pipe apart from a failed lookup.
                isRound = true;
                PipeType pipeType = ElementInfoUtils.GetObjectTypeAsElementType(pipe) as PipeType;
                RoutingPreferenceManager routingPreferenceManager = pipeType.RoutingPreferenceManager;
                // The conditions carry a single diameter condition with error level None, so
                // GetMEPPartId picks the Transitions rule that matches this size.
                RoutingConditions searchingConditions = new RoutingConditions(RoutingPreferenceErrorLevel.None);
                double diameter = pipe.GetParameterValueAsDoubleNotNullable(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
                searchingConditions.AppendCondition(new RoutingCondition(diameter));
                ElementId mepPartId = routingPreferenceManager.GetMEPPartId(RoutingPreferenceRuleGroupType.Transitions, searchingConditions);
                return CollectorUtils.GetElement(pipeType.Document, mepPartId);
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Checks that a curve and a fitting can be joined in line: each must have exactly two
        /// connectors, the fitting's two Z axes must be collinear within 0.001, and all four
        /// connectors must share one profile shape. connsFI is assigned before any check, so the
        /// caller receives the fitting's connectors even when the method returns false.
        /// </summary>
        public static bool CheckUnionConnectors(ref FamilyInstance familyInstance, MEPCurve mepCurve, ref List<Connector> connsFI)
        {
            try
            {
                List<Connector> conns = ConnectorUtils.GetConnectors(mepCurve);
                connsFI = ConnectorUtils.GetConnectorsCollinear2(familyInstance);
                if (conns.Count != 2 || connsFI.Count != 2)
                    return false;
                if (!VectorUtils.IsCollinearVectors(connsFI[0].CoordinateSystem.BasisZ, connsFI[1].CoordinateSystem.BasisZ, 0.001))
                    return false;

                ConnectorProfileType shape = conns[0].Shape;
                if (shape != conns[1].Shape)
                    return false;
                foreach (Connector connFI in connsFI)
                {
                    if (connFI.Shape != shape)
                        return false;
                }
                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// Moves one end of a curve-based element along its own curve. point selects the end, and
        /// must lie within 0.001 of it. toPoint gives the new position and must lie on the curve,
        /// strictly inside it. Returns true only after the curve has been replaced and the document
        /// regenerated.
        /// </summary>
        public static bool ShortenElement(this Element element, XYZ point, XYZ toPoint)
        {
            try
            {
                Document doc = element.Document;
                LocationCurve lc = LocationUtils.GetLocationCurve(element);
                Curve currentCurve = LocationUtils.GetLocationCurveCurve(element);
                XYZ point0 = CurveUtils.GetEndPoint(currentCurve, 0);
                XYZ point1 = CurveUtils.GetEndPoint(currentCurve, 1);
                XYZ proj = ProjectionUtils.GetPointProjected(currentCurve, toPoint);
                if (proj.DistanceTo(toPoint) < 0.001 && proj.DistanceTo(point0) > 0.001 && proj.DistanceTo(point1) > 0.001)
                {
                    Line newLine = null;
                    // Worked case: for a line from (0,0,0) to (10,0,0), point (10,0,0) and toPoint
                    // (7,0,0), the second branch applies and the line becomes 0→7. A point
                    // matching neither end leaves newLine null, and the method returns false.
                    if (point0.DistanceTo(point) < 0.001)
                    {
                        if (proj.DistanceTo(point1) > 0.001)
                        {
                            newLine = LineUtils.NewLineBound(proj, point1);
                        }
                    }
                    else if (point1.DistanceTo(point) < 0.001 && proj.DistanceTo(point0) > 0.001)
                    {
                        newLine = LineUtils.NewLineBound(point0, proj);
                    }
                    if (newLine != null)
                    {
                        lc.Curve = newLine;
                        doc.RegenerateDocument();
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }


        /// <summary>
        /// Reads all of the instance's connectors and delegates to the overload below. That
        /// overload acts only when there are exactly two.
        /// </summary>
        public static List<MEPCurve> GetPipesOnConnectorsOFMepInstanceEnds(FamilyInstance damper)
        {
            try
            {
                List<Connector> conns = ConnectorUtils.GetConnectors(damper);
                return GetPipesOnConnectorsOFMepInstanceEnds(damper, conns);
            }
            catch
            { }
            return null;
        }
        /// <summary>
        /// Finds the curves on both sides of a two-connector instance. A curve attached directly is
        /// taken as is. If a two-connector fitting sits in between, the lookup steps across it to
        /// the curve on its far side. The result holds zero to two curves. It is empty when there
        /// are not exactly two connectors, and null only on an exception.
        /// </summary>
        public static List<MEPCurve> GetPipesOnConnectorsOFMepInstanceEnds(FamilyInstance damper, List<Connector> connectors)
        {
            try
            {
                List<MEPCurve> returnLst = new List<MEPCurve>();
                if (connectors != null && connectors.Count == 2)
                {
                    foreach (Connector conn in connectors)
                    {
                        List<Element> connectedEl = null;
                        connectedEl = ConnectorUtils.GetConnectedElements(conn);
                        // A connector attached to no element, or to several, contributes nothing
                        // to the result.
                        if (connectedEl != null && connectedEl.Count == 1)
                        {
                            if (connectedEl[0] is MEPCurve)
                            {
                                returnLst.Add(connectedEl[0] as MEPCurve);
                            }
                            else if (connectedEl[0] is FamilyInstance)
                            {
                                List<Connector> conns2 = ConnectorUtils.GetConnectors(connectedEl[0]);
                                if (conns2 != null && conns2.Count == 2)
                                {
                                    // The connector of the intermediate fitting farthest from the
                                    // instance's connector is taken as the fitting's far side.
                                    Connector conn2 = ConnectorUtils.GetConnectorFarthest(conns2, conn.Origin);
                                    if (conn2 != null)
                                    {
                                        // The lookup on the far connector receives a set holding
                                        // the instance's UniqueId. Only a single resulting
                                        // MEPCurve is accepted.
                                        List<Element> connectedEl2 = ConnectorUtils.GetConnectedElements(conn2, new System.Collections.Generic.HashSet<string>() { damper.UniqueId });
                                        if(connectedEl2 != null && connectedEl2 .Count == 1 && connectedEl2[0] is MEPCurve)
                                        {
                                            returnLst.Add(connectedEl2[0] as MEPCurve);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                return returnLst;
            }
            catch
            { }
            return null;
        }

        /// <summary>
        /// Connects three placeholders into a tee. The list is ordered so that the collinear pair
        /// comes first and the branch third. The shared point is either end of pipe1's line, and
        /// all three pipes must have an end within 0.001 of it. If no pair is collinear, the list
        /// stays empty, both counts are 0, and the method returns false.
        /// </summary>
        public static bool ConnectPipePlaceholdersAtTee(Pipe pipe1, Pipe pipe2, Pipe pipe3)
        {
            try
            {
                List<MEPCurve> lstPipes = new List<MEPCurve>();
                if (LocationUtils.IsCollinearLocationCurveCurves(pipe1, pipe2))
                {
                    lstPipes.Add(pipe1);
                    lstPipes.Add(pipe2);
                    lstPipes.Add(pipe3);
                }
                else if (LocationUtils.IsCollinearLocationCurveCurves(pipe1, pipe3))
                {
                    lstPipes.Add(pipe1);
                    lstPipes.Add(pipe3);
                    lstPipes.Add(pipe2);
                }
                else if (LocationUtils.IsCollinearLocationCurveCurves(pipe2, pipe3))
                {
                    lstPipes.Add(pipe2);
                    lstPipes.Add(pipe3);
                    lstPipes.Add(pipe1);
                }
                Pipe p1 = pipe1;
                Document doc = p1.Document;
                Line line = LocationUtils.GetLocationCurveCurve(p1) as Line;
                XYZ point0 = CurveUtils.GetEndPoint(line, 0);
                // For each pipe, the nearer of its two ends to point0 must lie within 0.001, so
                // every pipe must actually touch this end of pipe1.
                var lstMepInfo = from item in lstPipes
                                 let l1 = LocationUtils.GetLocationCurveCurve(item) as Line
                                 let p10 = CurveUtils.GetEndPoint(l1, 0)
                                 let p11 = CurveUtils.GetEndPoint(l1, 1)
                                 let dist0 = point0.DistanceTo(p10)
                                 let dist1 = point0.DistanceTo(p11)
                                 let dist = dist0 <= dist1 ? dist0 : dist1
                                 where dist < 0.001
                                 select item;
                if (lstMepInfo.Count() == 3)
                {
                    // Connectors are returned in the list's order, so the collinear pair occupies
                    // the first two arguments and the branch the third.
                    List<Connector> conns = ConnectorUtils.GetConnectorsAtPoint(lstPipes, point0);
                    return PlumbingUtils.ConnectPipePlaceholdersAtTee(doc, conns[0], conns[1], conns[2]);
                }

                // If the tee is not at pipe1's start, its end point is tried next with the same
                // test.
                XYZ point1 = CurveUtils.GetEndPoint(line, 1);
                var lstMepInfo1 = from item in lstPipes
                                  let l1 = LocationUtils.GetLocationCurveCurve(item) as Line
                                  let p0 = CurveUtils.GetEndPoint(l1, 0)
                                  let p1End = CurveUtils.GetEndPoint(l1, 1)
                                  let dist0 = point1.DistanceTo(p0)
                                  let dist1 = point1.DistanceTo(p1End)
                                  let dist = dist0 <= dist1 ? dist0 : dist1
                                  where dist < 0.001
                                  select item;

                if (lstMepInfo1.Count() == 3)
                {
                    List<Connector> conns = ConnectorUtils.GetConnectorsAtPoint(lstPipes, point1);
                    return PlumbingUtils.ConnectPipePlaceholdersAtTee(doc, conns[0], conns[1], conns[2]);
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// Connects three placeholders at a cross. The single non-collinear pipe goes first and the
        /// collinear pair follows, and the element ids are passed in that order. If no pair is
        /// collinear, indexing the empty list throws, and the method returns false.
        /// </summary>
        public static bool ConnectPipePlaceholdersAtCross(Pipe pipe1, Pipe pipe2, Pipe pipe3)
        {
            try
            {
                Document doc = pipe1.Document;
                List<MEPCurve> lstPipes = new List<MEPCurve>();
                if (LocationUtils.IsCollinearLocationCurveCurves(pipe1, pipe2))
                {
                    lstPipes.Add(pipe3);
                    lstPipes.Add(pipe1);
                    lstPipes.Add(pipe2);
                }
                else if (LocationUtils.IsCollinearLocationCurveCurves(pipe1, pipe3))
                {
                    lstPipes.Add(pipe2);
                    lstPipes.Add(pipe1);
                    lstPipes.Add(pipe3);
                }
                else if (LocationUtils.IsCollinearLocationCurveCurves(pipe2, pipe3))
                {
                    lstPipes.Add(pipe1);
                    lstPipes.Add(pipe2);
                    lstPipes.Add(pipe3);
                }

                return PlumbingUtils.ConnectPipePlaceholdersAtCross(doc, lstPipes[0].Id, lstPipes[1].Id, lstPipes[2].Id);
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// Passes the two placeholders straight to the Revit cross-connection call. Any exception
        /// becomes false.
        /// </summary>
        public static bool ConnectPipePlaceholdersAtCross(Pipe pipe1, Pipe pipe2)
        {
            try
            {
                return PlumbingUtils.ConnectPipePlaceholdersAtCross(pipe1.Document, pipe1.Id, pipe2.Id);
            }
            catch (Exception)
            { }
            return false;
        }
        /// <summary>
        /// Connects four placeholders at a cross by finding pipe1's collinear partner among the
        /// other three. The remaining two form the second pair. The collinearity check also fills
        /// point by reference, and that point is used to pick each pipe's connector. If pipe1 is
        /// collinear with none of the others, both lists stay empty and point stays null.
        /// </summary>
        public static bool ConnectPipePlaceholdersAtCross(Pipe pipe1, Pipe pipe2, Pipe pipe3, Pipe pipe4)
        {
            try
            {
                XYZ point = null;

                List<MEPCurve> lstPipes1 = new List<MEPCurve>();
                List<MEPCurve> lstPipes2 = new List<MEPCurve>();
                if (LocationUtils.IsCollinearLocationCurveCurves(pipe1, pipe2, ref point))
                {
                    lstPipes1.Add(pipe1);
                    lstPipes1.Add(pipe2);

                    lstPipes2.Add(pipe3);
                    lstPipes2.Add(pipe4);
                }
                else if (LocationUtils.IsCollinearLocationCurveCurves(pipe1, pipe3, ref point))
                {
                    lstPipes1.Add(pipe1);
                    lstPipes1.Add(pipe3);

                    lstPipes2.Add(pipe2);
                    lstPipes2.Add(pipe4);
                }
                else if (LocationUtils.IsCollinearLocationCurveCurves(pipe1, pipe4, ref point))
                {
                    lstPipes1.Add(pipe1);
                    lstPipes1.Add(pipe4);

                    lstPipes2.Add(pipe2);
                    lstPipes2.Add(pipe3);
                }
                List<Connector> conns1 = ConnectorUtils.GetConnectorsAtPoint(lstPipes1, point);
                List<Connector> conns2 = ConnectorUtils.GetConnectorsAtPoint(lstPipes2, point);
                return PlumbingUtils.ConnectPipePlaceholdersAtCross(
                    pipe1.Document,
                    conns1[0],
                    conns1[1],
                    conns2[0],
                    conns2[1]);
            }
            catch (Exception)
            { }
            return false;
        }
        /// <summary>
        /// Creates a placeholder from p1 to p2 with p's system type, pipe type and level, then
        /// copies p's diameter onto it. Unlike most methods here, it has no try/catch, so failures
        /// reach the caller.
        /// </summary>
        public static Pipe CreatePlaceHolder(Pipe p, XYZ p1, XYZ p2)
        {
            ElementId pipeTypeId = p.PipeType.Id;
            ElementId levelId = p.GetLevel().Id;
            Curve curve1 = LocationUtils.GetLocationCurveCurve(p);
            XYZ firstPoint = CurveUtils.GetEndPoint(curve1, 0);

            Pipe pipe = CreatePlaceHolder(p.Document, p.GetSystemTypeId(), pipeTypeId, levelId, p1, p2);
            double diameter = p.GetParameterValueAsDoubleNotNullable(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
            pipe.SetParameterValue(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM, diameter);
            return pipe;
        }
        /// <summary>
        /// Takes the system and pipe types from p but uses the given level. No diameter is copied,
        /// so the placeholder keeps the type's default size.
        /// </summary>
        public static Pipe CreatePlaceHolder(Document document, Pipe p, ElementId levelId, XYZ firstPoint, XYZ secondPoint)
        {
            return CreatePlaceHolder(document, p.GetSystemTypeId(), p.PipeType.Id, levelId, firstPoint, secondPoint);
        }
        public static Pipe CreatePlaceHolder(Document document, ElementId systemTypeId, ElementId pipeTypeId, ElementId levelId, XYZ firstPoint, XYZ secondPoint)
        {
            return Pipe.CreatePlaceholder(document, systemTypeId, pipeTypeId, levelId, firstPoint, secondPoint);
        }

        /// <summary>
        /// Sorts an element into the pipe list or the family-instance list by its runtime type.
        /// Elements of other types are ignored. Both lists must already exist.
        /// </summary>
        public static void QualifyElement(Element element, ref List<FamilyInstance> fiList, ref List<Pipe> pipeList)
        {
            Pipe pipe = element as Pipe;
            if (pipe != null)
            {
                pipeList.Add(pipe);
            }
            FamilyInstance fi = element as FamilyInstance;
            if (fi != null)
            {
                fiList.Add(fi);
            }
        }

        /// <summary>
        /// Asks the user to pick an element in the pipe category, using a localized prompt. It
        /// returns the picked pipe and sets nearestConnector to the pipe connector nearest the
        /// picked point. When the prompt sets the flag, it returns null and leaves nearestConnector
        /// unchanged.
        /// </summary>
        public static Pipe GetBidirectionalPipe(Document document, ref Connector nearestConnector)
        {
            try
            {
                Pipe pipe = null;
                Reference r = null;
                bool b = false;
                LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter filter = new LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[] { BuiltInCategory.OST_PipeCurves }, false, null);
                string s = Ac.Mui.Localization.GetString("message056");
                b = false;
                r = SelectionUtils.PromptUserToSelectInModelReference(document, ObjectType.Element, filter, s, ref b);
                if (b)
                    return null;
                if(r != null)
                {
                    pipe = document.GetElement(r) as Pipe;
                }
                // This runs even when nothing was picked, so pipe and r may be null at this point.
                nearestConnector = ConnectorUtils.GetNearestConnector2ReferenceGlobalPoint(pipe, r);
                return pipe;
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Same pick as GetBidirectionalPipe, but the nearest connector is found from the
        /// reference's GlobalPoint. A null reference makes that read throw, so the method returns
        /// null in that case.
        /// </summary>
        public static Pipe GetPipe(Document document, ref Connector nearestConnector)
        {
            try
            {
                Pipe pipe = null;
                Reference r = null;
                bool b = false;
                LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter filter = new LanmeNo.ElementUtils.SelectionFilter.ElementCategoryFilter(new BuiltInCategory[] { BuiltInCategory.OST_PipeCurves }, false, null);
                string s = Ac.Mui.Localization.GetString("message056");
                b = false;
                r = SelectionUtils.PromptUserToSelectInModelReference(document, ObjectType.Element, filter, s, ref b);
                if (b)
                    return null;
                if (r != null)
                {
                    pipe = document.GetElement(r) as Pipe; ;
                }
                nearestConnector = ConnectorUtils.GetConnectorNearest(pipe, r.GlobalPoint);
                return pipe;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns the element of the first resolvable rule in the given routing-preference group
        /// of a curve type. Returns null when the type has no manager or the lookup fails.
        /// </summary>
        public static Element GetRoutingPreferenceRuleGroupTypeElement(MEPCurveType mepCurveType, RoutingPreferenceRuleGroupType ruleGroupeType)
        {
            try
            {
                RoutingPreferenceManager rPM = mepCurveType.RoutingPreferenceManager;
                if (rPM != null)
                {
                    return GetRoutingPreferenceRuleGroupTypeElement(mepCurveType.Document, rPM, ruleGroupeType);
                }
            }
            catch
            {

            }
            return null;
        }
        /// <summary>
        /// Walks the group's rules in order and stops at the first one whose part id resolves to an
        /// element. A rule that throws is skipped on its own. Returns null for an empty group or
        /// when no part resolves.
        /// </summary>
        public static Element GetRoutingPreferenceRuleGroupTypeElement(Document doc, RoutingPreferenceManager routeManager, RoutingPreferenceRuleGroupType ruleGroupeType)
        {
            Element elem = null;
            try
            {
                int numOSF = routeManager.GetNumberOfRules(ruleGroupeType);
                if (numOSF > 0)
                {
                    for (int i = 0; i < numOSF; i++)
                    {
                        try
                        {
                            RoutingPreferenceRule routingRule = routeManager.GetRule(ruleGroupeType, i);
                            if (routingRule != null)
                            {
                                elem = CollectorUtils.GetElement(doc, routingRule.MEPPartId);
                                if (elem != null)
                                    break;
                            }
                        }
                        catch
                        { }
                    }
                }
            }
            catch
            {
            }
            return elem;
        }
        /// <summary>
        /// Describes each element attached to the curve through connectors of type Curve, such as
        /// taps along its length. Each record holds both connectors, the other element, the
        /// connector origin and that origin projected onto the curve. The result is never null: on
        /// failure it holds whatever was gathered before the exception.
        /// </summary>
        public static List<ConnectorConnectedToElementConnector> GetMepCurvesSideElementsWithInCurveConnectorType(this MEPCurve mepCurve)
        {
            List<ConnectorConnectedToElementConnector> c2eConnectors = new List<ConnectorConnectedToElementConnector>();
            try
            {
                List<Connector> mepCurveConnectors = ConnectorUtils.GetUsedConnectors(mepCurve);
                if (!mepCurveConnectors.IsNullOrEmptyIList())
                {
                    // Only connectors of type Curve are kept; the end connectors of the curve are
                    // removed here.
                    mepCurveConnectors.RemoveAll(c => c.ConnectorType != ConnectorType.Curve);
                    if (!mepCurveConnectors.IsNullOrEmptyIList())
                    {
                        Curve curve = LocationUtils.GetLocationCurveCurve(mepCurve);
                        foreach (Connector conn in mepCurveConnectors)
                        {
                            Connector cEl = null;
                            Element el = ConnectorUtils.GetConnectedElement(conn, ref cEl);
                            if (el != null && cEl != null)
                            {
                                XYZ proj = ProjectionUtils.GetPointProjected(curve, conn.Origin);
                                c2eConnectors.Add(new ConnectorConnectedToElementConnector() { Child = cEl, ChildElement = el, Parent = conn, Origin = conn.Origin, OriginOnParentLocation = proj });
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return c2eConnectors;
        }

        /// <summary>
        /// Given the connector through which a fitting was entered, it returns the connector of the
        /// first MEPCurve attached to any other used connector of that fitting. Returns null when
        /// no such curve is attached directly. Non-curve neighbours are skipped. No try/catch here,
        /// so failures reach the caller.
        /// </summary>
        public static Connector FindConnectedMepCurveInTransitionFitting(FamilyInstance fitting, Connector enterinfFittingToConnector)
        {
            Connector retConnector = null;
            List<Connector> fittingConnectors = ConnectorUtils.GetUsedConnectors(fitting);
            if (!fittingConnectors.IsNullOrEmptyIList())
            {
                // Connectors are matched by Id, so the entry side is excluded even when a
                // different Connector object represents it.
                fittingConnectors.RemoveAll(c => c.Id == enterinfFittingToConnector.Id);
                List<Tuple<Connector, Element>> connectedUsesFittingConnectors = new List<Tuple<Connector, Element>>();
                foreach (Connector conn in fittingConnectors)
                {
                    Connector connL = null;
                    Element el = ConnectorUtils.GetConnectedElement(conn, ref connL);
                    if (connL != null && el != null)
                    {

                        if (el is MEPCurve)
                        {
                            retConnector = connL;
                            break;
                        }
                        else
                        {
                            connectedUsesFittingConnectors.Add(new Tuple<Connector, Element>(connL, el));
                        }
                    }
                }
            }
            return retConnector;
        }
        
        /// <summary>
        /// Returns the largest positive value among several diameter-related parameters, or null if
        /// none is positive. With diameterPriority, the RBS_PIPE_DIAMETER_PARAM value is returned
        /// immediately whenever it is present, without comparing or sign-checking. A parameter that
        /// is missing or not a double gives null through the "as double?" cast and is skipped.
        /// Example: values of 0.1 and 0.12 return 0.12.
        /// </summary>
        public static double? GetPipeOuterDiameter(Element oElement, bool diameterPriority = false)
        {
            // Starting at double.MinValue lets the first non-null value always win the comparison.
            // The final check then turns "nothing positive" into null.
            double PipeOuterDiameter = double.MinValue;
            double? OutsideDiameter;

            if (diameterPriority)
            {
                OutsideDiameter = oElement.GetParameterValue(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM) as double?;
                if (OutsideDiameter != null)
                {
                    return OutsideDiameter;
                }
            }

            OutsideDiameter = oElement.GetParameterValue((BuiltInParameter)(-1140238)) as double?;
            if (OutsideDiameter != null && OutsideDiameter > PipeOuterDiameter)
                PipeOuterDiameter = (double)OutsideDiameter;

            OutsideDiameter = oElement.GetParameterValue(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM) as double?;
            if (OutsideDiameter != null && OutsideDiameter > PipeOuterDiameter)
                PipeOuterDiameter = (double)OutsideDiameter;

            OutsideDiameter = oElement.GetParameterValue((BuiltInParameter)(-1114103)) as double?;
            if (OutsideDiameter != null && OutsideDiameter > PipeOuterDiameter)
                PipeOuterDiameter = (double)OutsideDiameter;

            OutsideDiameter = oElement.GetParameterValue((BuiltInParameter)(-1140123)) as double?;
            if (OutsideDiameter != null && OutsideDiameter > PipeOuterDiameter)
                PipeOuterDiameter = (double)OutsideDiameter;

            OutsideDiameter = oElement.GetParameterValue((BuiltInParameter)(-1140127)) as double?;
            if (OutsideDiameter != null && OutsideDiameter > PipeOuterDiameter)
                PipeOuterDiameter = (double)OutsideDiameter;

            if (PipeOuterDiameter > 0)
                return PipeOuterDiameter;
            return null;
        }

        /// <summary>
        /// Returns the larger positive value of two parameters given by numeric id, or null when
        /// neither holds a positive double. The comparison works the same way as in
        /// GetPipeOuterDiameter.
        /// </summary>
        public static double? GetPipeInnerDiameter(Element oElement)
        {
            double PipeOuterDiameter = double.MinValue;
            double? OutsideDiameter;

            OutsideDiameter = oElement.GetParameterValue((BuiltInParameter)(-1140212)) as double?;
            if (OutsideDiameter != null && OutsideDiameter > PipeOuterDiameter)
                PipeOuterDiameter = (double)OutsideDiameter;

            OutsideDiameter = oElement.GetParameterValue((BuiltInParameter)(-1140126)) as double?;
            if (OutsideDiameter != null && OutsideDiameter > PipeOuterDiameter)
                PipeOuterDiameter = (double)OutsideDiameter;

            if (PipeOuterDiameter > 0)
                return PipeOuterDiameter;
            return null;
        }

        /// <summary>
        /// Reads one parameter, given by numeric id, through GetParameterValueAsDoubleNotNullable.
        /// There is no try/catch, so failures reach the caller.
        /// </summary>
        public static double GetInsullationThickness(Element element)
        {
            return element.GetParameterValueAsDoubleNotNullable((BuiltInParameter)(-1150431));
        }
    }
}
