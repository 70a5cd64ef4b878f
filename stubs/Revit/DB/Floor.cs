// Stands in for Revit's Autodesk.Revit.DB.Floor.
namespace Autodesk.Revit.DB
{
    public class Floor : CeilingAndFloor
    {
        public FloorType FloorType
        {
            get => Document?.GetElement(GetTypeId()) as FloorType;
            set => ChangeTypeId(value?.Id);
        }

        public double SpanDirectionAngle { get; set; }
    }
}
