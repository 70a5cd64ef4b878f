/*
 * Limits interactive picking to floor and toposolid elements and accepts a picked reference only
 * when FloorUtils can resolve it to a host element. The documents and layer given at construction
 * are used by every reference check, and the layer affects whether a face must also be found.
 * Element checks look only at the category. Reference checks pass the stored document list,
 * reference and layer to FloorUtils.GetFaceAndFloorByReference.
 */
using System;
using System.Collections.Generic;
using LanmeNo.Utilities.Extensions;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace LanmeNo.ElementUtils {
    public class FloorFaceSelectionFilter : ISelectionFilter {

        private List<Document> _docs;
        /// <summary>
        /// Top is the default layer when the parameterless constructor is used, and with that
        /// constructor _docs stays null.
        /// </summary>
        public LayerType SelectionLayer = LayerType.Top;

        public FloorFaceSelectionFilter() { }

        public FloorFaceSelectionFilter(List<Document> docs, LayerType selectionLayer) {
            _docs = docs;
            SelectionLayer = selectionLayer;
        }
        /// <summary>
        /// Accepts toposolids and floors only. Elements without a category and null elements are
        /// rejected.
        /// </summary>
        public bool AllowElement(Element element) {
            if (element != null) {
                if (element.Category == null) { return false; }

                if (element.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_Toposolid) { return true; }
                if (element.Category.Id.IntOrLong() != (long)BuiltInCategory.OST_Floors) { return false; }
                return true;
            }
            return false;
        }

        public bool AllowReference(Reference r, XYZ point) {
            bool inParam = false;
            try {
                if (r != null) {
                    Transform transform = null;
                    // check variable for Wall/Floor/facade selection
                    HostObject outHost = null;
                    // Top layer picks are accepted as soon as a host is found. Any other layer
                    // also needs a planar face to be returned. Without a host the reference is
                    // always rejected.
                    PlanarFace pFace = FloorUtils.GetFaceAndFloorByReference(_docs, r, SelectionLayer, out outHost, out transform);
                    var el = CollectorUtils.GetElement(_docs, r);


                    if (outHost != null && SelectionLayer == LayerType.Top)
                        return true;
                    else if (outHost != null && pFace != null)
                        return true;
                }

            }
            catch (Exception ex) {
                // inParam is never set to true, so any exception during resolution rejects the
                // reference.
                return inParam;
            }
            return false;
        }
    }
}
