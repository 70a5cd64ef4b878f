/*
 * Resolves named values for a Revit element that are not stored on it directly: its level, the
 * room, space or zone that contains it, and its location coordinates. GetCalculatedParameter picks
 * a value by name and relies on GetRoom and GetSpace. These find the containing spatial element by
 * trying, in turn, the family instance's spatial calculation point, a door or window's from/to
 * points, and the bounding-box midpoint. Everywhere in this code, index 0 of the from/to points is
 * the from point and index 1 the to point.
 */
using System;
using Autodesk.Revit.DB;
using LanmeNo.Geometry;
using Autodesk.Revit.DB.Architecture;

namespace LanmeNo.ElementUtils
{
    public static class CalculatedParams
    {
        /// <summary>
        /// Name is matched exactly and case-sensitively against the fixed keys. The result may be a
        /// level, a parameter of the element or of its room, space or zone, or a boxed coordinate,
        /// so callers must check its runtime type. Any exception raised while resolving makes it
        /// return null, and so does an unknown name when defaultToNative is false.
        /// </summary>
        public static object GetCalculatedParameter(this Element e, string Name, bool defaultToNative = false)
        {
            try
            {
                // The midpoint is computed before the switch for every name, so an exception here
                // turns even a Level or Room lookup into null through the catch.
                var mid = e.GelLocationMiddlePoint();
                switch (Name)
                {

                    case "Level":
                        {
                            return e.GetLevel();
                        }
                    case "Department":
                        return e.GetRoom().GetParameter(BuiltInParameter.ROOM_DEPARTMENT);
                    case "Room Type":
                        return e.GetRoom().GetParameter(BuiltInParameter.SYMBOL_NAME_PARAM);
                    case "Room Name":
                        if (e is Room)
                            return e.GetParameter("Name");
                        return e.GetRoom().GetParameter("Name");
                    case "Room Number":
                        if (e is Room) return e.GetParameter("Number");

                        return e.GetRoom().GetParameter("Number");
                    case "Space Name":
                        if (e is Autodesk.Revit.DB.Mechanical.Space) return e.GetParameter("Name");
                        return e.GetSpace().GetParameter("Name");
                    case "Space Number":
                        if (e is Autodesk.Revit.DB.Mechanical.Space) return e.GetParameter("Number");
                        return e.GetSpace().GetParameter("Number");
                    case "Zone Name":
                        {
                            var space = e.GetSpace();

                            // Both the space and its Zone are checked, so an element outside any
                            // space, or in a space with no zone, yields null without reaching the
                            // catch.
                            if (space != null && space.Zone != null) return space.Zone.GetParameter("Name");
                            return null;
                        }

                    case "Coordinate_X":
                        // The null-conditional gives a boxed nullable double, or null when no
                        // midpoint was found.
                        return mid?.X;
                    case "Coordinate_Y":
                        return mid?.Y;
                    case "Coordinate_Z":
                        return mid?.Z;

                    default:

                        // An unrecognised name falls through to the element's own instance or type
                        // parameter only when defaultToNative is set; otherwise break leads to the
                        // null below.
                        if (defaultToNative)
                            return e.GetParameter_InstanceOrType(Name);


                        break;
                }

                return null;
            }
            catch (Exception)
            {
                return null;

            }
        }

        /// <summary>
        /// Reads the host element id stored in HOST_ID_PARAM and resolves it in the element's own
        /// document; returns null when the element has no such parameter.
        /// </summary>
        public static Element GetHost(this Element element)
        {
            var p = element.GetParameter(BuiltInParameter.HOST_ID_PARAM);

            if (p == null) return null;

            return element.Document.GetElement(p.AsElementId());
        }

        public static Element GetAssembly(this Element element)
        {
            return element.Document.GetElement(element.AssemblyInstanceId);
        }


