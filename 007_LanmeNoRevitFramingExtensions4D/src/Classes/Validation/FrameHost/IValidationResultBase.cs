/*
 * What a check of a frame host reports about it: the host (mark and id) and the message.
 */
using Autodesk.Revit.DB;

namespace LanmeNo.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
    public interface IValidationResultBase
    {
        string ElementName { get; }

        ElementId ElementId { get; }

        string Message { get; }
    }
}
