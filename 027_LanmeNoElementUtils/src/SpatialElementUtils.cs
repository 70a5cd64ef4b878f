/*
 * Static helpers for Revit rooms and MEP spaces (both SpatialElement). They test whether a point
 * lies in a room or space, optionally probing small offsets around it, and pick the room or space
 * at a point by a room-or-space priority. They also collect closed-shell faces, boundary curves
 * and heights, work out which room an element belongs to, copy parameters between two rooms or two
 * spaces, and create a space in a room's phase. Most overloads taking a SpatialElement test for
 * Room or Space and pass on to a type-specific overload further down. Many methods swallow
 * exceptions and report failure as null, false, 0 or -1, so callers have to check for those
 * values.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Mechanical;
using LanmeNo.Geometry;
using LanmeNo.LoggingUtility;
using LanmeNo.Utilities;
using LanmeNo.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanmeNo.ElementUtils
{
    /// <summary>
    /// Holds both extension methods and plain static methods. No method here depends on another
    /// having been called first.
    /// </summary>
    public static class SpatialElementUtils
    {
        private static double _defaulHeight = 13.123359580052494d;

        /// <summary>
        /// Kontrolliert ob ein Punkt auf/in einem Raum liegt
        /// </summary>
        /// <param name="spatialElement"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool IsPointInSpatialElement(this SpatialElement spatialElement, XYZ point)
        {
            // Any exception from the Revit containment test is swallowed and reported as false. A
            // null element, or one that is neither Room nor Space, fails both type tests and also
            // ends at false.
            try
            {
                if (spatialElement is Room)
                {
                    Room room = spatialElement as Room;
                    return room.IsPointInRoom(point);
                }
                else if (spatialElement is Space)
                {
                    Space space = spatialElement as Space;
                    return space.IsPointInSpace(point);
                }
            }
            catch (Exception e)
            { }
            return false;
        }

        /// <summary>
        /// Kontrolliert ob ein Punkt auf/in einem Raum liegt
        /// </summary>
        /// <param name="spatialElement"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool IsPointInSpatialElement(this SpatialElement spatialElement, XYZ point, bool useTolerance)
        {
            // Unlike the two-argument overload there is no try here, so exceptions from the
            // containment tests reach the caller.
            if (spatialElement != null)
            {
                if (spatialElement is Space)
                {
                    if (useTolerance == false)
                    {
                        Space space = spatialElement as Space;
                        return space.IsPointInSpace(point);
                    }
                    else
                    {
                        Space space = spatialElement as Space;
                        // The exact test runs first, and the offset probing runs only when it
                        // fails. A point exactly inside therefore costs one Revit call instead of
                        // up to fifteen.
                        if (space.IsPointInSpace(point))
                        {
                            return true;
                        }
                        else
                        {
                            // The 0.005 step is in Revit internal length units (feet), about 1.5
                            // mm. See IsPointInSpaceWithTolerance for the probe directions.
                            return IsPointInSpaceWithTolerance(space, point, 0.005);
                        }
                    }
                }
                else if (spatialElement is Room)
                {
                    if (useTolerance == false)
                    {
                        Room room = spatialElement as Room;
                        return room.IsPointInRoom(point);
                    }
                    else
                    {
                        Room room = spatialElement as Room;
                        if (room.IsPointInRoom(point))
                        {
                            return true;
                        }
                        else
                        {
                            // Same fallback as for spaces: the exact test first, then the room
                            // probes at 0.005 feet.
                            return IsPointInRoomWithTolerance(room, point, 0.005);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Prüfung, ob der Raum eine Begrenzung hat
        /// </summary>
        /// <param name="spatialElement"></param>
        /// <returns></returns>
        public static bool SpatialElementHasBounds(SpatialElement spatialElement)
        {
            // True as soon as GetBoundarySegments with default options returns at least one loop,
            // whatever the loop holds. A null element gives false, but an exception from Revit is
            // not caught here.
            if (spatialElement != null)
            {
                List<XYZ> boundaryPoints = new List<XYZ>();
                SpatialElementBoundaryOptions defaultOptions = new SpatialElementBoundaryOptions();
                var result = spatialElement.GetBoundarySegments(defaultOptions);
                if (result != null && result.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gibt die Schnittpunkte auf dem Face eines Raumes zurück
        /// </summary>
        /// <param name="oCurve"></param>
        /// <param name="oElement"></param>
        /// <param name="oFaces"></param>
        /// <returns></returns>
        public static List<XYZ> FindIntersectionsMethod4SpatialElement(Curve oCurve, SpatialElement oElement, ref List<Face> oFaces)
        {
            try
            {
                // The caller's list is replaced before any work. After the call oFaces[i] is the
                // face that produced intersectionPoints[i], so the two lists stay parallel, and a
                // face hit twice appears twice.
                oFaces = new List<Face>();
                List<XYZ> intersectionPoints = new List<XYZ>();
                // Gives an empty list for anything other than a Room or Space, or when the shell
                // can't be read. The result is then an empty list, not null.
                List<Face> oFacesF = GetClosedShellFaces(oElement);


                foreach (Face face in oFacesF)
                {
                    // An exception while intersecting one face skips only that face, and the
                    // others are still tested.
                    try
                    {
                        IntersectionResultArray resultArray = null;
                        // Only an Overlap result carries intersection points. Disjoint or other
                        // results leave resultArray unread.
                        if (face.Intersect(oCurve, out resultArray) == SetComparisonResult.Overlap)
                        {
                            // erhalte Schnittpunkte
                            foreach (var i in resultArray)
                            {
                                try
                                {
                                    // Entries without an XYZPoint are dropped, so every stored
                                    // point has a matching face.
                                    if (i is IntersectionResult)
                                    {
                                        IntersectionResult ir = (IntersectionResult)i;
                                        if (ir.XYZPoint != null)
                                        {
                                            XYZ intersectionPoint = ir.XYZPoint;
                                            intersectionPoints.Add(intersectionPoint);
                                            oFaces.Add(face);
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                    catch { }
                }
                return intersectionPoints;
            }
            catch (Exception ex)
            {

            }
            // Reached only when an exception escapes the per-face handling, for example a null
            // curve at the start.
            return null;
        }

        /// <summary>
        /// Liefert die Faces des ClosedShell eines SpatialElements.
        /// Annahme: Stimmt nur, wenn das SpatialElement nicht extended ist.
        /// </summary>
        /// <param name="spatialElement"></param>
        /// <returns></returns>
        public static List<Face> GetClosedShellFaces(SpatialElement spatialElement)
        {
            // Faces found directly in the shell are taken as they are, and solids are expanded
            // into their faces through SolidUtilities. Every other geometry type in the shell is
            // ignored.
            var result = new List<Face>();

            try
            {
                GeometryElement closedShell = null;

                if (spatialElement is Space)
                {
                    closedShell = GetClosedShell(spatialElement as Space);
                }
                else if (spatialElement is Room)
                {
                    closedShell = GetClosedShell(spatialElement as Room);
                }

                if (closedShell != null)
                {
                    // An element whose shell can't be read has already yielded null through
                    // GetClosedShell, so the result stays empty.
                    foreach (var item in closedShell)
                    {
                        if (item != null && item is Face)
                        {
                            result.Add(item as Face);
                        }
                        else if (item != null && item is Solid)
                        {
                            result.AddRange(SolidUtilities.GetSolidFaces((Solid)(item as Solid)));
                        }
                    }
                }
            }
            catch (Exception)
            { }
            return result;
        }

        /// <summary>
        /// Haut Raum wenn das Element darüber liegt
        /// </summary>
        /// <param name="spatialElement"></param>
        /// <param name="point"></param>
        /// <param name="vector"></param>
        /// <returns></returns>
        public static XYZ GetVector2SpaceElement(this SpatialElement spatialElement, XYZ point, XYZ vector)
        {
            // Probes one step along vector and then one step against it. It returns the direction
            // whose probe point lies in this same element, compared by UniqueId, or null if
            // neither does. Example: point (0,0,0) with vector (0,0,1) tests (0,0,1) first, then
            // (0,0,-1). The step length equals the vector's length, so a non-unit vector moves the
            // probe further.
            try
            {
                var tmpPoint = point + vector * 1;
                SpatialElement oElementNeu = CollectorUtils.GetSpatialElementAtPoint(spatialElement.Document, tmpPoint);

                // Comparing UniqueId rather than references treats separately fetched wrappers of
                // the same element as equal.
                if (oElementNeu != null && oElementNeu.UniqueId == spatialElement.UniqueId)
                {
                    return vector;
                }

                tmpPoint = point + vector * -1;
                oElementNeu = CollectorUtils.GetSpatialElementAtPoint(spatialElement.Document, tmpPoint);

                if (oElementNeu != null && oElementNeu.UniqueId == spatialElement.UniqueId)
                {
                    return vector * -1;
                }
            }
            catch (Exception exp)
            {

            }
            // Also reached when spatialElement is null, because reading its Document throws inside
            // the try.
            return null;
        }

        /// <summary>
        /// Methode um aus einem Liste von Rooms und Spaces den Space zu bestimmen
        /// roomFirst true --> Room
        /// Falls über bzw unterhalb des Raum ein Room vorhanden ist, wird dieser als
        /// Space angenommen (Annahme: Raum will seinen BIM-Raum haben)
        /// </summary>
        /// <param name="document"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static SpatialElement GetSpatialElementAtPoint(Document document, XYZ point, bool roomFirst, double distanceUp = 2)
        {
            try
            {
                // The candidates come from CollectorUtils, using the distanceUp value passed in.
                List<SpatialElement> spatialElements = CollectorUtils.GetSpatialElementsAtPoint(document, point, distanceUp);
                Room room = null;
                Space space = null;
                if (spatialElements.Count == 0)
                {
                    return null;
                }
                // Three or more candidates count as ambiguous and give null.
                if (spatialElements.Count > 2)
                {
                    return null;
                }

                // Nur ein Raum oder Space
                List<Space> spaces = spatialElements.Select(item => new { item, room = item as Space }).Where(b => b.room != null).Select(b => b.room).ToList();
                if (spaces.Count == 1)
                {
                    space = spaces.FirstOrDefault();
                }                

                List<Room> rooms = spatialElements.Select(item => new { item, room = item as Room }).Where(b => b.room != null).Select(b => b.room).ToList();
                if (rooms.Count == 1)
                {
                    room = rooms.FirstOrDefault();
                }

                // Priority: with roomFirst a found room wins. Otherwise a space wins and a room is
                // the fallback. Example: [Room A, Space B] gives A when roomFirst is true and B
                // when it is false.
                if (roomFirst && room != null)
                {
                    return room;
                }
                else if (space != null)
                {
                    return space;
                }
                else if (room != null)
                {
                    return room;
                }
            }
            catch (Exception ex)
            {

            }
            return null;
        }

        /// <summary>
        /// Methode um aus einem Liste von Rooms und Spaces den Space zu bestimmen
        /// roomFirst true --> Room
        /// </summary>
        /// <param name="document"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static SpatialElement GetSpatialElementAtPoint(this Document doc, Phase phase, XYZ checkPoint, bool roomFirst)
        {
            try
            {
                // Both lookups run even when the room alone would decide the result. The same
                // room-or-space priority as the overload above then applies.
                Room room = doc.GetRoomAtPoint(checkPoint, phase);
                Space space = doc.GetSpaceAtPoint(checkPoint, phase);

                if (room != null && roomFirst)
                {
                    return room;
                }
                else if (space != null)
                {
                    return space;
                }
                else if (room != null)
                {
                    return room;
                }
            }
            catch (Exception ex)
            { }
            return null;
        }

        /// <summary>
        /// Extrahiert die Spaces aus allen Dokumenten
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static List<Element> ExtractExistingSpaces(Document document)
        {
            // Any exception throws away the spaces already gathered and gives null instead of a
            // partial or empty list.
            try
            {
                List<Element> spaces = new List<Element>();
                // DocumentUtils supplies the set of documents to search, and null entries in it
                // are skipped.
                foreach (Document doc in DocumentUtils.GetAllDocuments(document))
                {
                    if (doc != null)
                    {
                        var collector = new FilteredElementCollector(doc);

                        List<Element> elements = collector.OfCategory(BuiltInCategory.OST_MEPSpaces)
                                                          .ToList<Element>();

                        if (elements != null && elements.Count > 0)
                        {
                            foreach (Element item in elements)
                            {
                                // Besides the category filter, each element is checked again by
                                // category id and by being a Space instance. Only Space objects
                                // end up in the list, although it is typed as List<Element>.
                                if (item != null && item.Category != null && item.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_MEPSpaces)
                                {
                                    if (item is Space)
                                    {
                                        spaces.Add(item);
                                    }
                                }
                            }
                        }
                    }
                }
                return spaces;
            }
            catch
            {
                return null;
            }
        }

        public static double GetUnboundedHeight(SpatialElement spatialElement)
        {
            try
            {
                // Reads the ROOM_HEIGHT built-in parameter through ParameterUtilsAc. An exception
                // gives 0, which can't be told apart from a real zero height.
                return ParameterUtilsAc.GetParameterValueAsDoubleNotNullable(spatialElement, BuiltInParameter.ROOM_HEIGHT);
            }
            catch (Exception ex)
            { }
            return 0;
        }

        public static double GetBoundedSpatialElementHeight(SpatialElement spatialElement)
        {
            try
            {
                List<Edge> edges = new List<Edge>();
                // The height is the vertical extent of the closed shell, taken from the end points
                // of the edges of every solid in it. Example: edges spanning Z 0 to 10 give 10.
                GeometryElement closedShell = GetClosedShell(spatialElement);
                if (closedShell != null)
                {
                    foreach (var item in closedShell)
                    {
                        if (item is Solid)
                        {
                            edges.AddRange(SolidUtilities.GetSolidEdges((Solid)(item as Solid)));
                        }
                    }
                }

                // Edges whose AsCurve throws are left out by EdgesToCurves. If no curve remains,
                // Min throws on the empty sequence and the method returns -1.
                List<Curve> curves = EdgesToCurves(edges);
                // Minimum and maximum are taken over start points and end points separately and
                // then combined, so both ends of every curve count.
                var zZeroPoint = curves.Min(x => CurveUtils.GetEndPoint(x, 0).Z);
                var zOnePoint = curves.Min(x => CurveUtils.GetEndPoint(x, 1).Z);
                var zZeroPointMax = curves.Max(x => CurveUtils.GetEndPoint(x, 0).Z);
                var zOnePointMax = curves.Max(x => CurveUtils.GetEndPoint(x, 1).Z);
                var zMin = new List<double>() { zZeroPoint, zOnePoint }.Min();
                var zMax = new List<double>() { zZeroPointMax, zOnePointMax }.Max();
                return zMax - zMin;
            }
            catch (Exception ex)
            { }
            // -1 marks a failure and can't be confused with a real height, which is never negative
            // here.
            return -1;
        }

        public static List<Curve> EdgesToCurves(List<Edge> edges)
        {
            // Null edges are skipped, and an edge whose AsCurve throws is dropped on its own. A
            // null list throws in the foreach and is caught, giving an empty list.
            List<Curve> curves = new List<Curve>();
            try
            {
                foreach (Edge edge in edges)
                {
                    if (edge != null)
                    {
                        // Zaune besitzen ungültige Geometrie, die "edge" überprüfen
                        try
                        {
                            curves.Add(edge.AsCurve());
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            { }
            return curves;
        }

        public static GeometryElement GetClosedShell(SpatialElement spatialElement)
        {
            // Gives null for any element other than a Room or Space. The type-specific overloads
            // also turn exceptions into null.
            GeometryElement closedShell = null;
            if (spatialElement is Space)
            {
                closedShell = GetClosedShell(spatialElement as Space);
            }
            else if (spatialElement is Room)
            {
                closedShell = GetClosedShell(spatialElement as Room);
            }
            return closedShell;
        }

        public static bool AreNotZero(Element room)
        {
            // True only for a Room whose Area is above 0.0001 square feet (internal units).
            // Spaces, other elements, null and exceptions all give false.
            bool roomsAreUsable = false;

            try
            {
                Room addedRoom = room as Room;

                if (addedRoom != null && addedRoom.Area > 0.0001)
                {
                    roomsAreUsable = true;
                }
            }
            catch
            { }

            return roomsAreUsable;
        }

        public static List<Curve> GetBoundaryCurveList(SpatialElement spatialElement, SpatialElementBoundaryOptions options)
        {
            try
            {
                // A flat list is returned only when the element has exactly one boundary loop. No
                // boundary, several loops or an error give null.
                if (spatialElement is Room)
                {
                    return GetBoundaryCurveList(spatialElement as Room, options);
                }

                else if (spatialElement is Space)
                {
                    return GetBoundaryCurveList(spatialElement as Space, options);
                }
            }
            catch (Exception ex)
            { }
            return null;
        }

        /// <summary>
        /// The type is chosen from the base element's category, and the target is cast to the same
        /// type. Calls with matchLevels false, seperation false and copyLimitOffset true, so level
        /// parameters and the room number are not copied. There is no try, so a null base or
        /// category throws.
        /// </summary>
        public static void MatchSpaceRoomParameters(Element baseElement, Element targetElement)
        {
            if (baseElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Rooms)
            {
                MatchSpaceRoomParameters(baseElement as Room, targetElement as Room, false, false, true);
            }
            else if (baseElement.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_MEPSpaces)
            {
                MatchSpaceRoomParameters(baseElement as Space, targetElement as Space, false, false, true);
            }
        }

        public static string GetRoomNumberStringBuiltin(Element element)
        {
            try
            {
                // Reads ELEM_ROOM_NUMBER through ParameterUtilsAc, giving null on an exception.
                return ParameterUtilsAc.GetParameterValueString(element, BuiltInParameter.ELEM_ROOM_NUMBER);
            }
            catch (Exception EX)
            { }
            return null;
        }

        /// <summary>
        /// Prüft ob der PunktMit einem Tolerance in dem Room liegt
        /// </summary>
        /// <param name="room"></param>
        /// <param name="point"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsPointInRoomWithTolerance(Room room, XYZ point, double tolerance = 0.001)
        {
            // Probes 14 offset points in a fixed order: ±Z, ±Y, ±X, then ±(1,1,0) and ±(-1,1,0),
            // then ±(-1,-1,-1) and ±(-1,-1,1). The first hit returns true. The point itself is not
            // tested. Diagonal offsets are not normalized, so with tolerance 0.005 a horizontal
            // diagonal reaches about 0.00707 and a space diagonal about 0.00866. A null room
            // throws NullReferenceException.
            bool isPointInRoom = false;

            isPointInRoom = room.IsPointInRoom(point + XYZ.BasisZ * tolerance);
            if (isPointInRoom) { return isPointInRoom; }
            isPointInRoom = room.IsPointInRoom(point + XYZ.BasisZ.Negate() * tolerance);
            if (isPointInRoom) { return isPointInRoom; }
            isPointInRoom = room.IsPointInRoom(point + XYZ.BasisY * tolerance);
            if (isPointInRoom) { return isPointInRoom; }
            isPointInRoom = room.IsPointInRoom(point + XYZ.BasisY.Negate() * tolerance);
            if (isPointInRoom) { return isPointInRoom; }
            isPointInRoom = room.IsPointInRoom(point + XYZ.BasisX * tolerance);
            if (isPointInRoom) { return isPointInRoom; }
            isPointInRoom = room.IsPointInRoom(point + XYZ.BasisX.Negate() * tolerance);
            if (isPointInRoom) { return isPointInRoom; }

            isPointInRoom = room.IsPointInRoom(point + new XYZ(1, 1, 0) * tolerance);
            if (isPointInRoom) { return isPointInRoom; }
            isPointInRoom = room.IsPointInRoom(point + new XYZ(1, 1, 0).Negate() * tolerance);
            if (isPointInRoom) { return isPointInRoom; }
            isPointInRoom = room.IsPointInRoom(point + new XYZ(-1, 1, 0) * tolerance);
            if (isPointInRoom) { return isPointInRoom; }
            isPointInRoom = room.IsPointInRoom(point + new XYZ(-1, 1, 0).Negate() * tolerance);
            if (isPointInRoom) { return isPointInRoom; }

            // These four probes reach the corners (-1,-1,-1), (1,1,1), (-1,-1,1) and (1,1,-1),
            // scaled by tolerance.
            isPointInRoom = room.IsPointInRoom(point + new XYZ(-1, -1, -1) * tolerance);
            if (isPointInRoom) { return isPointInRoom; }
            isPointInRoom = room.IsPointInRoom(point + new XYZ(-1, -1, -1).Negate() * tolerance);
            if (isPointInRoom) { return isPointInRoom; }
            isPointInRoom = room.IsPointInRoom(point + new XYZ(-1, -1, 1) * tolerance);
            if (isPointInRoom) { return isPointInRoom; }
            isPointInRoom = room.IsPointInRoom(point + new XYZ(-1, -1, 1).Negate() * tolerance);
            return isPointInRoom;
        }

        /// <summary>
        /// Ermittelt den Raum, ist das Element ein Raum --> Raum, sonst FromRoom or ToRoom
        /// </summary>
        /// <param name="element"></param>
        /// <param name="skip"></param>
        /// <returns></returns>
        public static Room GetRoom(Element element)
        {
            // Defaults: the group search is on, and rooms read without a phase are allowed.
            return GetRoom(element, true, false);
        }

        /// <summary>
        /// Ermittelt den Raum, ist das Element ein Raum --> Raum, sonst FromRoom or ToRoom
        /// </summary>
        /// <param name="element"></param>
        /// <param name="skip"></param>
        /// <returns></returns>
        public static Room GetRoom(Element element, bool checkGroup, bool skipIfPhasesNull = false)
        {
            // Tries sources in this order and returns at the first that yields a room: the
            // ELEM_ROOM_ID parameter, then family-instance room properties, the bounding-box
            // midpoint, a point-contains collector, door and window To/From rooms, then the
            // element itself if it is a Room, an Area's location point, and finally the rooms of
            // its group.
            Room _roomFinal = null;

            var paramRoom = element.get_Parameter(BuiltInParameter.ELEM_ROOM_ID);
            if (paramRoom != null)
            {
                var roomId = paramRoom.AsElementId();

                // result: -1 not set, 0 None, > 0 id in doc
                if (roomId.IntOrLong() > -1)
                {
                    // Any id above -1 ends the search here, and the looked-up element is returned
                    // as it is, even when the lookup yields null. None of the later sources are
                    // tried in that case.
                    _roomFinal = (Room)CollectorUtils.GetElement(element.Document, roomId);
                    return _roomFinal;
                }
            }

            // The phase can be null. Later branches then fall back to the phase-less properties,
            // unless skipIfPhasesNull tells them not to.
            Phase phase = PhaseUtils.GetPhase(element);

            if (element is FamilyInstance)
            {
                FamilyInstance fI = (FamilyInstance)element;
                // Exceptions anywhere in the family-instance branch are swallowed, and control
                // passes on to the group search.
                try
                {
                    if (phase != null)
                    {
                        // For windows the FromRoom in the phase is tried before the generic Room
                        // property.
                        if (fI.Category != null && fI.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Windows)
                        {
                            _roomFinal = fI.get_FromRoom(phase);
                            if (_roomFinal != null)
                            {
                                return _roomFinal;
                            }
                        }
                        _roomFinal = fI.get_Room(phase);
                    }
                    else
                    {
                        // With no phase, skipIfPhasesNull true skips the phase-less Room property
                        // entirely.
                        if (!skipIfPhasesNull)
                        {
                            try
                            {
                                if (fI.Room != null)
                                {
                                    _roomFinal = fI.Room;
                                }
                            }
                            catch
                            { }
                        }                        
                    }

                    if (_roomFinal == null)
                    {
                        XYZ bbMidPoint = fI.GetBoundingBoxMidPoint();
                        if (bbMidPoint != null)
                        {
                            // The phase can be null here when no phase was found. Any exception
                            // from this lookup ends the branch through the catch.
                            _roomFinal = element.Document.GetRoomAtPoint(bbMidPoint, phase);

                            if (_roomFinal == null)
                            {
                                // Falls back to a collector of elements whose geometry contains
                                // the midpoint, limited to rooms and excluding the element itself.
                                FilteredElementCollector fec = fI.Document.GetFilteredElementCollectorByPointContains(bbMidPoint);

                                if (fec != null)
                                {
                                    fec.OfCategory(BuiltInCategory.OST_Rooms);
                                    fec.Excluding(new List<ElementId>() { element.Id });
                                    List<Element> elements = fec.ToList<Element>();

                                    if (!CollectionUtils.IsNullOrEmptyIList(elements))
                                    {
                                        // When several rooms contain the point, the one with the
                                        // largest Area is chosen. Example: areas 20 and 35 give
                                        // the 35 room.
                                        if (elements.Count > 1)
                                        {
                                            elements = elements.OrderByDescending(x => (x as Room).Area).ToList();
                                        }

                                        return elements[0] as Room;
                                    }
                                }
                            }
                        }
                    }

                    if (_roomFinal != null)
                    {
                        return _roomFinal;
                    }
                    

                    // Doors prefer ToRoom over FromRoom, and other family instances prefer
                    // FromRoom over ToRoom. With no phase, doors read the phase-less properties
                    // even when skipIfPhasesNull is set.
                    if (fI.Category.Id.IntOrLong() == (int)BuiltInCategory.OST_Doors)
                    {
                        if (phase != null)
                        {
                            if (fI.get_ToRoom(phase) != null)
                            {
                                _roomFinal = fI.get_ToRoom(phase);
                            }
                            else if (fI.get_FromRoom(phase) != null)
                            {
                                _roomFinal = fI.get_FromRoom(phase);
                            }
                        }
                        else
                        {
                            if (fI.ToRoom != null)
                            {
                                _roomFinal = fI.ToRoom;
                            }
                            else if (fI.FromRoom != null)
                            {
                                _roomFinal = fI.FromRoom;
                            }
                        }
                    }
                    else
                    {
                        if (phase != null)
                        {
                            if (fI.get_FromRoom(phase) != null)
                            {
                                _roomFinal = fI.get_FromRoom(phase);
                            }
                            else if (fI.get_ToRoom(phase) != null)
                            {
                                _roomFinal = fI.get_ToRoom(phase);
                            }
                        }
                        else
                        {
                            if (!skipIfPhasesNull)
                            {
                                if (fI.FromRoom != null)
                                {
                                    _roomFinal = fI.FromRoom;
                                }
                                else if (fI.ToRoom != null)
                                {
                                    _roomFinal = fI.ToRoom;
                                }
                            }
                        }
                    }

                    if (_roomFinal != null)
                    {
                        return _roomFinal;
                    }
                }
                catch (Exception e)
                { }
            }
            else if (element is Room)
            {
                return (Room)element;
            }
            else if (element is Area && element.Location is LocationPoint)
            {
                if (phase != null)
                {
                    _roomFinal = element.Document.GetRoomAtPoint(((LocationPoint)element.Location).Point, phase);
                }
                else
                {
                    _roomFinal = element.Document.GetRoomAtPoint(((LocationPoint)element.Location).Point);
                }
            }

            if(_roomFinal != null)
            {
                return _roomFinal;
            }

            Group group = element.GetGroup();

            // Only runs when every earlier source gave null. Each non-type group member is
            // resolved with checkGroup false, so the search does not recurse into the group again.
            if (checkGroup)
            {
                if (_roomFinal == null && group != null)
                {
                    List<Element> groupElements = group.GetGroupElements();

                    if (groupElements != null && groupElements.Count > 0)
                    {
                        var resultListElementTypes = groupElements.Cast<Element>().Where(el => !(el is ElementType));
                        if (resultListElementTypes.Count() > 0)
                        {
                            List<Room> groupRooms = resultListElementTypes.Select(el => SpatialElementUtils.GetRoom(el, false, false)).Where(room => room != null).Distinct(ElementComparer<Room>.Instance).ToList();
                            // The group's answer is accepted only when its members resolve to
                            // exactly one distinct room under ElementComparer. Zero rooms or two
                            // or more rooms give null.
                            _roomFinal = groupRooms.Count == 1 ? groupRooms[0] : null;
                        }
                    }
                }
            }

            return _roomFinal;
        }

        public static GeometryElement GetClosedShell(Room room)
        {
            try
            {
                // Any exception from reading ClosedShell is turned into null.
                return room.ClosedShell;
            }
            catch (Exception exp)
            {

            }
            return null;
        }

        public static CurveLoop GetBoundaryCurveLoop(Room room)
        {
            try
            {
                // GetBoundaryCurveLoops gives null when there are no loops. Reading Count on null
                // then throws, and the catch turns it into null here too.
                List<CurveLoop> curveLoopList = GetBoundaryCurveLoops(room);
                // Rooms with more than one boundary loop give null, just like rooms with none.
                if (curveLoopList.Count == 1)
                {
                    return curveLoopList[0];
                }
            }
            catch (Exception e)
            { }
            return null;
        }

        public static List<CurveLoop> GetBoundaryCurveLoops(Room room)
        {
            // Uses default boundary options.
            SpatialElementBoundaryOptions options = new SpatialElementBoundaryOptions();
            return GetBoundaryCurveLoops(room, options);
        }

        public static List<CurveLoop> GetBoundaryCurveLoops(Room room, SpatialElementBoundaryOptions options)
        {
            try
            {
                // Each boundary segment list becomes one CurveLoop in Revit's order. If
                // CurveLoop.Create throws for any list, the catch discards all loops and the
                // method returns null.
                List<CurveLoop> curveLoopList = new List<CurveLoop>();
                var result = room.GetBoundarySegments(options);

                foreach (IList<BoundarySegment> segmentList in result)
                {
                    List<Curve> curves = new List<Curve>();
                    foreach (BoundarySegment seg in segmentList)
                    {
                        curves.Add(seg.GetCurve());
                    }
                    curveLoopList.Add(CurveLoop.Create(curves));
                }

                // With no loops the method returns null rather than an empty list.
                if (curveLoopList.Count > 0)
                {
                    return curveLoopList;
                }
            }
            catch (Exception ex)
            { }
            return null;
        }

        public static List<Curve> GetBoundaryCurveList(Room room, SpatialElementBoundaryOptions options)
        {
            try
            {
                // GetBoundaryCurveListList gives null when there are no loops, and the resulting
                // exception here is caught and gives null.
                List<List<Curve>> curveList = GetBoundaryCurveListList(room, options);
                if (curveList.Count == 1)
                {
                    return curveList[0];
                }
            }
            catch (Exception e)
            { }
            return null;
        }

        public static List<List<Curve>> GetBoundaryCurveListList(Room room, SpatialElementBoundaryOptions options)
        {
            try
            {
                // Unlike GetBoundaryCurveLoops, the curves are kept as raw lists without building
                // CurveLoops. A loop that CurveLoop.Create would reject still comes back.
                List<List<Curve>> curveLoopList = new List<List<Curve>>();
                var result = room.GetBoundarySegments(options);

                foreach (IList<BoundarySegment> segmentList in result)
                {
                    List<Curve> curves = new List<Curve>();

                    foreach (BoundarySegment seg in segmentList)
                    {
                        curves.Add(seg.GetCurve());
                    }

                    curveLoopList.Add(curves);
                }

                if (curveLoopList.Count > 0)
                {
                    return curveLoopList;
                }
            }
            catch (Exception ex)
            { }
            return null;
        }

        /// <summary>
        /// Liefert ein ClosedShellSolid
        /// </summary>
        /// <param name="room"></param>
        /// <returns></returns>
        public static Solid GetClosedShellSolid(Room room)
        {
            try
            {
                // A solid is returned only when ClosedShell holds exactly one geometry object and
                // that object is a Solid. Anything else gives null. ClosedShell is read twice,
                // once to count and once to fetch.
                if (room.ClosedShell.Cast<GeometryObject>().Count() == 1)
                {
                    foreach (GeometryObject go in room.ClosedShell)
                    {
                        Solid goSolid = go as Solid;
                        if (goSolid != null)
                        {
                            return goSolid;
                        }
                    }
                }
            }
            catch (Exception exp)
            {

            }
            return null;
        }

        public static double CalculateRoomHeigth(Room oRoom)
        {
            // -1 is returned for a null room.
            double _roomPointZ = -1;

            if (oRoom != null)
            {
                Level roomLevel = LevelUtils.Level(oRoom);
                // Height = upper limit elevation + LimitOffset − room level elevation −
                // BaseOffset. Example: level 0, upper level 3.0, LimitOffset 0.5, BaseOffset 0.2
                // gives 3.3. There is no try, so a null UpperLimit or level throws.
                _roomPointZ = oRoom.UpperLimit.Elevation + oRoom.LimitOffset - roomLevel.Elevation - oRoom.BaseOffset;
            }
            return _roomPointZ;
        }

        /// <summary>
        /// Kopiert die Parameter der Raume
        /// </summary>
        /// <param name="baseElement"></param>
        /// <param name="targetElement"></param>
        /// <param name="matchLevels"></param>
        /// <param name="seperation"></param>
        public static void MatchSpaceRoomParameters(Room baseElement, Room targetElement, bool matchLevels = true, bool seperation = false, bool copyLimitOffset = true)
        {
            // Goes through every parameter of the base room and copies it by display name to a
            // writable parameter of the same name on the target. The names to skip are the
            // localized labels of the built-in parameters, matched in the current UI language.
            ParameterSet parameters = ParameterUtilsAc.ParametersSet(baseElement);
            string levelNameUpperLimit = LabelUtils.GetLabelFor(BuiltInParameter.ROOM_UPPER_LEVEL);
            string levelNameLevel = LabelUtils.GetLabelFor(BuiltInParameter.ROOM_LEVEL_ID);
            string roomHeightFromLevel = LabelUtils.GetLabelFor(BuiltInParameter.ROOM_UPPER_OFFSET);
            string roomLimitOffset = LabelUtils.GetLabelFor(BuiltInParameter.ROOM_LOWER_OFFSET);
            string roomNumberName = LabelUtils.GetLabelFor(BuiltInParameter.ROOM_NUMBER);

            if (parameters != null && parameters.Size > 0)
            {
                foreach (Parameter parameter in parameters)
                {
                    // With matchLevels false, the parameters labeled ROOM_UPPER_LEVEL and
                    // ROOM_LEVEL_ID are skipped. The match ignores case.
                    if (!matchLevels)
                    {
                        if (parameter.Definition.Name.ToLower().Equals(levelNameUpperLimit.ToLower()) || parameter.Definition.Name.ToLower().Equals(levelNameLevel.ToLower()))
                        {
                            continue;
                        }
                    }

                    // With copyLimitOffset false, the parameters labeled ROOM_UPPER_OFFSET and
                    // ROOM_LOWER_OFFSET are skipped.
                    if (!copyLimitOffset)
                    {
                        if (parameter.Definition.Name.ToLower().Equals(roomHeightFromLevel.ToLower()) || parameter.Definition.Name.ToLower().Equals(roomLimitOffset.ToLower()))
                        {
                            continue;
                        }
                    }

                    // A target without an upper limit never receives the ROOM_UPPER_OFFSET value,
                    // whatever copyLimitOffset says.
                    if (targetElement.UpperLimit == null)
                    {
                        if (parameter.Definition.Name.ToLower().Equals(roomHeightFromLevel.ToLower()))
                        {
                            continue;
                        }
                    }

                    if (!seperation)
                    {
                        // The room number label is compared with case, unlike the level and offset
                        // labels above. Without separation the number is never copied.
                        if (!parameter.Definition.Name.Equals(roomNumberName))
                        {
                            Parameter targetParameter = targetElement.LookupParameter(parameter.Definition.Name);
                            if (targetParameter != null && !targetParameter.IsReadOnly)
                            {
                                ParameterUtilsAc.SetParameterValue(parameter, targetParameter);
                            }
                        }
                    }
                    else
                    {
                        // Parameters other than the number are copied exactly as in the
                        // non-separation branch.
                        if (!parameter.Definition.Name.Equals(roomNumberName))
                        {
                            Parameter targetParameter = targetElement.LookupParameter(parameter.Definition.Name);
                            if (targetParameter != null && !targetParameter.IsReadOnly)
                            {
                                ParameterUtilsAc.SetParameterValue(parameter, targetParameter);
                            }
                        }
                        else
                        {
                            try
                            {
                                // Separation writes to the base room too: the base number gets "a"
                                // and the target gets the original number plus "b". Example: "101"
                                // gives base "101a" and target "101b". A null number concatenates
                                // as empty, giving "a" and "b". Writing to the document needs an
                                // open transaction.
                                string baseLevel = parameter.AsString();
                                string baseLevelMod = baseLevel + "a";
                                ParameterUtilsAc.SetParameterValue(parameter, baseLevelMod);
                                Parameter targetParameter = targetElement.LookupParameter(parameter.Definition.Name);
                                if (targetParameter != null && !targetParameter.IsReadOnly)
                                {
                                    string targetElementLevelNameModOne = baseLevel + "b";
                                    ParameterUtilsAc.SetParameterValue(targetParameter, targetElementLevelNameModOne);
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        public static Room GetRoomAtPointWithPhasePriority(XYZ checkPoint, Document doc, Phase activeDocPhase, bool docLinked)
        {
            Room room = null;
            try
            {
                Phase phaseGet = null;
                // An active phase is used directly only for a non-linked document. For a linked
                // document, the phase with the same name in doc is used.
                if (activeDocPhase != null && !docLinked)
                {
                    phaseGet = activeDocPhase;
                }
                else if (activeDocPhase != null && docLinked)
                {
                    phaseGet = PhaseUtils.GetPhaseByNameFromDoc(activeDocPhase.Name, doc);
                }

                // When no phase could be found, the phase-less lookup is used.
                if (phaseGet != null)
                {
                    room = doc.GetRoomAtPoint(checkPoint, phaseGet);
                }
                else
                {
                    room = doc.GetRoomAtPoint(checkPoint);
                }
            }
            catch
            {
                // After any exception the phase-less lookup is tried again. An exception from that
                // call is not caught.
                room = doc.GetRoomAtPoint(checkPoint);
            }

            return room;
        }

        public static List<Room> GetRoomToFrom(FamilyInstance fI)
        {
            // Index 0 holds the ToRoom and index 1 the FromRoom, read without a phase. Each null
            // slot is filled from CalculatedParams, trying the plain lookup first and then the
            // elevated-point lookup, and may still stay null.
            List<Room> roomTF = new List<Room> { fI.ToRoom, fI.FromRoom };

            try
            {
                // A null fI throws while building the list, outside the try. An exception inside
                // the try leaves the remaining slots as they were.
                if (roomTF[0] == null)
                {
                    // Vergleiche zu ToRoom
                    Room finalRoomTo = CalculatedParams.GetWindowDoorRoomTo(fI);
                    if (finalRoomTo == null)
                    {
                        finalRoomTo = CalculatedParams.GetWindowDoorRoomToByElevatingSpatialPointToMiddle(fI);
                    }
                    roomTF[0] = finalRoomTo;
                }

                if (roomTF[1] == null)
                {
                    // Vergleiche zu FromRoom
                    Room finalRoomFrom = CalculatedParams.GetWindowDoorRoomFrom(fI);
                    if (finalRoomFrom == null)
                    {
                        finalRoomFrom = CalculatedParams.GetWindowDoorRoomFromByElevatingSpatialPointToMiddle(fI);
                    }
                    roomTF[1] = finalRoomFrom;
                }
            }
            catch
            {
            }

            return roomTF;
        }

        public static bool IsRoomToBySpatialPoint(FamilyInstance fI, Room room)
        {
            bool yesNo = false;

            try
            {
                // Tests the second calculation point (index 1) against the room. If that fails, it
                // tests again at the same X and Y with Z moved to the instance's bounding-box
                // midpoint. With no calculation points, fewer than two, or an exception, the
                // result is false.
                if (fI.HasSpatialElementFromToCalculationPoints)
                {
                    IList<XYZ> xyzTF = fI.GetSpatialElementFromToCalculationPoints();
                    if (xyzTF != null && xyzTF.Count > 1)
                    {
                        XYZ xyzTo = xyzTF[1];

                        if (xyzTo != null)
                        {
                            yesNo = room.IsPointInRoom(xyzTo);
                            if (!yesNo)
                            {
                                XYZ BBMid = fI.GetBoundingBoxMidPoint();
                                xyzTo = new XYZ(xyzTo.X, xyzTo.Y, BBMid.Z);
                                // A null bounding-box midpoint throws inside the try, and the
                                // result stays false.
                                yesNo = room.IsPointInRoom(xyzTo);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return yesNo;
        }

        public static bool IsRoomFromBySpatialPoint(FamilyInstance fI, Room room)
        {
            bool yesNo = false;

            try
            {
                // Mirror of IsRoomToBySpatialPoint, but it tests the first calculation point
                // (index 0), with the same retry at the bounding-box midpoint height.
                if (fI.HasSpatialElementFromToCalculationPoints)
                {
                    IList<XYZ> xyzTF = fI.GetSpatialElementFromToCalculationPoints();
                    if (xyzTF != null && xyzTF.Count > 1)
                    {
                        XYZ xyzFrom = xyzTF[0];

                        if (xyzFrom != null)
                        {
                            yesNo = room.IsPointInRoom(xyzFrom);
                            if (!yesNo)
                            {
                                XYZ BBMid = fI.GetBoundingBoxMidPoint();
                                xyzFrom = new XYZ(xyzFrom.X, xyzFrom.Y, BBMid.Z);
                                yesNo = room.IsPointInRoom(xyzFrom);
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return yesNo;
        }

        /// <summary>
        /// Prüft ob der Punkt MIT einem Tolerance in dem Space liegt
        /// </summary>
        /// <param name="room"></param>
        /// <param name="point"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public static bool IsPointInSpaceWithTolerance(Space space, XYZ point, double tolerance = 0.001)
        {
            // Runs the same 14 probes, in the same order and with the same unnormalized diagonals,
            // as IsPointInRoomWithTolerance, but against IsPointInSpace. A null space throws.
            bool isPointInSpace = false;
            
            isPointInSpace = space.IsPointInSpace(point + XYZ.BasisZ * tolerance);
            if (isPointInSpace) { return isPointInSpace; }
            isPointInSpace = space.IsPointInSpace(point + XYZ.BasisZ.Negate() * tolerance);
            if (isPointInSpace) { return isPointInSpace; }
            isPointInSpace = space.IsPointInSpace(point + XYZ.BasisY * tolerance);
            if (isPointInSpace) { return isPointInSpace; }
            isPointInSpace = space.IsPointInSpace(point + XYZ.BasisY.Negate() * tolerance);
            if (isPointInSpace) { return isPointInSpace; }
            isPointInSpace = space.IsPointInSpace(point + XYZ.BasisX * tolerance);
            if (isPointInSpace) { return isPointInSpace; }
            isPointInSpace = space.IsPointInSpace(point + XYZ.BasisX.Negate() * tolerance);
            if (isPointInSpace) { return isPointInSpace; }

            isPointInSpace = space.IsPointInSpace(point + new XYZ(1, 1, 0) * tolerance);
            if (isPointInSpace) { return isPointInSpace; }
            isPointInSpace = space.IsPointInSpace(point + new XYZ(1, 1, 0).Negate() * tolerance);
            if (isPointInSpace) { return isPointInSpace; }
            isPointInSpace = space.IsPointInSpace(point + new XYZ(-1, 1, 0) * tolerance);
            if (isPointInSpace) { return isPointInSpace; }
            isPointInSpace = space.IsPointInSpace(point + new XYZ(-1, 1, 0).Negate() * tolerance);
            if (isPointInSpace) { return isPointInSpace; }

            isPointInSpace = space.IsPointInSpace(point + new XYZ(-1, -1, -1) * tolerance);
            if (isPointInSpace) { return isPointInSpace; }
            isPointInSpace = space.IsPointInSpace(point + new XYZ(-1, -1, -1).Negate() * tolerance);
            if (isPointInSpace) { return isPointInSpace; }
            isPointInSpace = space.IsPointInSpace(point + new XYZ(-1, -1, 1) * tolerance);
            if (isPointInSpace) { return isPointInSpace; }
            isPointInSpace = space.IsPointInSpace(point + new XYZ(-1, -1, 1).Negate() * tolerance);
            return isPointInSpace;
        }

        public static List<Curve> GetBoundaryCurveList(Space room, SpatialElementBoundaryOptions options)
        {
            try
            {
                // A flat list only for a space with exactly one boundary loop. Otherwise null,
                // including when the call below returns null.
                List<List<Curve>> curveList = GetBoundaryCurveListList(room, options);
                if (curveList.Count == 1)
                {
                    return curveList[0];
                }
            }
            catch (Exception e)
            { }
            return null;
        }

        public static List<List<Curve>> GetBoundaryCurveListList(Space room, SpatialElementBoundaryOptions options)
        {
            try
            {
                // Collects the raw curves of each boundary loop of the space, giving null instead
                // of an empty list when there are none or when Revit throws.
                List<List<Curve>> curveLoopList = new List<List<Curve>>();
                var result = room.GetBoundarySegments(options);

                foreach (IList<BoundarySegment> segmentList in result)
                {
                    List<Curve> curves = new List<Curve>();

                    foreach (BoundarySegment seg in segmentList)
                    {
                        curves.Add(seg.GetCurve());
                    }

                    curveLoopList.Add(curves);
                }

                if (curveLoopList.Count > 0)
                {
                    return curveLoopList;
                }
            }
            catch (Exception ex)
            { }
            return null;
        }

        public static GeometryElement GetClosedShell(Space space)
        {
            try
            {
                // Any exception from reading ClosedShell is turned into null.
                return space.ClosedShell;
            }
            catch (Exception exp)
            {

            }
            return null;
        }

        public static Space GetSpaceFormElementBBox(Element e, Space space)
        {
            try
            {
                // Spaces are collected by the element's bounding box through
                // FilteredElementCollectorUtils. The first one in collector order replaces the
                // passed-in space, with no ranking by overlap or distance.
                IList<Element> DuctList = FilteredElementCollectorUtils.GetFilteredElementCollectorByBoundingBoxXYZ(e)
                                                                       .OfCategory(BuiltInCategory.OST_MEPSpaces)
                                                                       .ToList<Element>();
                                
                if (DuctList.Count != 0)
                {
                    space = DuctList[0] as Space;
                }
            }
            catch
            { }

            // When nothing is found or an exception occurs, the space passed in comes back
            // unchanged, so it works as a default.
            return space;
        }

        /// <summary>
        /// Kopiert die Parameter der Raume
        /// </summary>
        /// <param name="baseElement"></param>
        /// <param name="targetElement"></param>
        /// <param name="matchLevels"></param>
        /// <param name="seperation"></param>
        public static void MatchSpaceRoomParameters(Space baseElement, Space targetElement, bool matchLevels = true, bool seperation = false, bool copyLimitOffset = true)
        {
            // Same filtering and copy rules as the Room overload, including writing "a" and "b"
            // numbers to both elements in separation mode. Here they apply to spaces, and
            // UpperLimit is read from the target Space.
            ParameterSet parameters = ParameterUtilsAc.ParametersSet(baseElement);
            string levelNameUpperLimit = LabelUtils.GetLabelFor(BuiltInParameter.ROOM_UPPER_LEVEL);
            string levelNameLevel = LabelUtils.GetLabelFor(BuiltInParameter.ROOM_LEVEL_ID);
            string roomHeightFromLevel = LabelUtils.GetLabelFor(BuiltInParameter.ROOM_UPPER_OFFSET);
            string roomLimitOffset = LabelUtils.GetLabelFor(BuiltInParameter.ROOM_LOWER_OFFSET);
            string roomNumberName = LabelUtils.GetLabelFor(BuiltInParameter.ROOM_NUMBER);
                        
            if (parameters != null && parameters.Size > 0)
            {
                foreach (Parameter parameter in parameters)
                {
                    if (!matchLevels)
                    {
                        if (parameter.Definition.Name.ToLower().Equals(levelNameUpperLimit.ToLower()) || parameter.Definition.Name.ToLower().Equals(levelNameLevel.ToLower()))
                        {
                            continue;
                        }
                    }

                    if (!copyLimitOffset)
                    {
                        if (parameter.Definition.Name.ToLower().Equals(roomHeightFromLevel.ToLower()) || parameter.Definition.Name.ToLower().Equals(roomLimitOffset.ToLower()))
                        {
                            continue;
                        }
                    }

                    if (targetElement.UpperLimit == null)
                    {
                        if (parameter.Definition.Name.ToLower().Equals(roomHeightFromLevel.ToLower()))
                        {
                            continue;
                        }
                    }

                    if (!seperation)
                    {
                        if (!parameter.Definition.Name.Equals(roomNumberName))
                        {
                            Parameter targetParameter = targetElement.LookupParameter(parameter.Definition.Name);
                            if (targetParameter != null && !targetParameter.IsReadOnly)
                            {
                                ParameterUtilsAc.SetParameterValue(parameter, targetParameter);
                            }
                        }
                    }
                    else
                    {
                        if (!parameter.Definition.Name.Equals(roomNumberName))
                        {
                            Parameter targetParameter = targetElement.LookupParameter(parameter.Definition.Name);
                            if (targetParameter != null && !targetParameter.IsReadOnly)
                            {
                                ParameterUtilsAc.SetParameterValue(parameter, targetParameter);
                            }
                        }
                        else
                        {
                            try
                            {
                                string baseLevel = parameter.AsString();
                                string baseLevelMod = baseLevel + "a";
                                ParameterUtilsAc.SetParameterValue(parameter, baseLevelMod);
                                Parameter targetParameter = targetElement.LookupParameter(parameter.Definition.Name);
                                if (targetParameter != null && !targetParameter.IsReadOnly)
                                {
                                    string targetElementLevelNameModOne = baseLevel + "b";
                                    ParameterUtilsAc.SetParameterValue(targetParameter, targetElementLevelNameModOne);
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        public static List<Space> ConvertToSpaces(List<Element> elements)
        {
            List<Space> spaces = new List<Space>();
            try
            {
                // Keeps only non-null Space items in their order. A null list throws in the
                // foreach and is caught, giving an empty list.
                foreach (Element item in elements)
                {
                    try
                    {
                        if (item != null && item is Space)
                        {
                            spaces.Add(item as Space);
                        }
                    }
                    catch
                    { }
                }
            }
            catch
            { }
            return spaces;
        }

        public static Space GetSpaceAtPointWithPhasePriority(XYZ checkPoint, Document doc, Phase activeDocPhase, bool docLinked)
        {
            Space space = null;
            try
            {
                Phase phaseGet = null;
                // Same phase choice as GetRoomAtPointWithPhasePriority: the active phase for the
                // host document, the phase matched by name for a linked one, and no phase if none
                // is found.
                if (activeDocPhase != null && !docLinked)
                {
                    phaseGet = activeDocPhase;
                }
                else if (activeDocPhase != null && docLinked)
                {
                    phaseGet = PhaseUtils.GetPhaseByNameFromDoc(activeDocPhase.Name, doc);
                }

                if (phaseGet != null)
                {
                    space = doc.GetSpaceAtPoint(checkPoint, phaseGet);
                }
                else
                {
                    space = doc.GetSpaceAtPoint(checkPoint);
                }
            }
            catch
            {
                // After any exception the phase-less lookup is tried again, and an exception from
                // it reaches the caller.
                space = doc.GetSpaceAtPoint(checkPoint);
            }
            return space;
        }

        /// <summary>
        /// Methode zum Erstellen eines Space nach Phase
        /// </summary>
        /// <param name="document"></param>
        /// <param name="phase"></param>
        /// <param name="insertionPoint"></param>
        /// <param name="spatialElement"></param>
        public static Space CreateSpaceByRoomPhase(Document doc, Level level, UV insertionPoint, Room room)
        {
            try
            {
                // The phase comes from the room. When the room is linked into doc, the phase with
                // the same name in doc is used, because the room's own phase object belongs to the
                // other document.
                Phase phase = null;
                if (room != null)
                {
                    phase = PhaseUtils.GetPhase(room);

                    if (DocumentUtils.IsElementLinked(room, doc) == true)
                    {
                        if (phase != null)
                        {
                            phase = PhaseUtils.GetPhaseByNameFromDoc(phase.Name, doc);
                        }
                    }
                }

                // With no room, or no phase in doc matching the name, the space is created without
                // a phase. Creating it changes the document, so a transaction must be open. Any
                // failure gives null.
                if (phase != null)
                {
                    return doc.Create.NewSpace(level, phase, insertionPoint);
                }
                else
                {
                    return doc.Create.NewSpace(level, insertionPoint);
                }
            }
            catch(Exception)
            {
            }
            return null;
        }
    }
}
