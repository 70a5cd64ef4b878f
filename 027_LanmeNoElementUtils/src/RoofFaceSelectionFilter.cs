/*
 * Picks faces for a selection: elements pass on category alone, and each reference is resolved
 * through RoofUtilities to a face and host object on the chosen layer. References already listed
 * by stable representation, or whose face equals an excluded face, are rejected. Each newly
 * matched face's reference is cached so that later checks reject it early.
 */
using LanmeNo.Geometry;
using LanmeNo.Utilities.Extensions;

namespace LanmeNo.ElementUtils;

public class RoofFaceSelectionFilter : ISelectionFilter {
    public Func<Document, string, LayerType, LayerType> ExtractPersistedLayerType;

    /// <summary>
    /// The first entry builds the stable representations, so the list must be non-empty. The
    /// parameterless constructor leaves it null, and the resulting exception rejects every
    /// reference.
    /// </summary>
    private List<Document> _docs;
    public List<Face> ExcludingFaces = new();

    public List<string> ExcludingReferenceUIDs = new();

    public LayerType SelectionLayer = LayerType.Top;

    public RoofFaceSelectionFilter() {
    }

    public RoofFaceSelectionFilter(List<Document> docs, LayerType selectionLayer,
        Func<Document, string, LayerType, LayerType> extractPersistedLayerType = null,
        List<string> excludingReferenceUIDs = null, List<Face> excludingFaces = null) {
        _docs = docs;
        SelectionLayer = selectionLayer;
        ExtractPersistedLayerType = extractPersistedLayerType;
        if (excludingReferenceUIDs != null) ExcludingReferenceUIDs = excludingReferenceUIDs;
        if (excludingFaces != null) ExcludingFaces = excludingFaces;
    }

    public bool AllowElement(Element element) {
        if (element != null) {
            if (element.Category == null) return false;
            // Admits exactly two fixed category ids and rejects elements that are null or have no
            // category.
            if (element.Category.Id.IntOrLong() == -2001352) return true;
            if (element.Category.Id.IntOrLong() != -2000035) return false;
            return true;
        }

        return false;
    }

    public bool AllowReference(Reference r, XYZ point) {
        var res = false;
        try {
            if (r != null)
                if (ExcludingReferenceUIDs.All(x => x != r.ConvertToStableRepresentation(_docs[0]))) {
                    Transform transform = null;
                    HostObject ro = null;
                    var pf = RoofUtilities.GetFaceAndRoofByReference(_docs, r, SelectionLayer, out ro, out transform,
                        ExtractPersistedLayerType);
                    if (pf != null && ExcludingFaces.Any(f => f.IsFacesEqual(pf))) {
                        // Caching the reference lets the UID check reject this face next time
                        // without resolving it again.
                        ExcludingReferenceUIDs.Add(r.ConvertToStableRepresentation(_docs[0]));
                        return false;
                    }

                    // On the Top layer a resolved host object is enough even without a face. Other
                    // layers also need the face.
                    if (ro != null && SelectionLayer == LayerType.Top) //平顶
                        return true;
                    if (ro != null && pf != null) return true;
                }
        }
        catch (Exception e) {
            // Any exception during resolution rejects the reference.
            return res;
        }

        return false;
    }
}
