/*
 * After the additional horizontal elements of a frame are updated: the top support headers of the
 * frame's openings (as the last opening update registered them in OpeningUpdater.OverlayManagerSingelton)
 * that the given horizontal beams run through are deleted. Written from its caller
 * (AdditionalHorizontalGroupUpdater, NoggingsUpdater).
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Update;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    public class DeleteTopSupportIfItersectsExternalAdditionalHorizontalElements
    {
        public void Delete(IEnumerable<FamilyInstance> horizontalBeams)
        {
            var overlayManager = OpeningUpdater.OverlayManagerSingelton;
            if (overlayManager == null || horizontalBeams == null)
                return;
            foreach (var beam in horizontalBeams.Where(x => x != null && x.IsValidObject).ToList())
            {
                overlayManager.DeleteTopSupportHeadersIfIntersectsExternalAdditionalElement(beam);
            }
        }
    }
}
