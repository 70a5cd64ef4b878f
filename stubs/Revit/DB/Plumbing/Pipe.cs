// Stands in for Revit's Autodesk.Revit.DB.Plumbing.Pipe: a pipe along a line, of a pipe type.
namespace Autodesk.Revit.DB.Plumbing
{
    public class Pipe : MEPCurve
    {
        public PipeType PipeType
        {
            get => Document?.GetElement(GetTypeId()) as PipeType;
            set => ChangeTypeId(value?.Id);
        }

        public bool IsPlaceholder { get; private set; }

        public static Pipe Create(Document document, ElementId systemTypeId, ElementId pipeTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint) =>
            Place(new Pipe(), document, BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM, systemTypeId, pipeTypeId, levelId, startPoint, endPoint);

        public static Pipe CreatePlaceholder(Document document, ElementId systemTypeId, ElementId pipeTypeId, ElementId levelId, XYZ startPoint, XYZ endPoint) =>
            Place(new Pipe { IsPlaceholder = true }, document, BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM, systemTypeId, pipeTypeId, levelId, startPoint, endPoint);
    }
}
