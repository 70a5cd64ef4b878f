/*
 * A check's finding about a layer of a frame host type's compound structure: the type (name and
 * id) and the message.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
    public class CompoundStructureLayerValidationResult : IValidationResultBase
    {
        public string ElementName { get; set; }

        public ElementId ElementId { get; set; }

        public string Message { get; set; }
    }
}