        /// <summary>
        /// Tries three lookups in order and stops at the first room found: the spatial calculation
        /// point, then the door or window from/to points, then the bounding-box midpoint. Returns
        /// null when all three fail.
        /// </summary>
        public static Room GetRoom(this Element e)
        {
            var p = e.GetSpacialPoint();
            Room r = null;
            if (p != null)
                r = e.Document.GetRoomAtPoint(p);

            if (r == null)
            {
                r = e.GetWindowDoorRoom();
            }
            if (r == null)
            {
                p = e.GetBoundingBoxMidPoint();
                if (p != null)
                    r = e.Document.GetRoomAtPoint(p);
            }

            return r;

        }
        /// <summary>
        /// Prefers the room at the to point and returns the room at the from point only when the to
        /// point has none; that result may also be null.
        /// </summary>
        public static Room GetWindowDoorRoom(this Element e)
        {
            if (e is FamilyInstance)
            {
                var fi = e as FamilyInstance;
                if (fi.HasSpatialElementFromToCalculationPoints)
                {
                    var points = fi.GetSpatialElementFromToCalculationPoints();
                    var pointTo = points[1];
                    var pointFrom = points[0];
                    if (e.Document.GetRoomAtPoint(pointTo) == null)
                    {
                        return e.Document.GetRoomAtPoint(pointFrom);
                    }
                    return e.Document.GetRoomAtPoint(pointTo);
                }
            }
            return null;
        }
        /// <summary>
        /// Uses the same to-then-from preference as GetWindowDoorRoom but looks up MEP spaces,
        /// passing phase to GetSpaceAtPoint only when one is given.
        /// </summary>
        public static Autodesk.Revit.DB.Mechanical.Space GetWindowDoorSpace(this Element e, Phase phase = null)
        {
            if (e is FamilyInstance)
            {
                var fi = e as FamilyInstance;
                if (fi.HasSpatialElementFromToCalculationPoints)
                {
                    var points = fi.GetSpatialElementFromToCalculationPoints();
                    var pointTo = points[1];
                    var pointFrom = points[0];
                    if ((phase == null ? (e.Document.GetSpaceAtPoint(pointTo)) : e.Document.GetSpaceAtPoint(pointTo, phase)) == null)
                    {
                        if (phase != null) return e.Document.GetSpaceAtPoint(pointFrom, phase);
                        return e.Document.GetSpaceAtPoint(pointFrom);
                    }
                    return phase == null ? e.Document.GetSpaceAtPoint(pointTo) : e.Document.GetSpaceAtPoint(pointTo, phase);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the family instance's spatial calculation point when it defines one; any other
        /// element, or an instance without that point, gives null.
        /// </summary>
        public static XYZ GetSpacialPoint(this Element e)
        {
            if (e is FamilyInstance)
            {
                var fi = e as FamilyInstance;
                if (fi.HasSpatialElementCalculationPoint)
                {
                    return fi.GetSpatialElementCalculationPoint();

                }
            }
            return null;
        }

        /// <summary>
        /// Unlike GetRoom, once a spatial calculation point exists, the space found there is
        /// returned as is, even when null. The door/window and bounding-box fallbacks apply only to
        /// elements with no such point.
        /// </summary>
        public static Autodesk.Revit.DB.Mechanical.Space GetSpace(this Element e, Phase phase = null)
        {
            var p = e.GetSpacialPoint();
            if (p != null)
            {
                if (phase != null)
                    return e.Document.GetSpaceAtPoint(p, phase);
                return e.Document.GetSpaceAtPoint(p);
            }

            var s = e.GetWindowDoorSpace(phase);

            if (s == null)
            {
                p = e.GetBoundingBoxMidPoint();
                if (p != null)
                    s = phase == null ? e.Document.GetSpaceAtPoint(p) : e.Document.GetSpaceAtPoint(p, phase);
            }
            return s;
        }

        /// <summary>
        /// Returns the room at the to point only, with no fallback to the from side.
        /// </summary>
        public static Room GetWindowDoorRoomTo(this Element e)
        {
            if (e is FamilyInstance)
            {
                var fi = e as FamilyInstance;
                if (fi.HasSpatialElementFromToCalculationPoints)
                {
                    var pointTo = fi.GetSpatialElementFromToCalculationPoints()[1];
                    return e.Document.GetRoomAtPoint(pointTo);
                }
            }
            return null;
        }
        /// <summary>
        /// Reads index 0, the from point, despite the local name pointTo.
        /// </summary>
        public static Room GetWindowDoorRoomFrom(this Element e)
        {
            if (e is FamilyInstance)
            {
                var fi = e as FamilyInstance;
                if (fi.HasSpatialElementFromToCalculationPoints)
                {
                    var pointTo = fi.GetSpatialElementFromToCalculationPoints()[0];
                    return e.Document.GetRoomAtPoint(pointTo);
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps the to point's X and Y but takes Z from the bounding-box midpoint before the
        /// lookup; for example, a to point at (10, 5, 0) with a midpoint Z of 3.5 is tested at (10,
        /// 5, 3.5).
        /// </summary>
        public static Room GetWindowDoorRoomToByElevatingSpatialPointToMiddle(this Element e)
        {
            if (e is FamilyInstance)
            {
                var fi = e as FamilyInstance;
                if (fi.HasSpatialElementFromToCalculationPoints)
                {
                    var pointTo = fi.GetSpatialElementFromToCalculationPoints()[1];
                    var middle = e.GetBoundingBoxMidPoint();
                    pointTo = new XYZ(pointTo.X, pointTo.Y, middle.Z);
                    return e.Document.GetRoomAtPoint(pointTo);
                }
            }
            return null;
        }
        /// <summary>
        /// Works like the to variant but lifts the from point (index 0) to the bounding-box mid
        /// height.
        /// </summary>
        public static Room GetWindowDoorRoomFromByElevatingSpatialPointToMiddle(this Element e)
        {
            if (e is FamilyInstance)
            {
                var fi = e as FamilyInstance;
                if (fi.HasSpatialElementFromToCalculationPoints)
                {
                    var pointTo = fi.GetSpatialElementFromToCalculationPoints()[0];
                    var middle = e.GetBoundingBoxMidPoint();
                    pointTo = new XYZ(pointTo.X, pointTo.Y, middle.Z);
                    return e.Document.GetRoomAtPoint(pointTo);
                }
            }
            return null;
        }
    }
}
