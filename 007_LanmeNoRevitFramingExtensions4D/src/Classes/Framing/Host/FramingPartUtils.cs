/*
 * Finds which compound-structure layer of a framing host's parent holds a given part. It pairs
 * every layer of the parent host with the part and picks the layer the part was bound to. Any
 * failure inside the lookup gives null rather than an exception.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using LanmeNo.CompoundStructureExtensions.Classes;
using LanmeNo.CompoundStructureExtensions.Utilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Host
{
    public static class FramingPartUtils
    {
        public static CompoundStructureLayerInfo GetPartLayer(FramingHost frameHost)
        {
            // Uses the host's direct frame host as the part; the cast sits outside the try, so a
            // host that is not a Part throws here.
            return GetPartLayer(frameHost, (Part)frameHost.DirectFrameHost);
        }

        public static CompoundStructureLayerInfo GetPartLayer(FramingHost frameHost, Part part)
        {
            try
            {
                // Layers are taken in the order given by the host's bottom-to-top setting before
                // being bound to the single-part list.
                var layers =
                    HostObjectProfileUtilities.BindLayersWithParts(
                        HostObjectProfileUtilities.GetAllLayers(frameHost.ParentHost), new List<Part>() { part },
                        frameHost.Fv.BottomToTop);
                if (layers != null && layers.Any())
                {
                    // Returns the first layer whose bound part list is non-empty; when no layer
                    // received the part, the result ends up null.
                    return layers.Find(x => x.Item2.Any()).Item1;
                }
            }
            catch
            {
                //do nothing
            }

            return null;
        }
    }
}
