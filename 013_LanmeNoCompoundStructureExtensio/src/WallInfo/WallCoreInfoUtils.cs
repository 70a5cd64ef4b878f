using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.ElementUtils;

namespace LanmeNo.CompoundStructureExtensions.WallInfo
{

    public class WallCoreInfoUtils
    {
        /// <summary>
        /// Retrieves the core profile and structural information for a given wall element.
        /// This method processes the wall's layers to identify its core boundaries, 
        /// calculates total and core widths, and retrieves associated material names.
        /// </summary>
        /// <param name="wall">The Revit Wall element to extract information from.</param>
        /// <returns>A populated <see cref="WallCoreInfo"/> object containing core dimensions and materials, or null if the wall has no core layer.</returns>
        /// <exception cref="ArgumentNullException">Thrown when the provided wall is null.</exception>
        public static WallCoreInfo Get(Wall wall)
        {
            if (wall == null) throw new ArgumentNullException(nameof(wall));

            // 1. Retrieve all layers information
            List<CompoundStructureLayerInfo> allLayers = HostObjectProfileUtilities.GetAllLayers(wall);

            // 2. Calculate Total Width
            double totalWidth = allLayers.Sum(l => l.Layer.Width);

            // 3. Find Core Profile
            // We search for layers flagged as 'IsInCoreBoundary'.
            // If there are multiple, we take the largest width core segment found 
            // that represents the wall's main mass.
            var coreLayers = allLayers.Where(k => k.IsInCoreBoundary);

            // The largest one is taken as the "Main Core Profile".
            CompoundStructureLayerInfo coreProfileLayer = coreLayers.OrderByDescending(l => l.Layer.Width).FirstOrDefault();
            if (coreProfileLayer == null) return null;

            // 4. Get Material Names
            var uniqueLayerMatIds = new List<ElementId> { coreProfileLayer.Layer.MaterialId };
            IList<string> matNames = CollectorUtils.GetMaterialNames(uniqueLayerMatIds, wall.Document);

            // 5. Build Result
            return new WallCoreInfo
            {
                CenterLine = coreProfileLayer.CenterCurve.Clone(),
                CoreWidth = coreProfileLayer.Layer.Width,
                TotalLayerWidth = totalWidth,
                Materials = matNames.ToList()
            };
        }
    }
}
