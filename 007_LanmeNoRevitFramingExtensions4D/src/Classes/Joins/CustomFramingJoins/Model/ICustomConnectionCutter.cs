namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public interface ICustomConnectionCutter
    {

    }
}
