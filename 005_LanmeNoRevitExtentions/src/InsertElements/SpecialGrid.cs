using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.Extentions.InsertElements
{
    /// <summary>
    /// Heights and family symbols a virtual grid takes from its room or space, and the flags the
    /// last placement left for the messages shown afterwards.
    /// </summary>
    public static class SpecialGrid
    {
        /// <summary>Set when a face-based family found no host face to be placed on.</summary>
        public static bool NO_HOST_FOUND_FOR_FACE_BASED;

        /// <summary>Set when a host-based instance should have been flipped but its family has no flip controls.</summary>
        public static bool CANT_FLIP_HOST_BASED_SYMBOL;

        /// <summary>
        /// The point with its height brought into the space's vertical extent: from its level
        /// plus the base offset up to its upper limit (its own level when none) plus the limit
        /// offset. A space without a level leaves the point as it is.
        /// </summary>
        public static XYZ GetElevationInSpace(SpatialElement spatialElement, XYZ point)
        {
            if (!GetHeightRange(spatialElement, out double bottom, out double top))
                return point;
            double z = Math.Min(Math.Max(point.Z, bottom), top);
            return new XYZ(point.X, point.Y, z);
        }

        /// <summary>
        /// The space's location point at the height of the lowest ceiling that lies within the
        /// space's vertical extent and over that point; with no such ceiling, at the top of the
        /// space.
        /// </summary>
        public static XYZ GetCeilingOrDefault(Document doc, SpatialElement spatialElement)
        {
            XYZ location = (spatialElement.Location as LocationPoint)?.Point ?? XYZ.Zero;
            if (!GetHeightRange(spatialElement, out double bottom, out double top))
                return location;

            double height = top;
            foreach (Ceiling ceiling in new FilteredElementCollector(doc).OfClass(typeof(Ceiling)).Cast<Ceiling>())
            {
                BoundingBoxXYZ box = ceiling.get_BoundingBox(null);
                if (box == null) continue;
                bool over = location.X >= box.Min.X && location.X <= box.Max.X && location.Y >= box.Min.Y && location.Y <= box.Max.Y;
                if (over && box.Min.Z > bottom && box.Min.Z < height)
                    height = box.Min.Z;
            }
            return new XYZ(location.X, location.Y, height);
        }

        /// <summary>
        /// Places one instance of the family type on each coordinate: on the insert manager's host
        /// wall when it is wall based, else free-standing or on the host faces above, as the family
        /// is hosted. Both flags are cleared first, so they tell about this placement only.
        /// </summary>
        public static List<VirtualGrid.InsertedElement> PlaceOnCoords(VirtualGrid.DiffuserInsertManager im, Document doc, XYZ[,] coords, FamilySymbol fs, SpatialElement spatialElement, Level level)
        {
            NO_HOST_FOUND_FOR_FACE_BASED = false;
            CANT_FLIP_HOST_BASED_SYMBOL = false;
            var inserted = new List<VirtualGrid.InsertedElement>();
            if (im.WallBased && im.Host is Wall wall)
            {
                XYZ midPoint = (spatialElement.Location as LocationPoint)?.Point;
                for (int i = 0; i < coords.GetLength(0); i++)
                    for (int j = 0; j < coords.GetLength(1); j++)
                        if (coords[i, j] != null)
                            im.AddWallSingle(doc, fs, inserted, true, doc, coords[i, j], coords[i, j], i + 1, j + 1, wall, midPoint, level);
            }
            else if (LanmeNo.ElementUtils.HostUtils.GetFamilyHostingBehavior(fs) == FamilyHostingBehavior.None)
                im.AddNone(doc, coords, fs, ref inserted, level);
            else
                im.AddFace(doc, coords, fs, ref inserted, true, level);
            return inserted;
        }

        /// <summary>The first family symbol whose family (or own) name is one of the names; null when the document has none.</summary>
        public static Element GetSpecialGridFamilySymbol(Document doc, List<string> familyNames)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(fs => familyNames.Contains(fs.Family?.Name) || familyNames.Contains(fs.Name));
        }

        static bool GetHeightRange(SpatialElement spatialElement, out double bottom, out double top)
        {
            bottom = top = 0;
            Level level = spatialElement?.Level;
            if (level == null) return false;
            bottom = level.Elevation + spatialElement.BaseOffset;
            top = (spatialElement.UpperLimit ?? level).Elevation + spatialElement.LimitOffset;
            return true;
        }
    }
}
