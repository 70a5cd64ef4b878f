/*
 * Holds, for each document, the framing types of the document: the line-based ones (beams) and
 * the others (details), collected once and then reused until the cache is dropped.
 */
using Autodesk.Revit.DB;
using LanmeNo.ElementUtils;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;

public class MaterialClassAndTypesCahce
{
    private readonly Dictionary<(Document, bool), BeamTypesCahce> _types = new();

    public BeamTypesCahce GetMaterialClassTypes(Document doc, bool onlyLineBased)
    {
        if (!_types.TryGetValue((doc, onlyLineBased), out var types))
            _types[(doc, onlyLineBased)] = types = new BeamTypesCahce(BeamUtils.GetValidBeamTypes(doc, GLOBAL_SETTINGS.ALLOW_GENERIC_MODEL, onlyLineBased));
        return types;
    }
}
