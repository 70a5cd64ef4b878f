/*
 * FrameMarker, noggings that stand as a top support: an array of noggings attached to the side of
 * the plates and arrayed from the top runs along the top plate, where the top support headers of
 * openings would be (NoggingsUpdater deletes the headers such noggings run through). Written from
 * its caller (GetFrameElementsExtensions.GetBeams, StudType.TopSupportHeaderStud).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark
{
    public partial class FrameMarker
    {
        /// <summary>Whether the manager's array (its Array1 or Array2) makes its noggings a top support.</summary>
        public static bool IsNoggingConsideredAsTopSupport(NoggingsManager noggingsManager, ArrayNoggings array)
        {
            return noggingsManager != null && array != null && array.AttachToTopBottomPlateSide && array.ArrayDirection.IsFromTop();
        }

        /// <summary>The beams of the nogging rows.</summary>
        public static List<FamilyInstance> GetTopSupportsFromNoggings(List<HorizontalFrameSegment> noggings, Document doc)
        {
            if (noggings == null) return new List<FamilyInstance>();
            return noggings.Where(x => x != null).SelectMany(x => x.GetAllBeams(doc)).ToList();
        }
    }
}
