/*
 * Detects and removes wall sweeps and reveals, both those defined in a wall type's vertically
 * compound structure and WallSweep elements hosted by the wall. Removal runs only when the static
 * switch or the caller's flag is set, and covers the wall plus the walls joined to its ends. It
 * modifies the document, so it must run inside a Revit transaction.
 */
using LanmeNo.CollectionExtensions;
using Autodesk.Revit.DB;

using static System.Linq.Enumerable;

namespace LanmeNo.ElementUtils.WallUtils
{
    public static class WallSweepUtils
    {
        /// <summary>
        /// Used to identify if function should go into check for Sweeps and Reveals (Wall Keynotes) (True or False)
        /// </summary>
        public static bool CheckForWallSeepsAndReveals = false;

        /// <summary>
        /// Gets candidates near the wall through a bounding-box collector and keeps those whose
        /// host ids include this wall. A null wall gives an empty list.
        /// </summary>
        public static List<WallSweep> GetSweepsOrRevealsInstances(HostObject wall)
        {
            List<WallSweep> sweepsList = new List<WallSweep>();
            if (wall != null)
            {
                FilteredElementCollector collector = wall.GetFilteredElementCollectorByBoundingBoxXYZ(true);
                List<Element> foundSweeps = collector.OfClass(typeof(WallSweep)).ToElements().ToList();
                foreach (WallSweep ws in foundSweeps)
                {
                    if (ws.GetHostIds().Contains(wall.Id))
                    {
                        sweepsList.Add(ws);
                    }
                }
            }
            return sweepsList;
        }

        public static bool HasSweepsOrReveals(Wall wall)
        {
            bool hasSweepsOrReveals = false;
            if (wall != null)
            {
                HostObjAttributes hostAttributes = wall.GetObjectTypeAsElement() as HostObjAttributes;
                CompoundStructure compoundStructure = CompoundStructureLayerUtils.GetCompoundStructure(hostAttributes);
                if (compoundStructure != null && compoundStructure.IsVerticallyCompound)
                {
                    hasSweepsOrReveals = compoundStructure.GetWallSweepsInfo(WallSweepType.Sweep).Any() || compoundStructure.GetWallSweepsInfo(WallSweepType.Reveal).Any();
                }
                // Instance sweeps are searched only when the type's structure has none.
                if (!hasSweepsOrReveals)
                {
                    hasSweepsOrReveals = GetSweepsOrRevealsInstances(wall).Any();
                }
            }
            return hasSweepsOrReveals;
        }

        /// <summary>
        /// Removes sweeps and reveals from walls
        /// </summary>
        /// <returns>True if sweeps or reveals were removed, false if not</returns>
        public static bool RemoveSweepsAndReveals(this HostObject wall, bool checkForWallSeepsAndReveals = false)
        {
            bool sweepsRemoved = false;
            if (CheckForWallSeepsAndReveals || checkForWallSeepsAndReveals)
            {
                sweepsRemoved = RemoveInstanceAndTypeSweepsReveals(wall);
                List<HostObject> allWallsJoined = wall.GetJoinedWallsToEnds();
                // The removal result is stored before the OR, so a true result from earlier walls
                // cannot short-circuit removal on this joined wall.
                allWallsJoined.ForEachExt(joinedWall =>
                {
                    bool jwSweepsRemoved = RemoveInstanceAndTypeSweepsReveals(joinedWall);
                    sweepsRemoved = sweepsRemoved || jwSweepsRemoved;
                });
            }
            return sweepsRemoved;
        }

        private static bool RemoveInstanceAndTypeSweepsReveals(HostObject wall)
        {
            if (wall != null)
            {
                bool sweepsRemovedfromType = RemoveCompoundStructureSweepsReveals(wall);
                bool sweepsRemovedFromInstace = RemoveSweepsOrRevealsInstances(wall);

                // Both removals have already run before combining, so type and instance sweeps are
                // each removed.
                return sweepsRemovedfromType || sweepsRemovedFromInstace;
            }
            return false;
        }

        private static bool RemoveSweepsOrRevealsInstances(HostObject wall)
        {
            bool sweepsRemoved = false;
            if (wall != null)
            {
                List<WallSweep> wallSweeps = GetSweepsOrRevealsInstances(wall);
                if (wallSweeps.Any())
                {
                    // The result reflects only the first query; sweeps found after Regenerate are
                    // deleted without changing it.
                    sweepsRemoved = true;

                    wallSweeps.DeleteElements(wall.Document);
                    wall.Document.Regenerate();

                    //Second deleting the extra elements that were deleted closed the warning
                    wallSweeps = GetSweepsOrRevealsInstances(wall);
                    if (wallSweeps.Any())
                    {
                        wallSweeps.DeleteElements(wall.Document);
                    }
                }
            }
            return sweepsRemoved;
        }

        /// <summary>
        /// Clears sweeps and reveals on the wall's type, so every wall of that type loses them, not
        /// just this one. A missing or non-vertically-compound structure is left alone.
        /// </summary>
        private static bool RemoveCompoundStructureSweepsReveals(HostObject wall)
        {
            bool sweepsRemoved = false;
            if (wall != null)
            {
                HostObjAttributes hostAttributes = wall.GetObjectTypeAsElement() as HostObjAttributes;
                CompoundStructure compoundStructure = CompoundStructureLayerUtils.GetCompoundStructure(hostAttributes);
                if (compoundStructure != null && compoundStructure.IsVerticallyCompound)
                {
                    sweepsRemoved = compoundStructure.GetWallSweepsInfo(WallSweepType.Sweep).Any() || compoundStructure.GetWallSweepsInfo(WallSweepType.Reveal).Any();
                    compoundStructure.ClearWallSweeps(WallSweepType.Sweep);
                    compoundStructure.ClearWallSweeps(WallSweepType.Reveal);
                    // The structure is written back only when it had something to clear, so
                    // unchanged types are not touched.
                    if (sweepsRemoved)
                    {
                        hostAttributes.SetCompoundStructure(compoundStructure);
                    }
                }
            }
            return sweepsRemoved;
        }
    }
}
