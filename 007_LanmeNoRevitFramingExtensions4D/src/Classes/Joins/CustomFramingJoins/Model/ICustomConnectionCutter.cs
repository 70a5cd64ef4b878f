/*
 * Cuts the members of a custom join against the members they meet, as the join's cut settings say.
 */
namespace LanmeNo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public interface ICustomConnectionCutter
    {
        void Cut();
    }
}
