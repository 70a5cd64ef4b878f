/*
 * Updates a frame's noggings with the vertical and the horizontal ones mixed in one order: the
 * vertical noggings laid out in long bays first, then the horizontal noggings, then the other
 * vertical noggings, then the noggings cut by openings. (The plain process manager puts either all
 * vertical noggings before the horizontal ones or all after them.) Written from FramingUpdater.
 */
using System.Collections.Generic;
using LanmeNo.ProgressBar;
using LanmeNo.Revit.Extentions.Calculate.Intersections;
using LanmeNo.Revit.FramingExtensions4D.Classes.Bounding;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service
{
    public class UpdateNoggingsProcessMixupManager : UpdateNoggingsProcessManager
    {
        public UpdateNoggingsProcessMixupManager(FramingUpdater framingUpdater) : base(framingUpdater)
        {
        }

        /// <returns>True when the user stopped the update.</returns>
        public override bool UpdateAllNoggings(
            List<OrientedXYZBox> realOpeningBoxes,
            List<OrientedXYZBox> openingBoxesRealHeight,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements
        )
        {
            UpdateVerticalNoggings(realOpeningBoxes, IsLongBays);
            if (Progress.IsShown && Progress.WasTerminatedByUser) { return true; }

            if (UpdateHorizontalNoggings(realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements, (nm) => { return true; }))
            {
                return true;
            }

            UpdateVerticalNoggings(realOpeningBoxes, (nm) => { return !IsLongBays(nm); });
            if (Progress.IsShown && Progress.WasTerminatedByUser) { return true; }

            try
            {
                UpdateCutOpeningNoggings(realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements);
            }
            catch
            {
            }

            return false;
        }

        private static bool IsLongBays(NoggingsManager nm)
        {
            return nm?.Settings?.Settings?.IsLongBays() == true;
        }
    }
}
