/*
 * Creates the bottom cripple updater for an opening. Every call returns
 * BottomCrippleUpdaterCustom, wired to OpeningUpdater's shared overlay manager and to
 * OpeningUpdater's list of top cripple segments, which is used when bottom cripples align with top
 * ones.
 */
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using LanmeNo.Revit.FramingExtensions4D.Classes.Intersect;
using LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using System.Collections.Generic;
using CrippleStudManager = LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.CrippleStudManager;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom
{
    public static class BottomCrippleUpdaterFactory
    {
        /// <summary>
        /// The parameter order differs from the constructor's: block comes after
        /// openingBottomOffset there, and verticalSegments precedes useVerticalSegments, so the
        /// arguments are passed reordered to match.
        /// </summary>
        public static IBottomCrippleUpdater Create(
            WallFramingManager frameManager,
            FrameOpening fOpening,
            IProfileIntersectionProvider intersectManager,
            SharedSegmentAndSill openingSill,
            CrippleStudManager bottomCrippleStudsManager,
            string openingUid,
            double openingBottomOffset,
            bool useVerticalSegments,
            List<VerticalFrameSegment> verticalSegments,
            CustomConnectionBase block)
        {
            return new BottomCrippleUpdaterCustom(
                frameManager,
                OpeningUpdater.OverlayManagerSingelton,
                fOpening,
                intersectManager,
                openingSill,
                bottomCrippleStudsManager,
                openingUid,
                openingBottomOffset,
                block,
                verticalSegments,
                useVerticalSegments,
                OpeningUpdater._topCripplesFroBottomCrippleAllign);
        }

        public static bool IsNewCustomCripples(CrippleStudManager bottomCrippleStudsManager)
        {
            return true;
        }

    }


}
