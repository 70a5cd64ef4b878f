/*
 * Lets through the parts of a host's main (structural) layer that carry no frame. With
 * checkParentPart the layer and frame are read from the part's most parent part, so the panels a
 * main-layer part was divided into pass too. Written from its callers (part selection for framing
 * and for roof panels).
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using LanmeNo.ElementUtils.PartUtilities;
using LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using LanmeNo.Revit.FramingExtensions4D.Classes.Framing.Host;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    public class NonFramedMainLayerPartSelectionFilter : ISelectionFilter
    {
        private readonly bool _checkParentPart;

        public NonFramedMainLayerPartSelectionFilter(bool checkParentPart = false)
        {
            _checkParentPart = checkParentPart;
        }

        public bool AllowElement(Element elem)
        {
            try
            {
                if (!(elem is Part part))
                    return false;
                if (_checkParentPart)
                    part = part.GetPartsMostParentPart() ?? part;
                if (TotalFrameUtils.HasFrameInfo(part))
                    return false;
                var layer = FramingPartUtils.GetPartLayer(new FramingHost(part), part);
                return layer?.Layer?.Function == MaterialFunctionAssignment.Structure;
            }
            catch
            {
            }

            return false;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
